/*
 * Gives an ingredient a random starting drift, caps its speed each frame, freezes it while caught
 * and destroys it once eaten or when it touches an object tagged testing whose
 * CollectionController is not full.
 */
using UnityEngine;

public class Ingredient : MonoBehaviour
{

    private Rigidbody2D rb2D;
    private Vector2 iniVelocity;    

    private AutoGenerateObjects ingredientGenerator;


    public string ingredient_Name;
    public float maxSpeed;

    [ReadOnly]
    public bool isCaught;

    [ReadOnly]
    public bool isEaten;


    // Start is called before the first frame update
    void Start()
    {
        
        isCaught = false;
        isEaten = false;
        
        rb2D = GetComponent<Rigidbody2D>();        

        iniVelocity.x = Random.Range(-1f, 1f);
        iniVelocity.y = Random.Range(-1f, 1f);
        rb2D.velocity = iniVelocity;
        

        ingredientGenerator = GameObject.FindObjectOfType<AutoGenerateObjects>();

    }

    // Update is called once per frame
    void Update()
    {
        if (isCaught) {
            rb2D.velocity = Vector2.zero;
        }

        if (isEaten) {
            DestroyIngredient();
        }

        Vector2 currentVelocity = rb2D.velocity;

        // Comparing squared magnitudes skips a square root; with maxSpeed 3, a velocity of (4, 0)
        // is clamped to (3, 0).
        if (currentVelocity.sqrMagnitude > maxSpeed * maxSpeed) {
            currentVelocity = Vector2.ClampMagnitude(currentVelocity, maxSpeed);
            rb2D.velocity = currentVelocity;
        }

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "testing" && collision.gameObject.GetComponent<CollectionController>().isFullWithIngredients == false) {
            DestroyIngredient();
        }
    }

    /// <summary>
    /// The generator is told first so its list drops the object before Destroy removes it.
    /// </summary>
    void DestroyIngredient() {
        ingredientGenerator.DestroyIngredient(gameObject);
        Destroy(gameObject);
    }
}
