using UnityEngine;

/// <summary>
/// Through shot arrow for increasing the arrow damage the amount of the defeated enemies.
/// </summary>
public class ThroughShotArrow : ArrowBase 
{
    private bool isDamageless;
    [SerializeField] private float damageInc = 0.05f;

    /// <summary>
    /// Initialize the "arrow" component.
    /// </summary>
    protected override void Start()
	{
        base.Start();
        isDamageless = PerksController.Instance.RotatePerk(PerkType.DamagelessShot);
        K_Through = isDamageless ? 1 : 2;
    }

    /// <summary>
    /// Applay through shot perk.
    /// </summary>
    /// <param name="ec">enemy collider to apply perk</param>
    /// <returns>True is empty method or false if the enemy was attacked</returns>
    protected override bool ApplyPerk(BasicEnemy ec)
    {
        if (!isDamageless)
        {
            K_Through *= 0.5f + PerksController.Instance[PerkType.ThroughShot].CurLevel * damageInc;
        }

        return true;
    }

    /// <summary>
    /// Destroy the arrow if arrow damage to small.
    /// </summary>
    protected override void DestroyMe()
    {
        if (K_Through < 0.1f)
        {
            base.DestroyMe();
        }
    }
}
