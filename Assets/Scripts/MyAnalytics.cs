/*
 * Sends two custom Unity Analytics events, LevelPassed and ViewedAds, each carrying one integer
 * from the caller. GameManager calls SendLevelNumber directly, and AdManager reaches ViewedAds by
 * SendMessage.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class MyAnalytics : MonoBehaviour
{
	public void SendLevelNumber(int num)
	{
		var eventName = "LevelPassed";
		var eventParams = 
			new Dictionary<string, object>() {
			{ "level_number", num}};

		Analytics.CustomEvent (eventName, eventParams); 
	}

	public void ViewedAds(int num)
	{
		var eventName = "ViewedAds";
		var eventParams = 
			new Dictionary<string, object>() {
			{ "Viewed_Ads_Number", num}};

		Analytics.CustomEvent (eventName, eventParams); 
	}

}
