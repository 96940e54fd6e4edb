/*
 * Pushes any Rigidbody2D inside its trigger with a force whose strength falls off linearly from
 * the centre to the sprite's radius. The direction is the outward direction turned by 180 plus
 * m_RotateForceBy degrees about z.
 */
using UnityEngine;

public class Whirlpool : MonoBehaviour
{
    
     public Rigidbody2D rb;

    public float m_Thrust;

    public Vector3 forceDirection;
    public float m_ForceMagnitude;

    public float m_RotateForceBy;

    public float m_whirlPoolRadius;

    GameObject m_ObjectCollidedWith;

    SpriteRenderer m_WhirlpoolSprite;

    // Start is called before the first frame update
    void Start()
    {
        m_WhirlpoolSprite = GetComponent<SpriteRenderer>();
        // Radius is the length of the bounds' half-size diagonal, so it reaches the sprite's
        // corners.
        m_whirlPoolRadius = m_WhirlpoolSprite.bounds.extents.magnitude;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay2D(Collider2D col)
    {
        m_ObjectCollidedWith = col.gameObject;
        forceDirection = m_ObjectCollidedWith.transform.position - gameObject.transform.position;
        forceDirection.Normalize();
        // Distance 1 in radius 2 with thrust 10 gives (1 - 0.5) * 10 = 5. At the centre it is the
        // full thrust, and beyond the radius the value turns negative.
        m_ForceMagnitude = 1.0f - (m_ObjectCollidedWith.transform.position - gameObject.transform.position).magnitude / m_whirlPoolRadius;
        m_ForceMagnitude *= m_Thrust;
        // Adding 180 reverses the outward vector, so 0 pulls straight to the centre and 90 pushes
        // sideways into a swirl.
        forceDirection = Quaternion.Euler(0, 0, 180 + m_RotateForceBy) * forceDirection;
        // Every collider staying in the trigger needs a Rigidbody2D, since rb is used without a
        // check.
        rb = col.gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(forceDirection * m_ForceMagnitude);
    }
}
