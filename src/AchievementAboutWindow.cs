/*
 * Shows the details of one achievement. InitWindow stores the id, and UpdateWindow fills the icon,
 * the localized name and description, and a progress percentage from the achievement record.
 */
using UnityEngine;

public class AchievementAboutWindow : MonoBehaviour
{
    public UISprite AchiveIcon;
    public UILabel AchiveNameLabel;
    public UILabel AchiveDescLabel;
    public UILabel AchiveProgressLabel;

    private string _achievementId;

    public void InitWindow(string achievementId)
    {
        _achievementId = achievementId;
        UpdateWindow();

    }

    public void UpdateWindow()
    {
        IWAchive achive = IWAchivementManager.Instance.GetAchiveByID(_achievementId);
        AchiveIcon.spriteName = achive.isAchived ? "kubok_achieved" : "kubok_notAchieved";
        // Localization keys are built by appending "Name" and "Desc" to the achievement id, so
        // keys for every achievement must follow that pattern.
        AchiveNameLabel.text = Locale.LocalizationDB.Instance.GetStringByKey(_achievementId + "Name");
        AchiveDescLabel.text = Locale.LocalizationDB.Instance.GetStringByKey(_achievementId + "Desc");
        // Current over target points, as a rounded percentage: 3 of 7 points gives 42.857, which
        // rounds to 43 and shows "43%".
        AchiveProgressLabel.text = Mathf.RoundToInt((float)achive.CurrentPoints / (float)achive.TargetPoints * 100f) + "%";
    }

    /// <summary>
    /// Активируем окно достижений
    /// </summary>
    void ShowAchivements()
    {
        PlayGameServices.showAchievements();
    }

    /// <summary>
    /// Закрыть окно "Подробнее о достижении"
    /// </summary>
    public void CloseWindow()
    {
        // Other windows are asked to redraw before this one goes away; objects without an
        // UpdateWindow method are skipped.
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
        Destroy(gameObject);
    }
}
