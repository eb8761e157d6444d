using UnityEngine;
using Upgrades;

/// <summary>
/// Lethal forse arrow for pushing the enemies through the specific distance.
/// </summary>
public class LethalForceArrow : ArrowBase
{
    public Transform effectPrefab;
    [SerializeField] private float distanceInc = 0.2f;

    /// <summary>
    /// Initialize the "arrow" component.
    /// </summary>
    protected override void Start()
	{
	    base.Start();
	}

    /// <summary>
    /// Applay push perk.
    /// </summary>
    /// <param name="ec">enemy collider to apply perk</param>
    /// <returns>True is empty method or false if the enemy was attacked</returns>
    protected override bool ApplyPerk(BasicEnemy ec)
    {
        UpgradeItem forceParams = UpgradesStorage.Instance.GetItem(UpgradeKey.Lethalforce);

        float pushPercent = 0f + (forceParams.upgradesValues[forceParams.CurrentLevel] * distanceInc);

        if(ec.EnemyType >= EEnemy.BOSS_3 && ec.EnemyType <= EEnemy.BOSS_6)
        {
            ((PushDebaff)ec.AddDebaff(EDebaff.PUSH)).PushDistance = pushPercent / 2f;
        }
        else
        {
            ((PushDebaff)ec.AddDebaff(EDebaff.PUSH)).PushDistance = pushPercent;
        }

        Instantiate(effectPrefab, trans.position, Quaternion.identity);

        if (PerkSkillController.Instance.RotatePerk(UpgradeKey.StunShot))
        {
            ec.AddDebaff(EDebaff.STUN);
        }

        return true;
    }
}
