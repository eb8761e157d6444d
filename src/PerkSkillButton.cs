/*
 * Sets a perk or stat button in the skill tree. When Stat is Default, the perk named by Type is
 * looked up in PerksController and shown as learned, available or locked; a Default Type or a
 * missing perk leaves the button as it is. When Stat is FireRate or Force, the matching
 * HeroStatData is initialised and its level shown.
 */
using UnityEngine;

public class PerkSkillButton : MonoBehaviour
{
    public UIImageButton Button;
    public GameObject UsedSprite;
    public GameObject LevelSprite;
    public GameObject LockSprite;
    public UILabel Level;
    public PerkType Type;
    public HeroStats.StatType Stat;
    public HeroStatData FireRate;
    public HeroStatData Force;
    /// <summary>
    /// Defaults that the inspector can override.
    /// </summary>
    public string Used = "SkillTestUsed";
    public string NotUsed = "SkillTestNotUsed";
    public string Blocked = "SkillTestBlocked";
    public int PerkLevel;

    public void Init()
    {
        if (Stat == HeroStats.StatType.Default)
        {
            if (Type != PerkType.Default)
            {
                // The lookup may return null, in which case nothing changes.
                PerkBase perk = PerksController.Instance[Type];
                if (perk != null)
                {
                    // Availability is tested before IsLearned, so an unavailable perk looks locked
                    // even if learned. UsedSprite is switched on in all three perk states.
                    if (perk.Available)
                    {
                        if (perk.IsLearned)
                        {
                            Button.normalSprite = Used;
                            Button.pressedSprite = Used;
                            Button.hoverSprite = Used;
                            Button.target.spriteName = Used;
                            Button.target.MarkAsChanged();
                            LockSprite.SetActiveRecursively(false);
                            UsedSprite.SetActiveRecursively(true);
                            LevelSprite.SetActiveRecursively(true);
                            // A learned perk shows its current level; a locked one shows empty
                            // text.
                            Level.text = (perk.CurLevel).ToString();
                        }
                        else
                        {
                            Button.normalSprite = NotUsed;
                            Button.pressedSprite = NotUsed;
                            Button.hoverSprite = NotUsed;
                            Button.target.spriteName = NotUsed;
                            Button.target.MarkAsChanged();
                            UsedSprite.SetActiveRecursively(true);
                            LevelSprite.SetActiveRecursively(false);
                            LockSprite.SetActiveRecursively(false);
                        }
                    }
                    else
                    {
                        Button.normalSprite = NotUsed;
                        Button.pressedSprite = NotUsed;
                        Button.hoverSprite = NotUsed;
                        Button.target.spriteName = NotUsed;
                        Button.target.MarkAsChanged();
                        LockSprite.SetActiveRecursively(true);
                        UsedSprite.SetActiveRecursively(true);
                        LevelSprite.SetActiveRecursively(true);
                        Level.text = string.Empty;
                    }
                }

            }
        }
        else
        {
            // Any non-Default stat gets the Used sprites, but only FireRate and Force set the
            // level text; other stats keep the old label.
            Button.normalSprite = Used;
            Button.pressedSprite = Used;
            Button.hoverSprite = Used;
            Button.target.spriteName = Used;
            Button.target.MarkAsChanged();
            if (Stat == HeroStats.StatType.FireRate)
            {
                FireRate.Init();
                Level.text = FireRate.Level.ToString();
            }
            if (Stat == HeroStats.StatType.Force)
            {
                Force.Init();
                Level.text = Force.Level.ToString();
            }
        }
    }

    public void Click()
    {

    }   
}
