/*
 * Drives an enemy that heads for a random ingredient from the generator's list, stops on reaching
 * it and eats it after eatTime seconds. Once the player character comes within runDistance, it
 * flees directly away from the player at runSpeed and lets go of any ingredient it was holding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy_Eat : MonoBehaviour
{

    public float Speed;
    public float runSpeed;
    public float runDistance;
    public bool isEscape;
    public bool isEating;

    private AutoGenerateObjects ingredientGenerator;

    public float eatTime;
    private GameObject target;

    private Rigidbody2D rb2D;
    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        ingredientGenerator = GameObject.FindObjectOfType<AutoGenerateObjects>();
        rb2D = GetComponent<Rigidbody2D>();
        player = GameObject.Find("PlayerCharacter");
        isEscape = false;
        isEating = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The Vector2 cast drops z, so distance is measured in the 2D plane only.
        float distance = ((Vector2)(transform.position - player.transform.position)).magnitude;
        // isEscape is set back to false only in Start, so once triggered the enemy keeps fleeing.
        if (distance < runDistance) {
            isEscape = true;
        }

        if (isEscape == false) {
            if (target != null) {
                Vector2 direction = (target.transform.position - transform.position);
                direction.Normalize();

                rb2D.velocity = direction * Speed;
            } else {
                // With an empty list target stays null and the search repeats next frame; an eaten
                // target compares as null after Destroy, so a new one is picked.
                FindRandomIngredient();
            }
        } else {
            Vector2 direction = transform.position - player.transform.position;

            direction.Normalize();

            if (isEating) {
                // Cancels the eat timer and lets go of the ingredient, unless it is gone already.
                StopAllCoroutines();
                if (target) {
                    target.GetComponent<Ingredient>().isCaught = false;
                }
                isEating = false;
            }

            rb2D.velocity = direction * runSpeed;

        }

    }


    void FindRandomIngredient() {
        List<GameObject> ingredients = ingredientGenerator.generatedNormalIngredients;
        if (ingredients.Count > 0) {
            int ingredientIndex = Random.Range(0, ingredients.Count);
            target = ingredients[ingredientIndex];
        }
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Touching another ingredient on the way does nothing; only the chosen target starts the
        // eat timer.
        if (collision.gameObject.tag == "ingredient" && isEscape == false) {
            if (target == collision.gameObject) {
                Ingredient ingredient = collision.gameObject.GetComponent<Ingredient>();
                StartCoroutine(EatFoods(ingredient));
            }
        }
    }

    IEnumerator EatFoods(Ingredient ingredient) {
        rb2D.velocity = Vector2.zero;

        ingredient.isCaught = true;

        isEating = true;

        yield return new WaitForSeconds(eatTime);

        // Ingredient's Update reads this flag and destroys the ingredient, which also removes it
        // from the generator's list.
        ingredient.isEaten = true;

        isEating = false;

    }

}
