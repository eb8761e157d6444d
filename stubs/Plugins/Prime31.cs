/*
 * Stand-ins for the Prime31 plug-ins the game calls: Google Play Games (sign-in and achievement
 * steps kept in memory), in-app billing (answers unpaid: no products, no purchase, nothing
 * restored), Twitter (the login dialog signs in, a status is logged) and Flurry analytics (logged).
 * Each call is logged so a run shows what the game asked of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(obj == null ? "null" : obj.ToString());
		}
	}
}

public enum GPGToastPlacement
{
	GPG_GRAVITY_BOTTOM
}

public class GPGAchievementMetadata
{
	public string achievementId;
	public float progress;
}

public static class PlayGameServices
{
	static bool signedIn;
	static readonly List<GPGAchievementMetadata> achievements = new List<GPGAchievementMetadata>();

	public static void authenticate()
	{
		Debug.Log("PlayGameServices: authenticate");
		// Sign-in succeeds at once and stays on for the run, with no account dialog, whereas in
		// Google Play Games it finishes later and can fail or be cancelled.
		signedIn = true;
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static void setAchievementToastSettings(GPGToastPlacement placement, int offset)
	{
		Debug.Log("PlayGameServices: toasts at " + placement + " " + offset);
	}

	public static void showAchievements()
	{
		Debug.Log("PlayGameServices: showAchievements (" + achievements.Count + ")");
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		Debug.Log("PlayGameServices: incrementAchievement " + achievementId + " +" + numSteps);
		GPGAchievementMetadata metadata = achievements.Find(a => a.achievementId == achievementId);
		if (metadata == null)
		{
			metadata = new GPGAchievementMetadata { achievementId = achievementId };
			achievements.Add(metadata);
		}
		// Steps add up here without limit, whereas Google Play stops an incremental achievement at
		// its total step count.
		metadata.progress += numSteps;
	}

	/// <summary>The achievements incremented so far, with their steps as progress.</summary>
	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		return achievements.ConvertAll(a => new GPGAchievementMetadata { achievementId = a.achievementId, progress = a.progress });
	}
}

public class IAPProduct
{
	public string productId;
	public string title;
	public string price;
	public string description;
}

public static class IAP
{
	/// <summary>The store's answer to a purchase. Unpaid: only test code may set it.</summary>
	public static bool purchasesSucceed;

	public static void init(string androidPublicKey)
	{
		Debug.Log("IAP: init");
	}

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		Debug.Log("IAP: requestProductData");
		completionHandler(new List<IAPProduct>());
	}

	public static void purchaseConsumableProduct(string productId, Action<bool> completionHandler)
	{
		Debug.Log("IAP: purchase " + productId + (purchasesSucceed ? " paid" : " unpaid"));
		completionHandler(purchasesSucceed);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool> completionHandler)
	{
		purchaseConsumableProduct(productId, completionHandler);
	}

	public static void restoreCompletedTransactions(Action<string> completionHandler)
	{
		Debug.Log("IAP: restoreCompletedTransactions");
		completionHandler("");
	}
}

public static class TwitterAndroid
{
	static bool loggedIn;

	public static void init(string consumerKey, string consumerSecret)
	{
		Debug.Log("Twitter: init");
	}

	public static bool isLoggedIn()
	{
		return loggedIn;
	}

	public static void showLoginDialog()
	{
		Debug.Log("Twitter: login dialog");
		loggedIn = true;
		TwitterManager.RaiseLoginSucceeded("player");
	}

	public static void postStatusUpdate(string status)
	{
		Debug.Log("Twitter: status \"" + status + "\"");
		TwitterManager.RaiseRequestDidFinish(status);
	}
}

public class TwitterManager
{
	public static event Action<string> loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;

	internal static void RaiseLoginSucceeded(string username)
	{
		if (loginSucceededEvent != null) loginSucceededEvent(username);
	}

	internal static void RaiseRequestDidFinish(object response)
	{
		if (requestDidFinishEvent != null) requestDidFinishEvent(response);
	}
}

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds, bool enableCrashReporting)
	{
		Debug.Log("Flurry: session started");
	}

	public static void logEvent(string eventName)
	{
		Debug.Log("Flurry: " + eventName);
	}
}
