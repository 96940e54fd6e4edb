/*
 * Runs one customer at a counter slot. The generator instantiates it and calls SetCustomerIndex,
 * which picks the order and binds that slot's feedback text, time bar and order panel from the
 * generator's arrays. Update advances a wait clock that makes the customer angry past angryTime
 * and makes it leave past waitTime. Touching the player character takes its dish and scores it,
 * and serving and timing out both end in ReadyToLeave, which frees the slot and destroys the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Customer : MonoBehaviour
{   
    // UI 
    public Color normalColor;
    public Color angryColor;
    private Text m_feedbackText;
    private Slider m_timeBar;
    private Image m_timeBarImage;
    private GameObject m_dishImage;
    private CustomerGeneratorController m_customerGeneratorController;

    // time
    public float waitTime;
    public float currentTime;
    public float angryTime;
    public int m_textDisplaySeconds;

    // recipe/food
    public Dish m_orderedDish;
    [ReadOnly]
    public List<string> customerOrderedIngredients;
    [ReadOnly]
    public Dish m_servedDish;

    // animation
    private CustomerAnimationController m_animationController;

    // Score Controller
    private ScoreController m_scoreController;

    // Sound Controller
    private SoundFXController m_soundFX;

    // TYPE
    public int m_type;

    // Box Collider
    private BoxCollider2D m_boxCollider2D;

    // whether the customer room is displaying text (for stop coroutine)
    private bool m_isDisplayingText;

    // index (for updating UI)
    private int m_index;

    // Start is called before the first frame update
    void Start()
    {      
        currentTime = 0;

        m_scoreController = FindObjectOfType<ScoreController>();

        m_soundFX = FindObjectOfType<SoundFXController>();

        m_boxCollider2D = GetComponent<BoxCollider2D>();
        m_boxCollider2D.enabled = true;

        m_animationController = GetComponent<CustomerAnimationController>();


        m_isDisplayingText = false;


    }

    /// <summary>
    /// Must run before the first Update, since Update writes to m_timeBar and m_timeBarImage, which
    /// stay unset until BindTimebar; CreateOrder comes first because BindImage reads the ordered
    /// dish's sprites.
    /// </summary>
    public void SetCustomerIndex(int index) {
        m_customerGeneratorController = FindObjectOfType<CustomerGeneratorController>();
        m_index = index;
        CreateOrder();
        BindUIElement();
        InitialUIElement();
    }
    // Update is called once per frame
    void Update()
    {
        // The clock stops once a dish is served, so anger cannot replace the serve feedback.
        if (m_servedDish == null) {
            currentTime += Time.deltaTime;
        }


        // Raising angryTime by 500 after the first trigger keeps this branch from firing again
        // every frame; with angryTime 10 it fires once just past 10 s, then not before 510 s.
        if (currentTime > angryTime) {
            GetAngry();
            m_timeBarImage.color = angryColor;
            // stop angry
            angryTime += 500;
        }

        // Resetting currentTime stops the coroutine from being restarted on each following frame;
        // ReadyToLeave destroys the customer one second later.
        if (currentTime > waitTime) {
            StartCoroutine("ReadyToLeave");
            currentTime = 0;
        } 

        float timeLeft = waitTime - currentTime;
        // Fill runs from 1 down to 0: with waitTime 20 and currentTime 5, timeLeft is 15 and the
        // bar shows 0.75.
        m_timeBar.value = timeLeft / waitTime;
    }

    void CreateOrder() {

        // A dish set in the prefab is kept; otherwise one is drawn at random from DishGenerator's
        // static recipe list.
        if (m_orderedDish == null) {
            m_orderedDish = DishGenerator.RandomGenerateDish();
        }

        for (int i = 0; i < m_orderedDish.m_ingredients.Count; i++) {
            customerOrderedIngredients.Add(m_orderedDish.m_ingredients[i]);
        }
    }

    void BindUIElement() {
        // feedback text
        m_feedbackText = m_customerGeneratorController.customerFeedbackText[m_index];

        BindTimebar();
        BindImage();
    }

    void BindTimebar() {
        m_timeBar = m_customerGeneratorController.customerTimerBar[m_index];
        m_timeBarImage = m_customerGeneratorController.customerTimeBarImage[m_index];
    }

    void BindImage() {
        // 0: order text 1: dish image 2-4: separate text 5-7: ingredient images, 8: order line
        Transform orderUI = m_customerGeneratorController.customerOrderUI[m_index].transform;
        orderUI.GetChild(0).gameObject.SetActive(true);

        // dish image
        m_dishImage = orderUI.GetChild(1).gameObject;
        m_dishImage.GetComponent<Image>().sprite = m_orderedDish.dish_Sprite;
        EnableDishImage();

        // ingredients
        for (int i = 0; i < m_orderedDish.m_ingredients.Count; i ++) {
            // Ingredient i uses separator child i+2 and image child i+5, so ingredient 0 fills
            // children 2 and 5 and ingredient 2 fills 4 and 7, the last slots before the order
            // line.
            GameObject separateText = orderUI.GetChild(i+2).gameObject;
            GameObject ingredientImage = orderUI.GetChild(i+5).gameObject;
            separateText.SetActive(true);
            ingredientImage.GetComponent<Image>().sprite = m_orderedDish.ingredients_Sprite[i];
            ingredientImage.SetActive(true);
        }

        orderUI.GetChild(8).gameObject.SetActive(true);
    
    }

    void InitialUIElement() {
        DisableFeedbackText();
        m_timeBar.gameObject.SetActive(true);
        m_timeBarImage.color = normalColor;
    }

    /// <summary>
    /// The slot is freed in the generator before the UI is cleared and the object destroyed, so the
    /// next spawn can reuse this index.
    /// </summary>
    void Leave() {
        m_customerGeneratorController.RemoveCustomer(gameObject);

        // Nine children match the layout used in BindImage; all are hidden, including those never
        // shown for shorter orders.
        for (int i = 0; i < 9; i ++) {
            // disable all UI elements: 0: order text 1: dish image 2-4: separate text 5-7: ingredient images, 8: order line
            m_customerGeneratorController.customerOrderUI[m_index].transform.GetChild(i).gameObject.SetActive(false);
        }

        DisableFeedbackText();

        Object.Destroy(gameObject);
    }

    void GetAngry() {

        DisableDishImage();        
        EnableFeedbackText();
        // The coroutine hides the angry text and brings back the dish image after
        // m_textDisplaySeconds, unless GetServed stops it first.
        StartCoroutine("DisplayFeedbackText");
        m_feedbackText.text = "I am really angry!";

        m_animationController.AnimateAngry();

    }

    void GetServed() {
        // check result
        bool ifSuccessServe;

        if (m_servedDish == null) {
            Debug.Log("served dish is null");
           
            ifSuccessServe = false;
        } else {
            // check if ordered food and recieved food is the same
            ifSuccessServe = CheckIngredientOrder();
        }

        if (ifSuccessServe == true) {
            // play food sound effect
            m_soundFX.ActivateGoodServeNoise();

            // animation
            m_animationController.AnimateHappy();
            
            // text
            m_feedbackText.text = "Thanks, it is yummy!";

        } else {
            // play food sound effect
            m_soundFX.ActivateBadServeNoise();

            // animation
            m_animationController.AnimateAngry();

            //text
            m_feedbackText.text = "Yuck! It is a disaster!";
        }


        // UI 
        DisableDishImage();
        EnableFeedbackText();
        // stop previous feedback coroutine
        if (m_isDisplayingText == true) {
            // Stopping the pending timer keeps it from hiding the serve feedback and re-showing
            // the dish image; stopping by name works because it was started by name.
            StopCoroutine("DisplayFeedbackText");
        }
        
        // update score
        m_scoreController.UpdateScore(ifSuccessServe, m_type);

        // afterserve
        StartCoroutine("AfterServe");

    }


    /// <summary>
    /// A served dish counts as correct by name alone; ingredient lists are not compared here.
    /// </summary>
    bool CheckIngredientOrder() {
        if (m_servedDish.dish_Name == m_orderedDish.dish_Name) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Turning off the collider blocks a second serve during the 1.5 s of feedback, after which
    /// ReadyToLeave adds one more second before Leave, 2.5 s in all.
    /// </summary>
    IEnumerator AfterServe() {
        // box collider off
        m_boxCollider2D.enabled = false;

        // UI
        // disable time bar 

        m_timeBar.gameObject.SetActive(false);
        DisableDishImage();
        EnableFeedbackText();


        yield return new WaitForSeconds(1.5f); 
        StartCoroutine("ReadyToLeave");
    }

    IEnumerator ReadyToLeave() {
        // box collider off
        m_boxCollider2D.enabled = false;

        // UI
        // disable time bar
                
        m_timeBar.gameObject.SetActive(false);
        DisableDishImage();
        EnableFeedbackText();
        m_feedbackText.text = "I am about to leave!";

        yield return new WaitForSeconds(1.0f);
        Leave();
    }

    void OnTriggerEnter2D(Collider2D col)
    {

        // Only the object named PlayerCharacter can serve; its SoundFXController is a fallback
        // when none was found in Start.
        if (col.gameObject.name == "PlayerCharacter") {
            if (m_soundFX == null) {
                m_soundFX = col.gameObject.GetComponent<SoundFXController>();
            }

            // The result is stored before the check, so a null result leaves m_servedDish null and
            // the wait clock keeps running.
            m_servedDish = col.gameObject.GetComponent<CollectionController>().ServeFood();
            if (m_servedDish) {
                GetServed();
            }

        }
    }

    void DisableDishImage() {
        m_dishImage.SetActive(false);
    }

    void EnableDishImage() {
        m_dishImage.SetActive(true);
    }

    void DisableFeedbackText() {
        m_feedbackText.gameObject.SetActive(false);
    }

    void EnableFeedbackText() {
        m_feedbackText.gameObject.SetActive(true);
    }

    IEnumerator DisplayFeedbackText() {
        m_isDisplayingText = true;

        yield return new WaitForSeconds(m_textDisplaySeconds);

        m_isDisplayingText = false;

        DisableFeedbackText();
        EnableDishImage();
    }

}
