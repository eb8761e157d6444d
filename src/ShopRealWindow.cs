/*
 * Holds the store elements assigned in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class ShopRealWindow : MonoBehaviour
{
    public ShopRealElement[] purchaseElements;
}
