/*
 * Plays Unity Ads videos. ShowVideoAd shows a plain ad only on every tenth call, and
 * ShowVideoAdReward shows the rewardedVideo placement and pays out when playback finishes. Both
 * paths raise the stored Viewed_Ads_Number and send the new total to the MyAnalytics object.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
	void Start () 
	{
		Advertisement.Initialize ("YOUR_GAME_ID", false);

		DontDestroyOnLoad (this);
	}

	int adShowed = 0;
	public void ShowVideoAd()
	{
		adShowed++;
		// This counts calls, not shown ads: calls 10, 20 and 30 go on to the ready and adfree
		// checks, and every other call returns at once.
		if(adShowed%10 == 0)
		if (Advertisement.IsReady()&&PlayerPrefs.GetInt("adfree")==0) 
		{
			Advertisement.Show();

				PlayerPrefs.SetInt("Viewed_Ads_Number",PlayerPrefs.GetInt("Viewed_Ads_Number")+1);
				GameObject.Find("MyAnalytics").SendMessage("ViewedAds",PlayerPrefs.GetInt("Viewed_Ads_Number"));
		}
	}

	//Reward
	//type 1= 20  coin

		//type 2= 10 double jump
	public void ShowVideoAdReward(int type)
	{
		if (Advertisement.IsReady())
		{
			ShowOptions options = new ShowOptions();
			// The callback runs after playback ends; skipped or failed results give no reward and
			// no view count.
			options.resultCallback = (result) =>
			{
				if (result == ShowResult.Finished)
				{
						if (type == 1) 
						{
							PlayerPrefs.SetInt ("MyCoin", PlayerPrefs.GetInt ("MyCoin") + 20);
						} 
						else 
						{
							PlayerPrefs.SetInt ("MyJump", PlayerPrefs.GetInt ("MyJump") + 10);
						}
						PlayerPrefs.SetInt("Viewed_Ads_Number",PlayerPrefs.GetInt("Viewed_Ads_Number")+1);
						GameObject.Find("MyAnalytics").SendMessage("ViewedAds",PlayerPrefs.GetInt("Viewed_Ads_Number"));
				}

			};

			Advertisement.Show("rewardedVideo", options);
		}
	}
}
