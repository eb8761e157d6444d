using UnityEngine;
using Upgrades;

/// <summary>
/// Ice arrow for the magical skill.
/// </summary>
public class IceArrow : ArrowBase
{
    public Transform effectPrefab;
    [SerializeField] private float speedDec = -0.05f;

    /// <summary>
    /// Initialize the "arrow" component.
    /// </summary>
    protected override void Start ()
	{
	    base.Start();
	}

    /// <summary>
    /// Applay freeze perk.
    /// </summary>
    /// <param name="ec">enemy collider to apply perk</param>
    /// <returns>True is empty method or false if the enemy was attacked</returns>
    protected override bool ApplyPerk(BasicEnemy ec)
    {
        UpgradeItem frozenParams = UpgradesStorage.Instance.GetItem(UpgradeKey.IceArrow);

        if (!ec.IsHasDebaff(EDebaff.FROZEN))
        {
            ec.AddDebaff(EDebaff.STUN);

            float speedPercent = 0.75f + (frozenParams.upgradesValues[frozenParams.CurrentLevel] * speedDec);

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
                    ((FrozenDebaff)ec.AddDebaff(EDebaff.FROZEN)).FrozenCoeff = Mathf.Max(PerkSkillController.Instance.RotatePerk(UpgradeKey.BonusAgainstArchers) ? speedPercent * 0.5f : speedPercent, 0.05f);
                break;
                default:
                    ((FrozenDebaff)ec.AddDebaff(EDebaff.FROZEN)).FrozenCoeff = Mathf.Max(speedPercent, 0.05f);
                break;
            }
        }

        Instantiate(effectPrefab, trans.position, Quaternion.identity);

        return true;
    }
}
