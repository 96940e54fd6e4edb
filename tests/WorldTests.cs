/*
 * Checks how the world behaves in level 1: a critter that spawns, eats an ingredient and flees the
 * player, a current that pushes on a cycle, a whirlpool whose pull fades toward its rim, the
 * player's clamping timer and the limits on sounds. Most physics checks place the obstacle with
 * RockAt, which steps frames through Host, and then read its velocity.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// The obstacle is looked up by name on each access, so it must keep the name "Obstacle" and
    /// stay in the scene.
    /// </summary>
    static GameObject Rock { get { return GameObject.Find("Obstacle"); } }

    /// <summary>
    /// Puts the obstacle's body at rest at this point and runs frames.
    /// </summary>
    static Rigidbody2D RockAt(float x, float y, int frames)
    {
        // Every placement is preceded by one frame parked at (-4, -5.5); in the sound test,
        // staying parked gives no bump, while moving from there to the origin does.
        Rock.transform.position = new Vector3(-4f, -5.5f, 0f);
        Host.Step();
        Rock.transform.position = new Vector3(x, y, 0f);
        Rigidbody2D body = Rock.GetComponent<Rigidbody2D>();
        // Velocity is zeroed after the move so the value read later comes only from the frames
        // stepped below.
        body.velocity = Vector2.zero;
        for (int i = 0; i < frames; i++)
        {
            Host.Step();
        }
        return body;
    }

    [Fact]
    public void CritterChasesAnIngredientEatsItThenFleesThePlayer()
    {
        EnterLevel(1);
        AutoGenerateObjects ingredients = Find<AutoGenerateObjects>();
        // The critter is absent at 14.7 s but present by 15.1 s, which pins its spawn near 15 s.
        Assert.False(WaitUntil(() => Find<Enemy_Eat>() != null, 14.7f));
        Assert.True(WaitUntil(() => Find<Enemy_Eat>() != null, 0.4f));
        Enemy_Eat critter = Find<Enemy_Eat>();
        Assert.Equal("Critters", critter.transform.parent.name);
        Assert.Equal(new Vector3(-6f, 6.5f, 0f), critter.transform.position);

        Assert.True(WaitUntil(() => critter.isEating, 10f));
        GameObject caught = ingredients.generatedNormalIngredients.Single(go => go.GetComponent<Ingredient>().isCaught);
        // A destroyed Unity object converts to false, so this waits up to 2.1 s for the eaten
        // ingredient to be destroyed.
        Assert.True(WaitUntil(() => !caught, 2.1f));
        Assert.DoesNotContain(caught, ingredients.generatedNormalIngredients);
        Assert.False(critter.isEscape);

        Player.transform.position = critter.transform.position + new Vector3(2f, 0f, 0f);
        Play("wait 0.1");
        Assert.True(critter.isEscape);
        Vector2 away = critter.transform.position - Player.transform.position;
        Vector2 velocity = critter.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(critter.runSpeed, velocity.magnitude, 3);
        // A positive dot product with the player-to-critter vector means the critter moves away,
        // at exactly its run speed.
        Assert.True(velocity.x * away.x + velocity.y * away.y > 0f);
    }

    [Fact]
    public void CritterThatFleesWhileEatingLeavesItsCatch()
    {
        EnterLevel(1);
        Assert.True(WaitUntil(() => Find<Enemy_Eat>() != null && Find<Enemy_Eat>().isEating, 30f));
        Enemy_Eat critter = Find<Enemy_Eat>();
        GameObject caught = Find<AutoGenerateObjects>().generatedNormalIngredients.Single(go => go.GetComponent<Ingredient>().isCaught);
        Player.transform.position = critter.transform.position + new Vector3(2f, 0f, 0f);
        // Three seconds later the caught ingredient still exists.
        Play("tap 5 0", "wait 3");
        Assert.True(caught);
        Assert.True(critter.isEscape);
    }

    [Fact]
    public void CurrentPushesWhileActiveThenFadesAndRests()
    {
        EnterLevel(1);
        SpriteRenderer look = GameObject.Find("Current").GetComponent<SpriteRenderer>();
        // The point (1, -5) lies in the current, where two frames give a 0.2 push on x while the
        // sprite is fully opaque.
        Rigidbody2D body = RockAt(1f, -5f, 2);
        Assert.Equal(new Vector2(0.2f, 0f), body.velocity);
        Assert.Equal(1f, look.color.a);

        // After 3 s the current rests at alpha 0.2 with no push, and 2 s later it is opaque and
        // pushing again.
        Play("wait 3");
        Assert.Equal(0.2f, look.color.a);
        body = RockAt(1f, -5f, 2);
        Assert.Equal(Vector2.zero, body.velocity);
        Play("wait 2");
        Assert.Equal(1f, look.color.a);
        body = RockAt(1f, -5f, 2);
        Assert.Equal(new Vector2(0.2f, 0f), body.velocity);
    }

    [Fact]
    public void WhirlpoolSwirlsWithAPullThatFallsOffToItsRadius()
    {
        EnterLevel(1);
        Whirlpool whirlpool = Find<Whirlpool>();
        // Half the diagonal of its 2 x 2 sprite.
        Assert.Equal(1.41421f, whirlpool.m_whirlPoolRadius, 4);
        // 0.5 from the centre: 20 x (1 - 0.5 / 1.414) turned 225 degrees, over one frame.
        Vector2 velocity = RockAt(1.5f, 4.5f, 3).velocity;
        // A pull of 12.93 x 1/60 = 0.2155 along 225 degrees splits into -0.1524 on each axis.
        Assert.Equal(-0.15237f, velocity.x, 4);
        Assert.Equal(-0.15237f, velocity.y, 4);
        // 0.95 from the rim: 20 x 0.05 along 45 + 225 degrees.
        velocity = RockAt(1.95f, 5.45f, 3).velocity;
        Assert.Equal(0f, velocity.x, 4);
        Assert.Equal(-0.01667f, velocity.y, 4);
    }

    [Fact]
    public void PlayerInAForceObjectIsNotClampedUntilItHasBeenOutAWhile()
    {
        EnterLevel(1);
        PlayerCharacterController controller = Player.GetComponent<PlayerCharacterController>();
        Player.transform.position = new Vector3(1f, -5f, 0f);
        Play("wait 0.05");
        // The timer is held at 0.3 inside the current, and outside it counts down, still positive
        // after 0.25 s and spent by 0.35 s.
        Assert.Equal(0.3f, controller.m_TimeUntilClamping);
        Player.transform.position = new Vector3(-3f, -2f, 0f);
        Play("wait 0.25");
        Assert.True(controller.m_TimeUntilClamping > 0f);
        Play("wait 0.1");
        Assert.True(controller.m_TimeUntilClamping <= 0f);
    }

    [Fact]
    public void SoundsPlayOncePerEventWithinTheirLimits()
    {
        EnterLevel(1);
        Play("click SoundFXController.ActivateButtonPressNoise");
        Assert.Equal(1, Printed("Sound: button press"));
        // A second N pressed at once is ignored, while a third pressed 0.12 s later plays the
        // sound again.
        Play("wait 0.2", "key N", "key N");
        Assert.Equal(1, Printed("Sound: vomit"));
        Play("wait 0.12", "key N");
        Assert.Equal(2, Printed("Sound: vomit"));

        RockAt(-4f, -5.5f, 30);
        Assert.Equal(0, Printed("Sound: obstacle bump"));
        // Two entries at the origin in quick succession bump once, and after 30 frames away the
        // next entry bumps again.
        RockAt(0f, 0f, 1);
        RockAt(-4f, -5.5f, 1);
        RockAt(0f, 0f, 1);
        Assert.Equal(1, Printed("Sound: obstacle bump"));
        RockAt(-4f, -5.5f, 30);
        RockAt(0f, 0f, 1);
        Assert.Equal(2, Printed("Sound: obstacle bump"));

        // With no clip assigned, a press prints no vomit line and raises no error.
        Find<SoundFXController>().vomitNoise = null;
        Play("wait 0.2", "key N");
        Assert.Equal(2, Printed("Sound: vomit"));
    }
}
