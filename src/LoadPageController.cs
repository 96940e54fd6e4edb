using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Story pages at level start. It pauses time, steps through `m_displaySprites`, then shows the
/// dialogue image for `m_waitSeconds` before resuming.
/// </summary>
public class LoadPageController : MonoBehaviour
{
    public GameObject m_LoadPage;
    public List<Sprite> m_displaySprites;
    public Image m_displayImage;
    public Image m_dialogueImage;

    public Button m_nextButton;
    public Button m_pauseButton;

    public float m_waitSeconds;

    [ReadOnly]
    public bool m_isLoadPageOpen;
    [ReadOnly]
    public int m_currentImageIndex;
    
    // Start is called before the first frame update
    void Start()
    {
        InitialLoadPage();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isLoadPageOpen == true) {
            // set image
            m_displayImage.gameObject.SetActive(true);
            // The index stays in 0 to Count-1 because `LoadNextPage` only increments below the
            // last page.
            m_displayImage.sprite = m_displaySprites[m_currentImageIndex];
        } else {
            m_displayImage.gameObject.SetActive(false);
        }
    }

    public void InitialLoadPage() {
        // pause button
        m_pauseButton.enabled = false;

        // Time is paused even with no sprites, and `FinishLoading` sets it back to 1. The pause
        // button stays disabled until then. Both come first, since `FinishLoading` ends at once
        // when it has nothing to wait for.
        Time.timeScale = 0.0f;

        // If there is no sprite, close it
        if (m_displaySprites.Count == 0) {
            StartCoroutine("FinishLoading");
        } else {
            m_LoadPage.SetActive(true);
            m_nextButton.gameObject.SetActive(true);            
            m_dialogueImage.gameObject.SetActive(false);
            m_isLoadPageOpen = true;
            m_currentImageIndex = 0;
            
        }

        Debug.Log("after initial load page");
    }

    public void LoadNextPage() {
        
        if (m_currentImageIndex < m_displaySprites.Count-1) {
            m_currentImageIndex += 1;
        } else {
            m_isLoadPageOpen = false;
            StartCoroutine("FinishLoading");
        }
    }


    IEnumerator FinishLoading() {
        m_nextButton.gameObject.SetActive(false);
        m_dialogueImage.gameObject.SetActive(true);
        m_LoadPage.SetActive(false);

        // resume after wait
        float timeStart = Time.realtimeSinceStartup;
        // Real time is used because `timeScale` is 0 here, and `WaitForSeconds` would never
        // finish.
        while (Time.realtimeSinceStartup < timeStart + m_waitSeconds) {
            yield return null; 
        }

        m_dialogueImage.gameObject.SetActive(false);
        Debug.Log("after wait");
        Time.timeScale = 1.0f;
        m_pauseButton.enabled = true;
        
    }
}
