using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Ads controller, kept across scene loads. GameManager makes one from the AdsControl prefab when
/// there is none.
/// </summary>
public class UnityAds : MonoBehaviour {
	public static UnityAds instance {get;set;}

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Shows an interstitial when at least TimeToShowAds seconds of game time have passed since the
	/// last one.
	/// </summary>
	public void ShowNormalAd(){
		if (Time.time - Constants.TimeLast_Ads >= Constants.TimeToShowAds){
			Advertisement.Show();
			Constants.TimeLast_Ads = Time.time;
		}
	}
}
