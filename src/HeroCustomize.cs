/*
 * Shows and hides the hero's clothing objects according to the shop's saved selection.
 * LoadCurrentSkin activates each skin whose id is among the used clothes and deactivates the rest.
 * SetCustomize restores that saved state and then shows one chosen item in place of others of the
 * same clothing type. It works as a preview on top of the saved look.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HeroSkinRenderer
{
	public string skinid;
	public GameObject skinObject;
}

public class HeroCustomize : MonoBehaviour 
{
	public List<HeroSkinRenderer> skins;
	
	void Start()
	{
		LoadCurrentSkin();
	}
	
	public void LoadCurrentSkin()
	{
		List<ClothesItem> usedSkins = ShopItemStorage.Instance.GetUsedClothes();
		
		// With a null list, every skin object keeps its current active state.
		if (usedSkins != null)
		{
			foreach (HeroSkinRenderer current in skins)
			{
				bool isUsed = false;
				foreach (ClothesItem skinItem in usedSkins)
				{
					if (skinItem.Id.Equals(current.skinid))
					{
						isUsed = true;
						break;
					}
				}
				
				current.skinObject.SetActive(isUsed);
			}			
		}	
	}
	
	public void SetCustomize(string id)
	{
		// Resetting to the saved look first means an earlier preview of a different type does not
		// persist.
		LoadCurrentSkin();

		HeroSkinRenderer searchedResult = null;
		ClothesItem.CustomizeType customizeType;

		foreach (HeroSkinRenderer current in skins)
		{
			if (current.skinid.Equals(id))
			{
				searchedResult = current;
				break;
			}
		}

		if (searchedResult != null)
		{
			customizeType = ShopItemStorage.Instance.GetTypeOfCloth(id);
			// All skins of the chosen type are hidden before the chosen one is enabled; the chosen
			// skin shares that type, so the reverse order would hide it again.
			DisableClothesWithType(customizeType);
			searchedResult.skinObject.SetActive(true);
		}
	}

	private void DisableClothesWithType(ClothesItem.CustomizeType customizeType)
	{
		foreach (HeroSkinRenderer current in skins)
		{
			if (ShopItemStorage.Instance.GetTypeOfCloth(current.skinid) == customizeType)
			{
				current.skinObject.SetActive(false);
			}
		}
	}
}
