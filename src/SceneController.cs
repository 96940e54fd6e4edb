using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public Canvas m_PauseMenu;

    public int levelSelectSceneIndex;

    public bool m_isPaused;

    public int levelSceneNum; // the number of level scenes in the build

    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // if in game, the pause menu is turned off at the beginning
        if (m_PauseMenu)
        {
            m_PauseMenu.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void LoadCurrentLevel()
    {
        int curIndex = SceneManager.GetActiveScene().buildIndex;
        LoadScene(curIndex);
    }

    public void LoadNextLevel()
    {
        int curIndex = SceneManager.GetActiveScene().buildIndex;

        // The last level sits at build index levelSceneNum; e.g. with 4, index 3 loads 4 and index
        // 4 goes back to the title.
        if (curIndex < levelSceneNum)
        {
            LoadScene(curIndex + 1);
        }
        else
        {
            // back to the title
            LoadScene(0);
        }
    }

    public void LoadMainScene()
    {
        LoadScene(0);
    }

    public void LoadLevelScene()
    {
        LoadScene(1);
    }

    private void LoadScene(int sceneIndex)
    {
        // Each call starts its own delayed load, so two calls within half a second both load.
        StartCoroutine(WaitForLoadScene(sceneIndex));
    }

    IEnumerator WaitForLoadScene(int sceneIndex)
    {
        float timeStart = Time.realtimeSinceStartup;
        // Real time is used so the half-second delay still runs out while paused, when
        // Time.timeScale is 0.
        while (Time.realtimeSinceStartup < timeStart + 0.5f)
        {
            yield return null;
        }
        SceneManager.LoadScene(sceneIndex);
    }

    public void PauseGame()
    {
        // timeScale is global and carries over into the next loaded scene.
        Time.timeScale = 0;   
        // show the menu
        if (m_PauseMenu)
        {
            m_PauseMenu.enabled = true;
        }
    }

    public void UnPauseGame()
    {
        Time.timeScale = 1.0f;
        // turn off the menu
        if (m_PauseMenu)
        {
            m_PauseMenu.enabled = false;
        }
    }

    public void LoadLevelSelectScene()
    {
        LoadScene(levelSelectSceneIndex);
    }

    public void LoadCreditsScene()
    {
        LoadScene(6);
    }
}
