/*
 * Plays one-shot sound effects for game events, each through its own public method that other
 * scripts call (Timer calls the tick, time-up, win and lose sounds). Each method returns silently
 * when its clip is unassigned, so a missing clip never throws. Otherwise it hands the clip to
 * AudioSource.PlayClipAtPoint at the main camera's position. The vomit sound is the only throttled
 * one: Update counts vomitTimer down and ActivateVomitNoise only plays when it has run out.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class SoundFXController : MonoBehaviour {

    /// <summary>
    /// Clips are assigned in the Inspector; any of them may be left empty, and the matching
    /// Activate method then does nothing.
    /// </summary>
    public AudioClip vomitNoise;
    public AudioClip startCookingNoise;
    public AudioClip finishCookingNoise;
    public AudioClip goodServeNoise;
    public AudioClip badServeNoise;
    public AudioClip levelEndLoseNoise;
    public AudioClip levelEndNoise;
    public AudioClip timeEndsNoise;
    public AudioClip collectIngredientNoise;
    public AudioClip winningNoise;
    public AudioClip newCustomerNoise;
    public AudioClip obstacleCollisionNoise;
    public AudioClip applauseNoise;
    public AudioClip clockTickNoise;
    public AudioClip blobFullNoise;
    public AudioClip cantCookNoise;
    public AudioClip buttonPressNoise;

    /// <summary>
    /// Cooldown in seconds for the vomit sound; starting at 0.1 means vomit requests in roughly the
    /// first tenth of a second are dropped.
    /// </summary>
    private float vomitTimer = 0.1f;


    // Update is called once per frame
    void Update() {
        // Counts down only while positive, so the timer stops a little below zero, just past its
        // last step, and stays there until the next vomit sound resets it.
        if (vomitTimer > 0) {
            vomitTimer -= Time.deltaTime;
        }
    }    

    /// <summary>
    /// Can be called every frame. The cooldown limits playback to about one clip per 0.1 seconds,
    /// so calls in between are ignored rather than queued.
    /// </summary>
    public void ActivateVomitNoise() {
        if(vomitNoise == null) {
            return;
        }

        // Strictly below zero is required; after a play the timer is reset to 0.1, and about 0.1
        // seconds of Update ticks must pass before the next play.
        if(vomitTimer < 0) {
            // PlayClipAtPoint creates a temporary audio object at the camera and removes it when
            // the clip ends, so overlapping calls each get their own voice. Camera.main must find
            // a camera tagged MainCamera.
            AudioSource.PlayClipAtPoint(vomitNoise, Camera.main.gameObject.transform.position);
            vomitTimer = 0.1f;
        }
    }

    public void ActivateStartCookingNoise() {
        if(startCookingNoise == null) {
            return;
        }
        AudioSource.PlayClipAtPoint(startCookingNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateFinishCookingNoise() {
        if (finishCookingNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(finishCookingNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateGoodServeNoise() {
        if(goodServeNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(goodServeNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateBadServeNoise() {
        if (badServeNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(badServeNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateLevelEndNoise() {
        if (levelEndNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(levelEndNoise, Camera.main.gameObject.transform.position);
    }

    /// <summary>
    /// Reads the timeEndsNoise field; Timer calls this when the countdown reaches zero.
    /// </summary>
    public void ActivateTimeEndNoise() {

        if (timeEndsNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(timeEndsNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateCollectIngredientNoise() {
        if (collectIngredientNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(collectIngredientNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateWinningNoise() {

        if (winningNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(winningNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateNewCustomerNoise() {

        if (newCustomerNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(newCustomerNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateObstacleCollisionNoise() {

        // Unity's bool conversion of an Object is false for null and for destroyed assets, so it
        // guards the same way as the null checks elsewhere.
        if (!obstacleCollisionNoise) {
            return;
        }

        AudioSource.PlayClipAtPoint(obstacleCollisionNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateApplauseNoise() {

        if (applauseNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(applauseNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateClockTickNoise() {

        if (clockTickNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(clockTickNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateBlobFullNoise() {

        if (blobFullNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(blobFullNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateCantCookNoise() {

        if (cantCookNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(cantCookNoise, Camera.main.gameObject.transform.position);
    }

    /// <summary>
    /// Plays the levelEndLoseNoise clip; Timer calls it on the failure branch of EndLevel.
    /// </summary>
    public void ActivateLevelLoseNoise() {
        if (levelEndLoseNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(levelEndLoseNoise, Camera.main.gameObject.transform.position);
    }

    public void ActivateButtonPressNoise() {
        if (buttonPressNoise == null) {
            return;
        }

        AudioSource.PlayClipAtPoint(buttonPressNoise, Camera.main.gameObject.transform.position);
    }
}
