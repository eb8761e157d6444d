/*
 * Supplies in-app purchase settings: built-in string defaults keyed by name, overridden by
 * anything stored in PlayerPrefs. Getters without a default look the key up in the defaults table,
 * fall back to 0 or an empty string, and then let PlayerPrefs win; setters write PlayerPrefs only.
 * A single persistent instance is found or created on first access and fills the table in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConfigManager : MonoBehaviour
{
	private static ConfigManager instance;
	public Dictionary<string, string> defaultValues = new Dictionary<string, string>();

	/// <summary>
	/// Reuses an existing ConfigManager in the scene or creates one; AddComponent runs Awake
	/// straight away, so the defaults are loaded before the first getter returns.
	/// </summary>
	public static ConfigManager Instance
	{
		get
		{
			if (instance == null)
			{
				var cManager = FindObjectOfType(typeof(ConfigManager)) as ConfigManager;

				if (cManager == null)
				{
					var go = new GameObject("ConfigManager");
					cManager = go.AddComponent<ConfigManager>();
				}

				instance = cManager;
			}

			return instance;
		}
		private set{}
	}

	private void Awake()
	{
		instance = this;
		// Kept across scene loads so the same defaults table serves every scene.
		DontDestroyOnLoad(gameObject);

		LoadDefaultValues();
	}

	private void OnDestroy()
	{
		// Clearing the reference lets the next Instance access find or create a fresh one.
		instance = null;
	}

	public void LoadDefaultValues()
	{
		defaultValues.Add("PurchaseCoins1Amount", "8000");
		defaultValues.Add("PurchaseCoins2Amount", "25000");
		defaultValues.Add("PurchaseCoins3Amount", "120000");

		defaultValues.Add("PurchaseBrilliants1Amount", "25");
		defaultValues.Add("PurchaseBrilliants2Amount", "75");
		defaultValues.Add("PurchaseBrilliants3Amount", "360");

		defaultValues.Add("PurchaseCoins1Price", "$1.99");
		defaultValues.Add("PurchaseCoins2Price", "$4.99");
		defaultValues.Add("PurchaseCoins3Price", "$19.99");

		defaultValues.Add("PurchaseCoins1RemoteID", "iap_coins_1");
		defaultValues.Add("PurchaseCoins2RemoteID", "iap_coins_2");
		defaultValues.Add("PurchaseCoins3RemoteID", "iap_coins_3");

		// Reverse entries map each store product id back to its purchase key prefix, e.g.
		// iap_coins_2 to PurchaseCoins2.
		defaultValues.Add("iap_coins_1", "PurchaseCoins1");
		defaultValues.Add("iap_coins_2", "PurchaseCoins2");
		defaultValues.Add("iap_coins_3", "PurchaseCoins3");

		defaultValues.Add("iap_diamonds_1", "PurchaseBrilliants1");
		defaultValues.Add("iap_diamonds_2", "PurchaseBrilliants2");
		defaultValues.Add("iap_diamonds_3", "PurchaseBrilliants3");

		defaultValues.Add("PurchaseBrilliants1Price", "$1.99");
		defaultValues.Add("PurchaseBrilliants2Price", "$4.99");
		defaultValues.Add("PurchaseBrilliants3Price", "$19.99");

		defaultValues.Add("PurchaseBrilliants1RemoteID", "iap_diamonds_1");
		defaultValues.Add("PurchaseBrilliants2RemoteID", "iap_diamonds_2");
		defaultValues.Add("PurchaseBrilliants3RemoteID", "iap_diamonds_3");

		defaultValues.Add("PurchaseCoins1Currency", "Coins");
		defaultValues.Add("PurchaseCoins2Currency", "Coins");
		defaultValues.Add("PurchaseCoins3Currency", "Coins");

		defaultValues.Add("PurchaseBrilliants1Currency", "Diamonds");
		defaultValues.Add("PurchaseBrilliants2Currency", "Diamonds");
		defaultValues.Add("PurchaseBrilliants3Currency", "Diamonds");
	}

	//getters
	public int GetParameterAsInt(string key)
	{
		// Example: with nothing stored, PurchaseCoins2Amount returns 25000; the default text must
		// be numeric, so price keys such as PurchaseCoins1Price only work through the string
		// getter.
		if (defaultValues.ContainsKey(key))
			return GetParameterAsInt(key, Convert.ToInt32(defaultValues[key]));
		return GetParameterAsInt(key, 0);
	}

	public float GetParameterAsFloat(string key)
	{
		if (defaultValues.ContainsKey(key))
			return GetParameterAsFloat(key, Convert.ToSingle(defaultValues[key]));
		return GetParameterAsFloat(key, 0);
	}

	public string GetParameterAsString(string key)
	{
		if (defaultValues.ContainsKey(key))
			return GetParameterAsString(key, defaultValues[key]);
		return GetParameterAsString(key, string.Empty);
	}

	public int GetParameterAsInt(string key, int defaultValue)
	{
		// PlayerPrefs returns defaultValue when the key has never been set.
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public float GetParameterAsFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public string GetParameterAsString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	//setters

	public void SetParameterAsInt(string key, int value)
	{
		Debug.LogWarning("set parameter: " + key + ": " + value);
		PlayerPrefs.SetInt(key, value);
	}

	public void SetParameterAsFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public void SetParameterAsString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
