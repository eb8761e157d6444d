/*
 * Describes one buyable perk whose coin cost and trigger chance scale with its level. Init must
 * run first so chance and cost match the serialized level. Learn spends coins, raises the level,
 * recalculates and switches other perks on or off. Refresh reapplies a learned perk's effect on
 * other perks, and Save stores the level in PlayerPrefs. Other perks are reached through
 * PerksController's list at index perk type minus one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PerkBase
{
  [UnityEngine.SerializeField]
  private PerkType perkType;
  public string PerkName;
  public string PerkDescription;
  [UnityEngine.SerializeField]
  private bool availableByPerk;
  [UnityEngine.SerializeField]
  private int heroLevelToLearn;
  [UnityEngine.SerializeField]
  private bool isLearned;
  [UnityEngine.SerializeField]
  public ValueBase cost;
  [UnityEngine.SerializeField]
  private ValueBase chance;
  [UnityEngine.SerializeField]
  private bool recalcChance;
  [UnityEngine.SerializeField]
  private List<PerkType> dependentSkills;
  [UnityEngine.SerializeField]
  private List<PerkType> exclusiveSkills;
  [UnityEngine.SerializeField]
  private int curLevel;
  [UnityEngine.SerializeField]
  private int maxLevel = 1;
  [UnityEngine.SerializeField]
  private bool isUpgrade;
  [UnityEngine.SerializeField]
  private GameObject arrow;
  public PerkBase AddingPerk;
  public float StartChance;
  public float UpgradeChancePerLevel;

  public bool IsLearned
  {
    get
    {
      return this.isLearned;
    }
  }

  /// <summary>
  /// Returns the same flag as AvailableByPerk.
  /// </summary>
  public bool Available
  {
    get
    {
      return this.availableByPerk;
    }
  }

  public bool AvailableByPerk
  {
    get
    {
      return this.availableByPerk;
    }
    set
    {
      this.availableByPerk = value;
    }
  }

  public ValueBase Chance
  {
    get
    {
      return this.chance;
    }
  }

  public bool IsUpgrade
  {
    get
    {
      return this.isUpgrade;
    }
  }

  public GameObject Arrow
  {
    get
    {
      return this.arrow;
    }
  }

  public bool RecalcChance
  {
    get
    {
      return this.recalcChance;
    }
  }

  public int CurLevel
  {
    get
    {
      return this.curLevel;
    }
  }

  public PerkType Type
  {
    get
    {
      return this.perkType;
    }
  }

  public void Init()
  {
    // Rebuilds both values from curLevel with ValueBase.Recalc.
    this.chance.Recalc(this.curLevel);
    this.cost.Recalc(this.curLevel);
  }

  public void Save()
  {
    // The key is the prefix plus the enum member's name, for example PerkLevel_TwoArrows, so saved
    // levels are tied to enum member names.
    PlayerPrefs.SetInt("PerkLevel_" + this.perkType, this.curLevel);
  }

  public void Refresh()
  {
    if (!this.isLearned)
      return;
    // Dependents are enabled before exclusives are disabled, so a perk listed in both ends up
    // unavailable.
    this.dependentSkills.ForEach(p => PerksController.Instance.Perks[(int) p - 1].AvailableByPerk = true);
    this.exclusiveSkills.ForEach(p => PerksController.Instance.Perks[(int) p - 1].AvailableByPerk = false);
  }

  public void Learn()
  {
    if (this.curLevel >= this.maxLevel)
    {
      UnityEngine.Debug.LogWarning((object) "The Max Perk Level Has Been Reached!");
    }
    else
    {
      // An unavailable perk and a lack of coins take the same branch and log the same warning.
      if (!this.AvailableByPerk || (double) GlobalVariables.Coins < (double) this.cost.Value)
      {
        UnityEngine.Debug.LogWarning((object) "Not Enough Money!");
        return;
      }
      // The check uses the float cost but the deduction uses its truncated integer, so a cost of
      // 12.7 needs at least 12.7 coins and removes 12.
      GlobalVariables.Coins -= (int) this.cost.Value;
      this.isLearned = true;
      ++this.curLevel;
      // The chance follows the level only when recalcChance is set, while the cost is always
      // recalculated, so the next purchase is priced at the new level.
      if (this.recalcChance)
        this.chance.Recalc(this.curLevel);
      this.cost.Recalc(this.curLevel);
      this.dependentSkills.ForEach(p => PerksController.Instance.Perks[(int) p - 1].AvailableByPerk = true);
      this.exclusiveSkills.ForEach(p => PerksController.Instance.Perks[(int) p - 1].AvailableByPerk = false);
    }
  }

  public void LevelUp()
  {
  }
}
