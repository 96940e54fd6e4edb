/*
 * Shows one tutorial panel at a time: the current enum state picks an index, and each frame
 * exactly that entry of m_tutorialGameObjects is made active. MoveToTutorialState is called with
 * an int to change panel, and MoveToNextScene loads a scene by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour {

    public GameObject[] m_tutorialGameObjects;

    /// <summary>
    /// Values 0 to 3 in this order match the indexes passed to DisableOtherObjects and the
    /// positions in m_tutorialGameObjects.
    /// </summary>
    enum TutorialState
    {
        TUTORIAL_STATE_COLLECTION_ZONE,
        TUTLRIAL_STATE_COOK_ZONE,
        TUTLRIAL_TRASH_ZONE,
        TUTORIAL_SERVE_ZONE
    }

    [ReadOnly]
    TutorialState m_tutorialState;

    // Use this for initialization
    void Start () {
        m_tutorialState = TutorialState.TUTORIAL_STATE_COLLECTION_ZONE;
	}
	
	// Update is called once per frame
	void Update () {
        // Re-applied every frame, so a panel switched on or off elsewhere is reset on the next
        // Update.
        switch(m_tutorialState)
        {
            case TutorialState.TUTORIAL_STATE_COLLECTION_ZONE:
                DisableOtherObjects(0);
                break;

            case TutorialState.TUTLRIAL_STATE_COOK_ZONE:
                DisableOtherObjects(1);
                break;

            case TutorialState.TUTLRIAL_TRASH_ZONE:
                DisableOtherObjects(2);
                break;

            case TutorialState.TUTORIAL_SERVE_ZONE:
                DisableOtherObjects(3);
                break;
        }


    }

    void DisableOtherObjects(int index)
    {
        // Walks exactly four entries; the array needs at least four elements or this throws.
        for(int i=0; i < 4; i++)
        {
            if(i != index)
            {
                m_tutorialGameObjects[i].SetActive(false);
            }
            else
            {
                m_tutorialGameObjects[i].SetActive(true);
            }
        }
    }

    public void MoveToTutorialState(int index)
    {
        // No range check: an int outside 0 to 3 matches no case in Update, so the last shown panel
        // stays.
        m_tutorialState = (TutorialState)index;
    }

    public void MoveToNextScene(int index)
    {
        SceneManager.LoadScene(index);
    }
}
