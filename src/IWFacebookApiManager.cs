/*
 * Bridges the game to the Facebook Android plugin through one scene-persistent component, created
 * on first use of Instance. Init starts the SDK, and PostMessageWithDialog stores a callback and
 * opens a feed dialog with the link and text. The plugin's completed or failed event passes (true,
 * url) or (false, error) to that callback once, then clears it. Only one callback is held, so a
 * second post made before the first answers replaces the first callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class IWFacebookApiManager : MonoBehaviour
{
	private static IWFacebookApiManager instance = null;
	public static IWFacebookApiManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject obj = new GameObject("IWFacebookApiManager");
				instance = obj.AddComponent<IWFacebookApiManager>();
			}
			return instance;
		}
	}

	public delegate void PostDelegate(bool state, string result);

	private PostDelegate postCallback;

	void Awake()
	{
		DontDestroyOnLoad(this);
		gameObject.name = "IWFacebookApiManager";
	}

	/// <summary>
	/// Handlers are attached only while the component is enabled, so a disabled or destroyed
	/// manager gets no dialog results.
	/// </summary>
	void OnEnable()
	{
		FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedEvent;
		FacebookManager.dialogFailedEvent += dialogFailedEvent;
	}

	void OnDisable()
	{
		FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedEvent;
		FacebookManager.dialogFailedEvent -= dialogFailedEvent;
	}

	public void Init()
	{
		FacebookAndroid.init();
	}

	/// <summary>
	/// Opens the feed dialog with the link and message; the callback gets the result.
	/// </summary>
	public void PostMessageWithDialog(string link, string message, PostDelegate callback)
	{
		postCallback = callback;
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("link", link);
		parameters.Add("description", message);
		FacebookAndroid.showDialog("feed", parameters);
	}

	void dialogCompletedEvent(string url)
	{
		Debug.Log("dialogCompletedWithUrlEvent: " + url);
		if (postCallback != null)
			postCallback(true, url);
		postCallback = null;
	}

	void dialogFailedEvent(string error)
	{
		Debug.Log("dialogFailedEvent: " + error);
		if (postCallback != null)
			postCallback(false, error);
		postCallback = null;
	}
}
