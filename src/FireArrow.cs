/*
 * Arrow that sets the hit enemy on fire unless it is already burning and spawns a hit effect. It
 * returns true so that ArrowBase also deals its regular damage.
 */
using Upgrades;
using UnityEngine;

/// <summary>
/// Fire arrow for the magical skills.
/// </summary>
public class FireArrow : ArrowBase
{
    public Transform effectPrefab;

    [SerializeField] private float burningTimeInc = 0.2f;
    [SerializeField] private float burningDamageInc = 0.1f;
    [SerializeField] private float basicFireDamage = 10f;
    [SerializeField] private float burnTime = 2f;

    /// <summary>
    /// Initialize the "arrow" component.
    /// </summary>
    protected override void Start ()
	{
	    base.Start();
	}

    /// <summary>
    /// Applay burning perk.
    /// </summary>
    /// <param name="ec">enemy collider to apply perk</param>
    /// <returns>True is empty method or false if the enemy was attacked</returns>
    protected override bool ApplyPerk(BasicEnemy ec)
    {
        UpgradeItem burningParams = UpgradesStorage.Instance.GetItem(UpgradeKey.FireArrow);

        if(!ec.IsHasDebaff(EDebaff.FIRE))
        {
            // Example: an upgrade value of 2 gives 0.1 + 2 * 0.1 = 0.3 of the hero's force as the
            // debuff damage.
            float firePercent = 0.1f + (burningParams.upgradesValues[burningParams.CurrentLevel] * burningDamageInc);

            BasicDebaff deb = ec.AddDebaff(EDebaff.FIRE);
            // Archers, wizards and the listed bosses burn twice as long when the
            // BonusAgainstArchers perk rolls. All other enemies burn for burnTime.
            switch(ec.EnemyType)
            {
                case EEnemy.ARCHER_1:
                case EEnemy.ARCHER_2:
                case EEnemy.ARCHER_3:
                case EEnemy.WIZARD_1:
                case EEnemy.WIZARD_2:
                case EEnemy.WIZARD_3:
                case EEnemy.BOSS_3:
                case EEnemy.BOSS_5:
                case EEnemy.BOSS_6:
                    deb.DebaffTime = PerkSkillController.Instance.RotatePerk(UpgradeKey.BonusAgainstArchers) ? burnTime * 2f : burnTime;
                    break;
                default:
                    deb.DebaffTime = burnTime;
                    break;
            }
            // Uses the armor factor of DeliverDamage without K_Accuracy. Force 100, firePercent
            // 0.3 and armor 50 give 100 * 0.3 * 100 / 150 = 20, times levelModifier.
            deb.Damage = damageBase * firePercent * 100f / (100f + ec.Armor) * levelModifier;
        }

        Instantiate(effectPrefab, trans.position, Quaternion.identity);

        return true;
    }
}
