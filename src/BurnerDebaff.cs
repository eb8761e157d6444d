/*
 * Burn effect lasting 3 that deals its damage once, inside Init, at half the hero's Force; Force
 * 10 deals 5.
 */
using UnityEngine;
using Upgrades;

public class BurnerDebaff : BasicDebaff
{
    public UpgradeItem burnerItem;
    public float damageCoef;
    public override void Init(BasicEnemy _enemy)
    {
        base.Init(_enemy);
        burnerItem = UpgradesStorage.Instance.GetItem(UpgradeKey.Burner);
        damageCoef = Hero.Instance.Stats.Force/2f;
        DebaffType = EDebaff.BURN;
        DebaffTick = -1f;
        DebaffTime = 3f;
        Enemy.ReceiveDamage(damageCoef);
    }





}
