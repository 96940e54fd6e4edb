/*
 * Cycles a current between an active phase lasting duration seconds and a pause lasting
 * timeBetweenIntervals seconds, both counted down with Time.deltaTime in Update. While active, any
 * object staying in its trigger gets an impulse of direction times thrust on each physics step,
 * and the sprite drops to 0.2 alpha while paused.
 */
using UnityEngine;

public class Current : MonoBehaviour
{
    public Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        isActive = true;
        m_TimeToEndOfCurrent = duration;
        m_TimeToNextCurrent = timeBetweenIntervals;
        m_currentSprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive && m_TimeToEndOfCurrent > 0)
        {
            m_TimeToEndOfCurrent -= Time.deltaTime;
            return;
        }

        if (isActive && m_TimeToEndOfCurrent < 0)
        {
            isActive = false;
            // Reloading the timer here gives the next active phase its full length.
            m_TimeToEndOfCurrent = duration;
            Color currentColor = m_currentSprite.color;
            currentColor.a = 0.2f;
            m_currentSprite.color = currentColor;
            return;
        }

        if (!isActive && m_TimeToNextCurrent > 0)
        {
            m_TimeToNextCurrent -= Time.deltaTime;
            return;
        }

        if (!isActive && m_TimeToNextCurrent < 0)
        {
            isActive = true;
            m_TimeToNextCurrent = timeBetweenIntervals;
            Color currentColor = m_currentSprite.color;
            currentColor.a = 1;
            m_currentSprite.color = currentColor;
            return;
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (isActive)
        {
            rb = col.gameObject.GetComponent<Rigidbody2D>();
            // Because this is an impulse on every step the body stays inside, the total push grows
            // with the time spent in the current.
            rb.AddForce(direction * thrust, ForceMode2D.Impulse);
        }
        return;
    }

    public float thrust;
    public float duration;
    public float timeBetweenIntervals;
    public Vector3 direction;
    private float m_TimeToNextCurrent;
    private float m_TimeToEndOfCurrent;

    private SpriteRenderer m_currentSprite;

    private bool isActive;
}
