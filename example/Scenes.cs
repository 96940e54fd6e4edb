// The scenes, in place of the engine's scene files: one builder per build index creates the
// objects, adds the scripts and sets the fields that the scene would. Art and sound are named
// placeholders. Build indices: 0 title, 1-5 levels, 6 credits, 7 level select.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Maps each build index to a builder, and each builder fills a fresh scene by creating objects and
/// setting their script fields. The Make helpers near the end produce every object, and Host.Prefab
/// supplies the templates that spawners and lists copy from. A builder runs only when Host loads
/// its index, so nothing here runs at registration time.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// LevelCount also sizes the level-select buttons and sets SceneController.levelSceneNum, so
    /// adding a level means registering it and raising this value together.
    /// </summary>
    public const int LevelSelectScene = 7;
    public const int CreditsScene = 6;
    public const int LevelCount = 5;

    public static void Register()
    {
        Host.RegisterScene(0, BuildTitle);
        // Levels take build indices 1 through LevelCount, which sit between the title at 0 and the
        // credits at 6.
        for (int index = 1; index <= LevelCount; index++)
        {
            // A C# for loop has one shared index variable, so a lambda that captured it would see
            // 6 after the loop ended and build a non-existent level; this copy gives each lambda
            // its own value, 1 to 5.
            int level = index;
            Host.RegisterScene(level, () => BuildLevel(level));
        }
        Host.RegisterScene(CreditsScene, BuildCredits);
        Host.RegisterScene(LevelSelectScene, BuildLevelSelect);
    }

    static void BuildTitle()
    {
        GameObject music = Make("BGM", 0f, 0f);
        music.AddComponent<AudioSource>().clip = new AudioClip("menu music");
        music.AddComponent<BGMController>();

        // The logo Image starts inactive, and the load-page script receives both logo sprites and
        // this Image.
        Image logo = MakeImage("LogoImage", 0f, 0f, null);
        logo.gameObject.SetActive(false);
        StartmenuLoadPageController loadPage = Make("StartLoadPage", 0f, 0f).AddComponent<StartmenuLoadPageController>();
        loadPage.briderioLogo = new Sprite("brand logo");
        loadPage.studioLogo = new Sprite("studio logo");
        loadPage.m_loadPageImage = logo;

        // Title and credits have no pause menu, so their scene controller gets null where a level
        // passes its PauseMenu canvas.
        MakeSceneController(null);
        Make("QuitButton", 0f, -3f).AddComponent<Quit>();
    }

    static void BuildCredits()
    {
        MakeText("Credits", 0f, 0f, "Credits");
        MakeSceneController(null);
    }

    static void BuildLevelSelect()
    {
        // The select screen has no SceneController, only its own controller with one button per
        // level.
        LevelSceneController select = Make("LevelSelect", 0f, 0f).AddComponent<LevelSceneController>();
        select.totalLevel = LevelCount;
        select.selectLevelButtons = new Button[LevelCount];
        Sprite locked = new Sprite("lock");
        for (int i = 0; i < LevelCount; i++)
        {
            // Buttons sit two units apart across the middle: i = 0..4 gives x = -4, -2, 0, 2, 4.
            GameObject button = Make("Level" + (i + 1) + "Button", i * 2f - 4f, 0f);
            select.selectLevelButtons[i] = button.AddComponent<Button>();
            // The label and lock are children of their button and get the button's own
            // coordinates, so all three share one spot.
            MakeText("Label", i * 2f - 4f, 0f, (i + 1).ToString(), button.transform);
            MakeImage("Lock", i * 2f - 4f, 0f, locked, button.transform);
        }
    }

    /// <summary>
    /// Returns the controller so a level can hand its object to the Timer.
    /// </summary>
    static SceneController MakeSceneController(Canvas pauseMenu)
    {
        SceneController scenes = Make("SceneController", 0f, 0f).AddComponent<SceneController>();
        scenes.m_PauseMenu = pauseMenu;
        scenes.levelSelectSceneIndex = LevelSelectScene;
        scenes.levelSceneNum = LevelCount;
        return scenes;
    }

    /// <summary>
    /// The arena runs from (-10, -6) to (10, 6); the UI sits above it.
    /// </summary>
    static void BuildLevel(int index)
    {
        GameObject camera = Make("Main Camera", 0f, 0f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        AudioSource levelMusic = camera.AddComponent<AudioSource>();
        levelMusic.clip = new AudioClip("level music");
        levelMusic.Play();

        SoundFXController sound = Make("SoundFX", 0f, 0f).AddComponent<SoundFXController>();
        sound.vomitNoise = new AudioClip("vomit");
        sound.startCookingNoise = new AudioClip("start cooking");
        sound.finishCookingNoise = new AudioClip("finish cooking");
        sound.goodServeNoise = new AudioClip("good serve");
        sound.badServeNoise = new AudioClip("bad serve");
        sound.levelEndLoseNoise = new AudioClip("level lose");
        sound.levelEndNoise = new AudioClip("level end");
        sound.timeEndsNoise = new AudioClip("time end");
        sound.collectIngredientNoise = new AudioClip("collect");
        sound.winningNoise = new AudioClip("winning");
        sound.newCustomerNoise = new AudioClip("new customer");
        sound.obstacleCollisionNoise = new AudioClip("obstacle bump");
        sound.applauseNoise = new AudioClip("applause");
        sound.clockTickNoise = new AudioClip("clock tick");
        sound.blobFullNoise = new AudioClip("blob full");
        sound.cantCookNoise = new AudioClip("can't cook");
        sound.buttonPressNoise = new AudioClip("button press");

        ScoreController score = Make("Score", 0f, 0f).AddComponent<ScoreController>();
        score.scoreText = MakeText("ScoreText", 8f, 7f, "0");
        // The goal rises by ten per level: level 1 needs 30 and level 5 needs 70.
        score.goalOfLevel = 20 + 10 * index;
        score.patientCustomerCorrectScore = 10;
        score.impatientCustomerCorrectScore = 15;
        score.specialCustomerCorrectScore = 25;
        score.wrongServedScore = 5;
        score.correctServedScores = new List<int>();

        Canvas pauseMenu = Make("PauseMenu", 0f, 0f).AddComponent<Canvas>();
        // Made after the pause canvas because the controller keeps a reference to it.
        SceneController scenes = MakeSceneController(pauseMenu);

        Timer timer = Make("Timer", 0f, 0f).AddComponent<Timer>();
        // The Timer gets the scene controller's GameObject, not the component.
        timer.m_sceneControllerGameObject = scenes.gameObject;
        timer.totalTime = 90f;
        timer.testingTotalTime = 15f;
        timer.timeText = MakeText("TimeText", 0f, 7f, "");
        timer.fontColorNormal = Color.white;
        timer.fontColorFlashing = new Color(1f, 0f, 0f, 1f);
        timer.timesUpImage = MakeImage("TimesUp", 0f, 0f, new Sprite("times up"));
        timer.m_endLevelCanvasSuccess = Make("SuccessCanvas", 0f, 0f).AddComponent<Canvas>();
        timer.m_endScoreSuccess = MakeText("SuccessScore", 0f, 0f, "", timer.m_endLevelCanvasSuccess.transform);
        timer.m_endLevelCanvasFail = Make("FailCanvas", 0f, 0f).AddComponent<Canvas>();
        timer.m_endScoreFail = MakeText("FailScore", 0f, 0f, "", timer.m_endLevelCanvasFail.transform);

        GameObject storyPage = Make("StoryPage", 0f, 0f);
        LoadPageController loadPage = Make("LoadPage", 0f, 0f).AddComponent<LoadPageController>();
        loadPage.m_LoadPage = storyPage;
        // Each level has two story pages, named by index, e.g. "story 3 page 1" and "story 3 page
        // 2".
        loadPage.m_displaySprites = new List<Sprite> { new Sprite("story " + index + " page 1"), new Sprite("story " + index + " page 2") };
        loadPage.m_displayImage = MakeImage("StoryImage", 0f, 0f, null, storyPage.transform);
        loadPage.m_dialogueImage = MakeImage("DialogueImage", 0f, -4f, new Sprite("dialogue"));
        loadPage.m_nextButton = Make("NextButton", 8f, -6f).AddComponent<Button>();
        loadPage.m_pauseButton = Make("PauseButton", 9f, 7f).AddComponent<Button>();
        loadPage.m_waitSeconds = 2f;

        // One dictionary is shared by the ingredient prefabs and the dishes, so "Bread" on the
        // floor and "Bread" in a recipe use the same Sprite object.
        Dictionary<string, Sprite> art = new Dictionary<string, Sprite>();
        List<GameObject> normalIngredients = new List<GameObject>();
        foreach (string name in new[] { "Tomato", "Lettuce", "Bread", "Meat" })
        {
            normalIngredients.Add(MakeIngredient(name, art));
        }
        // Cheese is kept apart from the normal list because it goes only to the generator's rare
        // list.
        GameObject cheese = MakeIngredient("Cheese", art);

        // The order matters: MakeCustomers receives recipes[2], Cheese Toast, as the special
        // customer's dish.
        List<Dish> recipes = new List<Dish>
        {
            MakeDish("Salad", art, "Lettuce", "Tomato"),
            MakeDish("Burger", art, "Bread", "Meat"),
            MakeDish("Cheese Toast", art, "Bread", "Cheese")
        };
        // Levels 3, 4 and 5 add the three-ingredient Deluxe Burger and turn on the third
        // collection image, so the recipe and the slot that can hold it stay together.
        bool thirdSlot = index >= 3;
        if (thirdSlot)
        {
            recipes.Add(MakeDish("Deluxe Burger", art, "Bread", "Cheese", "Meat"));
        }

        GameObject cookZone = Make("CookZone", 6f, 4f);
        cookZone.tag = "cookZone";
        Box(cookZone, 2f, 2f, true);
        cookZone.AddComponent<SpriteRenderer>().sprite = new Sprite("pot", 2f, 2f);

        GameObject trashCan = Make("TrashCan", 6f, -4f);
        trashCan.tag = "TrashCan";
        Box(trashCan, 2f, 2f, true);
        Image trashCanImage = trashCan.AddComponent<Image>();
        trashCanImage.sprite = new Sprite("trash can closed");

        // All three slot images are built on every level, at x = -3, -1.5 and 0 along y = 7.5,
        // each tagged "Dish" with a 1×1 trigger box.
        GameObject[] slots = new GameObject[3];
        Image[] slotImages = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            slotImages[i] = MakeImage("Slot" + (i + 1), i * 1.5f - 3f, 7.5f, null);
            slots[i] = slotImages[i].gameObject;
            slots[i].tag = "Dish";
            Box(slots[i], 1f, 1f, true);
        }

        // This must run after the cook zone, trash can and slots exist, because the player's
        // scripts keep references to them.
        MakePlayer(sound, cookZone, trashCanImage, slots, slotImages, thirdSlot, recipes);

        // One unit wide at x 10.5, this solid box covers x 10 to 11 and y -7 to 7, so it closes
        // the arena's right edge at x = 10.
        GameObject wall = Make("Wall", 10.5f, 0f);
        Box(wall, 1f, 14f, false);

        GameObject area = Make("IngredientArea", -6f, 0f);
        PolygonCollider2D areaShape = area.AddComponent<PolygonCollider2D>();
        areaShape.isTrigger = true;
        // The five points form a pentagon: a 6×6 base from y -4 to 2 with a peak at (0, 5).
        areaShape.points = new[] { new Vector2(-3f, -4f), new Vector2(3f, -4f), new Vector2(3f, 2f), new Vector2(0f, 5f), new Vector2(-3f, 2f) };
        AutoGenerateObjects generator = area.AddComponent<AutoGenerateObjects>();
        generator.isRareIngredientAbleGenerate = true;
        generator.maxIngredientsNum = 8;
        // The generator gets a range of 3 to 8 ingredients and spawn times of 6 s for normal and
        // 20 s for rare.
        generator.minIngredientsNum = 3;
        generator.normalIngredientTime = 6f;
        generator.rareIngredientTime = 20f;
        generator.normalIngredients = normalIngredients;
        generator.rareIngredients = new List<GameObject> { cheese };
        generator.normalIngredientsStartNum = new List<int> { 1, 1 };
        generator.generatedNormalIngredients = new List<GameObject>();
        generator.generatedRareIngredients = new List<GameObject>();

        GameObject obstacle = Make("Obstacle", 3f, -2f);
        obstacle.tag = "Obstacle";
        obstacle.AddComponent<Rigidbody2D>();
        obstacle.AddComponent<RandomSpeed>();
        Box(obstacle, 1f, 1f, false);
        obstacle.AddComponent<SpriteRenderer>().sprite = new Sprite("rock");

        GameObject stream = Make("Current", 1f, -5f);
        // The current and the whirlpool share this layer, and each pairs a trigger box with a
        // script that holds its force settings.
        stream.layer = LayerMask.NameToLayer("ForceAddingObjects");
        stream.AddComponent<SpriteRenderer>().sprite = new Sprite("current", 4f, 1.5f);
        Box(stream, 4f, 1.5f, true);
        Current current = stream.AddComponent<Current>();
        current.thrust = 0.2f;
        current.duration = 3f;
        current.timeBetweenIntervals = 2f;
        current.direction = new Vector3(1f, 0f, 0f);

        GameObject pool = Make("Whirlpool", 1f, 4.5f);
        pool.layer = LayerMask.NameToLayer("ForceAddingObjects");
        pool.AddComponent<SpriteRenderer>().sprite = new Sprite("whirlpool", 2f, 2f);
        Box(pool, 2f, 2f, true);
        Whirlpool whirlpool = pool.AddComponent<Whirlpool>();
        whirlpool.m_Thrust = 20f;
        whirlpool.m_RotateForceBy = 45f;

        // Cheese Toast needs Bread and Cheese, so the special order always uses the rare
        // ingredient.
        MakeCustomers(recipes[2]);

        // The critter is a prefab handed to the generator; enemyPos is the generator's own object,
        // placed at (-6, 6.5) above the ingredient area.
        GameObject critter = Host.Prefab("Critter");
        Enemy_Eat eater = critter.AddComponent<Enemy_Eat>();
        eater.Speed = 2f;
        eater.runSpeed = 4f;
        eater.runDistance = 2.5f;
        eater.eatTime = 2f;
        critter.AddComponent<Rigidbody2D>();
        Box(critter, 0.8f, 0.8f, true);
        critter.AddComponent<SpriteRenderer>().sprite = new Sprite("critter", 0.8f, 0.8f);
        EnemyGeneratorController enemies = Make("Critters", -6f, 6.5f).AddComponent<EnemyGeneratorController>();
        enemies.spawnTime = 15f;
        enemies.enemy = critter;
        enemies.enemyPos = enemies.gameObject;

        // Only level 1 gets the tutorial: four hint texts, all at (0, -7), in the order given.
        if (index == 1)
        {
            TutorialController tutorial = Make("Tutorial", 0f, 0f).AddComponent<TutorialController>();
            string[] hints = { "Touch ingredients to collect them", "Bring them to the pot", "Throw bad food in the trash", "Serve the customers" };
            tutorial.m_tutorialGameObjects = new GameObject[hints.Length];
            for (int i = 0; i < hints.Length; i++)
            {
                tutorial.m_tutorialGameObjects[i] = MakeText("Hint" + i, 0f, -7f, hints[i]).gameObject;
            }
        }
    }

    /// <summary>
    /// Puts every player-side script on one object: blob mesh, movement, touch, collection, dish
    /// making and trash handling. These scripts take the scene objects built by BuildLevel as their
    /// arguments.
    /// </summary>
    static void MakePlayer(SoundFXController sound, GameObject cookZone, Image trashCanImage, GameObject[] slots, Image[] slotImages, bool thirdSlot, List<Dish> recipes)
    {
        GameObject player = Make("PlayerCharacter", 0f, 0f);
        player.tag = "testing";
        player.layer = LayerMask.NameToLayer("player");
        player.AddComponent<Rigidbody2D>();
        // The solid collider beside the blob's trigger polygon feels the wall.
        Box(player, 1f, 1f, false);

        MeshGenerator mesh = player.AddComponent<MeshGenerator>();
        mesh.m_Radius = 1f;
        mesh.m_NumOfOutsideVertices = 8;
        // The prefab reference is stored first, and the Rigidbody2D added next goes onto that same
        // object.
        mesh.m_BlobNode = Host.Prefab("BlobNode");
        mesh.m_BlobNode.AddComponent<Rigidbody2D>();
        mesh.m_leftEyePrefab = MakeFacePart("LeftEye", "eye");
        mesh.m_rightEyePrefab = MakeFacePart("RightEye", "eye");
        mesh.m_mouthPrefab = MakeFacePart("Mouth", "mouth");
        mesh.m_SortingLayer = "Player";
        mesh.m_SortingOrderInLayer = 1;
        mesh.m_innerBlobBoxDimensions = 0.8f;
        mesh.m_mouthVerticalDisplacement = 0.2f;

        PlayerCharacterController controller = player.AddComponent<PlayerCharacterController>();
        controller.m_thrust = 50f;
        controller.m_stoppingDistance = 1f;
        controller.m_MaxSpeed = 5f;

        player.AddComponent<Renderer>();
        player.AddComponent<TouchController>();

        GameObject bubble = Make("ImFullBubble", 0f, 1.6f, player.transform);
        SpriteRenderer bubbleSprite = bubble.AddComponent<SpriteRenderer>();
        bubbleSprite.sprite = new Sprite("I am full");
        // The "full" bubble starts with alpha 0, so it exists but cannot be seen until its color
        // changes.
        bubbleSprite.color = new Color(1f, 1f, 1f, 0f);
        Make("CookingParticles", 0f, 0f, player.transform).AddComponent<ParticleSystem>();
        GameObject dish = Make("GeneratedDish", 0f, 1.5f, player.transform);
        dish.AddComponent<SpriteRenderer>();

        // A prefab, not a scene object: the sparkle that carries a cooked dish has a small 0.3×0.3
        // trigger box and its own body.
        GameObject fly = Host.Prefab("FlyToSlot");
        fly.AddComponent<CookingAnimationToDish>();
        fly.AddComponent<Rigidbody2D>();
        Box(fly, 0.3f, 0.3f, true);
        fly.AddComponent<SpriteRenderer>().sprite = new Sprite("sparkle", 0.3f, 0.3f);

        CollectionController collection = player.AddComponent<CollectionController>();
        collection.m_collectedIngredientUIImage1 = slotImages[0];
        collection.m_collectedIngredientUIImage2 = slotImages[1];
        collection.m_collectedIngredientUIImage3 = slotImages[2];
        collection.m_collectionIngredient1 = slots[0];
        collection.m_collectionIngredient2 = slots[1];
        // True only from level 3 on, matching the extra recipe.
        collection.ableThirdImage = thirdSlot;
        collection.m_generatedDish = dish;
        collection.m_cookingAnimationObject = fly;
        collection.m_dishZone = cookZone;
        collection.m_soundController = sound.gameObject;

        DishGenerator dishes = player.AddComponent<DishGenerator>();
        dishes.m_recipies = recipes;
        // The bad dish has no ingredients, so its ingredient sprite array is empty, and its empty
        // dictionary keeps it out of the shared art; isBad marks it.
        dishes.m_badDish = MakeDish("Bad Dish", new Dictionary<string, Sprite>());
        dishes.m_badDish.isBad = true;

        TrashCanController trash = player.AddComponent<TrashCanController>();
        trash.m_trashCanImage = trashCanImage;
        // The closed sprite is read from the Image, so BuildLevel must set that sprite before it
        // calls MakePlayer.
        trash.m_trashCanClose = trashCanImage.sprite;
        trash.m_trashCanOpen = new Sprite("trash can open");
    }

    /// <summary>
    /// Two customer slots at the right edge, each with its order UI (nine children), feedback
    /// text and timer bar.
    /// </summary>
    static void MakeCustomers(Dish specialDish)
    {
        CustomerGeneratorController customers = Make("Customers", 0f, 0f).AddComponent<CustomerGeneratorController>();
        customers.customerPos = new GameObject[2];
        customers.customerOrderUI = new GameObject[2];
        customers.customerFeedbackText = new Text[2];
        customers.customerTimerBar = new Slider[2];
        customers.customerTimeBarImage = new Image[2];
        string[] parts = { "OrderText", "DishImage", "Plus1", "Plus2", "Plus3", "Ingredient1", "Ingredient2", "Ingredient3", "OrderLine" };
        for (int slot = 0; slot < 2; slot++)
        {
            float y = slot == 0 ? 2f : -2f;
            customers.customerPos[slot] = Make("CustomerPos" + slot, 9f, y);
            GameObject order = Make("OrderUI" + slot, 12f, y);
            customers.customerOrderUI[slot] = order;
            for (int i = 0; i < parts.Length; i++)
            {
                // Indices 1 and 5-7 (DishImage, Ingredient1-3) become empty Images. The rest are
                // Texts: index 0 reads "Order:", 8 reads "----" and 2-4 read "+".
                GameObject part = i == 1 || (i >= 5 && i <= 7)
                    ? MakeImage(parts[i], 12f, y, null, order.transform).gameObject
                    : MakeText(parts[i], 12f, y, i == 0 ? "Order:" : i == 8 ? "----" : "+", order.transform).gameObject;
                // Every order part, the feedback text and the timer bar start hidden.
                part.SetActive(false);
            }
            customers.customerFeedbackText[slot] = MakeText("Feedback" + slot, 12f, y + 1f, "");
            customers.customerFeedbackText[slot].gameObject.SetActive(false);
            customers.customerTimerBar[slot] = Make("TimerBar" + slot, 12f, y - 1f).AddComponent<Slider>();
            customers.customerTimerBar[slot].gameObject.SetActive(false);
            customers.customerTimeBarImage[slot] = MakeImage("TimerBarFill" + slot, 12f, y - 1f, null, customers.customerTimerBar[slot].transform);
        }
        GameObject patient = MakeCustomer("PatientCustomer", 0, 30f, 20f, null);
        // The list holds the patient prefab twice, at 0 and 2, both as references to one object,
        // and the impatient prefab once.
        customers.customersList = new List<GameObject> { patient, MakeCustomer("ImpatientCustomer", 1, 20f, 10f, null), patient };
        customers.customer = patient;
        // Only the special customer gets a fixed dish; the other two get null.
        customers.specialCustomer = MakeCustomer("SpecialCustomer", 2, 25f, 15f, specialDish);
        customers.specialCustomerGenerateTime = 40f;
        customers.currentCustomersList = new GameObject[2];
        customers.spawnTime = 10f;
        customers.firstCustomerTime = 2f;
    }

    /// <summary>
    /// The type values used are 0 patient, 1 impatient and 2 special, each with its own wait time
    /// and angry time in seconds, e.g. patient 30 and 20.
    /// </summary>
    static GameObject MakeCustomer(string name, int type, float waitTime, float angryTime, Dish orderedDish)
    {
        GameObject prefab = Host.Prefab(name);
        Customer customer = prefab.AddComponent<Customer>();
        customer.normalColor = new Color(0f, 1f, 0f, 1f);
        customer.angryColor = new Color(1f, 0f, 0f, 1f);
        customer.waitTime = waitTime;
        customer.angryTime = angryTime;
        customer.m_textDisplaySeconds = 2;
        customer.m_type = type;
        customer.m_orderedDish = orderedDish;
        customer.customerOrderedIngredients = new List<string>();
        Box(prefab, 1.5f, 1.5f, true);
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(name, 1.5f, 1.5f);
        prefab.AddComponent<Animator>();
        prefab.AddComponent<CustomerAnimationController>();
        return prefab;
    }

    static GameObject MakeIngredient(string name, Dictionary<string, Sprite> art)
    {
        GameObject prefab = Host.Prefab(name);
        // The tag and the layer share the name "ingredient", and the sprite comes from the shared
        // art so recipes show the same image.
        prefab.tag = "ingredient";
        prefab.layer = LayerMask.NameToLayer("ingredient");
        Ingredient ingredient = prefab.AddComponent<Ingredient>();
        ingredient.ingredient_Name = name;
        ingredient.maxSpeed = 1.5f;
        prefab.AddComponent<SpriteRenderer>().sprite = Art(name, art);
        prefab.AddComponent<Rigidbody2D>();
        Box(prefab, 0.6f, 0.6f, true);
        return prefab;
    }

    /// <summary>
    /// ingredients_Sprite matches m_ingredients by index, so sprite i belongs to ingredient i. The
    /// dish's own sprite is new and 1×1, and does not come from the art dictionary.
    /// </summary>
    static Dish MakeDish(string name, Dictionary<string, Sprite> art, params string[] ingredients)
    {
        Dish dish = Host.Prefab(name).AddComponent<Dish>();
        dish.dish_Name = name;
        dish.m_ingredients = new List<string>(ingredients);
        dish.dish_Sprite = new Sprite(name);
        dish.ingredients_Sprite = new Sprite[ingredients.Length];
        for (int i = 0; i < ingredients.Length; i++)
        {
            dish.ingredients_Sprite[i] = Art(ingredients[i], art);
        }
        return dish;
    }

    static GameObject MakeFacePart(string name, string sprite)
    {
        GameObject prefab = Host.Prefab(name);
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite, 0.2f, 0.2f);
        return prefab;
    }

    /// <summary>
    /// Creates a 0.6×0.6 sprite the first time a name is asked for and returns that same object on
    /// each later call.
    /// </summary>
    static Sprite Art(string name, Dictionary<string, Sprite> art)
    {
        if (!art.ContainsKey(name))
        {
            art[name] = new Sprite(name, 0.6f, 0.6f);
        }
        return art[name];
    }

    /// <summary>
    /// The position is set after parenting, and children are given their parent's coordinates, so a
    /// child lands at the same spot as its parent.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    static Image MakeImage(string name, float x, float y, Sprite sprite, Transform parent = null)
    {
        Image image = Make(name, x, y, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static Text MakeText(string name, float x, float y, string text, Transform parent = null)
    {
        Text label = Make(name, x, y, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A trigger box reports overlaps and lets bodies pass, while a solid one blocks them: here the
    /// wall, the obstacle and the player's body box are solid.
    /// </summary>
    static void Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }
}
