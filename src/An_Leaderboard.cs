/*
 * Lets a player type a name and a score, save them to an App42 leaderboard, and list the top 20
 * rankers in three text columns for rank, name and score. Start must run first, because it
 * initializes the API with the key pair from Constants. Each button builds a ScoreBoardService and
 * passes this object as the callback. It sets saveButton or leaderBoardButton so that OnSuccess
 * knows which reply it is handling. An offline reply writes a cache notice to Input_Status, and an
 * exception clears both flags and shows its message there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine.UI;
using System;

public class An_Leaderboard : MonoBehaviour, App42CallBack
{
    ScoreBoardService scoreBoardService;

    public GameObject Panel_Input;
    public GameObject Panel_HighScore;
    public Text Input_UserName;
    public Text Input_UserScore;
    public Text Input_Status;
    public InputField IPF_name;
    public InputField IPF_score;
    public Text txtRank_Board;
    public Text txtName_Board;
    public Text txtScore_Board;

    public string success;
    public string  columnName;
    public string rankersBox;
    public string saveBox;
    public string txt_user;
    public string errorLable;
    public string box;
    public string txt_score;
    public string playerScore;
    public string playerName;
    public string playerRank;
    public int txt_max;
    public bool saveButton;
    public bool leaderBoardButton;

    Constants cons = new Constants();

    // Use this for initialization
    void Start()
    {
        App42API.Initialize(cons.apiKey, cons.secretKey);
        // Offline storage makes requests sent without a network be cached, and OnSuccess then
        // receives an App42OfflineResponse instead of a Game.
        App42API.SetOfflineStorage(true, 20);
        App42Log.SetDebug(true);   

        // The name field takes at most 15 characters and the score field at most 4.
        IPF_name.characterLimit = 15;
        IPF_score.characterLimit = 4;
    }
    public void btnSupmit()
    {
        if (string.IsNullOrEmpty(Input_UserName.text) || string.IsNullOrEmpty(Input_UserScore.text))
        {
            print("user name and user score can't be Blank");
            return;
        }
        double score = double.Parse(Input_UserScore.text);
        scoreBoardService = App42API.BuildScoreBoardService();
        scoreBoardService.SaveUserScore(cons.gameName, Input_UserName.text, score, this);
        // The flag is set after the request is sent, and OnSuccess reads it to treat the next Game
        // reply as a save result.
        saveButton = true;
    }

    public void btnShowScore()
    {
        scoreBoardService = App42API.BuildScoreBoardService();
        // The input panel is hidden while the board is shown, and btnBack turns it on again.
        scoreBoardService.GetTopNRankers(cons.gameName, 20, this);
        leaderBoardButton = true;
        Panel_Input.SetActive(false);
    }

    public void btnBack()
    {
        Panel_Input.SetActive(true);
    }
    public void OnSuccess(object response)
    {
        string newline = Environment.NewLine;
        if (response is App42OfflineResponse)
        {

            success = "Network UnAvailable : " + newline +
                "----------------------------------------" +newline+
                "Information is Stored in cache,"+newline+
                "Will send to App42 when network is available.";
            // Only saveButton is cleared, so a later Game reply is not handled as a save.
            saveButton = false;
            Input_Status.text = success;

        }
        else
        {
            // Any reply that is not offline is cast to Game, because both the save reply and the
            // top-N reply carry a score list.
            Game game = (Game)response;

            if (saveButton)
            {
                saveButton = false;
                columnName = string.Empty;

                // The saved name and value are read from the first entry of the returned score
                // list.
                success = "Score Successfully Saved : " +newline+
                              "----------------------------------------" + newline+
                                        "Game Name Is : " + game.GetName() +newline+
                                        "User Name Is : " + game.GetScoreList()[0].GetUserName() +newline+
                                        "Score Value Is : " + game.GetScoreList()[0].GetValue();

                Input_Status.text = success;
                Input_UserName.text = string.Empty;
                Input_UserScore.text = string.Empty;
            }
            // The columns are rebuilt from scratch: a header line, then one line per score, with
            // the rank taken from the loop index plus one. For example, two scores give "Rank",
            // "1", "2" in the rank column.
            if (leaderBoardButton)
            {
                leaderBoardButton = false;
                success = string.Empty;
                Input_Status.text = success;

                IList<Game.Score> scoreList = game.GetScoreList();

                // With an empty list the board text is left as it was.
                if (scoreList.Count > 0)
                {
                    txtRank_Board.text = "Rank" +newline; 
                    txtName_Board.text = "Name" + newline;
                    txtScore_Board.text = "Score" + newline;
                    for (int i = 0; i < game.GetScoreList().Count; i++)
                    {
                        string userName = game.GetScoreList()[i].GetUserName();
                        double gameScore = game.GetScoreList()[i].GetValue();
                        playerRank = (i + 1).ToString()+newline;
                        playerName = userName + newline;
                        playerScore = gameScore +newline;
                        txtRank_Board.text += playerRank;
                        txtName_Board.text += playerName;
                        txtScore_Board.text += playerScore;
                    }
                }
            }

        }
    }

    public void OnException(Exception e)
    {
        // Both flags are reset so that a later reply is not read as the answer to the failed
        // request.
        saveButton = false;
        leaderBoardButton = false;
        Input_Status.text = e.Message;
        print("Exception !! Sorry");
    }
}
