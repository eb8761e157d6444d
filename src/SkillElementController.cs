/*
 * Shows one skill tile in the skills tree and opens the matching detail popup when it is tapped.
 * UpdateSkillView looks up the UpgradeItem for skillKey in UpgradesStorage and picks what to show:
 * the colour icon with the level, the colour icon with a lock, or the sepia icon with a lock, plus
 * a selection highlight. It runs on Start, on every OnEnable, and through UpdateWindow, the method
 * that the popups broadcast to when they close. Click picks one of three popups from the same item
 * flags.
 */
using UnityEngine;
using Upgrades;

public class SkillElementController : MonoBehaviour
{
    /// <summary>
    /// The only input of the tile; every lookup, sprite name and popup uses this key.
    /// </summary>
    public UpgradeKey skillKey;

    public UILabel skillLevelLabel;
    public UISprite lockIcon;
    public UISprite skillIcon;
    public UISprite skillIconSepia;
    public GameObject skillLevelParentObject;
    public UISprite elementSelection;


    /// <summary>
    /// Refreshes whenever the tile is re-enabled, so a tile that was hidden while its skill changed
    /// does not show stale state.
    /// </summary>
    void OnEnable()
    {
        UpdateSkillView();    
    }

    void Start()
    {
        UpdateSkillView();
    }

    /// <summary>
    /// CheckCanBeUnlock is tested first, so IsLockedBranch only decides between the two lock
    /// popups. Every tap also completes "Tutorial_2", whichever popup opens.
    /// </summary>
    public void Click()
    {
        TutorialManager.Instance.CompleteTutorial("Tutorial_2");
        UpgradeItem skillItem = UpgradesStorage.Instance.GetItem(skillKey);

        if (skillItem.CheckCanBeUnlock() == true)
        {
            // The popup prefab is loaded from Resources and parented under TopGUIPanel. InitWindow
            // has to follow, because the popup fills its labels only from the key passed there.
            SkillAboutWindow window = NGUITools.AddChild(WindowsController.Instance.TopGUIPanel,
                                                         (GameObject)Resources.Load("Windows/SkillAboutWindow", typeof(GameObject))).GetComponent<SkillAboutWindow>();
            
        
            window.InitWindow(skillKey);
        }
        else if (skillItem.IsLockedBranch == true)
        {
            Debug.Log("lock branch");
            SkillLockBranchWindow window = NGUITools.AddChild(WindowsController.Instance.TopGUIPanel,
                                            (GameObject)Resources.Load("Windows/SkillLockBranchWindow", typeof(GameObject))).GetComponent<SkillLockBranchWindow>();
            window.InitWindow(skillKey);
        }
        else
        {
            SkillLockInfoWindow window = NGUITools.AddChild(WindowsController.Instance.TopGUIPanel,
                                (GameObject)Resources.Load("Windows/SkillLockInfoWindow", typeof(GameObject))).GetComponent<SkillLockInfoWindow>();
            window.InitWindow(skillKey);
        }
    }

    public void UpdateSkillView()
    {
        UpgradeItem skillItem = UpgradesStorage.Instance.GetItem(skillKey);

        // An unlockable skill shows the colour icon, with a lock if it is not unlocked yet or its
        // current level if it is. A skill that cannot be unlocked shows the sepia icon and a lock.
        if (skillItem.CheckCanBeUnlock() == true)
        {
            if (skillItem.IsUnlocked == false)
            {
                lockIcon.gameObject.SetActive(true);
                skillLevelLabel.gameObject.SetActive(false);
            }
            else
            {
                lockIcon.gameObject.SetActive(false);
                skillLevelLabel.gameObject.SetActive(true);
                skillLevelLabel.text = skillItem.CurrentLevel.ToString();
            }

            skillIconSepia.gameObject.SetActive(false);
            skillIcon.gameObject.SetActive(true);

            // Sprite names come from the lower-cased key name. A key named Abc gives "abc" for the
            // colour sprite and "abc_sepia" for the sepia one.
            skillIcon.spriteName = skillItem.key.ToString().ToLower();
            skillIcon.MarkAsChanged();
            skillIconSepia.spriteName = skillItem.key.ToString().ToLower() + "_sepia";
            skillIconSepia.MarkAsChanged();
        }
        else
        {
            // Both sprite names are set here too, but only the sepia sprite stays active.
            skillIconSepia.gameObject.SetActive(true);
            skillIcon.spriteName = skillItem.key.ToString().ToLower();
            skillIcon.MarkAsChanged();
            skillIconSepia.spriteName = skillItem.key.ToString().ToLower() + "_sepia";
            skillIconSepia.MarkAsChanged();
            skillIcon.gameObject.SetActive(false);

            skillLevelLabel.gameObject.SetActive(false);
            lockIcon.gameObject.SetActive(true);
        }

        // Only the SELECTED state shows the highlight. Any other state hides it.
        if (skillItem.SelectionState == Upgrades.EItemSelectionState.SELECTED)
        {
            elementSelection.gameObject.SetActive(true);
        }
        else
        {
            elementSelection.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point for the "UpdateWindow" broadcast sent by the popups' CloseWindow. It keeps this
    /// tile in step after a popup changes the skill.
    /// </summary>
    public void UpdateWindow()
    {
        UpdateSkillView();
    }
}
