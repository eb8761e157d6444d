/*
 * Drives the clothes shop as a three-slot carousel over ShopItemStorage.ClothesItems: slot 1 shows
 * the item at ActiveNumber, and slots 0 and 2 show its neighbours. Next, Previous, BuyClothes and
 * UseClothes change ActiveNumber or the item's stored flags and then call Refresh. Refresh redraws
 * prices, currency icons, previews and the buy or use button. Two tab checkboxes switch between
 * tab containers, and picking the clothes tab also refreshes.
 */
using UnityEngine;


public class ShopWindow : MonoBehaviour 
{
	/// <summary>
	/// Index of the centred item, kept within 0..Count-1 by Next and Previous.
	/// </summary>
	public int ActiveNumber;
    /// <summary>
    /// PriceText, MoneyIcons and HeroCustomizes each need at least three entries: 0 for the
    /// previous item, 1 for the current one and 2 for the next.
    /// </summary>
    public UILabel[] PriceText;
    public UISprite[] MoneyIcons;
    public HeroCustomize[] HeroCustomizes;
    public GameObject BuyButton;
    public GameObject ClothesUseButton;

    public UICheckbox tabShopReal;
    public UICheckbox tabShopClothes;
    public GameObject[] tabContainers;

    private void OnEnable()
    {
        // Assigned on every enable, replacing any earlier handler instead of adding a second one.
        tabShopReal.onStateChange = OnStateChangeShopReal;
        tabShopClothes.onStateChange = OnStateChangeShopClothes;
    }

    private void OnStateChangeShopReal(bool state)
    {
        // Only the checked state reacts: the real tab shows container 1 and the clothes tab shows
        // container 0.
        if (state)
            ShowTab(1);
    }

    private void OnStateChangeShopClothes(bool state)
    {
        if (state)
        {
            ShowTab(0);
            Refresh();
        }
    }

    public void ShowTab(int pos)
    {
        Debug.Log("Show tab: " + pos);
         // Activates only tabContainers[pos] and deactivates every other; a pos outside the range
         // hides them all.
         for(int i=0; i<tabContainers.Length;i++)
         {
            if (i == pos)
                tabContainers[i].SetActive(true);
            else
                tabContainers[i].SetActive(false);
         }            
    }

	private void Start () 
	{
        // With more than two items the carousel starts on the second, so both neighbours are
        // filled; with three items the slots show items 0, 1 and 2.
        if (ShopItemStorage.Instance.ClothesItems.Count > 2)
        {
            ActiveNumber = 1;
        }
        else
            ActiveNumber = 0;

        Refresh();
	}

    private void Refresh()
    {
        // Visibility is reset first because the loop below may hide a purchased item's price and
        // icon, and a later unpurchased item in that slot must show them again.
        if (ActiveNumber == 0)
        {
            PriceText[0].gameObject.SetActive(false);
            MoneyIcons[0].gameObject.SetActive(false);
            HeroCustomizes[0].gameObject.SetActive(false);
        }
        else
        {
            PriceText[0].gameObject.SetActive(true);
            MoneyIcons[0].gameObject.SetActive(true);
            HeroCustomizes[0].gameObject.SetActive(true);
        }

        // At the last item there is no next one, so slot 2 is hidden, just as slot 0 is hidden at
        // index 0.
        if (ActiveNumber == ShopItemStorage.Instance.ClothesItems.Count - 1)
        {
            PriceText[2].gameObject.SetActive(false);
            MoneyIcons[2].gameObject.SetActive(false);
            HeroCustomizes[2].gameObject.SetActive(false);
        }
        else
        {
            PriceText[2].gameObject.SetActive(true);
            MoneyIcons[2].gameObject.SetActive(true);
            HeroCustomizes[2].gameObject.SetActive(true);
        }

        PriceText[1].gameObject.SetActive(true);
        MoneyIcons[1].gameObject.SetActive(true);
        HeroCustomizes[1].gameObject.SetActive(true);

        // One pass fills each slot from the item at ActiveNumber-1, ActiveNumber or
        // ActiveNumber+1; for example, ActiveNumber 2 fills the slots from items 1, 2 and 3.
        for (int i = 0; i < ShopItemStorage.Instance.ClothesItems.Count; i++)
        {
            
            if (i == ActiveNumber - 1)
            {
                ClothesItem item = ShopItemStorage.Instance.ClothesItems[i];
                PriceText[0].text = item.Price.ToString();
                HeroCustomizes[0].SetCustomize(item.Id);

                switch (item.Currency)
                {
                    case Currency.COIN:
                        MoneyIcons[0].spriteName = "Money";
                        break;
                    case Currency.DIAMOND:
                        MoneyIcons[0].spriteName = "Brilliant";
                        break;
                }
                MoneyIcons[0].MarkAsChanged();

                if (item.IsPurchased)
                {
                    PriceText[0].gameObject.SetActive(false);
                    MoneyIcons[0].gameObject.SetActive(false);
                }

            }

            if (i == ActiveNumber)
            {
                ClothesItem item = ShopItemStorage.Instance.ClothesItems[i];
                PriceText[1].text = item.Price.ToString();
                HeroCustomizes[1].SetCustomize(item.Id);

                switch (item.Currency)
                {
                    case Currency.COIN:
                        MoneyIcons[1].spriteName = "Money";
                        break;
                    case Currency.DIAMOND:
                        MoneyIcons[1].spriteName = "Brilliant";
                        break;
                }
                MoneyIcons[1].MarkAsChanged();

                // For the centred item, ownership hides Buy and shows Use only when the item is
                // not already worn; an unowned item shows Buy and hides Use.
                if (item.IsPurchased)
                {
                    BuyButton.gameObject.SetActive(false);

                    if (item.IsUsed)
                    {
                        ClothesUseButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        ClothesUseButton.gameObject.SetActive(true);
                    }

                    PriceText[1].gameObject.SetActive(false);
                    MoneyIcons[1].gameObject.SetActive(false);
                }
                else
                {
                    BuyButton.gameObject.SetActive(true);
                    ClothesUseButton.gameObject.SetActive(false);
                }
            }

            if (i == ActiveNumber + 1)
            {
                ClothesItem item = ShopItemStorage.Instance.ClothesItems[i];
                PriceText[2].text = item.Price.ToString();
                HeroCustomizes[2].SetCustomize(item.Id);

                switch (item.Currency)
                {
                    case Currency.COIN:
                        MoneyIcons[2].spriteName = "Money";
                        break;
                    case Currency.DIAMOND:
                        MoneyIcons[2].spriteName = "Brilliant";
                        break;
                }
                MoneyIcons[2].MarkAsChanged();

                if (item.IsPurchased)
                {
                    PriceText[2].gameObject.SetActive(false);
                    MoneyIcons[2].gameObject.SetActive(false);
                }

            }
        }
    }

    public void BuyClothes()
    {
        Debug.Log("buy clothes");
        // Acts on the centred item; PurchaseItem may deduct currency or open a not-enough-money
        // window, and Refresh shows the outcome.
        ClothesItem item = ShopItemStorage.Instance.ClothesItems[ActiveNumber];
        item.PurchaseItem();
        Refresh();
    }

    public void UseClothes()
    {
        ClothesItem item = ShopItemStorage.Instance.ClothesItems[ActiveNumber];
        Debug.Log("use clothes " + item.Id);
        // Setting IsUsed clears the worn flag on all items of the same type first, so Refresh then
        // hides Use for this item.
        item.IsUsed = true;
        Refresh();
    }
	
    public void Next()
    {
		ActiveNumber++;
		// Clamps at the last item instead of wrapping around.
		if(ActiveNumber > ShopItemStorage.Instance.ClothesItems.Count-1)
			ActiveNumber = ShopItemStorage.Instance.ClothesItems.Count-1;

        Refresh();
    }

    public void Previous()
    {
		ActiveNumber--;
		if(ActiveNumber < 0)
			ActiveNumber = 0;


        Refresh();
    }

    public void ToMainMenu()
    {
        WindowsController.Instance.StartFadeTo(EGameState.MAIN_SCREEN);
    }
}
