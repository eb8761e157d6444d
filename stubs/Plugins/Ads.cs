/*
 * Stand-ins for the AdBuddiz and Chartboost ad services: each call is logged, no ad is shown.
 */
using UnityEngine;

public static class AdBuddizBinding
{
	public static void SetAndroidPublisherKey(string publisherKey)
	{
		Debug.Log("AdBuddiz: publisher key set");
	}

	public static void CacheAds()
	{
		Debug.Log("AdBuddiz: caching ads");
	}

	public static void ShowAd()
	{
		Debug.Log("AdBuddiz: ShowAd");
	}
}

public static class Chartboost
{
	public static void Init(string appId, string appSignature)
	{
		Debug.Log("Chartboost: init");
	}

	public static void ShowInterstitial()
	{
		Debug.Log("Chartboost: ShowInterstitial");
	}

	public static void ShowMoreApps()
	{
		Debug.Log("Chartboost: ShowMoreApps");
	}
}
