using UnityEngine;

/// <summary>
/// Steers the blob toward the last tap using force, mirroring each force onto the blob nodes. It
/// also clamps speed and brakes near the goal.
/// </summary>
public class PlayerCharacterController : MonoBehaviour
{



    // Player game object variables
    public float m_thrust;
    public float m_stoppingDistance = 1f;
    private Rigidbody2D rb2D;
    private Transform m_transform;
    
    // Max Speed
    public float m_MaxSpeed;
    public float m_CurrentSpeed;
    public float m_TimeUntilClamping;

    // Touch controller script
    private TouchController m_touchController;

    // Speed ofer max
    private float m_SpeedOverMax;
    private bool m_HasCollidedWithForceObject;

    //// Player mesh stuff
    private MeshGenerator m_playerMesh;
    private GameObject[] m_blobNodes;
    private int m_numOfBlobNodes;

    // Goal touch screen position
    private Vector2 m_goalPosition;
    
    // Timer when player collides with wall
    private float m_collisionTimer;

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        m_transform = GetComponent<Transform>();
        m_playerMesh = GetComponent<MeshGenerator>();

        m_touchController = GetComponent<TouchController>();

        m_blobNodes = m_playerMesh.GetBlobNodes();
        m_numOfBlobNodes = m_playerMesh.GetBlobNodeCount();

        m_goalPosition = new Vector2(0.0f, 0.0f);

        m_collisionTimer = 0.2f;





    }

    // FixedUpdate is called once per physics step, so forces and impulses add up per step and
    // not per rendered frame
    void FixedUpdate()
    {
        // Skips steering while time is paused or slowed, such as during story pages at `timeScale`
        // 0.
        if (Time.timeScale < 0.9f) {
            return;
        }

        // for assisted movement

        if (m_HasCollidedWithForceObject == true)
        {
            // While touching a force-adding object, and for 0.3 seconds after, max-speed clamping
            // is held off so currents can push past `m_MaxSpeed`.
            m_TimeUntilClamping = 0.3f;
        }
        else if (m_TimeUntilClamping > 0.0f)
        {
            m_TimeUntilClamping = m_TimeUntilClamping - Time.deltaTime;
        }

        ///////////////////////////////
        ///  Get input android touch
        if (m_touchController.GetAndroidInputTap() != Vector2.zero)
        {
            // Only a nonzero tap replaces the goal. Zero means no tap, so a tap exactly at the
            // world origin is ignored.
            m_goalPosition = m_touchController.GetAndroidInputTap();
        }

        // Setting up new force and amount of distance to goal position
        Vector2 newThrust = m_transform.position;
        Vector2 difference = m_goalPosition - newThrust;
        float distance = difference.magnitude;

        newThrust = difference;
        newThrust *= m_thrust;
        // Offset times `m_thrust`, capped at `m_thrust`. With 50, an offset of 0.1 gives 5 and an
        // offset of 3 gives 50.
        newThrust = Vector2.ClampMagnitude(newThrust, m_thrust);




        // Over max speed
        m_SpeedOverMax = rb2D.velocity.magnitude - m_MaxSpeed;

        // Pulls of 10 or less move only the nodes. With `m_thrust` 50, the body stops being pulled
        // once the goal is within 0.2.
        if (newThrust.magnitude > 10f)
        {
            rb2D.AddForce(newThrust);
        }

        AddForceToBlobNodes(newThrust, false);

        // apply clamping force
        if (m_SpeedOverMax > 0 && m_TimeUntilClamping <= 0)
        {

            Vector2 maxSpeedClamping = rb2D.velocity;
            maxSpeedClamping.Normalize();
            // Impulse equal to the excess speed, against the motion. At speed 12 with max 10, that
            // is an impulse of 2 backward.
            maxSpeedClamping = maxSpeedClamping * -m_SpeedOverMax;
            rb2D.AddForce(maxSpeedClamping, ForceMode2D.Impulse);

            AddForceToBlobNodes(maxSpeedClamping, true);
        }



        // move to slowly
        if (distance < m_stoppingDistance)
        {
            
            float clampAmount = rb2D.velocity.magnitude;
            // Braking grows with closeness. At half the stopping distance it counters half the
            // speed, and at the goal all of it.
            clampAmount = clampAmount * (1 - (distance / m_stoppingDistance));
            //Clamp force
            Vector2 clampVect = rb2D.velocity;
            clampVect.Normalize();
            clampVect = clampVect * -clampAmount;
            rb2D.AddForce(clampVect, ForceMode2D.Impulse);
            AddForceToBlobNodes(clampVect, true);

        }

        // update player speed
        m_CurrentSpeed = rb2D.velocity.magnitude;

    }


    // Get event when player collides with various objects
    void OnTriggerStay2D(Collider2D col)
    {
        // Force adding collision detection
        
        if (col.gameObject.layer == LayerMask.NameToLayer("ForceAddingObjects"))
        {
            m_HasCollidedWithForceObject = true;
        }

    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("ForceAddingObjects"))
        {
            m_HasCollidedWithForceObject = false;
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {

        // After 0.2 seconds of continuous contact, the goal is moved to the current position so
        // the blob stops pressing into the wall.
        m_collisionTimer -= Time.deltaTime;
        if (m_collisionTimer < 0)
        {

            m_goalPosition = gameObject.transform.position;
            m_collisionTimer = 0.2f;


        }


    }

    void OnCollisionExit2D(Collision2D collision)
    {
        // Reset so the next contact waits the full 0.2 seconds again.
        m_collisionTimer = 0.2f;
    }


    // Method that will add force to blob nodes scripts. IS IMPULSE == TRUE == ADD IMPULSE FORCE
    void AddForceToBlobNodes(Vector2 forceToApply, bool isImpulse)
    {

        if (isImpulse)
        {
            // Starts at 1, so node 0 gets no force here.
            for (int count = 1; count < m_numOfBlobNodes; count++)
            {
                m_blobNodes[count].GetComponent<Rigidbody2D>().AddForce(forceToApply, ForceMode2D.Impulse);
            }
        }
        else
        {
            for (int count = 1; count < m_numOfBlobNodes; count++)
            {
                m_blobNodes[count].GetComponent<Rigidbody2D>().AddForce(forceToApply);
            }
        }
    }

}
