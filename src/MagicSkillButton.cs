/*
 * Sets a skill-tree button's sprites and overlays from a newly built MagicBranch. The Default type
 * shows the Blocked sprite, and ManaRegen shows the branch level once learned. Any other type
 * looks at the upgrade at index MagicLevel and shows it as learned (with marker and level when it
 * is the branch's current upgrade), as available, or as locked.
 */
using UnityEngine;

public class MagicSkillButton : MonoBehaviour
{
    public UIImageButton Button;
    public GameObject UsedSprite;
    public GameObject LevelSprite;
    public GameObject LockSprite;
    public UILabel Level;
    public string Used;
    public string NotUsed;
    public string Blocked;
    public MagicType Type;
    /// <summary>
    /// Index into magicBranch.upgrades for types other than Default and ManaRegen, so it must lie
    /// inside that array.
    /// </summary>
    public int MagicLevel;

    public void Init() {
        if(Type == MagicType.Default) {
            // All three button states and the target use Blocked, and MakePixelPerfect resizes the
            // target to that sprite.
            Button.normalSprite = Blocked;
            Button.pressedSprite = Blocked;
            Button.hoverSprite = Blocked;
            Button.target.spriteName = Blocked;
            Button.target.MakePixelPerfect();
            Button.target.MarkAsChanged();
        }
        else {

            // A fresh branch object is made on each call, so Init reflects the state at the moment
            // it runs.
            MagicBranch magicBranch = new MagicBranch();

            if(Type == MagicType.ManaRegen) {
                // A learned ManaRegen shows the branch level and the Used sprites; the used marker
                // is hidden either way.
                if(magicBranch.IsLearned) {
                    Level.text = (magicBranch.Level).ToString();
                    Button.normalSprite = Used;
                    Button.pressedSprite = Used;
                    Button.hoverSprite = Used;
                    Button.target.MarkAsChanged();
                    UsedSprite.SetActiveRecursively(false);
                }
                else {                    
                    UsedSprite.SetActiveRecursively(false);
                }
            }
            else {
                if(magicBranch.upgrades[MagicLevel].IsLearned) {
                    Button.normalSprite = Used;
                    Button.pressedSprite = Used;
                    Button.hoverSprite = Used;
                    Button.target.spriteName = Used;
                    Button.target.MarkAsChanged();

                    // Reference comparison: only the button holding the branch's current upgrade
                    // shows the marker and the level.
                    if(magicBranch.curUpgrade == magicBranch.upgrades[MagicLevel]) {
                        UsedSprite.SetActiveRecursively(true);
                        LevelSprite.SetActiveRecursively(true);
                        Level.text = (magicBranch.Level).ToString();
                    }
                    else {
                        UsedSprite.SetActiveRecursively(false);
                        LevelSprite.SetActiveRecursively(false);
                    }
                    LockSprite.SetActiveRecursively(false);
                }
                else {
                    // An available but unlearned upgrade shows NotUsed without a lock. Otherwise
                    // the lock and level frame appear with blank text.
                    if(magicBranch.upgrades[MagicLevel].Available) {
                        Button.normalSprite = NotUsed;
                        Button.pressedSprite = NotUsed;
                        Button.hoverSprite = NotUsed;
                        Button.target.spriteName = NotUsed;
                        Button.target.MarkAsChanged();
                        LockSprite.SetActiveRecursively(false);
                        LevelSprite.SetActiveRecursively(false);
                    }
                    else {
                        Button.normalSprite = NotUsed;
                        Button.pressedSprite = NotUsed;
                        Button.hoverSprite = NotUsed;
                        Button.target.spriteName = NotUsed;
                        Button.target.MarkAsChanged();
                        LockSprite.SetActiveRecursively(true);
                        LevelSprite.SetActiveRecursively(true);
                        Level.text = string.Empty;
                    }

                    UsedSprite.SetActiveRecursively(false);
                }
            }
        }
    }

    public void Click() {

    }    
}
