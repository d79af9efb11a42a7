/*
 * Checks level flow: obstacle spawning, pause, restart, completion, level unlocking and the Rate
 * link, plus the camera, the elevator and the looping sounds. Tests that need a working
 * GameManager first set Application.identifier to Constants.Anti_Crack_Bundle; without it
 * GameManager is gone and nothing spawns, as one test asserts. PlayerPrefs values such as
 * currentlevel and maxlevel carry between scene loads within a test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void ObstaclesAreLaidEndToEndAheadOfThePlayer()
    {
        Application.identifier = Constants.Anti_Crack_Bundle;
        Run("load Main", "step 5");
        var blocks = new List<Transform>();
        // Collects the spawned blocks by asking for children until GetChild throws on an index
        // past the end.
        try { for (int i = 0; ; i++) blocks.Add(Obj("GameManager").transform.GetChild(i)); }
        catch (ArgumentOutOfRangeException) { }

        float width(Transform block) => block.GetChild(0).GetComponent<SpriteRenderer>().bounds.size.x;
        Assert.Equal("Block0(Clone)", blocks[0].gameObject.name);
        // The first block is Block0, centred at 2 + 3/2 = 3.5, and no later block may repeat it.
        Assert.Equal(2 + 3 / 2f, blocks[0].position.x);
        for (int i = 1; i < blocks.Count; i++)
        {
            Assert.NotEqual("Block0(Clone)", blocks[i].gameObject.name);
            // Each block must start 2 units after the previous one ends, to three decimals: the
            // previous centre plus half its width plus 2 equals this centre minus half its width;
            // a block ending at 5 puts the next left edge at 7.
            Assert.Equal(blocks[i - 1].position.x + width(blocks[i - 1]) / 2 + 2, blocks[i].position.x - width(blocks[i]) / 2, 3);
        }
        Transform last = blocks[blocks.Count - 1], before = blocks[blocks.Count - 2];
        // Spawning stops at the first block whose right edge reaches 20, so the one before it must
        // end short of 20.
        Assert.True(last.position.x + width(last) / 2 >= 20);
        Assert.True(before.position.x + width(before) / 2 < 20);
        Assert.Contains(Get<SpriteRenderer>("Background").sprite.name, new[] { "forest", "cave" });

        Run("enter KillAllBehind Block0(Clone)");
        Assert.Null(Obj("Block0(Clone)"));
    }

    [Fact]
    public void WithoutTheBundleIdGameManagerRemovesItselfAndNothingSpawns()
    {
        // Without the identifier, even a saw hit followed by 100 steps leaves the game-over panel
        // hidden.
        Run("load Main", "step 5", "hit Player Saw", "step 100");
        Assert.Null(Obj("GameManager"));
        Assert.Null(Obj("Block0(Clone)"));
        Assert.False(Obj("GameOverPanel").activeSelf);
    }

    [Fact]
    public void HouseCompletesTheLevel()
    {
        string said = Run("load Main", "play Player run", "enter Player House");
        Assert.Contains("stop: theme", said);
        Assert.Contains("sound: victory", said);
        Assert.True(Obj("CompletePanel").activeSelf);
        Assert.False(Obj("UIPanel").activeSelf);
        Assert.True(In("Player", "idle"));

        // After completion, holding right for five steps must not move the player.
        float x = At("Player").x;
        Run("key right", "step 5");
        Assert.Equal(x, At("Player").x);
    }

    [Fact]
    public void PauseStopsTimeUntilResumedOrLeft()
    {
        Application.identifier = Constants.Anti_Crack_Bundle;
        Run("load Main", "click GameManager pauseGame");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Obj("PausePanel").activeSelf);
        Assert.False(Obj("UIPanel").activeSelf);
        // With timeScale at 0, five steps of the right button leave the player at x 0.
        Run("click Player keyRight", "step 5");
        Assert.Equal(0, At("Player").x);

        Run("click GameManager resumeGame", "step 5");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Obj("PausePanel").activeSelf);
        Assert.True(Obj("UIPanel").activeSelf);
        Assert.True(At("Player").x > 0);

        // Going to Menu from the pause must set timeScale back to 1 and play the touch sound.
        string said = Run("click GameManager pauseGame", "click GotoScene LoadTheScene Menu");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("sound: touch", said);
        Assert.Contains("scene: Menu", said);
    }

    [Fact]
    public void RestartAndNextLevelReloadMain()
    {
        Application.identifier = Constants.Anti_Crack_Bundle;
        Run("load Main", "enter Soul Player");
        Assert.Contains("scene: Main", Run("click GameManager resetGame"));
        Assert.Equal(0, GameManager.instance.score);

        string said = Run("click GotoScene nextLevel");
        // nextLevel must store currentlevel 2 before reloading Main.
        Assert.Equal(2, PlayerPrefs.GetInt("currentlevel"));
        Assert.Contains("sound: touch", said);
        Assert.Contains("scene: Main", said);
    }

    [Fact]
    public void LevelSelectOpensUnlockedLevelsOnly()
    {
        Run("load SelectLevel");
        // A fresh run has maxlevel 1, so only Lock1 is hidden; tapping Level2 loads nothing and
        // leaves currentlevel at 0, while Level1 loads Main and stores 1.
        Assert.Equal(1, PlayerPrefs.GetInt("maxlevel"));
        Assert.False(Obj("Lock1").activeSelf);
        Assert.True(Obj("Lock2").activeSelf);

        Assert.DoesNotContain("scene:", Run("click SelectLevel btnSelect Level2", "step 1"));
        Assert.Equal(0, PlayerPrefs.GetInt("currentlevel"));

        Assert.Contains("scene: Main", Run("click SelectLevel btnSelect Level1"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentlevel"));

        PlayerPrefs.SetInt("maxlevel", 2);
        Run("load SelectLevel");
        Assert.False(Obj("Lock2").activeSelf);
        Assert.True(Obj("Lock3").activeSelf);
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        string page = "open: https://play.google.com/store/apps/details?id=" + Application.identifier;
        Assert.Contains(page, Run("click Rate btnRate"));
        Assert.Contains(page, Run("click GotoScene Rate"));
    }

    [Fact]
    public void CameraEasesTowardThePlayerAndTheBackgroundKeepsItsX()
    {
        Run("load Main");
        Obj("Player").transform.position = new Vector3(10, 0, 0);
        Run("step 1");
        // One step after the player jumps to x 10 the camera is at x 1, a tenth of the gap; 200
        // steps later it rests at (10, 1, -10), and the background follows its x at y 2.
        Assert.Equal(1f, At("MainCamera").x, 3);
        Run("step 200");
        Assert.Equal(new Vector3(10, 1, -10).ToString(), At("MainCamera").ToString());
        Assert.Equal(At("MainCamera").x, At("Background").x, 2);
        Assert.Equal(2, At("Background").y);
    }

    [Fact]
    public void ElevatorLoopsThroughItsTargets()
    {
        Run("load Main");
        var heights = new List<float>();
        for (int i = 0; i < 300; i++)
        {
            Run("step 1");
            heights.Add(At("ElevatorBody").y);
        }
        // The body must rise above 3.9, come back below 0.1 after that, then pass 1 again, so the
        // targets start over.
        int top = heights.FindIndex(y => y > 3.9f);
        int bottom = heights.FindIndex(top, y => y < 0.1f);
        Assert.True(top > 0 && bottom > top);
        Assert.True(heights.FindIndex(bottom, y => y > 1) > bottom);
    }

    [Fact]
    public void SoundLoopsFollowWhatTheyOverlapAndTheRun()
    {
        Run("load Main");
        SoundEffect loops = Get<SoundEffect>("SoundEffect");
        Assert.False(loops.Saw.enabled || loops.Elevator.enabled || loops.Monster.enabled || loops.Bat.enabled || loops.Walk.enabled);

        // Each loop follows its own overlap: leaving the saw stops Saw while Elevator keeps
        // playing, and Walk plays in run but not in idle.
        Run("enter SoundEffect Saw", "enter SoundEffect ElevatorBody");
        Assert.True(loops.Saw.enabled && loops.Elevator.enabled);
        Run("exit SoundEffect Saw");
        Assert.False(loops.Saw.enabled);
        Assert.True(loops.Elevator.enabled);

        Run("play Player run");
        Assert.True(loops.Walk.enabled);
        Run("play Player idle");
        Assert.False(loops.Walk.enabled);
    }
}
