/*
 * Holds the Inspector-set clothes list and exposes it through a static Instance assigned in Awake,
 * so Instance is null until this object has awoken. The lookups check each item's stored Used flag
 * or its id.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemStorage : MonoBehaviour {

    [SerializeField]
    private List<ClothesItem> clothesItems;

    private static ShopItemStorage instance;
    public static ShopItemStorage Instance
    {
        get { return instance; }
        private set { }
    }

    public List<ClothesItem> ClothesItems
    {
        get { return clothesItems; }
        private set { }
    }

    private void Awake()
    {
        instance = this;
    }

    public List<ClothesItem> GetUsedClothes()
    {
        List<ClothesItem> res = new List<ClothesItem>();

        for (int i = 0; i < clothesItems.Count; i++)
        {
            if (clothesItems[i].IsUsed)
                res.Add(clothesItems[i]);
        }

        // Returns null rather than an empty list when nothing is worn.
        return res.Count != 0 ? res : null;
    }

    public ClothesItem GetUsedClotheWithType(ClothesItem.CustomizeType typeOfClothes)
    {
        for (int i = 0; i < clothesItems.Count; i++)
        {

            // Returns the first worn item of that type in list order, or null.
            if (clothesItems[i].CustType == typeOfClothes && clothesItems[i].IsUsed)
                return clothesItems[i];

        }
        
        return null;

    }

    public ClothesItem.CustomizeType GetTypeOfCloth(string id)
    {
        foreach(ClothesItem item in clothesItems)
        {
            if (item.Id.Equals(id))
            {
                return item.CustType;
            }
        }

        Debug.LogWarning("Item with undefined type");
        // An unknown id logs a warning and falls back to HAT.
        return ClothesItem.CustomizeType.HAT;
    }
}
