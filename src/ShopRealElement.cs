/*
 * One real-money store item. Its price, amount, remote product id and currency are read from
 * ConfigManager under keys made by appending suffixes to purchaseid. The static PurchaseSuccess
 * credits diamonds or coins by the configured amount.
 */
using UnityEngine;

public class ShopRealElement : MonoBehaviour
{
    public string purchaseid;
    public UILabel price;
    public UILabel amount;

    private void Awake()
    {
        InitElement();
    }

    public void InitElement()
    {
        // For example, purchaseid "pack1" reads "pack1Price" and "pack1Amount".
        price.text = ConfigManager.Instance.GetParameterAsString(purchaseid + "Price");
        amount.text = ConfigManager.Instance.GetParameterAsString(purchaseid + "Amount");
    }

    private void PurchaseItem()
    {
        Debug.Log("purchase item: " + purchaseid);

        string purchaseRemoteID = ConfigManager.Instance.GetParameterAsString(purchaseid + "RemoteID");

        IWIAPManager.Instance.PurchaseConsumableProduct(
            purchaseRemoteID, 
            delegate(bool state)
            {
                if (state)
                {
                }
            });
    }

    public static void PurchaseSuccess(string purchaseid)
    {
        Debug.Log("purchase success: " + purchaseid);

        string currentcy = ConfigManager.Instance.GetParameterAsString(purchaseid + "Currency");

        // Currencies other than "Diamonds" and "Coins" credit nothing, but the event is still
        // logged.
        switch(currentcy) {
            case "Diamonds" :
                GlobalVariables.Diamonds += ConfigManager.Instance.GetParameterAsInt(purchaseid + "Amount");
                break;
            case "Coins":
                GlobalVariables.Coins += ConfigManager.Instance.GetParameterAsInt(purchaseid + "Amount");
                break;
        }

        FlurryAndroid.logEvent("PurchaseItem_" + purchaseid);
    }
}
