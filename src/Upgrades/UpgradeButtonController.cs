/*
 * Holds sprite names and NGUI widgets for an upgrade button, and fetches the upgrade item for its
 * key each time it is enabled.
 */
using UnityEngine;

namespace Upgrades
{
	public class UpgradeButtonController : MonoBehaviour
	{
		public string EnabledSprite;
		public string DisabledSprite;
		
		public UpgradeKey currPerkUpgrageKey;
		public UIImageButton perkButton;
		public UISprite perkLockSprite;
		public UILabel perkLevelLbl;

		private bool isLocked;

		UpgradeItem currItem;

		public void OnEnable ()
		{
			currItem = UpgradesStorage.Instance.GetItem(currPerkUpgrageKey);

		}
	}
}
