/*
 * Popup for a skill whose branch is locked: it shows the skill's sepia icon and its localized name
 * and description. InitWindow stores the key and fills the view. CloseWindow broadcasts
 * "UpdateWindow" from the UI root so that tiles and other open windows refresh, then destroys the
 * popup.
 */
using UnityEngine;
using Upgrades;

public class SkillLockBranchWindow : MonoBehaviour
{
    public UISprite skillIcon;
    public UILabel skillNameLabel;
    public UILabel skillDescriptionLabel;

    /// <summary>
    /// Set only by InitWindow. UpdateWindow relies on it, so InitWindow must run first.
    /// </summary>
    private UpgradeKey currentSkillKey;
    

    // Use this for initialization
    public void InitWindow (UpgradeKey skillKey)
    {
        currentSkillKey = skillKey;
        UpdateWindow();
    }

    public void UpdateWindow()
    {
        UpgradeItem skillItem = UpgradesStorage.Instance.GetItem(currentSkillKey);
        

        // The sepia sprite is always used here, since the skill cannot be taken.
        skillIcon.spriteName = currentSkillKey.ToString().ToLower() + "_sepia";
        skillIcon.MarkAsChanged();

        skillNameLabel.text = Locale.LocalizationDB.Instance.GetStringByKey(skillItem.name);
        skillDescriptionLabel.text = Locale.LocalizationDB.Instance.GetStringByKey(skillItem.description);
    }


    public void CloseWindow()
    {
        // The broadcast comes before Destroy, and DontRequireReceiver lets objects without an
        // UpdateWindow method be skipped silently.
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
        Destroy(gameObject);
    }
}
