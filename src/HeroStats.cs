/*
 * Gathers the hero's level, mana, and the fire-rate and force upgrades into one object. Init must
 * run first, because FireDelay and Force read the upgrade items it fetches.
 */
using System;
using Upgrades;
using Random = UnityEngine.Random;

[Serializable]
public class HeroStats
{

    private UpgradeItem fireRate,
        force;

    public HeroMPData mp = new HeroMPData();

    public enum StatType
    {
        Force,
        FireRate,
        Default
    }

    [UnityEngine.SerializeField]
    private int level = 1;

    public int Level
    {
        get { return level; }
    }

    public UpgradeItem ForceStat
    {
        get { return force; }
    }

    public UpgradeItem FireRateStat
    {
        get { return fireRate; }
    }

    public HeroMPData MP
    {
        get { return mp; }
    }

    public float FireDelay
    {
        // The delay is 8 divided by the current rate, so a rate of 4 gives 2, and higher rates
        // give shorter delays.
        get { return 8/fireRate.upgradesValues[fireRate.CurrentLevel]; }
    }

    public float Force
    {
        get { return force.upgradesValues[force.CurrentLevel]; }
    }

    public void Init()
    {
        // Mana regeneration stops at this cap.
        MP.maxValue = 100;
        MP.Init();
        fireRate = UpgradesStorage.Instance.GetItem(UpgradeKey.ArrowRate);
        force = UpgradesStorage.Instance.GetItem(UpgradeKey.ArrowTensionForce);
        level = GlobalVariables.HeroLevel;
    }

    public void LevelUp()
    {
        level++;
    }


}
