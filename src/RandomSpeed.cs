using UnityEngine;

public class RandomSpeed : MonoBehaviour
{
    // Start is called before the first frame update
    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Integer `Random.Range` excludes the maximum, so each axis gets a whole number from -10
        // to 9.
        rb.velocity = new Vector2(Random.Range(-10, 10), Random.Range(-10, 10));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
