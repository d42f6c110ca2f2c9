/*
 * Limits a gem-granting rewarded video to a daily count kept in Prefs, and shows a plain ad every
 * few menu loads. IsRewardedAvailable resets the count when the stored day differs from today and
 * then shows or hides the free-gems button. HandleShowResult reruns it after every ad, so the
 * button disappears once the limit is reached.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using SIS;

public class AdController : MonoBehaviour 
{
	public GameObject freeGemsObject;
	private string rewardedVideoId = "rewardedVideo";

	void IsRewardedAvailable()
	{
		string lastWatchedDate = Prefs.GetString (LoadoutList.rewarded_last_date_key);
		// The time is formatted to day precision, so any moment on the same local day compares
		// equal to the stored value and the count carries over.
		string todayDate = System.DateTime.Now.ToString("yyyyMMdd");

		if (lastWatchedDate != todayDate) 
		{
			Prefs.SetInt (LoadoutList.rewarded_watched_today_key, 0);
		}

		int timesWatchedToday = Prefs.GetInt (LoadoutList.rewarded_watched_today_key);
		if (timesWatchedToday < LoadoutList.rewarded_max_perday) 
		{
			freeGemsObject.SetActive (true);
		}
		else 
		{
			freeGemsObject.SetActive (false);
		}
	}

	public void ShowRewardedAd()
	{
		if (Advertisement.IsReady (rewardedVideoId)) 
		{
			ShowOptions options = new ShowOptions {
				resultCallback = HandleShowResult
			};
			Advertisement.Show (rewardedVideoId, options);
		}
	}

	void HandleShowResult(ShowResult _result)
	{
		if (_result == ShowResult.Finished) 
		{
			DBManager.IncreaseFunds (LoadoutList.currency_gems_name, LoadoutList.gems_for_ad);
			GameMessage.current.AddMsgToQueue ("Gems were added to your balance!", GameMessage.current.standardShowTime);
			Prefs.SetInt (LoadoutList.rewarded_watched_today_key, Prefs.GetInt(LoadoutList.rewarded_watched_today_key) + 1);
			Prefs.SetString (LoadoutList.rewarded_last_date_key, 
				System.DateTime.Now.ToString("yyyyMMdd"));
		}

		IsRewardedAvailable ();
	}

	void Start () 
	{
		IsRewardedAvailable ();
		int timesMenuLoaded = Prefs.GetInt (LoadoutList.times_menu_loaded_for_ad);
		// With a threshold of 3, a stored 0 goes to 1, 2 and then 3 on successive loads, and the
		// next load shows the ad and resets to 0, so an ad comes every fourth load. A stored value
		// above the threshold is reset without showing an ad.
		if (timesMenuLoaded == LoadoutList.show_ad_every_x_load) {
			if (Advertisement.IsReady () && !Prefs.GetBool(LoadoutList.ads_removed_key)) {
				Advertisement.Show ();
			} 
			Prefs.SetInt (LoadoutList.times_menu_loaded_for_ad, 0);
		} 
		else if (timesMenuLoaded < LoadoutList.show_ad_every_x_load) {
			Prefs.SetInt (LoadoutList.times_menu_loaded_for_ad, timesMenuLoaded + 1);
		}
		else 
		{
			Prefs.SetInt (LoadoutList.times_menu_loaded_for_ad, 0);
		}


	}
}
