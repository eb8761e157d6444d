/*
 * Popup for a skill that cannot be unlocked yet. It shows the skill's sepia icon, its localized
 * name and description, the player level it requires, and up to two prerequisite skills with the
 * level each needs. InitWindow stores the key and fills the view. CloseWindow broadcasts
 * "UpdateWindow" from the UI root so that skill tiles refresh, then destroys the popup.
 */
using UnityEngine;
using Upgrades;

public class SkillLockInfoWindow : MonoBehaviour
{
    public UISprite skillIcon;
    public UILabel skillNameLabel;
    public UILabel skillDescriptionLabel;
    
    public GameObject rootElementContainer1;
    public GameObject rootElementContainer2;
    public UISprite rootElementIcon1;
    public UILabel rootSkillLevelLabel1;
    public UISprite rootElementIcon2;
    public UILabel rootSkillLevelLabel2;

    public UILabel reqPlayerLevel;

    /// <summary>
    /// Set by InitWindow. UpdateWindow reads it, so InitWindow must be called first.
    /// </summary>
    private UpgradeKey currentSkillKey;

    // Use this for initialization
    public void InitWindow(UpgradeKey skillKey)
    {
        currentSkillKey = skillKey;
        UpdateWindow();
    }

    public void UpdateWindow()
    {
        UpgradeItem skillItem = UpgradesStorage.Instance.GetItem(currentSkillKey);


        skillIcon.spriteName = currentSkillKey.ToString().ToLower() + "_sepia";
        skillIcon.MarkAsChanged();

        skillNameLabel.text = Locale.LocalizationDB.Instance.GetStringByKey(skillItem.name);
        skillDescriptionLabel.text = Locale.LocalizationDB.Instance.GetStringByKey(skillItem.description);


        // Shows the raw number from the item's playerLevelForOpen.
        reqPlayerLevel.text = skillItem.playerLevelForOpen.ToString();

        // The number of prerequisites decides which slots are shown: one fills the first slot, two
        // fill both, and zero or more than two hide both.
        if (skillItem.rootElementKeys.Length == 1)
        {
            rootElementContainer1.SetActive(true);
            rootElementContainer2.SetActive(false);

            // The icon comes from the prerequisite's own UpgradeItem, while the number shown is
            // the level required by this skill's entry, not the prerequisite's current level.
            UpgradeItem rootElementItem = UpgradesStorage.Instance.GetItem(skillItem.rootElementKeys[0].rootElementKey);
            rootElementIcon1.spriteName = rootElementItem.key.ToString().ToLower();
            rootSkillLevelLabel1.text = skillItem.rootElementKeys[0].rootElementLevel.ToString();
        }
        else if (skillItem.rootElementKeys.Length == 2)
        {
            rootElementContainer1.SetActive(true);
            rootElementContainer2.SetActive(true);
            UpgradeItem rootElementItem = UpgradesStorage.Instance.GetItem(skillItem.rootElementKeys[0].rootElementKey);
            rootElementIcon1.spriteName = rootElementItem.key.ToString().ToLower();
            rootSkillLevelLabel1.text = skillItem.rootElementKeys[0].rootElementLevel.ToString();

            rootElementItem = UpgradesStorage.Instance.GetItem(skillItem.rootElementKeys[1].rootElementKey);
            rootElementIcon2.spriteName = rootElementItem.key.ToString().ToLower();
            rootSkillLevelLabel2.text = skillItem.rootElementKeys[1].rootElementLevel.ToString();
        }
        else
        {
            // With no prerequisites, or more than two, only the name, description and required
            // level remain visible.
            rootElementContainer1.SetActive(false);
            rootElementContainer2.SetActive(false);
        }
    }




    public void CloseWindow()
    {
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
        Destroy(gameObject);
    }
}
