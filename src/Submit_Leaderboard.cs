/*
 * Saves the current GameManager score under a name the player types, then loads the LeaderBoard
 * scene once App42 confirms the save. Awake sets the static instance. Start initializes the API,
 * limits the name to 15 characters and hides the input panel. submitEnable blocks another submit
 * while a request is pending and is set back to true on a successful save, an offline reply or an
 * exception. saveButton marks the pending request as a save for OnSuccess.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class Submit_Leaderboard : MonoBehaviour, App42CallBack
{
    #region INSTANCE
    public static Submit_Leaderboard instance
    {
        get; set;
    }
    #endregion
    ScoreBoardService scoreBoardService;

    public GameObject Panel_Input;
    public InputField IPF_name;
    public Text txtInput_Name;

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
    private double score;
    private int txt_max;
    public bool saveButton;
    public bool leaderBoardButton;

    Constants cons = new Constants();

    //prevents submitting the score twice on double click
    bool submitEnable=true;

    #region Monobehaviour
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        App42API.Initialize(cons.apiKey, cons.secretKey);
        App42API.SetOfflineStorage(true, 15);
        App42Log.SetDebug(true);

        if(IPF_name != null)
        {
            IPF_name.characterLimit = 15;
        }
        
        if (Panel_Input != null)
        {
            Panel_Input.SetActive(false);
        }

    }
    #endregion
    #region METHOD
    
    public void btnSupmit()
    {
        // One check rejects both an empty name and a submit while one is pending, and the same
        // message is printed in both cases.
        if (string.IsNullOrEmpty(txtInput_Name.text) || submitEnable == false)
        {
            print("user name and user score can't be Blank");  
            return;
        }

        // The score is read from GameManager at the moment of submitting.
        score = GameManager.instance.score;

        scoreBoardService = App42API.BuildScoreBoardService();
        scoreBoardService.SaveUserScore(cons.gameName, txtInput_Name.text, score, this);
        submitEnable = false;
        saveButton = true;

    }
    
    public void btnCancel_Submit()
    {
        Panel_Input.SetActive(false);
    }
    
    public void OnSuccess(object response)
    {
        string newline = Environment.NewLine;
        if (response is App42OfflineResponse)
        {

            success = "Network UnAvailable : " + newline +
                "----------------------------------------" + newline +
                "Information is Stored in cache," + newline +
                "Will send to App42 when network is available.";
            // The score is cached for later sending, submitting is allowed again and the scene
            // stays loaded.
            submitEnable = true;

        }
        else
        {
            Game game = (Game)response;

            if (saveButton)
            {
                saveButton = false;
                columnName = string.Empty;

                success = "Score Successfully Saved : " + newline +
                              "----------------------------------------" + newline +
                                        "Game Name Is : " + game.GetName() + newline +
                                        "User Name Is : " + game.GetScoreList()[0].GetUserName() + newline +
                                        "Score Value Is : " + game.GetScoreList()[0].GetValue();

                submitEnable = true;
                // submitEnable is restored before the scene change, and the save message is only
                // stored in success.
                SceneManager.LoadScene("LeaderBoard");

               
            }
            

        }
    }

    public void OnException(Exception e)
    {
        // Submitting is allowed again so the player can retry after a failure.
        submitEnable = true;
        print("sorry - errow roi nhe!!!");
    }
    #endregion
}
