using Upgrades;
using UnityEngine;

/// <summary>
/// Critical hit arrow is available from the game start. 
/// </summary>
public class CriticalHitArrow : ArrowBase
{
    [SerializeField] private float damageIncrement = 0.1f;
    /// <summary>
    /// Initialize the "arrow" component.
    /// </summary>
    protected override void Start ()
	{
	    base.Start();
        UpgradeItem cirtitalHit = UpgradesStorage.Instance.GetItem(UpgradeKey.CriticalHit);
        K_Critical = 2f + (cirtitalHit.upgradesValues[cirtitalHit.CurrentLevel] * damageIncrement);
	    if (PerkSkillController.Instance.RotatePerk(UpgradeKey.AccurateHit))
	    {
	        K_Accuracy = 0f;
	    }
    }
}
