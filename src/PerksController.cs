/*
 * Holds the hero's perk list and decides when perks trigger. Start initializes every perk and
 * sorts the non-upgrade perks by chance: values above 1 go to instantPerks, and values of 1 or
 * less become perksCache buckets. InitPerks lays learned perks out as consecutive chance bands for
 * GetPerkByChance, so it must be run again after perk levels change. RotatePerk instead rolls one
 * perk's own chance. Perks are looked up at index perk type minus one, so the list order must
 * follow the enum starting at value 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PerksController : MonoBehaviour
{
    public bool IsTesting;
    public bool useSecondSkill;
	bool IsTestPerkTurn;
    public PerkType PerkForTesting;
	
    [UnityEngine.SerializeField]
    private List<PerkBase> perks;
    [UnityEngine.SerializeField]
    private bool showPerkMenu;
    public List<PerkChance> PerksChances;
    /// <summary>
    /// Keyed by chance values of 1 or less. Each list holds every such perk whose chance is at
    /// least the key.
    /// </summary>
    private Dictionary<float, List<PerkBase>> perksCache = new Dictionary<float, List<PerkBase>>();
    private List<PerkBase> instantPerks = new List<PerkBase>();

    [Serializable]
    public class PerkChance
    {
        public PerkBase Perk;
        public float MinValue;
        public float MaxValue;
    }

    public static PerksController Instance { get; private set; }

    /// <summary>
    /// Uses the same index rule as GetPerk, so an enum value of 0 or one past the list is out of
    /// range.
    /// </summary>
    public PerkBase this[PerkType pType]
    {
        get
        {
            return Perks[(int)pType-1];
        }
    }


    public List<PerkBase> Perks
    {
        get
        {
            return perks;
        }
    }
    
    public bool ShowPerksMenu
    {
        get
        {
            return showPerkMenu;
        }

        set
        {
            showPerkMenu = value;
        }
    }

    

    void Awake()
    {
        Instance = this;
    }

    public void InitPerks()
    {
        PerksChances = new List<PerkChance>();
        float min = 0f;
        foreach (PerkBase perk in perks)
        {
            // Only learned, non-upgrade perks other than Unused, TwoArrows and Default get a band,
            // so no other perk is ever returned by GetPerkByChance.
            if (perk.Type != PerkType.Unused &&
                perk.Type != PerkType.TwoArrows &&
                perk.Type != PerkType.Default &&
                perk.IsLearned &&
                  !perk.IsUpgrade)
            {
                PerkChance chance = new PerkChance();
                chance.Perk = perk;
                chance.MinValue = min;
                // Each band starts where the previous one ended. Example: StartChance 5,
                // UpgradeChancePerLevel 2 and level 3 give 0–11; a next perk with 10 + 0 gives
                // 11–21; rolls of 21 and up return Default.
                chance.MaxValue = (perk.StartChance + perk.UpgradeChancePerLevel * perk.CurLevel) + min;
                PerksChances.Add(chance);
                min = chance.MaxValue;
            }
        }
    }


    void Start()
    {
        perks.ForEach((p) =>
        {
            p.Init();
            if (!p.IsUpgrade)
            {
                if (p.Chance.Value <= 1)
                {
                    if (!perksCache.ContainsKey(p.Chance.Value))
                    {
                        perksCache.Add(p.Chance.Value, new List<PerkBase>());
                    }
                }
                else
                {
                    instantPerks.Add(p);
                }
            }
        });
        // Runs after the first pass so every bucket key already exists. A perk with chance 0.5
        // joins every bucket keyed 0.5 or lower.
        perks.ForEach((p) =>
        {
            if (!p.IsUpgrade && p.Chance.Value <= 1)
            {
                foreach (var item in perksCache)
                {
                    if (p.Chance.Value >= item.Key)
                    {
                        item.Value.Add(p);
                    }
                }
            }
        });
    }

    void OnGUI()
    {
    }

    public bool IsLearned(PerkType perk, bool instant = true)
    {
        // The instant path only searches perks whose chance exceeds 1, so a learned perk with a
        // lower chance reports false here.
        if (instant)
        {
            return instantPerks.Exists((p) =>
            {
                return p.Type == perk && p.IsLearned;
            });
        }
        return perks.Exists((p) =>
        {
            return p.Type == perk && p.IsLearned;
        });
    }
    
    public PerkBase GetPerk(PerkType perk)
    {
        return perks[(int)perk - 1];
    }


	/// <summary>
	/// Определяет, сработал ли перк
	/// </summary>
	/// <param name="perk">Тип перка</param>
	/// <returns>True - если сработал, False - если не сработал</returns>
    public bool RotatePerk(PerkType perk)
    {
        // In testing mode the useSecondSkill flag is returned instead of a roll.
        if (IsTesting)
        {
		return useSecondSkill;
        }
        PerkBase perkD = perks[(int)perk - 1];
        // The 0–100 roll is compared with StartChance plus UpgradeChancePerLevel times level. For
        // example, 5 + 2·3 = 11 fires on about 11% of rolls, and an unlearned perk never fires.
        if (perkD.IsLearned && UnityEngine.Random.Range(0f,100f) < perkD.StartChance + perkD.UpgradeChancePerLevel * perkD.CurLevel)
        {
            Debug.Log("Сработал дополнительный перк "+perkD.Type);
            return true;
        }
        return false;
    }


	/// <summary>
	/// Получить перк по шансу срабатывания
	/// </summary>
	/// <param name="chance">0-100</param>
	/// <returns>PerkType.Default или сработавший перк</returns>
    public PerkType GetPerkByChance(float chance)

    {
        if (IsTesting)
        {
			// Testing mode alternates: every other call returns PerkForTesting, and the calls in
			// between return Default.
			IsTestPerkTurn = !IsTestPerkTurn;
		if(IsTestPerkTurn)
            return PerkForTesting;
		return PerkType.Default;
        }
        foreach (PerkChance item in PerksChances)
        {
            // Bands are half-open, so a chance equal to a band's MaxValue falls into the next
            // band.
            if (chance >= item.MinValue && chance < item.MaxValue)
            {
                return item.Perk.Type;
            }
        }

        return PerkType.Default;
    }
}
