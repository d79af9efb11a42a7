/*
 * Drives a freshly loaded Main scene through text commands and checks enemies by their positions,
 * sprite scale, active children, animator states and printed sounds. Order matters: a tap and two
 * steps mark a target before the player's fight state kills it, and timed effects are read by
 * stepping a counted number of frames.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EnemyTests : Play
{
    [Fact]
    public void DevilTurnsAtStops()
    {
        Run("load Main");
        float x = At("Devil").x;
        Run("step 10");
        Assert.True(At("Devil").x < x);

        // Entering StopLeft must flip the devil by a negative x scale and reverse its walk to the
        // right; StopRight flips it back.
        Run("enter Devil StopLeft");
        Assert.True(Obj("Devil").transform.localScale.x < 0);
        x = At("Devil").x;
        Run("step 10");
        Assert.True(At("Devil").x > x);

        Run("enter Devil StopRight");
        Assert.True(Obj("Devil").transform.localScale.x > 0);
    }

    [Theory]
    [InlineData("Devil", "Monster")]
    [InlineData("Bat", "Bat")]
    public void DiesBreaksAndReleasesItsSoulsWhenDashedAt(string enemy, string loopName)
    {
        Run("load Main", "enter SoundEffect " + enemy);
        // The loop source is read by reflection because its field differs per enemy: the inline
        // data pairs Devil with Monster and Bat with Bat.
        AudioSource loop = (AudioSource)typeof(SoundEffect).GetField(loopName).GetValue(Get<SoundEffect>("SoundEffect"));
        Assert.True(loop.enabled);
        Run("tap " + enemy, "step 2");
        Assert.True(Obj(enemy + "Aim").activeSelf);
        Vector3 at = At(enemy);
        Run("step 5");
        Assert.Equal(at, At(enemy));

        Run("play Player fight");
        Assert.True(In(enemy, "die"));
        Assert.False(Obj(enemy + "Aim").activeSelf);

        string said = Run("play Player circle", "step 1");
        Assert.Single(Regex.Matches(said, "sound: demonExplore"));
        Assert.False(loop.enabled);
        Assert.False(Obj(enemy + "Body").activeSelf);
        Assert.True(Obj(enemy + "Pieces").activeSelf);
        Assert.True(Obj(enemy + "Blood").activeSelf);

        // The souls must still be hidden 20 steps after landing and showing by 30, with the first
        // soul thrown sideways.
        Run("play Player landing", "step 20");
        Assert.False(Obj(enemy + "Souls").activeSelf);
        Run("step 10");
        Assert.True(Obj(enemy + "Souls").activeSelf);
        Assert.NotEqual(0, Get<Rigidbody2D>(enemy + "Soul1").velocity.x);

        // The enemy must still be found after 200 more steps and be gone by 230.
        Run("step 200");
        Assert.NotNull(Obj(enemy));
        Run("step 30");
        Assert.Null(Obj(enemy));
    }

    [Fact]
    public void DevilOutOfRangeIsNotMarked()
    {
        Run("load Main");
        Obj("Player").transform.position = new Vector3(-20, 0, 0);
        Run("tap Devil", "step 2", "play Player fight");
        Assert.False(Obj("DevilAim").activeSelf);
        Assert.False(In("Devil", "die"));
    }

    [Fact]
    public void BatPatrolsToAndFro()
    {
        Run("load Main");
        var visited = new List<string>();
        // Records each point the bat passes within 0.5 units of, skipping repeats of the last one,
        // for up to 600 steps or six entries; the order 1, 2, 3, 2, 1, 2 shows it turning back at
        // each end.
        for (int frame = 0; frame < 600 && visited.Count < 6; frame++)
        {
            Run("step 1");
            foreach (string point in new[] { "BatPoint1", "BatPoint2", "BatPoint3" })
                if (Vector3.Distance(At("Bat"), At(point)) < 0.5f && (visited.Count == 0 || visited[visited.Count - 1] != point))
                    visited.Add(point);
        }
        Assert.Equal(new[] { "BatPoint1", "BatPoint2", "BatPoint3", "BatPoint2", "BatPoint1", "BatPoint2" }, visited);
    }

    [Fact]
    public void SoulIsDrawnToThePlayerAndCollectedOnTouch()
    {
        Run("load Main");
        Vector3 soul = At("Soul");
        Run("step 5");
        Assert.Equal(soul, At("Soul"));

        Obj("Player").transform.position = new Vector3(1, 0, 0);
        Run("step 1");
        Assert.True(Vector3.Distance(At("Soul"), At("Player")) < Vector3.Distance(soul, At("Player")));

        // Touching the devil leaves the soul in place; the player's touch must add one to the
        // score, show it in Souls, play newRecord and flash CoinFlash.
        Run("enter Soul Devil");
        Assert.NotNull(Obj("Soul"));
        string said = Run("enter Soul Player");
        Assert.Equal(1, GameManager.instance.score);
        Assert.Equal("1", Get<UnityEngine.UI.Text>("Souls").text);
        Assert.Contains("sound: newRecord", said);
        Assert.True(In("CoinFlash", "flash"));
        Assert.Null(Obj("Soul"));
    }
}
