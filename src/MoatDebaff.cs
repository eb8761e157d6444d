/*
 * Moat effect lasting 3 that slows movement and attacks by the Moat upgrade's current value,
 * without damage. Example: value 10 gives 0.6, so speed drops to 60% and TimeToAttack 1 becomes
 * about 1.67. EndDebaff applies the inverse factors.
 */
using UnityEngine;
using Upgrades;

public class MoatDebaff : BasicDebaff
{
    public UpgradeItem moatItem;
    public float speedCoef = 1;
    public float attackSpeedCoef = 1;
    public override void Init(BasicEnemy _enemy)
    {
        base.Init(_enemy);
        moatItem = UpgradesStorage.Instance.GetItem(UpgradeKey.Moat);
        speedCoef = 0.8f - moatItem.upgradesValues[moatItem.CurrentLevel] * 0.02f;
        attackSpeedCoef = 0.8f - moatItem.upgradesValues[moatItem.CurrentLevel] * 0.02f;
        DebaffType = EDebaff.MOAT;
        DebaffTick = -1f;
        DebaffTime = 3f;
        Enemy.MovingSpeed *= speedCoef;
        Enemy.State.MovingSpeed *= speedCoef;
        Enemy.TimeToAttack /= attackSpeedCoef;
    }

    public override void EndDebaff()
    {
        base.EndDebaff();
        Enemy.MovingSpeed /= speedCoef;
        Enemy.State.MovingSpeed /= speedCoef;
        Enemy.TimeToAttack *= attackSpeedCoef;
    }


}
