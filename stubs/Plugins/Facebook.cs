/*
 * Stand-in for the Facebook SDK calls the game makes: init, and a feed dialog that is logged and
 * reports success through FacebookManager's event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
	public static void init()
	{
		Debug.Log("Facebook: init");
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		Debug.Log("Facebook: " + dialogType + " dialog \"" + (parameters.ContainsKey("description") ? parameters["description"] : "") + "\"");
		FacebookManager.RaiseDialogCompleted("fbconnect://success");
	}
}

public static class FacebookManager
{
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<string> dialogFailedEvent;

	internal static void RaiseDialogCompleted(string url)
	{
		if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url);
	}
}
