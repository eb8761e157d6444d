using UnityEngine;
using Upgrades;

/// <summary>
/// Poison arrow for poisonging opponents with lasting damage effect.
/// </summary>
public class PoisonousArrow : ArrowBase
{
    [SerializeField] private float damageCoefInc = 0.1f;

    /// <summary>
    /// Initialize the "arrow" component.
    /// </summary>
    protected override void Start()
	{
	    base.Start();
    }

    /// <summary>
    /// Applay poison perk.
    /// </summary>
    /// <param name="ec">enemy collider to apply perk</param>
    /// <returns>True is empty method or false if the enemy was attacked</returns>
    protected override bool ApplyPerk(BasicEnemy ec)
    {
        float poisonDamage = 0.1f + (PerksController.Instance[PerkType.PoisonousArrow].CurLevel * damageCoefInc);

        PoisonDebaff pd = ((PoisonDebaff)ec.AddDebaff(EDebaff.POISON));
        pd.Damage = damageBase * poisonDamage * levelModifier;

        if (PerksController.Instance.RotatePerk(PerkType.Infection))
        {
            pd.Infecting();
        }
        return true;
    }
}
