/*
 * Picks chance-driven perks using upgrade levels from UpgradesStorage. Start caches the perks
 * whose generation type is CHANCE, and each of them gets an equal share of a 0–100 roll. That
 * share is scaled by upgrade progress: an unlocked perk at its top level claims its whole share,
 * and one at level 0 claims nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Upgrades;

public class PerkSkillController : MonoBehaviour
{
   private static PerkSkillController instance;

   private List<PerkParameters> perksRandom;
   
   [SerializeField] 
   private List<PerkParameters> perkParams;
   
   public static PerkSkillController Instance
   {
      get { return instance; }
      private set { }
   }

   private void Awake()
   {  
      instance = this;
      }

   private void Start()
   {
      // Instance is already set here because Awake ran earlier on this same object.
      perksRandom = Instance.GetPerkListByGenerate(PerkGenerateType.CHANCE);
   }

   private void OnDestroy()
   {
      instance = null;
      }

   public PerkParameters GetPerkParameters(UpgradeKey key)
   {
      return perkParams.FirstOrDefault(item => item.PerkKey == key);
   }

   public List<PerkParameters> GetPerkListByGenerate(PerkGenerateType perkGenerateType)
   {
      return perkParams.Where(item => item.PerkGenerateType == perkGenerateType).ToList();
   }

   public bool RotatePerk(UpgradeKey perkKey)
   {
      var bandStart = 0f;
      var rnd = UnityEngine.Random.Range(0f, 100f);
      var step = 100f/perksRandom.Count;

      var item = UpgradesStorage.Instance.GetItem(perkKey);

      if (item.IsUnlocked)
      {
         // Example with 4 chance perks (step 25) and an upgrade of 5 values at level 2: t = 2/4 =
         // 0.5, so needValue is 12.5 and the perk fires on 12.5% of rolls.
         var needValue = Mathf.Lerp(0,step,(float)item.CurrentLevel/(item.upgradesValues.Length-1));
         if (rnd >= bandStart && rnd < bandStart + needValue) return true;
      }


      return false;

   }

   public PerkParameters GetPerkByChance()
   {
      float rnd = UnityEngine.Random.Range(0, 100f);
      var bandStart = 0f;
      var step = 100f/perksRandom.Count;

      // Bands are laid end to end in list order. Locked perks take no band, and rolls past the
      // last band return null.
      for (var i = 0; i < perksRandom.Count; i++)
      {
         var item = UpgradesStorage.Instance.GetItem(perksRandom[i].PerkKey);

         if (item.IsUnlocked)
         {
            var needValue = Mathf.Lerp(0,step,(float)item.CurrentLevel/(item.upgradesValues.Length-1));
            if (rnd >= bandStart && rnd < bandStart + needValue) return perksRandom[i];
            bandStart += needValue;
         }
      }
      
      return null;
        
   }
}
