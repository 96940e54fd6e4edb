/*
 * Runs the level countdown and the end-of-level sequence. Start resolves the sound, score and
 * scene controllers and resets the UI. Update then lowers currentTime each frame. When it reaches
 * zero, InitiateEndOfLevel freezes the game by setting Time.timeScale to 0. After a grace period
 * counted in unscaled time, EndLevel shows the success or fail canvas according to
 * ScoreController. Below the warning threshold the clock grows, flashes and ticks once a second.
 * The public Load methods are forwarders for the end-screen buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour {

    public GameObject m_sceneControllerGameObject;

    public float totalTime;
    public float testingTotalTime;
    /// <summary>
    /// Seconds left at which the clock switches to the warning size, starts flashing and ticking.
    /// </summary>
    public float timeWhenWarningBeepsStart = 10;
    public float timeUntilNextLevel = 5;
    public bool isTesting;


    public Text timeText;
    public int fontSizeNormal = 10;
    public int fontSizeWhenTimeAlmostUp = 15;

    public Color fontColorNormal;
    public Color fontColorFlashing;

    public Image timesUpImage;

    public Canvas m_endLevelCanvasSuccess;
    public Canvas m_endLevelCanvasFail;

    public Text m_endScoreSuccess;
    public Text m_endScoreFail;


    ScoreController m_scoreController;
    SceneController m_sceneController;

    float currentTime;
    float timeUntilEndOfLevel;

    SoundFXController m_soundFX;

    bool m_isAboutToEnd = false;
    bool m_isEnded = false;
    float timeAlmostUpTimer = -1.0f;
    Color lerpedColor;


    // Use this for initialization
    void Start() {

        m_soundFX = FindObjectOfType<SoundFXController>();
        m_scoreController = FindObjectOfType<ScoreController>();

        m_sceneController = m_sceneControllerGameObject.GetComponent<SceneController>();

        m_endLevelCanvasSuccess.enabled = false;
        m_endLevelCanvasFail.enabled = false;

        // Grace period between the time-up freeze and the result screen; it is counted with
        // unscaled time because timeScale is 0 by then.
        timeUntilEndOfLevel = 3.0f;

        m_isEnded = false;
        m_isAboutToEnd = false;
        timeAlmostUpTimer = -1.0f;

        timeText.fontSize = fontSizeNormal;
        timeText.color = fontColorNormal;
        timesUpImage.enabled = false;

        // isTesting swaps in testingTotalTime so a level can be played with a shorter or longer
        // clock.
        if (isTesting) {
            currentTime = testingTotalTime;
        }
        else {
            currentTime = totalTime;
        }
    }

    // Update is called once per frame
    void Update() {
        // After InitiateEndOfLevel sets timeScale to 0, deltaTime is 0, so currentTime stops just
        // below zero.
        currentTime -= Time.deltaTime;
        // Once time is out the clock keeps showing "Time out!!!".
        if (!m_isAboutToEnd) {
            // On the frame time runs out this still formats a slightly negative value. For example
            // -0.02 truncates to minutes 0 and seconds 0, giving "0 : 00" before the text is
            // replaced.
            timeText.text = GetTimeInFormat();
        }

        // The flag is set right after, so the freeze, sound and image happen once.
        if (currentTime <= 0 && !m_isAboutToEnd) {
            InitiateEndOfLevel();
            m_isAboutToEnd = true;
        }

        if (m_isAboutToEnd) {
            timeUntilEndOfLevel -= Time.unscaledDeltaTime;
        }

        // m_isEnded keeps EndLevel to a single call even though Update keeps running while frozen.
        if (m_isAboutToEnd && timeUntilEndOfLevel < 0 && !m_isEnded) {
            EndLevel();
            m_isEnded = true;
        }

        // With timeScale at 0 after time-up, Time.time stops, so the flash colour freezes where it
        // was.
        if (currentTime < timeWhenWarningBeepsStart) {
            timeText.fontSize = fontSizeWhenTimeAlmostUp;
            // PingPong over 0.5 moves the lerp factor 0 to 0.5 and back each second, so the colour
            // only reaches halfway to fontColorFlashing; at Time.time 0.25 the factor is 0.25.
            lerpedColor = Color.Lerp(fontColorNormal, fontColorFlashing, Mathf.PingPong(Time.time, 0.5f));
            timeText.color = lerpedColor;

            timeAlmostUpTimer -= Time.deltaTime;

            // timeAlmostUpTimer starts at -1, so the first tick sounds on the first warning frame,
            // then once per second until currentTime reaches zero.
            if (timeAlmostUpTimer < 0 && currentTime > 0) {
                m_soundFX.ActivateClockTickNoise();
                timeAlmostUpTimer = 1.0f;
            }
        }
    }

    void EndLevel() {

        if (m_scoreController.CheckIfAchieveGoal()) {

            int currentIndex = SceneManager.GetActiveScene().buildIndex;
            // GetInt returns 0 when the key is absent. With current index 3, next is 4: it is
            // stored if the saved value is 2 and left alone if it is 5.
            int maxAbleIndex = PlayerPrefs.GetInt("MaxAbleScene");
            int next = currentIndex + 1;
            if (next > maxAbleIndex) {
                PlayerPrefs.SetInt("MaxAbleScene",next);
            }



            Debug.Log("in is pass");

            m_endLevelCanvasSuccess.enabled = true;
            m_endScoreSuccess.text = m_scoreController.GetScore().ToString();
            m_scoreController.CheckIfHighScore();
            m_soundFX.ActivateWinningNoise();
        }
        else {

            m_soundFX.ActivateLevelLoseNoise();
            m_endLevelCanvasFail.enabled = true;
            m_endScoreFail.text = m_scoreController.GetScore().ToString();
        }
    }

    public void LoadCurrentLevel() {
        m_sceneController.LoadCurrentLevel();
    }

    public void LoadNextLevel() {
        m_sceneController.LoadNextLevel();
    }

    public void LoadHomeScene() {
        m_sceneController.LoadMainScene();
    }

    /// <summary>
    /// Truncates to whole units: 75.4 gives minutes 1 and seconds 15, shown as "1 : 15"; 65 gives
    /// "1 : 05" through the zero-padding branch.
    /// </summary>
    string GetTimeInFormat() {
        float displayTime = currentTime;

        int minutes = (int)(displayTime / 60);
        int seconds = (int)(displayTime % 60);
        string displayString = "";
        if (seconds < 10) {
            displayString = minutes.ToString("F0") + " : 0" + seconds.ToString("F0");
        }
        else {
            displayString = minutes.ToString("F0") + " : " + seconds.ToString("F0");
        }


        return displayString;


    }

    void InitiateEndOfLevel() {

        timeText.text = "Time out!!!";

        Time.timeScale = 0;
        m_soundFX.ActivateTimeEndNoise();
        timesUpImage.enabled = true;
        // Stops the AudioSource on the main camera. It assumes that camera has one, because
        // GetComponent returns null otherwise.
        Camera.main.gameObject.GetComponent<AudioSource>().Stop();
    }

}
