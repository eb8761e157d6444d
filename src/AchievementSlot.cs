/*
 * One achievement tile: setup stores the id, shows the trophy sprite for the achieved state, and
 * subscribes a handler that Click raises with the id.
 */
using UnityEngine;

public class AchievementSlot : MonoBehaviour
{
	private event AchievementSlotWasClicked AchievementSlotWasClickedEvent;

	public delegate void AchievementSlotWasClicked(string achievementId);

	public UISprite kubokSprite;

	private string _achievementId;

	private void Click()
	{
		if (AchievementSlotWasClickedEvent != null)
		{
		    AchievementSlotWasClickedEvent(_achievementId);
		}
	}
	
	public void SetUpAchievementSlot(string achievementId, AchievementSlotWasClicked AchievementSlotWasClickedHandler)
	{
		_achievementId = achievementId;
		kubokSprite.spriteName = IWAchivementManager.Instance.GetAchiveByID(achievementId).IsAchived ? "kubok_achieved" : "kubok_notAchieved";
		// Handlers accumulate, so calling setup twice makes one click fire twice.
		AchievementSlotWasClickedEvent += AchievementSlotWasClickedHandler;
	}
}
