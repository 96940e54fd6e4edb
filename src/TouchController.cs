/*
 * Turns the first touch on screen into a 2D world-space input vector for this object's
 * Rigidbody2D-based movement. GetAndroidInput keeps moveAllowed between calls, so a drag only
 * drives the object if it began on or near it. GetAndroidInputTap just reports where the first
 * touch is in the world.
 */
using UnityEngine;

public class TouchController : MonoBehaviour {
    private float deltaX;
    private float deltaY;
    private Rigidbody2D m_rb2d;
    /// <summary>
    /// Set when a touch begins on or near the object and cleared only by TouchPhase.Ended, so it
    /// lasts across frames and Stationary phases.
    /// </summary>
    private bool moveAllowed;

	// Use this for initialization
	void Start () {
        m_rb2d = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Gives the offset from the object to the finger while a permitted drag moves; Began,
    /// Stationary, Canceled and Ended return zero.
    /// </summary>
    public Vector2 GetAndroidInput()
    {
        Vector2 inputvector = Vector2.zero;


        //Get initial touch
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            // ScreenToWorldPoint returns a Vector3; assigning it to Vector2 drops z.
            Vector2 v = Camera.main.ScreenToWorldPoint(touch.position);
            Vector2 vitemp = new Vector2(transform.position.x, transform.position.y);
            Vector2 minusvector = v - vitemp;
            float mag = minusvector.magnitude;

            //Do lines depending on input received
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    // The if covers only the next statement; the distance check below runs
                    // regardless, so either a hit on this collider or a touch within 1.5 world
                    // units permits the drag.
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(v))
                        moveAllowed = true;
                        if (mag < 1.5)
                        {
                            moveAllowed = true;
                        }
                    inputvector = Vector2.zero;
                    break;

                    //Calculate change in Touch position
                case TouchPhase.Moved:
                    if (moveAllowed == true)
                    {
                        float _rposX = transform.position.x;
                        float _rposY = transform.position.y;
                        Vector2 rbpos = new Vector2(_rposX, _rposY);
                        // Not normalised: object at (0,0) and finger at (2,1) give (2,1), so a
                        // farther finger gives a larger input.
                        inputvector = v - rbpos;
                    }
                    break;

                    //Nothing changes once the finger is lifted
                case TouchPhase.Ended:
                    inputvector = Vector2.zero;
                    moveAllowed = false;
                    break;

            }
        }
        return inputvector;
    }

    /// <summary>
    /// Returns zero when nothing touches the screen, which matches a touch at the world origin.
    /// </summary>
    public Vector2 GetAndroidInputTap()
    {
        Vector2 inputvector = Vector2.zero;


        //Get initial touch
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            inputvector = Camera.main.ScreenToWorldPoint(touch.position);
        }
        return inputvector;
    }
}
