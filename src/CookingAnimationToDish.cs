using UnityEngine;

/// <summary>
/// Flies straight at objectToFlyTowards at constant speed thrust, re-aimed every frame, and
/// destroys itself on touching an object tagged "Dish".
/// </summary>
public class CookingAnimationToDish : MonoBehaviour
{
    public GameObject objectToFlyTowards;
    public float thrust = 40;
    private Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 pos = gameObject.transform.position;
        Vector2 dir = objectToFlyTowards.transform.position - (Vector3)pos;
        dir.Normalize();
        dir *= thrust;
        rb.velocity = dir;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Dish"){
            Destroy(gameObject);
        }
    }
}
