/*
 * Analytics constants: the app key and the event names, each event string identical to its field
 * name.
 */
using UnityEngine;

public class FlurryConfig
{
	public const string FLURRYAPPKEY = "YOUR_FLURRY_API_KEY";

	public const string OnPlayGame = "OnPlayGame";
	public const string ShowMenu = "ShowMenu";
	public const string StartGame = "StartGame";
	public const string PurchaseItem = "PurchaseItem";
	public const string UnlockItem = "UnlockItem";
	public const string UpgradeItem = "UpgradeItem";
	public const string UseMagic = "UseMagic";
}
