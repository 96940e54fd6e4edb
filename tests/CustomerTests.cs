/*
 * Plays level 1 and checks the customer side of the game: when customers arrive and in what order,
 * what the order panel shows, how waiting turns into anger and leaving, how right and wrong dishes
 * score, and how the level clock ends the level. Each test enters the level with the same command
 * script. It then moves time on with Play, WaitUntil or Host.Step and reads the program's objects
 * back through Find. A WaitUntil that must fail, followed by one that must succeed, places an
 * event inside a narrow time window.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CustomerTests : GameTest
{
    static CustomerGeneratorController Customers { get { return Find<CustomerGeneratorController>(); } }

    static Customer FirstCustomer()
    {
        Assert.True(WaitUntil(() => Customers.currentCustomersList[0] != null, 2.2f));
        return Customers.currentCustomersList[0].GetComponent<Customer>();
    }

    [Fact]
    public void CustomersOrderWaitGetAngryAndLeaveFreeingTheirSlot()
    {
        EnterLevel(1);
        CustomerGeneratorController customers = Customers;
        // The first slot must still be empty 1.8 seconds in, and FirstCustomer then allows 2.2
        // seconds more. So the first arrival falls between about 1.8 and 4 seconds after entering
        // the level.
        Assert.False(WaitUntil(() => customers.currentCustomersList[0] != null, 1.8f));
        Customer first = FirstCustomer();
        Assert.Equal("PatientCustomer(Clone)", first.name);
        Assert.Equal(customers.customerPos[0].transform.position, first.transform.position);
        Transform order = customers.customerOrderUI[0].transform;
        Dish dish = first.m_orderedDish;
        int count = dish.m_ingredients.Count;
        Assert.Equal(dish.m_ingredients, first.customerOrderedIngredients);
        Assert.Same(dish.dish_Sprite, order.GetChild(1).GetComponent<Image>().sprite);
        for (int i = 0; i < 9; i++)
        {
            // Child 0, the dish image at child 1 and child 8 are always shown, and children 2 to 4
            // and 5 to 7 each show one per ingredient. For a two-ingredient dish, children 0, 1,
            // 2, 3, 5, 6 and 8 are on and children 4 and 7 are off.
            bool shown = i < 2 || i == 8 || (i < 5 && i - 2 < count) || (i >= 5 && i - 5 < count);
            Assert.Equal(shown, order.GetChild(i).gameObject.activeSelf);
        }
        for (int i = 0; i < count; i++)
        {
            Assert.Same(dish.ingredients_Sprite[i], order.GetChild(i + 5).GetComponent<Image>().sprite);
        }
        Slider bar = customers.customerTimerBar[0];
        Play("wait 6");
        Assert.True(bar.gameObject.activeSelf);
        // Six seconds after the customer appears, the timer bar must read 0.8, checked to two
        // decimal places.
        Assert.Equal(0.8f, bar.value, 2);

        Assert.True(WaitUntil(() => customers.currentCustomersList[1] != null, 4.1f));
        Assert.Equal("ImpatientCustomer(Clone)", customers.currentCustomersList[1].name);

        Text feedback = customers.customerFeedbackText[0];
        // Together the two waits place the angry line between 9.8 and 10.1 seconds after the
        // second customer arrives.
        Assert.False(WaitUntil(() => feedback.text == "I am really angry!", 9.8f));
        Assert.True(WaitUntil(() => feedback.text == "I am really angry!", 0.3f));
        Assert.True(first.GetComponent<Animator>().GetBool("isAngry"));
        Assert.Equal(first.angryColor, customers.customerTimeBarImage[0].color);
        Assert.True(WaitUntil(() => feedback.text == "I am about to leave!", 10.1f));
        // !first uses the engine's destroyed-object test, so it holds once the customer is
        // destroyed; the slot, order panel and feedback text must be cleared by then.
        Assert.True(WaitUntil(() => !first, 1.1f));
        Assert.Null(customers.currentCustomersList[0]);
        Assert.All(Enumerable.Range(0, 9), i => Assert.False(order.GetChild(i).gameObject.activeSelf));
        Assert.False(feedback.gameObject.activeSelf);
    }

    [Fact]
    public void ListComesInOrderThenTheSpecialThenTheDefault()
    {
        EnterLevel(1);
        List<GameObject> arrivals = new List<GameObject>();
        for (int frame = 0; frame < 60 * 50; frame++)
        {
            Host.Step();
            arrivals.AddRange(Customers.currentCustomersList.Where(customer => customer != null && !arrivals.Contains(customer)));
        }
        Assert.Equal(new[] { "PatientCustomer(Clone)", "ImpatientCustomer(Clone)", "SpecialCustomer(Clone)", "PatientCustomer(Clone)" }, arrivals.Select(customer => customer.name));
        Assert.Equal("Cheese Toast", arrivals[2].GetComponent<Customer>().m_orderedDish.dish_Name);
    }

    [Fact]
    public void RightDishScoresByTypeAndTheCustomerLeaves()
    {
        EnterLevel(1);
        Customer customer = FirstCustomer();
        CollectionController hand = Player.GetComponent<CollectionController>();
        ScoreController score = Find<ScoreController>();
        hand.m_dish = customer.m_orderedDish;
        Play("tap 9 2");
        Assert.True(WaitUntil(() => score.score != 0, 3f));
        Assert.Equal(10, score.score);
        Assert.Null(hand.m_dish);
        Assert.True(customer.GetComponent<Animator>().GetBool("isHappy"));
        Assert.Equal("Thanks, it is yummy!", Customers.customerFeedbackText[0].text);
        Assert.Equal(1, Printed("Sound: good serve"));
        // The served customer leaves between 2.4 and 2.6 seconds after the serve, and the score
        // stays at 10, so leaving after a good serve costs nothing.
        Assert.False(WaitUntil(() => !customer, 2.4f));
        Assert.True(WaitUntil(() => !customer, 0.2f));
        Assert.Equal(10, score.score);
    }

    [Fact]
    public void WrongDishCostsAndNoDishServesNothing()
    {
        EnterLevel(1);
        Customer customer = FirstCustomer();
        CollectionController hand = Player.GetComponent<CollectionController>();
        ScoreController score = Find<ScoreController>();
        Play("tap 9 2", "wait 2", "tap 3 2", "wait 2");
        Assert.Equal(0, score.score);
        Assert.True(customer.GetComponent<BoxCollider2D>().enabled);
        hand.m_dish = DishGenerator.s_recipies.First(dish => dish.dish_Name != customer.m_orderedDish.dish_Name);
        Play("tap 9 2");
        Assert.True(WaitUntil(() => score.score != 0, 3f));
        // A wrong dish takes 5 from a score of 0, so the score may go below zero.
        Assert.Equal(-5, score.score);
        Assert.True(customer.GetComponent<Animator>().GetBool("isAngry"));
        Assert.Equal("Yuck! It is a disaster!", Customers.customerFeedbackText[0].text);
        Assert.Equal(1, Printed("Sound: bad serve"));
    }

    [Fact]
    public void ScoreCountsTheCustomerTypeAndTheGoalIsReachedExactly()
    {
        EnterLevel(1);
        ScoreController score = Find<ScoreController>();
        // Two right serves, of customer types 0 and 1, add up to 25.
        score.UpdateScore(true, 0);
        score.UpdateScore(true, 1);
        Assert.Equal(25, score.score);
        score.UpdateScore(false, 1);
        // Below the goal the check fails; one more type-0 serve lands exactly on goalOfLevel,
        // where it passes.
        Assert.False(score.CheckIfAchieveGoal());
        score.UpdateScore(true, 0);
        Assert.Equal(score.goalOfLevel, score.score);
        Assert.True(score.CheckIfAchieveGoal());
        score.UpdateScore(true, 2);
        Assert.Equal(55, score.score);
        Host.Step();
        Assert.Equal("55", score.scoreText.text);
    }

    [Fact]
    public void ClockRunsOutThenTheFailCanvasShowsTheScore()
    {
        EnterLevel(1);
        Timer timer = Find<Timer>();
        Host.Step();
        Assert.Equal("1 : 29", timer.timeText.text);
        Assert.True(WaitUntil(() => timer.timeText.text == "1 : 05", 25f));
        Play("wait 60");
        Assert.Equal("0 : 05", timer.timeText.text);
        Assert.Equal(timer.fontSizeWhenTimeAlmostUp, timer.timeText.fontSize);
        Assert.Equal(4, Printed("Sound: clock tick"));
        // Within 6 more seconds the clock stops the game by setting timeScale to 0; by then ten
        // ticks have sounded in all, and the camera's music has stopped.
        Assert.True(WaitUntil(() => Time.timeScale == 0f, 6f));
        Assert.Equal("Time out!!!", timer.timeText.text);
        Assert.True(timer.timesUpImage.enabled);
        Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, Printed("Sound: time end"));
        Assert.Equal(10, Printed("Sound: clock tick"));
        // The fail canvas appears between 2.9 and 3.05 seconds after time stops, even though
        // timeScale is 0, and it shows the final score of 0.
        Play("wait 2.9");
        Assert.False(timer.m_endLevelCanvasFail.enabled);
        Play("wait 0.15");
        Assert.True(timer.m_endLevelCanvasFail.enabled);
        Assert.False(timer.m_endLevelCanvasSuccess.enabled);
        Assert.Equal("0", timer.m_endScoreFail.text);
        Assert.Equal(1, Printed("Sound: level lose"));
        Assert.Equal(1, PlayerPrefs.GetInt("MaxAbleScene"));
        Play("click Timer.LoadCurrentLevel", "wait 0.6");
        Assert.Equal(2, Printed("Scene 1 loaded"));
    }

    [Fact]
    public void GoalMetUnlocksTheNextLevelAndKeepsTheHighScore()
    {
        EnterLevel(1);
        Find<ScoreController>().score = 30;
        Timer timer = Find<Timer>();
        // 93.1 seconds covers the roughly 90 seconds of clock seen in the failing test plus the
        // roughly 3-second delay before the end canvas.
        Play("wait 93.1");
        Assert.True(timer.m_endLevelCanvasSuccess.enabled);
        Assert.Equal("30", timer.m_endScoreSuccess.text);
        Assert.Equal(2, PlayerPrefs.GetInt("MaxAbleScene"));
        Assert.Equal(30, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(1, Printed("Sound: winning"));
        Play("click Timer.LoadNextLevel", "wait 0.6");
        Assert.Equal(2, Scene);
        Play("click Timer.LoadHomeScene", "wait 0.6");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void EndOfLevelNeverLowersTheUnlockOrAnUnbeatenHighScore()
    {
        // These stored values are above what level 1 would write, since success there gives 2 and
        // 40, so both must stay as set.
        PlayerPrefs.SetInt("MaxAbleScene", 4);
        PlayerPrefs.SetInt("HighScore", 100);
        EnterLevel(1);
        Find<ScoreController>().score = 40;
        Play("wait 93.1");
        Assert.True(Find<Timer>().m_endLevelCanvasSuccess.enabled);
        Assert.Equal(4, PlayerPrefs.GetInt("MaxAbleScene"));
        Assert.Equal(100, PlayerPrefs.GetInt("HighScore"));
    }
}
