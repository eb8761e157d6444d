/*
 * Wraps the store calls behind one Unity object that survives scene loads and is created on first
 * use of Instance. Init stores the product ids that the parameterless GetProductsInfo later sends,
 * so Init must run before that call; the overload that takes a key also calls IAP.init. Both
 * purchase methods pass the store's success flag to the caller first. Only when the purchase
 * succeeded do they then raise OnPurchaseItem with the product id, so listeners hear only of
 * successful purchases. Restores go straight to the store and raise no event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IWIAPManager : MonoBehaviour {
	public delegate void PurchaseItemDelegate(string productid);
	/// <summary>
	/// Raised only after a successful consumable or non-consumable purchase, never for restored
	/// transactions.
	/// </summary>
	public event PurchaseItemDelegate OnPurchaseItem;

	static IWIAPManager instance = null;
	public static IWIAPManager Instance {
		get {
			// The first access builds a new GameObject and adds this component to it; later
			// accesses return the same component.
			if(instance == null) {
				GameObject obj = new GameObject("IWIAPManager");
				instance = obj.AddComponent<IWIAPManager>();
			}

			return instance;
		}
		private set {}
	}

	private string[] productIDS;
	public string[] ProductIDS {
		get {
			return productIDS;
		}
		private set {}
	}

	void Awake() {
		// Keeps the object and its event subscribers alive across scene loads.
		DontDestroyOnLoad(this);
		this.gameObject.name = "IWIAPManager";
	}

	public void Init(string[] productIDS, string androidPublicKey) {
		this.productIDS = productIDS;
		IAP.init(androidPublicKey);
	}

	/// <summary>
	/// Only stores the ids; unlike the other overload it does not call IAP.init.
	/// </summary>
	public void Init(string[] productIDS) {
		this.productIDS = productIDS;
	}

	#region Product Info

	public void GetProductsInfo (Action<List<IWIAPProduct>> completionHandler) {
		// Sends the ids stored by Init, which stay null if Init never ran, and turns each returned
		// product into an IWIAPProduct before calling the handler.
		IAP.requestProductData(productIDS, productIDS, (productsList) => {
			var products = new List<IWIAPProduct>();
			foreach(var product in productsList) {
				products.Add(new IWIAPProduct(product.productId, product.title, product.price, product.description));
			}
			if(completionHandler != null) {
				completionHandler(products);
			}
		});
	}

	/// <summary>
	/// Sends the ids given here and leaves the stored array untouched.
	/// </summary>
	public void GetProductsInfo (string[] productIDS, Action<List<IWIAPProduct>> completionHandler) {
		IAP.requestProductData(productIDS, productIDS, (productsList) => {
			var products = new List<IWIAPProduct>();
			foreach(var product in productsList) {
				products.Add(new IWIAPProduct(product.productId, product.title, product.price, product.description));
			}
			if(completionHandler != null) {
				completionHandler(products);
			}
		});
	}
	#endregion
	#region Management of transactions

	#region Purchase

	public void PurchaseConsumableProduct(string productID, Action<bool> completionHandler) {
		// A false state still reaches the handler but raises no event.
		IAP.purchaseConsumableProduct (productID, (state) => {
			if(completionHandler != null) {
				completionHandler(state);
			}
			if(state) {
				if(OnPurchaseItem != null) {
					OnPurchaseItem(productID);
				}
			}
		});
	}

	public void PurchaseNonConsumableProduct (string productID, Action<bool> completionHandler) {
		IAP.purchaseNonconsumableProduct (productID, (state) => {
			if(completionHandler != null) {
				completionHandler(state);
			}
			if(state) {
				if(OnPurchaseItem != null) {
					OnPurchaseItem(productID);
				}
			}
		});
	}

	#endregion Purchase
	#region restore
	/// <summary>
	/// Restores the transactions.
	/// </summary>
	public void RestoreTransactions (Action<string> completionHandler) {
		// The handler is passed straight to the store and gets its string result.
		IAP.restoreCompletedTransactions(completionHandler);
	}
	#endregion
	#endregion
}
