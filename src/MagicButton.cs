/*
 * An in-game button for one magic slot. UpdateWindow runs on Start and whenever it is broadcast
 * to; it finds the upgrade selected in the slot's branch and shows its icon or a lock, plus a
 * low-mana flag. UseMagic arms that upgrade in MagicSkillController and registers OnUseMagic as
 * the cast callback. When the cast comes back, a cooldown coroutine runs, and taps are ignored
 * until the countdown falls below zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MagicButton : MonoBehaviour
{
    /// <summary>
    /// magicType picks the slot's branch. selectedItemKey is filled by UpdateWindow and is the key
    /// that is actually cast.
    /// </summary>
    public Upgrades.UpgradeKey magicType;
    public Upgrades.UpgradeKey selectedItemKey;

    public UISprite skillIcon;
    public GameObject lockObject;
    public GameObject lowManaObject;
    public UIFilledSprite cooldownSprite;

    MagicSkillParameters magicSkillParameters;

    /// <summary>
    /// Remaining cooldown in seconds, where a negative value means ready. It starts at -1 so the
    /// first tap works.
    /// </summary>
    float useDeltaTime = -1f;

    public void Start()
    {
        UpdateWindow();
    }

    public void UpdateWindow()
    {

        Upgrades.UpgradeItem magic = Upgrades.UpgradesStorage.Instance.GetItem(magicType);

        if (magic.IsUnlocked) {
            // The selected element of the branch decides the icon, the mana cost and the cooldown
            // used later.
            Upgrades.UpgradeItem selectedMagic = magic.GetSelectedElementInBranch(magic.key);

            selectedItemKey = selectedMagic.key;

            skillIcon.gameObject.SetActive(true);
            // Sprite names are the upgrade key in lower case.
            skillIcon.spriteName = selectedMagic.key.ToString().ToLower();
            skillIcon.MarkAsChanged();

            magicSkillParameters = Upgrades.UpgradesStorage.Instance.GetMagicParameters(selectedMagic.key);

            lockObject.SetActive(false);

            // manaCost is indexed by the selected upgrade's current level. This only toggles the
            // warning and does not block UseMagic.
            if(Hero.Instance.Stats.MP.Value >= magicSkillParameters.manaCost[selectedMagic.CurrentLevel]) {
                lowManaObject.SetActive(false);
            }
            else {
                lowManaObject.SetActive(true);
            }
        } else {
            skillIcon.gameObject.SetActive(false);
            lockObject.SetActive(true);
            lowManaObject.SetActive(false);
        }
    }

    public void UseMagic() {
        // Taps are ignored until the game has started.
        if(!Generator.Instance.GameStarted) {
            return;
        }

        if(useDeltaTime < 0f) {
            TutorialManager.Instance.CompleteTutorial("Tutorial_6");

            MagicSkillController.Instance.ActivateMagic(selectedItemKey);
            // Assigning with = replaces whatever callback another button set, so only the most
            // recently tapped button gets the cast notice.
            MagicSkillController.Instance.OnUseMagic = OnUseMagic;

            Hero.Instance.UseMagicCount++;

            // Achievement points are added when the spell is armed, one per tap: fire keys, air
            // keys and storm keys each feed one achievement, and other keys add nothing.
            switch (magicType) {
                case Upgrades.UpgradeKey.Fireball:
                    IWAchivementManager.Instance.UpdateAchive("achive_firemage", 1);
                    break;
                case Upgrades.UpgradeKey.Meteorite:
                    IWAchivementManager.Instance.UpdateAchive("achive_firemage", 1);
                    break;
                case Upgrades.UpgradeKey.Inferno:
                    IWAchivementManager.Instance.UpdateAchive("achive_firemage", 1);
                    break;
                case Upgrades.UpgradeKey.Wave:
                    IWAchivementManager.Instance.UpdateAchive("achive_airmage", 1);
                    break;
                case Upgrades.UpgradeKey.Tsunami:
                    IWAchivementManager.Instance.UpdateAchive("achive_airmage", 1);
                    break;
                case Upgrades.UpgradeKey.Billow:
                    IWAchivementManager.Instance.UpdateAchive("achive_airmage", 1);
                    break;
                case Upgrades.UpgradeKey.ThunderStorm:
                    IWAchivementManager.Instance.UpdateAchive("achive_destroyermage", 1);
                    break;
                case Upgrades.UpgradeKey.FireStorm:
                    IWAchivementManager.Instance.UpdateAchive("achive_destroyermage", 1);
                    break;
                case Upgrades.UpgradeKey.AcidStorm:
                    IWAchivementManager.Instance.UpdateAchive("achive_destroyermage", 1);
                    break;
            }

            FlurryAndroid.logEvent("UseMagic_" + magicType);
        }
    }

    private void OnUseMagic(Upgrades.UpgradeKey upgradeKey) {
        // The sound plays from the parent's AudioSource on every cast. The cooldown starts only
        // when the cast key equals this button's selection.
        transform.parent.audio.Play();

        if (upgradeKey == selectedItemKey) {
            ResetReuseTime();
        }
    }

    public void ResetReuseTime() {
        // The length comes from the parameters cached by the last UpdateWindow.
        useDeltaTime = magicSkillParameters.cooldownTime;

        StartCoroutine(UpdateReuseTime());
    }

    public System.Collections.IEnumerator UpdateReuseTime() {
        while (useDeltaTime > 0f) {
            // The fill grows from 0 to 1: with a 10 s cooldown and 4 s left, 1 − 4/10 = 0.6.
            cooldownSprite.fillAmount = Mathf.Clamp01(1f - useDeltaTime / magicSkillParameters.cooldownTime);
            cooldownSprite.MarkAsChanged();
            // Waits one frame, then subtracts that frame's duration.
            yield return 0;
            useDeltaTime -= Time.deltaTime;
        }

        // The sprite ends fully filled; taps work again once useDeltaTime is below zero.
        cooldownSprite.fillAmount = Mathf.Clamp01(1f);
        cooldownSprite.MarkAsChanged();
    }
}
