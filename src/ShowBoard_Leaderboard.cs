/*
 * Loads the top 20 App42 rankers for cons.gameName when the scene starts, and writes each name and
 * score into matching slots of two Text arrays. Awake stores the component in the static instance.
 * Start initializes the API and calls btnShowScore, and the reply reaches OnSuccess through the
 * App42CallBack interface. leaderBoardButton marks a pending board request. An offline reply only
 * builds a message in success and leaves the board as it was. Exceptions are printed and nothing
 * else changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine.UI;
using System;

public class ShowBoard_Leaderboard : MonoBehaviour, App42CallBack
{
    #region INSTANCE
    public static ShowBoard_Leaderboard instance
    {
        get; set;
    }
    #endregion
    ScoreBoardService scoreBoardService;

    public GameObject Panel_HighScore;

    public Text[] txtName_Board;
    public Text[] txtScore_Board;

    private string success;
    private string columnName;
    private string rankersBox;
    private string saveBox;
    private string txt_user;
    private string errorLable;
    private string box;
    private string txt_score;
    private string playerScore;
    private string playerName;
    private string playerRank;
    private int txt_max;
    bool saveButton;
    bool leaderBoardButton;

    Constants cons = new Constants();

    #region Monobehaviour
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        App42API.Initialize(cons.apiKey, cons.secretKey);
        App42API.SetOfflineStorage(true, 20);
        App42Log.SetDebug(true);
        btnShowScore(1);
    }
    #endregion
    #region METHOD
    
    public void btnShowScore(int _index)
    {
        scoreBoardService = App42API.BuildScoreBoardService();
        scoreBoardService.GetTopNRankers(cons.gameName, 20, this);
        leaderBoardButton = true;
        // The null check lets the board load in a scene that has no panel assigned.
        if (Panel_HighScore != null)
        {
            Panel_HighScore.SetActive(true);
        }
    }
    
    public void OnSuccess(object response)
    {
        string newline = Environment.NewLine;
        if (response is App42OfflineResponse)
        {

            // This text is only stored in success and is not shown by this class.
            success = "Network UnAvailable : " + newline +
                "----------------------------------------" + newline +
                "Information is Stored in cache," + newline +
                "Will send to App42 when network is available.";

        }
        else
        {
            Game game = (Game)response;

            if (leaderBoardButton)
            {
                leaderBoardButton = false;

                IList<Game.Score> scoreList = game.GetScoreList();
                print(scoreList.Count);
                if (scoreList.Count > 0)
                {
                    // Score i goes into slot i, so the slot's position gives the rank. Each array
                    // needs a slot for every returned score, and slots past the list keep their
                    // previous text.
                    for (int i = 0; i < game.GetScoreList().Count; i++)
                    {
                        string userName = game.GetScoreList()[i].GetUserName();
                        double gameScore = game.GetScoreList()[i].GetValue();
                        txtName_Board[i].text = userName + newline;
                        txtScore_Board[i].text = gameScore+ newline;
                    }
                }
            }

        }
    }

    public void OnException(Exception e)
    {
        print("errow .............");
    }
    #endregion
}
