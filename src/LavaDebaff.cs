/*
 * Lava effect lasting 3 that slows movement and attacks and deals a single hit in Init, scaled by
 * the Lava upgrade's current value. Example: value 5 gives speedCoef 0.7 and damage 2.5, and
 * TimeToAttack 1 becomes about 1.43. EndDebaff reverses the speed and attack time changes.
 */
using UnityEngine;
using Upgrades;

public class LavaDebaff : BasicDebaff
{
    public UpgradeItem lavaItem;
    public float damageCoef;
    public float speedCoef = 1;
    public float attackSpeedCoef = 1;
    public override void Init(BasicEnemy _enemy)
    {
        base.Init(_enemy);
        lavaItem = UpgradesStorage.Instance.GetItem(UpgradeKey.Lava);
        speedCoef = 0.8f - lavaItem.upgradesValues[lavaItem.CurrentLevel]*0.02f;
        attackSpeedCoef = 0.8f - lavaItem.upgradesValues[lavaItem.CurrentLevel] * 0.02f;
        damageCoef = lavaItem.upgradesValues[lavaItem.CurrentLevel] * 0.5f;
        DebaffType = EDebaff.LAVA;
        DebaffTick = -1f;
        DebaffTime = 3f;
        Enemy.MovingSpeed *= speedCoef;
        Enemy.State.MovingSpeed *= speedCoef;
        Enemy.TimeToAttack /= attackSpeedCoef;
        Enemy.ReceiveDamage(damageCoef);
    }

    public override void EndDebaff()
    {
        base.EndDebaff();
        Enemy.MovingSpeed /= speedCoef;
        Enemy.State.MovingSpeed /= speedCoef;
        Enemy.TimeToAttack *= attackSpeedCoef;
    }


}
