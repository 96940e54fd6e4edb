/*
 * Keeps one music player alive across scene loads: the first instance becomes the static
 * s_BGMController, and later copies destroy their own object in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BGMController : MonoBehaviour
{
    public static BGMController s_BGMController;

    public bool isStartLogoPlayed = false;

    private AudioSource m_audioSource;

    void Awake()
    {
        if (s_BGMController == null)
        {
            s_BGMController = this;
        } else
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        // The flag is reset just before the check, so each Start calls InitialLoadPage on the
        // first StartmenuLoadPageController found.
        isStartLogoPlayed = false;
        Debug.Log("In start function");
        m_audioSource = GetComponent<AudioSource>();
        if (!isStartLogoPlayed)
        {
            FindObjectOfType<StartmenuLoadPageController>().InitialLoadPage();
            isStartLogoPlayed = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
         // In scene 0 the track is restarted whenever it stops, so it keeps looping there even
         // after StopPlayBGMMusic.
         if (SceneManager.GetActiveScene().buildIndex == 0 && !m_audioSource.isPlaying)
         {
             StartPlayBGMMusic();
         }
    }
    

    public void StopPlayBGMMusic()
    {
        Debug.Log("in stop ");
        m_audioSource.Stop();
    }
    public void StartPlayBGMMusic()
    {
        if (!m_audioSource.isPlaying)
        {
            m_audioSource.Play();
        }
         
    }
}
