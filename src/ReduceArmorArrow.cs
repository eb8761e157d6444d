using UnityEngine;

/// <summary>
/// Reduce armor arrow for decreasing the enemy's armor.
/// </summary>
public class ReduceArmorArrow : ArrowBase
{
    [SerializeField] private float armorDecreaseInc = 0.05f;

    /// <summary>
    /// Initialize the "arrow" component.
    /// </summary>
    protected override void Start ()
	{
	    base.Start();
    }

    /// <summary>
    /// Applay reduce armor perk.
    /// </summary>
    /// <param name="ec">enemy collider to apply perk</param>
    /// <returns>True is empty method or false if the enemy was attacked</returns>
    protected override bool ApplyPerk(BasicEnemy ec)
    {
        float armorDecrease = 0.1f + (PerksController.Instance[PerkType.ReduceArmor10].CurLevel * armorDecreaseInc);

        if (ec.ReduceArmorCount > 0)
        {
            if (ec.ReduceArmorCount < 3 && PerksController.Instance.RotatePerk(PerkType.ReduceArmor30))
            {
                ec.Armor *= Mathf.Max(0f, 1f - armorDecrease);
            }
        }
        else
        {
            ec.Armor *= Mathf.Max(0f, 1f - armorDecrease);
        }
        ec.ReduceArmorCount++;
        return true;
    }

   
}
