/*
 * Plays levels 1 and 3, or the level scene loaded straight from the title, and checks the player's
 * side of the game. This covers the story pages before play, steering the blob by tap and drag,
 * its spring-built body, mesh and outline, ingredient spawning, collecting into hand slots,
 * cooking, recipes and the trash can. The blob is steered either by typed tap commands or by
 * Touch, which drops an ingredient onto the player and runs one frame so that the physics step
 * reports the overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    static string Tap(Vector3 point)
    {
        // Invariant formatting keeps a dot as the decimal mark whatever the machine's culture, so
        // a position such as 2.5 reaches the tap command as 2.5 and not 2,5.
        return FormattableString.Invariant($"tap {point.x} {point.y}");
    }

    /// <summary>
    /// The ingredient drifts onto the player, as if touched.
    /// </summary>
    static void Touch(GameObject ingredient)
    {
        // Moving the ingredient onto the player's position and running one frame lets
        // Physics2D.Step find the overlapping bounds and send the trigger messages.
        ingredient.transform.position = Player.transform.position;
        Host.Step();
    }

    static GameObject Ingredient(string name)
    {
        return Find<AutoGenerateObjects>().generatedNormalIngredients.First(go => go.GetComponent<Ingredient>().ingredient_Name == name);
    }

    [Fact]
    public void StoryPagesStopTimeThenTheDialogueShowsForItsRealTime()
    {
        Play("click SceneController.LoadLevelScene", "wait 0.6");
        LoadPageController pages = Find<LoadPageController>();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(pages.m_pauseButton.enabled);
        Assert.Equal("story 1 page 1", pages.m_displayImage.sprite.name);
        Play("click LoadPageController.LoadNextPage", "wait 0.02");
        Assert.Equal("story 1 page 2", pages.m_displayImage.sprite.name);
        // After the last page, the dialogue stays up between 1.9 and 2.05 seconds even though
        // timeScale is still 0, so this wait runs on real time; after it, time runs and pause
        // returns.
        Play("click LoadPageController.LoadNextPage", "wait 1.9");
        Assert.False(pages.m_LoadPage.activeSelf);
        Assert.False(pages.m_nextButton.gameObject.activeSelf);
        Assert.True(pages.m_dialogueImage.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Play("wait 0.15");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(pages.m_pauseButton.enabled);
        Assert.False(pages.m_dialogueImage.gameObject.activeSelf);

        // No pages and no wait: time runs and the pause button works at once.
        pages.m_displaySprites.Clear();
        pages.m_waitSeconds = 0f;
        pages.InitialLoadPage();
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(pages.m_pauseButton.enabled);
    }

    [Fact]
    public void TapMovesTheBlobThereWithinItsMaxSpeed()
    {
        EnterLevel(1);
        Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
        PlayerCharacterController controller = Player.GetComponent<PlayerCharacterController>();
        float fastest = 0f;
        Play("tap 3 0");
        Assert.True(WaitUntil(() =>
        {
            // The speed as clamped in the physics step; the step's own thrust comes after it.
            fastest = Math.Max(fastest, controller.m_CurrentSpeed);
            return (Player.transform.position - new Vector3(3f, 0f, 0f)).magnitude < 0.2f && body.velocity.magnitude < 0.3f;
        }, 4f));
        // The top speed must reach at least 4.5 and pass 5 by no more than 0.01, while the blob
        // still stops within 0.2 units of the tapped point inside 4 seconds.
        Assert.InRange(fastest, 4.5f, 5.01f);
    }

    [Fact]
    public void WallContactStopsTheBlobWhereItIs()
    {
        EnterLevel(1);
        Play("tap 0 4", "wait 2", "tap 13 4", "wait 5");
        // Physics2D.Step lets bodies pass through each other, so stopping between x 9.5 and 11.5
        // with a speed under 0.3 must come from the program's own handling of the wall contact.
        Assert.InRange(Player.transform.position.x, 9.5f, 11.5f);
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.magnitude < 0.3f);
    }

    [Fact]
    public void NothingSteersWhileTimeRunsSlow()
    {
        EnterLevel(1);
        // A tap made while timeScale is 0.5 moves nothing, and the blob is still at the origin a
        // second after the scale is restored, so the tap is not kept for later.
        Time.timeScale = 0.5f;
        Play("tap 3 0", "wait 1");
        Assert.True(Player.transform.position.magnitude < 0.01f);
        Time.timeScale = 1f;
        Play("wait 1");
        Assert.True(Player.transform.position.magnitude < 0.01f);
    }

    [Fact]
    public void DragInputFollowsAFingerThatBeganOnTheBlob()
    {
        EnterLevel(1);
        TouchController touch = Player.GetComponent<TouchController>();
        Host.Touch(new Vector2(1.2f, 0f), TouchPhase.Began);
        Host.Step();
        Assert.Equal(Vector2.zero, touch.GetAndroidInput());
        Host.Touch(new Vector2(3f, 1f), TouchPhase.Moved);
        Host.Step();
        Assert.Equal(new Vector2(3f, 1f) - (Vector2)Player.transform.position, touch.GetAndroidInput());
        Host.Touch(new Vector2(3f, 1f), TouchPhase.Ended);
        Host.Step();
        Assert.Equal(Vector2.zero, touch.GetAndroidInput());

        Host.Touch(new Vector2(-5f, 3f), TouchPhase.Began);
        Host.Step();
        // Reads the input in the Began frame, as the first case did, so the only difference is
        // that (-5, 3) is away from the blob.
        touch.GetAndroidInput();
        Host.Touch(new Vector2(-5f, 4f), TouchPhase.Moved);
        Host.Step();
        Assert.Equal(Vector2.zero, touch.GetAndroidInput());
    }

    [Fact]
    public void BlobMeshAndColliderFollowItsNodesAndStayRound()
    {
        EnterLevel(1);
        MeshGenerator blob = Player.GetComponent<MeshGenerator>();
        GameObject[] nodes = blob.GetBlobNodes();
        // Node 0 is left out of every check below; each of the other eight is compared with mesh
        // vertex i and outline point i - 1.
        Assert.Equal(9, blob.GetBlobNodeCount());
        Assert.Equal(6, nodes[1].GetComponents<SpringJoint2D>().Length);
        Assert.All(nodes.Skip(2), node => Assert.Equal(5, node.GetComponents<SpringJoint2D>().Length));
        foreach (string part in new[] { "LeftEye(Clone)", "RightEye(Clone)", "Mouth(Clone)" })
        {
            Assert.Same(Player.GetComponent<Rigidbody2D>(), GameObject.Find(part).GetComponent<SpringJoint2D>().connectedBody);
        }
        Mesh mesh = Player.GetComponent<MeshFilter>().mesh;
        // Skipping 21 indices must leave exactly three, so the mesh has 24 indices, or eight
        // triangles; the last, 0, 8, 1, closes the fan from vertex 8 back to vertex 1 around
        // vertex 0.
        Assert.Equal(new[] { 0, 8, 1 }, mesh.triangles.Skip(21));

        PolygonCollider2D outline = Player.GetComponent<PolygonCollider2D>();
        // Because the outline is a trigger, every contact with it raises trigger messages, since a
        // pair counts as a trigger when either collider is one.
        Assert.True(outline.isTrigger);
        Play("tap 8 3");
        // Over 120 frames of moving toward (8, 3), the mesh vertices and outline points must equal
        // each node's offset from the player in every frame. No node may come nearer than half the
        // radius or farther than twice it.
        for (int frame = 0; frame < 120; frame++)
        {
            Host.Step();
            for (int i = 1; i < nodes.Length; i++)
            {
                Vector3 local = nodes[i].transform.position - Player.transform.position;
                Assert.Equal(local, mesh.vertices[i]);
                Assert.Equal((Vector2)local, outline.points[i - 1]);
                Assert.InRange(local.magnitude, 0.5f * blob.m_Radius, 2f * blob.m_Radius);
            }
        }
        Assert.True(Player.transform.position.x > 6f);

        // A blob away from the origin builds its rim round itself.
        GameObject other = new GameObject("Blob");
        other.transform.position = new Vector3(-5f, 3f, 0f);
        other.AddComponent<Rigidbody2D>();
        other.AddComponent<Renderer>();
        MeshGenerator shape = other.AddComponent<MeshGenerator>();
        shape.m_NumOfOutsideVertices = 8;
        shape.m_BlobNode = blob.m_BlobNode;
        shape.m_leftEyePrefab = blob.m_leftEyePrefab;
        shape.m_rightEyePrefab = blob.m_rightEyePrefab;
        shape.m_mouthPrefab = blob.m_mouthPrefab;
        Host.Step();
        Assert.All(shape.GetBlobNodes().Skip(1), node => Assert.Equal(shape.m_Radius, (node.transform.position - other.transform.position).magnitude, 2));
    }

    [Fact]
    public void IngredientsSpawnInsideTheAreaEveryKindFirstAndDriftCapped()
    {
        Play("click SceneController.LoadLevelScene", "wait 0.6");
        AutoGenerateObjects generator = Find<AutoGenerateObjects>();
        PolygonCollider2D area = generator.GetComponent<PolygonCollider2D>();
        // The level is loaded straight in, with the story pages still up. The first three spawns
        // come as Tomato, Lettuce and Bread, each inside the area polygon by its ray-crossing
        // test.
        Assert.Equal(new[] { "Tomato", "Lettuce", "Bread" }, generator.generatedNormalIngredients.Select(go => go.GetComponent<Ingredient>().ingredient_Name));
        Assert.All(generator.generatedNormalIngredients, go => Assert.True(area.OverlapPoint(go.transform.position)));

        Play("click LoadPageController.LoadNextPage", "click LoadPageController.LoadNextPage", "wait 2.1", "wait 6.1");
        Assert.Equal(new[] { "Bread", "Lettuce", "Meat", "Tomato" }, generator.generatedNormalIngredients.Select(go => go.GetComponent<Ingredient>().ingredient_Name).Distinct().OrderBy(name => name));
        Rigidbody2D drift = generator.generatedNormalIngredients[0].GetComponent<Rigidbody2D>();
        Assert.NotEqual(Vector2.zero, drift.velocity);
        drift.velocity = new Vector2(10f, 0f);
        Host.Step();
        // A drift speed set to 10 comes back as 1.5 after one frame, to three decimal places, so
        // drifting speed is capped at 1.5.
        Assert.Equal(1.5f, drift.velocity.magnitude, 3);
    }

    [Fact]
    public void TimedSpawnsStopAtTheMaximumAndFollowOnceThereIsRoom()
    {
        EnterLevel(1);
        AutoGenerateObjects generator = Find<AutoGenerateObjects>();
        generator.maxIngredientsNum = 3;
        generator.isRareIngredientAbleGenerate = true;
        for (int frame = 0; frame < 60 * 25; frame++)
        {
            Host.Step();
            // With room for only three, the normal and rare ingredients together never pass 3
            // during 1500 frames.
            Assert.True(generator.generatedNormalIngredients.Count + generator.generatedRareIngredients.Count <= 3);
        }
        // The normal timer has run past its interval, so the spawn is overdue and happens in the
        // first frame with room. Raising the limit to 4 adds a normal ingredient, and raising it
        // to 5 then adds a rare one.
        Assert.True(generator.normalTime > generator.normalIngredientTime);
        generator.maxIngredientsNum = 4;
        Host.Step();
        Assert.Equal(4, generator.generatedNormalIngredients.Count);
        Assert.Empty(generator.generatedRareIngredients);
        generator.maxIngredientsNum = 5;
        Host.Step();
        Assert.Single(generator.generatedRareIngredients);
    }

    [Fact]
    public void TouchedIngredientGoesToTheNextSlotAndFliesThere()
    {
        EnterLevel(1);
        AutoGenerateObjects generator = Find<AutoGenerateObjects>();
        CollectionController hand = Player.GetComponent<CollectionController>();
        GameObject tomato = Ingredient("Tomato");
        // Tapping at the tomato's position sends the blob onto it; the tomato must be collected
        // and destroyed within 3 seconds.
        Play(Tap(tomato.transform.position));
        Assert.True(WaitUntil(() => !tomato, 3f));
        Assert.Contains("Tomato", hand.collections);
        Assert.DoesNotContain(tomato, generator.generatedNormalIngredients);
        Assert.NotNull(GameObject.Find("FlyToSlot(Clone)"));
        Image[] slots = { hand.m_collectedIngredientUIImage1, hand.m_collectedIngredientUIImage2 };
        // collections holds the newest first, so reversed it gives the order of collecting: after
        // Tomato then Lettuce, slot 1 shows Tomato and slot 2 Lettuce. Anything else picked up on
        // the way is counted too, including in the sound count.
        string[] picked = hand.collections.Reverse().ToArray();
        for (int i = 0; i < picked.Length; i++)
        {
            Assert.True(slots[i].enabled);
            Assert.Equal(picked[i], slots[i].sprite.name);
        }
        Assert.Equal(picked.Length, Printed("Sound: collect"));
        Assert.True(WaitUntil(() => GameObject.Find("FlyToSlot(Clone)") == null, 1f));
    }

    [Fact]
    public void HandHoldsTwoThenTheFullBubbleFades()
    {
        EnterLevel(1);
        CollectionController hand = Player.GetComponent<CollectionController>();
        Touch(Ingredient("Tomato"));
        Touch(Ingredient("Lettuce"));
        GameObject bread = Ingredient("Bread");
        Touch(bread);
        // The engine's object-to-bool test shows the third ingredient still exists, so a full hand
        // leaves it in the field.
        Assert.True(bread);
        Assert.Equal(2, hand.collections.Count);
        SpriteRenderer bubble = Player.transform.Find("ImFullBubble").GetComponent<SpriteRenderer>();
        Play("wait 0.5");
        Assert.InRange(bubble.color.a, 0.4f, 0.6f);
        Play("wait 0.6");
        Assert.True(bubble.color.a < 0.05f);
    }

    [Fact]
    public void ThirdSlotHoldsAThirdIngredient()
    {
        EnterLevel(3);
        CollectionController hand = Player.GetComponent<CollectionController>();
        Touch(Ingredient("Tomato"));
        Touch(Ingredient("Lettuce"));
        Touch(Ingredient("Bread"));
        Assert.Equal(new[] { "Bread", "Lettuce", "Tomato" }, hand.collections);
        Assert.Equal("Bread", hand.m_collectedIngredientUIImage3.sprite.name);
    }

    [Fact]
    public void SameNameIsBlockedForATenthOfASecond()
    {
        EnterLevel(1);
        CollectionController hand = Player.GetComponent<CollectionController>();
        Touch(Ingredient("Tomato"));
        // Touch runs one frame, so the second tomato arrives inside the 0.1-second block and is
        // ignored; after 0.1 seconds a third tomato is taken.
        Touch(Ingredient("Tomato"));
        Assert.Single(hand.collections);
        Play("wait 0.1");
        Touch(Ingredient("Tomato"));
        Assert.Equal(new[] { "Tomato", "Tomato" }, hand.collections);
    }

    [Fact]
    public void CookZoneCooksTheHeldIngredientsIntoTheirDish()
    {
        EnterLevel(1);
        CollectionController hand = Player.GetComponent<CollectionController>();
        Touch(Ingredient("Tomato"));
        Touch(Ingredient("Lettuce"));
        // Tapping at (6, 4) sends the held pair to cooking: the hand and its slot images clear
        // within 3 seconds, and the dish appears about 2 seconds later.
        Play("tap 6 4");
        Assert.True(WaitUntil(() => hand.collections.Count == 0, 3f));
        Assert.False(hand.m_collectedIngredientUIImage1.enabled);
        Assert.True(Player.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Equal(1, Printed("Sound: start cooking"));
        Assert.Null(hand.m_dish);
        Play("wait 2.1");
        Assert.Equal("Salad", hand.m_dish.dish_Name);
        Assert.True(hand.m_generatedDish.activeSelf);
        Assert.Equal("Salad", hand.m_generatedDish.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, Printed("Sound: finish cooking"));
    }

    [Fact]
    public void RecipesMatchInAnyOrderElseTheBadDish()
    {
        EnterLevel(1);
        DishGenerator dishes = Player.GetComponent<DishGenerator>();
        Assert.Equal("Salad", dishes.GenerateDish(new List<string> { "Tomato", "Lettuce" }).dish_Name);
        Assert.Equal("Burger", dishes.GenerateDish(new List<string> { "Meat", "Bread" }).dish_Name);
        Assert.True(dishes.GenerateDish(new List<string> { "Tomato", "Meat" }).isBad);
        Assert.True(dishes.GenerateDish(new List<string> { "Bread" }).isBad);
    }

    [Fact]
    public void SpaceCooksAtOnce()
    {
        EnterLevel(1);
        CollectionController hand = Player.GetComponent<CollectionController>();
        Touch(Ingredient("Bread"));
        Touch(Ingredient("Tomato"));
        // After TriggerCooking, the Space key finishes the dish within the same command with no
        // cooking wait; Bread and Tomato match no recipe, so the result is the bad dish.
        hand.TriggerCooking();
        Play("key Space");
        Assert.True(hand.m_dish.isBad);
        Assert.True(hand.m_generatedDish.activeSelf);
    }

    [Fact]
    public void TrashCanThrowsAwayTheHandAndTheDishAndOpensWhileOnIt()
    {
        EnterLevel(1);
        CollectionController hand = Player.GetComponent<CollectionController>();
        Image trashCan = GameObject.Find("TrashCan").GetComponent<Image>();
        Touch(Ingredient("Tomato"));
        Touch(Ingredient("Lettuce"));
        hand.TriggerCooking();
        Play("key Space", "wait 0.2");
        Touch(Ingredient("Bread"));
        // The player taps at (6, -4) holding both a cooked salad and a fresh Bread; the trash can
        // empties both and plays one vomit sound.
        Play("tap 6 -4");
        Assert.True(WaitUntil(() => hand.m_dish == null, 3f));
        Assert.Empty(hand.collections);
        Assert.False(hand.m_generatedDish.activeSelf);
        Assert.Equal(1, Printed("Sound: vomit"));
        Assert.Equal("trash can open", trashCan.sprite.name);
        Play("tap 0 1", "wait 2");
        Assert.Equal("trash can closed", trashCan.sprite.name);

        Touch(Find<AutoGenerateObjects>().generatedNormalIngredients[0]);
        Play("key N");
        Assert.Empty(hand.collections);
        Assert.Equal(2, Printed("Sound: vomit"));
    }
}
