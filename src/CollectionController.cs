/*
 * Holds the ingredients a player carries, shows them in up to three UI slots and turns them into a
 * dish. Collected names go on a stack, with a parallel list of sprites. Touching a cook zone
 * copies the stack into a pending list and empties the carried items; after m_timeToCook seconds,
 * Update hands that list to the DishGenerator and shows the result. The dish is held until
 * ServeFood or Vomit takes it, and no new cooking starts while one is held. When the player is
 * full, collisions between the player and ingredient layers are switched off for the whole physics
 * scene.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System.Linq;
public class CollectionController : MonoBehaviour
{
    /// <summary>
    /// Names of carried ingredients, newest on top; m_sprites is filled and cleared alongside it,
    /// so the two counts stay equal.
    /// </summary>
    public Stack<string> collections = new Stack<string>();
    public Image m_collectedIngredientUIImage1;
    public Image m_collectedIngredientUIImage2;
    public Image m_collectedIngredientUIImage3;
    public GameObject m_collectionIngredient1;
    public GameObject m_collectionIngredient2;
    public bool ableThirdImage;

    public float animationThrust = 3f;

    public Dish m_dish;
    public GameObject m_generatedDish;
    public float m_timeToCook = 2f;

    public GameObject m_cookingAnimationObject;
    public GameObject m_dishZone;
    public GameObject m_soundController;
    public LayerMask playerLayer;
    public LayerMask ingredientLayer;
    [ReadOnly] 
    public bool isFullWithIngredients;

    private GameObject m_dialogFullBubble;
    /// <summary>
    /// Seconds after a pickup during which touching an ingredient whose name is already carried is
    /// ignored.
    /// </summary>
    private float m_timeUntilSameIngredientCanBeCollected = 0.1f;
    private ParticleSystem m_cookingParticle;
    private float m_collisionNoiseTimer = 0.5f;

    private float m_currentCookTimer;
    private DishGenerator m_dishGenerator;
    private bool m_startCooking = false;
    private string[] m_temCollections;
    /// <summary>
    /// Pending names waiting for the cook timer; CookDish replaces it with an empty list once the
    /// dish is made.
    /// </summary>
    private List<string> m_temCollectionsList;
    public List<Sprite> m_sprites;

    private float m_dialogTimer = -1f;
    private float m_ingredientCollisionTimer = 0f;
    private SoundFXController m_soundFX;
    private int maxIngredientNum;

    // Start is called before the first frame update
    void Start()
    {
        m_dialogFullBubble = transform.Find("ImFullBubble").gameObject;
        m_soundFX = FindObjectOfType<SoundFXController>();
        m_temCollectionsList = new List<string>();
        m_sprites = new List<Sprite>();
        m_collectedIngredientUIImage1.enabled = false;
        m_collectedIngredientUIImage2.enabled = false;
        m_collectedIngredientUIImage3.enabled = false;
        m_dishGenerator = GetComponent<DishGenerator>();
        m_dish = null;
        // NameToLayer returns a layer index, which is stored in these LayerMask fields and passed
        // on as an index to IgnoreLayerCollision.
        playerLayer = LayerMask.NameToLayer("player");
        ingredientLayer = LayerMask.NameToLayer("ingredient");
        isFullWithIngredients = false;
        if (ableThirdImage)
        {
            maxIngredientNum = 3;
        }
        else
        {
            maxIngredientNum = 2;
        }
        m_cookingParticle = GetComponentInChildren<ParticleSystem>();
        m_cookingParticle.Stop();
        m_generatedDish.SetActive(false);
        
    }

    // Update is called once per frame
    void Update()
    {
        if(m_dialogTimer > 0)
        {
            m_dialogTimer -= Time.deltaTime;
            UpdateDialogBubble();
        }

        // Rechecked every frame, so emptying the stack restores player–ingredient collisions on
        // the next frame.
        if (collections.Count < maxIngredientNum)
        {
            isFullWithIngredients = false;
            Physics2D.IgnoreLayerCollision(playerLayer, ingredientLayer, false);
        }
        else
        {
            isFullWithIngredients = true;
            Physics2D.IgnoreLayerCollision(playerLayer, ingredientLayer, true);
        }
        
        if (Input.GetKeyDown(KeyCode.Space))
        {
            CookDish();
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            Vomit();
        }
        // The timer is checked before it is decremented, so the dish appears on the first frame
        // after m_timeToCook has run out; with 2 seconds it is ready a little over 2 seconds after
        // the zone was touched.
        if (m_startCooking){
            if(m_currentCookTimer < 0f)
            {
                CookDish();
                m_startCooking = false;
            }
            m_currentCookTimer -= Time.deltaTime;
        }

        if( m_ingredientCollisionTimer > 0)
        {
            m_ingredientCollisionTimer -= Time.deltaTime;
        }
        if( m_collisionNoiseTimer > 0)
        {
            m_collisionNoiseTimer -= Time.deltaTime;
        }
    }

    public void StartCooking()
    {
        if(m_dish!= null)
        {
            return;
        }
        if(collections.Count == 0)
        {
            return;
        }
        // Stack.ToArray returns items in pop order, so the pending list is newest first; carrying
        // A, then B, then C gives C, B, A.
        m_temCollections = collections.ToArray();
        m_temCollectionsList = m_temCollections.OfType<string>().ToList();
        // The carried items are cleared as cooking starts, so the player can collect again while
        // the dish cooks.
        VomitIngredients();
        StartCookingAnimation();
        m_soundFX.ActivateStartCookingNoise();
    }

    void CookDish()
    {
        if(m_dish != null)
        {
            return;
        }
        // Also guards the Space key path, which calls CookDish directly and only makes a dish
        // while a pending list exists.
        if(m_temCollectionsList.Count == 0)
        {
            return;
        }
        GenerateDishWithIngredients(m_temCollectionsList);
        m_generatedDish.SetActive(true);
        m_generatedDish.GetComponent<SpriteRenderer>().sprite = m_dish.dish_Sprite;
        m_temCollectionsList = new List<string>();
        // Anything collected while the dish was cooking is discarded here.
        VomitIngredients();
        m_soundFX.ActivateFinishCookingNoise();
    }

    private void GenerateDishWithIngredients(List<string> ingredients){
        m_dish = m_dishGenerator.GenerateDish(ingredients);
    }



    private void OnTriggerEnter2D(Collider2D collision)
    {
        string tag = collision.gameObject.tag;
        switch (tag)
        {
            case ("ingredient"):
                // m_sprites.Count is the number of carried items. At three, or at two when there
                // is no third slot, the full bubble is shown instead.
                if(m_sprites.Count < 3)
                {
                    string collected = collision.gameObject.GetComponent<Ingredient>().ingredient_Name;
                    // A name that is already carried is skipped only within the short window after
                    // the last pickup; after that, duplicates are accepted.
                    if(collections.Contains(collected) && m_ingredientCollisionTimer > 0f)
                    {
                        break;
                    }else if(m_sprites.Count == 2 && !ableThirdImage)
                    {
                        // show not to be able to add more ingredients
                        ActivateDialogBubble();
                        break;
                    }
                    else
                    {
                        // CollectIngredient picks the fly-to point from the sprite count before
                        // adding, and AddSpriteToUI then redraws all slots, so this order matters.
                        m_ingredientCollisionTimer = m_timeUntilSameIngredientCanBeCollected;
                        Sprite spriteToCollect = collision.gameObject.GetComponent<SpriteRenderer>().sprite;
                        collections.Push(collected);
                        CollectIngredient(spriteToCollect);
                        AddSpriteToUI();    
                        m_soundFX.ActivateCollectIngredientNoise();
                    }
                    
                }else
                {
                    ActivateDialogBubble();
                }

                break;
            case ("cookZone"):
                TriggerCooking();
                break;
            case ("TrashCan"):
                Vomit();
                break;
            case ("Obstacle"):
                TriggerCollisionNoise();
                break;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        string tag = collision.gameObject.tag;
        switch (tag)
        {
            case ("cookZone"):
                break;
            case ("TrashCan"):
                break;
        }
    }

    void CollectIngredient(Sprite sprite){
        // add sprite to UI and add to collections
        ActivateAnimationToCollectionZone();
        m_sprites.Add(sprite);
    }

    /// <summary>
    /// Pops everything and then reverses, so the list comes back oldest first; pushing A, B, C
    /// returns A, B, C.
    /// </summary>
    public List<string> VomitIngredients()
    {
        List<string> ingredients = new List<string>();
        while (collections.Count != 0)
        {
            string ingredient = collections.Pop();
            ingredients.Add(ingredient);
        }
        DeleteCollectionUI();
        ingredients.Reverse();
        return ingredients;
    }

    public Dish ServeFood()
    {
        // Returns null when no dish is held; in either case the held dish is cleared and hidden.
        Dish newDish = m_dish;
        m_dish = null;
        m_generatedDish.SetActive(false);
        return newDish;
    }


    void DeleteCollectionUI(){
        m_collectedIngredientUIImage1.enabled = false;
        m_collectedIngredientUIImage2.enabled = false;
        m_collectedIngredientUIImage3.enabled = false;
        m_collectedIngredientUIImage1.sprite = null;
        m_collectedIngredientUIImage2.sprite = null;
        m_collectedIngredientUIImage3.sprite = null;
        m_sprites.Clear();
    }

    void AddSpriteToUI(){
        // Redraws every slot from m_sprites; index 2 and any above it go to the third image.
        for(int i = 0; i < m_sprites.Count; i++){
            if(i == 0)
            {
                m_collectedIngredientUIImage1.enabled = true;
                m_collectedIngredientUIImage1.sprite = m_sprites[i];
            } else if(i == 1)
            {
                m_collectedIngredientUIImage2.enabled = true;
                m_collectedIngredientUIImage2.sprite = m_sprites[i];
            }
            else
            {
                m_collectedIngredientUIImage3.enabled = true;
                m_collectedIngredientUIImage3.sprite = m_sprites[i];
            }
        }
    }

    public void TriggerCooking()
    {
        // If StartCooking returns early because a dish is held or nothing is carried, the timer
        // still runs and CookDish later returns without making a dish.
        if (!m_startCooking)
        {
            m_currentCookTimer = m_timeToCook;
            m_startCooking = true;
            StartCooking();
        }
    }

    void DisableCooking()
    {
        m_startCooking = false;
        m_temCollectionsList = new List<string>();
    }

    public void Vomit()
    {
        m_soundFX.ActivateVomitNoise();
        VomitIngredients();
        // Throws away the held dish as well as the carried ingredients.
        ServeFood();
        Debug.Log("after vomit");
    }

    void StartCookingAnimation()
    {
        m_cookingParticle.Play();
    }

    void TriggerCollisionNoise()
    {
        // The cooldown starts at 0.5 s, so there is no obstacle sound in the first half second and
        // at most one per half second after that.
        if(m_collisionNoiseTimer < 0f)
        {
            m_soundFX.ActivateObstacleCollisionNoise();
            m_collisionNoiseTimer = 0.5f;
        }
    }

    void ActivateDialogBubble()
    {
        m_dialogTimer = 1f;
    }

    void UpdateDialogBubble()
    {
        Color start = new Color(1f, 1f, 1f, 1f);
        // Alpha follows the remaining time clamped to 0..1, so the bubble fades out over one
        // second; the last call, made when the timer has just dropped to zero or below, leaves it
        // fully transparent.
        Color lerp = Color.Lerp(new Color(1f, 1f, 1f, 0f), start, Mathf.Clamp(m_dialogTimer, 0, 1f));
        
        
        m_dialogFullBubble.GetComponent<SpriteRenderer>().color = lerp;
    }

    void ActivateAnimationToCollectionZone()
    {
        // Runs before the sprite is added, so a count of zero means the first item, which flies to
        // the first collection point; the second and third items both fly to the second.
        if(m_sprites.Count == 0)
        {
            GameObject animationObject = Instantiate(m_cookingAnimationObject, gameObject.transform.position, Quaternion.identity);
            animationObject.GetComponent<CookingAnimationToDish>().objectToFlyTowards = m_collectionIngredient1;
        }else
        {
            GameObject animationObject = Instantiate(m_cookingAnimationObject, gameObject.transform.position, Quaternion.identity);
            animationObject.GetComponent<CookingAnimationToDish>().objectToFlyTowards = m_collectionIngredient2;
        }
    }
}
