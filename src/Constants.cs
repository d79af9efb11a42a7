/*
 * Holds configuration in one plain class: ad unit IDs, an iOS rating URL, App42 credentials, and
 * game names used as leaderboard keys. Scripts read the instance fields after creating one with
 * new, and the static fields hold shared ad timing and share state.
 */
using UnityEngine;

public class Constants
{

    #region Ads
    //Google Admod ID---------------------------------
    //IOS ID
    public string IOS_BannerID      = "YOUR_IOS_BANNER_AD_UNIT_ID";
    public string IOS_PopupID       = "YOUR_IOS_POPUP_AD_UNIT_ID";

    //Android ID
    public string Android_BannerID      = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    public string Android_PopupID       = "YOUR_ANDROID_POPUP_AD_UNIT_ID";

    //Anti Crack
    public static string Anti_Crack_Bundle  = "com.Selvilor.zuba";

    /// <summary>
    /// These are static, so every reader sees and changes the same values.
    /// </summary>
    public static float TimeLast_Ads = 0;
    public static float TimeToShowAds = 10f;

    //ShareGame
    public static bool isShareGame = false;

    #endregion

    //bool
    public bool BannerInTop;

//IOS_URL-----------------------------------
    public string IOS_urlRate = "https://itunes.apple.com/app/idYOUR_APP_ID";


//App42-----------------------------------
    public string apiKey = "YOUR_APP42_API_KEY";
    public string secretKey = "YOUR_APP42_SECRET_KEY";

//Game info----------------------

    public string gameName = "SausageRunNew";
    public string gameName2 = "BottleJump17";
    public string gameName3 = "BottleClimb17";
    public string gameName4 = "BottleRun17";
    public string gameName5 = "BottleRopeFly17";
    public string gameName6 = "Impossible17";
    public string gameName7 = "bottleflipFlippyHill";
}
