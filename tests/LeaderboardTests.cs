/*
 * Checks the submit panel in Main, which stores the run's score under a typed name and opens the
 * LeaderBoard scene, and the menu board driven by typed fields and button clicks. Saved entries
 * outlive a single test, so rows are found by name and order rather than by fixed position.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests : Play
{
    /// <summary>
    /// Splits a column text into its non-empty lines; the header stays as the first entry.
    /// </summary>
    static string[] Lines(string name) => Get<Text>(name).text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries);

    [Fact]
    public void SubmitSavesTheScoreUnderTheNameThenShowsTheBoard()
    {
        Run("load Main", "enter Soul Player", "type SubmitName carol");
        Submit_Leaderboard.instance.btnSupmit();
        Submit_Leaderboard.instance.btnSupmit();
        Assert.Contains("scene: LeaderBoard", Run("step 3"));
        // Exactly one of the 20 rows may hold carol, and its score must be the one collected soul.
        int row = Enumerable.Range(1, 20).Single(i => Get<Text>("Name" + i).text == "carol\n");
        Assert.Equal("1\n", Get<Text>("Score" + row).text);
    }

    [Fact]
    public void SubmitRefusesABlankNameAndCancelHidesThePanel()
    {
        Run("load Main");
        Obj("SubmitPanel").SetActive(true);
        // With no name typed, submitting prints the blank-name message and loads no scene.
        string said = Run("click Submit btnSupmit", "step 2");
        Assert.Contains("can't be Blank", said);
        Assert.DoesNotContain("scene:", said);

        Run("click Submit btnCancel_Submit");
        Assert.False(Obj("SubmitPanel").activeSelf);
    }

    [Fact]
    public void LeaderBoardSceneFillsItsRowsWithTheTopScoresOnStart()
    {
        // dave's 7777 is saved through the menu board first, so on start the LeaderBoard scene
        // must list it first and each filled score row in descending order.
        Run("type NameField dave", "type ScoreField 7777", "click Leaderboard btnSupmit", "load LeaderBoard", "step 1");
        Assert.True(Obj("HighScorePanel").activeSelf);
        Assert.Equal("dave\n", Get<Text>("Name1").text);
        Assert.Equal("7777\n", Get<Text>("Score1").text);
        double[] scores = Enumerable.Range(1, 20).Select(i => Get<Text>("Score" + i).text)
            .TakeWhile(t => t != "").Select(double.Parse).ToArray();
        Assert.Equal(scores.OrderByDescending(s => s), scores);
    }

    [Fact]
    public void MenuBoardSavesATypedScoreAndShowsRankedColumns()
    {
        // Typing truncates: a 17-letter name keeps its first 15 letters and a six-digit score its
        // first 4 digits.
        Run("type NameField abcdefghijklmnopq", "type ScoreField 123456");
        Assert.Equal("abcdefghijklmno", Get<Text>("NameFieldText").text);
        Assert.Equal("1234", Get<Text>("ScoreFieldText").text);

        Run("click Leaderboard btnSupmit", "step 1");
        Assert.Contains("User Name Is : abcdefghijklmno", Get<Text>("Status").text);
        Assert.Contains("Score Value Is : 1234", Get<Text>("Status").text);
        Assert.Equal("", Get<Text>("NameFieldText").text);

        Run("type NameField eve", "type ScoreField 1", "click Leaderboard btnSupmit", "click Leaderboard btnShowScore", "step 1");
        Assert.False(Obj("InputPanel").activeSelf);
        Assert.Equal("", Get<Text>("Status").text);
        string[] ranks = Lines("RankColumn"), names = Lines("NameColumn");
        double[] scores = Lines("ScoreColumn").Skip(1).Select(double.Parse).ToArray();
        // Ranks are the header then 1 to n, one per score row.
        Assert.Equal(new[] { "Rank" }.Concat(Enumerable.Range(1, scores.Length).Select(i => i.ToString())), ranks);
        Assert.Equal(scores.OrderByDescending(s => s), scores);
        // names keeps its header line while scores dropped it, so the name at index i matches
        // scores[i - 1].
        Assert.Equal(1234, scores[System.Array.IndexOf(names, "abcdefghijklmno") - 1]);
        Assert.Contains("eve", names);

        Run("click Leaderboard btnBack");
        Assert.True(Obj("InputPanel").activeSelf);
    }

    [Fact]
    public void MenuBoardRefusesBlankOrNonNumericScores()
    {
        Run("type NameField frank");
        Assert.Contains("can't be Blank", Run("click Leaderboard btnSupmit", "step 1"));
        // A non-numeric score prints a FormatException and leaves the status text empty.
        Assert.Contains("FormatException", Run("type ScoreField 12a", "click Leaderboard btnSupmit", "step 1"));
        Assert.Equal("", Get<Text>("Status").text);
    }
}
