/*
 * Describes one shop clothing item. Its type, price and currency are set in the Inspector, while
 * ownership and wearing are stored as ints in ConfigManager under keys built from id. Setting
 * IsUsed reaches through ShopItemStorage so that marking one item worn clears the others of its
 * CustomizeType. PurchaseItem spends GlobalVariables coins or diamonds before recording ownership.
 */
using UnityEngine;

[System.Serializable]
public class ClothesItem 
{
    public enum CustomizeType { HAT, SHIRT };

    [SerializeField]
    private CustomizeType customizeType;
    [SerializeField]
    private string id;
    [SerializeField]
    private int price;
    private bool isUsed;

    [SerializeField]
    private Currency currency;
    [SerializeField]
    private bool isPurchasedDefault;
    [SerializeField]
    private bool isUsedDefault;

    public CustomizeType CustType
    {
        get { return customizeType;   }
        set { customizeType = value; }
    }
    public string Id
    {
        get { return id; }
        set { id = value;   }
    }

    public bool IsPurchased
    {
        get 
        {
            // Reads id+"Purchaesed", passing 1 instead of 0 as the second argument when
            // isPurchasedDefault is set; any non-zero result counts as purchased.
            int purchased = ConfigManager.Instance.GetParameterAsInt(id + "Purchaesed", 0);
            if (isPurchasedDefault)
                purchased = ConfigManager.Instance.GetParameterAsInt(id + "Purchaesed", 1);

            if (purchased == 0)
                return false;
            else
                return true;
        }
    }

    public Currency Currency
    {
        get { return currency; }
        private set { }
    }
    public int Price 
    {
        get { return price;}
        set { price = value;}
    }

    public bool IsUsed
    {
        get 
        {
            // Same scheme as IsPurchased, using the id+"Used" key and isUsedDefault.
            int used = ConfigManager.Instance.GetParameterAsInt(id + "Used", 0);
            if (isUsedDefault)
                used = ConfigManager.Instance.GetParameterAsInt(id + "Used", 1);

            if (used == 0)
                return false;
            else
                return true;
        }
        set 
        {
            if (value)
            {
                // Clears the Used flag of every stored item sharing this type, this one included,
                // before setting this one, so it alone stays worn among them.
                for (int i = 0; i < ShopItemStorage.Instance.ClothesItems.Count; i++)
                {
                    if (ShopItemStorage.Instance.ClothesItems[i].CustType == customizeType)
                    {
                        ConfigManager.Instance.SetParameterAsInt(ShopItemStorage.Instance.ClothesItems[i].Id + "Used", 0);
                    }
                }
                ConfigManager.Instance.SetParameterAsInt(id + "Used", 1);
            }
            else
            {
                ConfigManager.Instance.SetParameterAsInt(id + "Used", 0);
            }
        }
    }
    public void PurchaseItem()
    {
        // Any currency other than COIN or DIAMOND falls through with no effect.
        if (this.Currency == Currency.COIN)
        {
            // A price equal to the balance is allowed and leaves zero; ownership and the
            // achive_elegant update are recorded only after the deduction.
            if (Price <= GlobalVariables.Coins)
            {
                GlobalVariables.Coins -= Price;
                ConfigManager.Instance.SetParameterAsInt(id + "Purchaesed", 1);
                IWAchivementManager.Instance.UpdateAchive("achive_elegant", 1);
            }
            else
            {
                // With too little money nothing is spent; a confirm window opens instead, and its
                // Yes fades to the shop.
                ConfirmWindow window = ConfirmWindow.CreateInstance;
                window.InitConfirmWindow(Locale.LocalizationDB.Instance.GetStringByKey("messageNoCoins"));
                ConfirmWindow.YesEventDelegate YesEvent = () => { WindowsController.Instance.StartFadeTo(EGameState.SHOP); };
                window.YesEvent = YesEvent;
            }

        }
        else if (this.Currency == Currency.DIAMOND)
	    {
		    if(Price <=  GlobalVariables.Diamonds)
		    {
			    GlobalVariables.Diamonds -=Price;
                ConfigManager.Instance.SetParameterAsInt(id + "Purchaesed", 1);
                IWAchivementManager.Instance.UpdateAchive("achive_elegant", 1);
		    }
		    else
		    {
                ConfirmWindow window = ConfirmWindow.CreateInstance;
                window.InitConfirmWindow(Locale.LocalizationDB.Instance.GetStringByKey("messageNoDiamonds"));
                ConfirmWindow.YesEventDelegate YesEvent = () => { WindowsController.Instance.StartFadeTo(EGameState.SHOP); };
                window.YesEvent = YesEvent;
		    }
	    }

    }
}
