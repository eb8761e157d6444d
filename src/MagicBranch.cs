/*
 * One spell branch with a level, a coin cost and an ordered list of upgrades. Init derives the
 * level from the learned flag and selects the last learned upgrade as the current one. Learn
 * spends coins to raise the level, and on the first level it calls Upgrade to buy the first
 * unlearned upgrade. CastMagic spawns the current upgrade's effect, takes its mana cost and resets
 * a cooldown that UpdateReuseTime counts down.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class MagicBranch
{
    public string name;
    public MagicType magicType;

	[SerializeField]
	private int curLevel;

	[SerializeField]
	private int maxLevel = 1;
    
	[SerializeField]
	public float reuseTime;
	public ValueBase cost;
    
	[SerializeField]
	private float manaCost;

	[SerializeField]
	private bool isLearned;

    public List<MagicBranchUpgrade> upgrades;
    public MagicBranchUpgrade curUpgrade;

    /// <summary>
    /// Polling interval in seconds for the cooldown coroutine.
    /// </summary>
    private float recoveryStep = 0.01f;

    private float useDeltaTime;

    public bool IsLearned
    {
        get { return isLearned; }
    }

    public int Level
    {
        get { return curLevel; }
    }

    public float ManaCost
    {
        get { return manaCost; }
    }

    public float UseDeltaTime
    {
        get { return useDeltaTime; }
    }

    public void Init()
    {
        curLevel = isLearned ? 1 : 0;
        cost.Recalc(curLevel);
        // The last learned upgrade becomes current; with none learned, an empty upgrade is used so
        // later code does not work with null.
        curUpgrade = upgrades.FindLast(p => p.IsLearned);
		if (curUpgrade == null)
		{
			curUpgrade = new MagicBranchUpgrade();
		}
    }

    public void Save()
    {
        PlayerPrefs.SetInt("MG_Level_" + magicType.ToString(), curLevel);
    }

    public void Learn()
    {
		if (curLevel < maxLevel)
		{
			// The cost is truncated to int, so a cost of 49.9 needs 49 coins.
			if (GlobalVariables.Coins >= (int)cost.Value)
			{
				Debug.Log("Upgrade");
				GlobalVariables.Coins -= (int)cost.Value;

				isLearned = true;

				curLevel++;
				cost.Recalc(curLevel);

				// Only the first unlearned upgrade is checked against the new level.
				MagicBranchUpgrade next = upgrades.Find(p => p.IsLearned == false);
				if (next != null)
					next.CheckAvailability(curLevel);

				// On the first level the first upgrade is also bought, out of the coins left after
				// paying the branch cost.
				if (curLevel == 1)
					Upgrade();
			}
			else
			{
				Debug.LogWarning("Not Enough Money!");
			}
		}
		else
		{
			Debug.LogWarning("The Max Perk Level Has Been Reached!");
		}
    }

    public void Upgrade()
    {
        // Upgrades are bought in list order: only the first unlearned one is considered.
        int upgradeIndex = upgrades.FindIndex(p => p.IsLearned == false);

        if (upgradeIndex != -1)
		{
			Debug.Log("LEarn");
			if (upgrades[upgradeIndex].cost <= GlobalVariables.Coins)
			{
				upgrades[upgradeIndex].Learn();
				curUpgrade = upgrades[upgradeIndex];

				if (upgradeIndex + 1 < upgrades.Count)
					upgrades[upgradeIndex + 1].CheckAvailability(curLevel);
			}
			else
			{
				Debug.Log("Not enought money");
			}
        }
    }

    public void CastMagic(Vector3 pos = default(Vector3))
    {
        if (useDeltaTime <= 0)
        {
			// A zero vector, whether omitted or passed explicitly, spawns the effect at the
			// prefab's own position.
			if (pos != Vector3.zero)
				GameObject.Instantiate(curUpgrade.MagicGO, pos, Quaternion.identity);
			else
				GameObject.Instantiate(curUpgrade.MagicGO);

            Hero.Instance.Stats.MP.Value -= curUpgrade.ManaCost;

            // CastMagic only resets the timer; the countdown advances only while UpdateReuseTime
            // runs.
            ResetReuseTime();
        }
    }

    public void ResetReuseTime()
    {
        useDeltaTime = reuseTime;
    }

    public void DrawBranch()
    {

    }

    public IEnumerator UpdateReuseTime()
    {
        while (useDeltaTime > 0)
        {
            float waitStart = Time.time;
            yield return new WaitForSeconds(recoveryStep);
            // The measured elapsed time is subtracted rather than the nominal 0.01 s, so longer
            // frames still count correctly. The loop ends once the value reaches 0 or below.
            useDeltaTime -= Time.time - waitStart;
        }
    }
}
