/*
 * Checks the player's running, jumping, dashing strikes and deaths in Main by setting keys,
 * clicks, taps, animator states and collisions, then reading position, Rigidbody2D, animator
 * state, printed sounds and game-over UI after counted steps. Expected distances follow from steps
 * of 0.02 seconds at a run speed of 5.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void RunsByKeyAndButtonAndStops()
    {
        Run("load Main", "key right", "step 1");
        float x = At("Player").x;
        Run("step 10");
        // Ten steps must cover 10 × 0.02 × 5 = 1 unit, to three decimals; the first step after the
        // key is left out of the measure.
        Assert.Equal(10 * 0.02f * 5, At("Player").x - x, 3);

        Run("keyup right");
        x = At("Player").x;
        Run("step 5");
        Assert.Equal(x, At("Player").x);

        // The left button turns the player by a negative x scale and moves it back one unit in ten
        // steps.
        Run("click Player keyLeft");
        Assert.True(Obj("Player").transform.localScale.x < 0);
        x = At("Player").x;
        Run("step 10");
        Assert.Equal(-1f, At("Player").x - x, 3);
    }

    [Fact]
    public void RunsSlowerInTheAirAndDoesNotTurnWhileDashing()
    {
        Run("load Main");
        Obj("Player").transform.position = new Vector3(0, 5, 0);
        Run("click Player keyRight", "step 1");
        float x = At("Player").x;
        Run("step 10");
        // Five units up the speed is scaled by 0.7, so ten steps cover 0.7 units.
        Assert.Equal(10 * 0.02f * 5 * 0.7f, At("Player").x - x, 3);

        // In fight and in takeOff a left key must not turn the player.
        foreach (string state in new[] { "fight", "takeOff" })
        {
            Run("play Player " + state, "key left");
            Assert.True(Obj("Player").transform.localScale.x > 0);
        }
    }

    [Fact]
    public void JumpsFromTheGroundAndLands()
    {
        Run("load Main");
        string said = Run("key space");
        Rigidbody2D body = Get<Rigidbody2D>("Player");
        Assert.Equal(10, body.velocity.y);
        Assert.True(In("Player", "takeOff2"));
        Assert.Contains("sound: jump", said);
        Assert.False(Obj("JumpDust").activeSelf);

        // takeOff2 still holds at an upward speed of 6 and gives way to circle2 at 5.
        body.velocity = new Vector2(0, 6);
        Run("step 1");
        Assert.True(In("Player", "takeOff2"));
        body.velocity = new Vector2(0, 5);
        Run("step 1");
        Assert.True(In("Player", "circle2"));

        Run("hit Player Ground");
        Assert.True(Obj("JumpDust").activeSelf);
    }

    [Fact]
    public void JumpsOnlyFromTheGroundInIdleOrRun()
    {
        Run("load Main", "play Player fight", "key space");
        // The fight state blocks the jump, and so does being five units up even in run; back at y
        // 0 the same key gives a vertical speed of 10.
        Assert.Equal(0, Get<Rigidbody2D>("Player").velocity.y);

        Obj("Player").transform.position = new Vector3(0, 5, 0);
        Run("play Player run", "key space");
        Assert.Equal(0, Get<Rigidbody2D>("Player").velocity.y);

        Obj("Player").transform.position = new Vector3(0, 0, 0);
        Run("key space");
        Assert.Equal(10, Get<Rigidbody2D>("Player").velocity.y);
    }

    [Fact]
    public void DashesAtATappedDevilAndStrikes()
    {
        Run("load Main");
        Vector3 devil = At("Devil");
        // Tapping the devil must dash the player to its x within five steps, in takeOff with
        // gravity off, playing knife.
        string said = Run("tap Devil", "step 5");
        Assert.True(In("Player", "takeOff"));
        Assert.Equal(0, Get<Rigidbody2D>("Player").gravityScale);
        Assert.Equal(devil.x, At("Player").x, 1);
        Assert.Contains("sound: knife", said);

        // The flight passes through the ground (layer 9) and hazards.
        Obj("JumpDust").SetActive(false);
        Run("hit Player Ground");
        Assert.False(Obj("JumpDust").activeSelf);

        // Passing from fight to circle restores gravity 1 and gives an upward bounce of 8.
        Run("play Player fight", "play Player circle");
        Assert.Equal(1, Get<Rigidbody2D>("Player").gravityScale);
        Assert.Equal(8, Get<Rigidbody2D>("Player").velocity.y);

        // Collisions are back once the bounce is done.
        Run("hit Player Ground");
        Assert.True(Obj("JumpDust").activeSelf);
        Run("play Player landing", "hit Player Spike");
        Assert.True(GameManager.instance.isGameover);
    }

    [Fact]
    public void DashesAtBatsAndEnemiesInRangeOnly()
    {
        Run("load Main", "tap Enemy", "step 5");
        Assert.True(In("Player", "takeOff"));
        // The dash at Enemy stops at (3, 1, 0); a tapped bat draws the player to negative x; from
        // x 30 the enemy is out of reach and the player stays idle at 30.
        Assert.Equal(new Vector3(3, 1, 0).ToString(), At("Player").ToString());

        Run("play Player idle");
        Obj("Player").transform.position = new Vector3(0, 0, 0);
        Run("tap Bat", "step 5");
        Assert.True(In("Player", "takeOff"));
        Assert.True(At("Player").x < 0);

        Run("play Player idle");
        Obj("Player").transform.position = new Vector3(30, 0, 0);
        Run("tap Enemy", "step 5");
        Assert.True(In("Player", "idle"));
        Assert.Equal(30, At("Player").x);
    }

    [Fact]
    public void HazardKillsAndGameOverComesASecondLater()
    {
        Application.identifier = Constants.Anti_Crack_Bundle;
        // TimeLast_Ads is zeroed and 500 steps pass before the death, so this game over may show
        // an ad.
        Constants.TimeLast_Ads = 0;
        Run("load Main", "step 500", "enter Soul Player");
        string said = Run("hit Player Saw");
        Assert.True(GameManager.instance.isGameover);
        Assert.Contains("sound: Saw", said);
        Assert.Contains("sound: dieFall", said);
        Assert.False(Obj("PlayerBody").activeSelf);
        Assert.True(Obj("PlayerPieces").activeSelf);

        // The panel must be hidden after 40 steps and showing after 60, that is between 0.8 and
        // 1.2 seconds at 0.02 s a step.
        Run("step 40");
        Assert.False(Obj("GameOverPanel").activeSelf);
        said = Run("step 20");
        Assert.True(Obj("GameOverPanel").activeSelf);
        Assert.False(Obj("UIPanel").activeSelf);
        Assert.Contains("sound: gameover", said);
        // One soul against no saved best: the panel shows the old best 0, best becomes 1 and the
        // submit panel opens.
        Assert.Equal("1", Get<UnityEngine.UI.Text>("GameOverScore").text);
        Assert.Equal("0", Get<UnityEngine.UI.Text>("GameOverBest").text);
        Assert.Equal(1, PlayerPrefs.GetInt("best"));
        Assert.True(Obj("SubmitPanel").activeSelf);
        Assert.Contains("ad shown", said);
    }

    [Fact]
    public void HazardSparesTheStrikeAndTouchKillsWithItsOwnSound()
    {
        Run("load Main");
        // fight, takeOff and circle survive a spike; in idle it kills, with dieTouch rather than
        // the Saw sound.
        foreach (string state in new[] { "fight", "takeOff", "circle" })
        {
            Run("play Player " + state, "hit Player Spike");
            Assert.False(GameManager.instance.isGameover);
        }
        string said = Run("play Player idle", "hit Player Spike");
        Assert.True(GameManager.instance.isGameover);
        Assert.Contains("sound: dieTouch", said);
        Assert.DoesNotContain("sound: Saw", said);
    }

    [Fact]
    public void GameOverThatOnlyTiesTheBestAsksNothingAndAdsWaitTheirTime()
    {
        Application.identifier = Constants.Anti_Crack_Bundle;
        Constants.TimeLast_Ads = 0;
        // A score of 1 that only ties the saved best leaves best at 1 and opens no submit panel.
        PlayerPrefs.SetInt("best", 1);
        Run("load Main", "step 500", "enter Soul Player", "hit Player Saw");
        Assert.Contains("ad shown", Run("step 60"));
        Assert.Equal("1", Get<UnityEngine.UI.Text>("GameOverBest").text);
        Assert.Equal(1, PlayerPrefs.GetInt("best"));
        Assert.False(Obj("SubmitPanel").activeSelf);

        // A second game over within TimeToShowAds shows no ad.
        Run("load Main", "step 5", "hit Player Saw");
        string said = Run("step 60");
        Assert.True(Obj("GameOverPanel").activeSelf);
        Assert.DoesNotContain("ad shown", said);
    }
}
