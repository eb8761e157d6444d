using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Upgrades
{
    /// <summary>
    /// Implements the item that can be upgraded.
    /// </summary>
    [Serializable]
    public class UpgradeItem
    {
        /// <summary>
        /// Type of the item.
        /// </summary>
        public UpgradeType type;
        
        /// <summary>
        /// The item's key.
        /// </summary>
        public UpgradeKey key;
       
        /// <summary>
        /// The item's name.
        /// </summary>
        public string name;

        /// <summary>
        /// Description of the item.
        /// </summary>
        public string description;

        /// <summary>
        /// Array of costs for the item upgrade.
        /// </summary>
        public float[] upgradesCost;
        
        /// <summary>
        /// Array of values of the item upgrade.
        /// </summary>
        public float[] upgradesValues;

        /// <summary>
        /// Item's level when start playing.
        /// </summary>
        public int startLevel;

        /// <summary>
        /// Needed player level for the item upgrade.
        /// </summary>
        public int playerLevelForOpen;
        
        /// <summary>
        /// Array of items to open the current item in the game. It contains one item or two for the beginning of tree and items what are available only from root item 
        /// depends on their level.
        /// </summary>
        public RootElementItem[] rootElementKeys;
        
        /// <summary>
        /// Array of items unable to open the current item.
        /// </summary>
        public UpgradeKey[] lockElementKeys;

       /// <summary>
       /// Create the item.
       /// </summary>
       public UpgradeItem()
       {
       }
       
       /// <summary>
       /// Check if the current item can be unlocked in the game.
       /// </summary>
       /// <returns>Bool value determines is able to unlock current item.</returns>
       public bool CheckCanBeUnlock()
       {
           foreach (UpgradeKey key in lockElementKeys)
           {
               UpgradeItem item = UpgradesStorage.Instance.GetItem(key);
               if (item.IsUnlocked)
               {
                   return false;
               }
           }
	       bool retval = false;
	       if (rootElementKeys.Length > 0) 
	       {
		       foreach(RootElementItem rootElement in rootElementKeys) 
		       {
			       UpgradeItem rootItem = UpgradesStorage.Instance.GetItem(rootElement.rootElementKey);
			       if (rootItem.key != key)
			       {
					   if (rootItem.CurrentLevel >= rootElement.rootElementLevel && GlobalVariables.HeroLevel >= playerLevelForOpen)
					   {
						   retval = true;
					   }
			       }
				   else if(GlobalVariables.HeroLevel >= playerLevelForOpen)
				   {
					   retval = true;
				   }
		       }
	       }
	       else if(GlobalVariables.HeroLevel >= playerLevelForOpen)
	       {
		       retval = true;
	       }
	       return retval;
        }

        [XmlIgnore]
        public bool IsUnlocked
        {
            get
            {
                int value = ConfigManager.Instance.GetParameterAsInt(key.ToString() + "UnlockState", 0);
                switch(value)
                {
                case 0:
                    {
                        return false;
                    }
                case 1:
                    {
                        return true;
                    }
                }

                return false;
            }

            set
            {
			    if (value) 
			    {
				    ConfigManager.Instance.SetParameterAsInt (key.ToString () + "UnlockState", 1);
                    if (type == UpgradeType.HERO)
                    {
                        IWAchivementManager.Instance.UpdateAchive("achive_sadhu", 1);
                    }
		    	}
			    else 
			    {
				    ConfigManager.Instance.SetParameterAsInt (key.ToString () + "UnlockState", 0);
			    }
            }
        }
       /// <summary>
       /// Check if the current item is locked.
       /// </summary>
       [XmlIgnore]
        public bool IsLockedBranch
        {
            get
            {
                foreach (UpgradeKey key in lockElementKeys)
                {
                    UpgradeItem item = UpgradesStorage.Instance.GetItem(key);
                    if (item.IsUnlocked)
                    {
                        return true;
                    }
                }
                return false;
            }

            private set
            {
            }
        }

        /// <summary>
        /// Get root item in the branch in the selected root item.
        /// </summary>
        /// <param name="rootKey">Root item</param>
        /// <returns>Selected root item UpgradeItem type</returns>
        public UpgradeItem GetSelectedElementInBranch(UpgradeKey rootKey)
        {
            UpgradeItem item = UpgradesStorage.Instance.GetItem(rootKey);

            if (item.SelectionState == EItemSelectionState.SELECTED)
            {
                return item;
            }

            List<UpgradeItem> elements = FindElementHasRoot(rootKey);

            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].key != rootKey)
                {
                    UpgradeItem selected = GetSelectedElementInBranch(elements[i].key);
                    if (selected.SelectionState == EItemSelectionState.SELECTED)
                    {
                        return selected;
                    }
                }
            }
            return item;
            
        }
        /// <summary>
        /// Find items are available from current root item at the same tree.
        /// </summary>
        /// <param name="rootKey">Item root key</param>
        /// <returns>List of the items are available from the current root item</returns>
        public List<UpgradeItem> FindElementHasRoot(UpgradeKey rootKey)
        {
            List<UpgradeItem> items = new List<UpgradeItem>();
            foreach (UpgradeItem item in UpgradesStorage.Instance.Items)
            {
                foreach (RootElementItem element in item.rootElementKeys)
                {
                    if (element.rootElementKey == rootKey)
                    {
                        items.Add(item);
                    }
                }
            }

            return items;
        }
        
        /// <summary>
        /// SelectionState is available skill branches are between two skills about (proper about sadhu tree and not about weapon)
        /// </summary>
        [XmlIgnore]
        public int SelectionState
        {
            get
            {
                int curSelectionState = ConfigManager.Instance.GetParameterAsInt(key.ToString() + "SelectionState", 0);
                return curSelectionState;
            }

            set
            {
                int curSelectionState = Mathf.Clamp(value, 0, 1);
                if (curSelectionState == EItemSelectionState.SELECTED)
                {
                    UpdateSelectionDown(key);
                    UpdateSelectionUp(key);
                }
                ConfigManager.Instance.SetParameterAsInt(key.ToString() + "SelectionState", curSelectionState);
            }
        }
       /// <summary>
       /// Go up by the current skill tree.
       /// </summary>
       /// <param name="upgradeKey">key of a current item</param>
        private void UpdateSelectionUp(UpgradeKey upgradeKey)
        {
            UpgradeItem item = UpgradesStorage.Instance.GetItem(upgradeKey);
            if (upgradeKey != key && item.SelectionState == EItemSelectionState.SELECTED)
            {
                item.SelectionState = 0;
            }
            
            List<UpgradeItem> list = FindElementHasRoot(upgradeKey);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].key != upgradeKey)
                {
                    UpdateSelectionUp(list[i].key);
                }
            }
        }

       /// <summary>
       /// Go down by the current skill tree.
       /// </summary>
       /// <param name="upgradeKey">key of a current item</param>
        private void UpdateSelectionDown(UpgradeKey upgradeKey)
        {
            UpgradeItem item = UpgradesStorage.Instance.GetItem(upgradeKey);
            if (upgradeKey != key && item.SelectionState == EItemSelectionState.SELECTED)
            {
                item.SelectionState = 0;
            }
            for (int i = 0; i < item.rootElementKeys.Length; i++)
            {
                if (item.rootElementKeys[i].rootElementKey != upgradeKey)
                {
                    UpdateSelectionDown(item.rootElementKeys[i].rootElementKey);
                }
            }
        }
       
        /// <summary>
        /// Current item level.
        /// </summary>
        [XmlIgnore]
        public int CurrentLevel
        {
            get
            {
                int curLevel = ConfigManager.Instance.GetParameterAsInt(key.ToString() + "Level", 0);
                if (curLevel == 0 && startLevel > 0)
                {
                    CurrentLevel = curLevel = startLevel;
                    IsUnlocked = true;

                    if (type == UpgradeType.HERO && key != UpgradeKey.Health)
                    {
                        SelectionState = EItemSelectionState.SELECTED;
                    }
                }
                return curLevel;
            }

            set
            {
                ConfigManager.Instance.SetParameterAsInt(key.ToString() + "Level", value);
                IWAchivementManager.Instance.UpdateAchive("achive_builder", 1);
                IWAchivementManager.Instance.UpdateAchive("achive_architect", 1);
                if (CheckSkillLevelForAchive())
                {
                    IWAchivementManager.Instance.UpdateAchive("achive_pupil", 1);
                }
            }
        }

        /// <summary>
        /// Check level of the perk skills for achive.
        /// </summary>
        /// <returns>True if every perk item has reached level five</returns>
        public bool CheckSkillLevelForAchive()
        {
            bool state = true;
            IEnumerable<UpgradeItem> skillItemList = UpgradesStorage.Instance.GetItemsByType(UpgradeType.PERK);
            foreach (UpgradeItem item in skillItemList)
            {
                if (item.CurrentLevel < 5)
                {
                    state = false;
                }
            }
            return state;
        }
    }
}
