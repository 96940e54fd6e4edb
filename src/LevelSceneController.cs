/*
 * Unlocks level buttons from a PlayerPrefs count and loads scenes by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSceneController : MonoBehaviour
{
    public int totalLevel;
    [ReadOnly]
    public int m_maxAbleScene;
    public Button[] selectLevelButtons;

    // Start is called before the first frame update
    void Start()
    {
        // A fresh install starts with one level unlocked.
        if (PlayerPrefs.HasKey("MaxAbleScene") == false) {
            PlayerPrefs.SetInt("MaxAbleScene",1);
        }


        m_maxAbleScene = PlayerPrefs.GetInt("MaxAbleScene");

        // A stored value of 6 is lowered to 5 and saved back.
        if (m_maxAbleScene == 6) {
            PlayerPrefs.SetInt("MaxAbleScene", 5);
            m_maxAbleScene = 5;
        }

        EnableButtonsWithMaxLevel(m_maxAbleScene);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Buttons below levelIndex are enabled with child 1 hidden, and the rest up to totalLevel are
    /// disabled with it shown; with levelIndex 2 and totalLevel 5, buttons 0 and 1 are open and 2
    /// to 4 stay locked.
    /// </summary>
    void EnableButtonsWithMaxLevel(int levelIndex) {

        // enable down to level
        for (int i = 0; i < levelIndex; i ++) {
            Button button = selectLevelButtons[i];
            button.enabled = true;
            button.transform.GetChild(1).gameObject.SetActive(false);                    
        }

        // disable up from level
        for (int i = levelIndex; i < totalLevel; i ++) {
            Button button = selectLevelButtons[i];
            button.enabled = false;
            button.transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    public void MoveToLevelScene(int index) {

        // Background music is stopped before the new scene loads.
        BGMController.s_BGMController.StopPlayBGMMusic();
        SceneManager.LoadScene(index);
    }
    public void LoadMainMenuScene() {

        StartCoroutine("WaitForLoadScene");
        
    }

    IEnumerator WaitForLoadScene() {
        // add a wait
        float timeStart = Time.realtimeSinceStartup;
        // Real time is used so the half-second wait still ends when Time.timeScale is 0.
        while(Time.realtimeSinceStartup < timeStart + 0.5) {
            yield return null;    
        }

        SceneManager.LoadScene(0);


    }
}
