// Stand-in for the MoPub interstitials and GameAnalytics: no network, they print what they would do.
using UnityEngine;

public class MoPubAndroidManager
{
	public enum INTERSTITIAL_STATES { INTERSTITIAL_STATE_NOT_READY, INTERSTITIAL_STATE_READY }

	public static INTERSTITIAL_STATES INTERSTITIAL_AD_STATE;
}

public class AdManager
{
	public static void LoadMopub()
	{
		MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.INTERSTITIAL_STATE_READY;
	}

	public static void ShowMopub()
	{
		Debug.Log("Interstitial shown");
		MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.INTERSTITIAL_STATE_NOT_READY;
	}
}

public class GAManager
{
	public static void LogDesignEvent(string eventName)
	{
		Debug.Log("Design event " + eventName);
	}
}
