/*
 * Carries one store product's id, title, price and description, as built from the results of
 * GetProductsInfo. Values are set once in the constructor and are read-only from outside. Price
 * stays the store's own text.
 */
using UnityEngine;

public class IWIAPProduct {
	public IWIAPProduct(string productId, string title, string price, string description) {
		this.productId = productId;
		this.title = title;
		this.price = price;
		this.description = description;
	}

	public string productId {
		get;
		private set;
	}

	public string title {
		get;
		private set;
	}

	public string price {
		get;
		private set;
	}

	public string description {
		get;
		private set;
	}

	public override string ToString() {
		// Used for logging, it lists all four fields in one line.
		return string.Format("[IAPProduct[: productId: {0}, title: {1}, price: {2}, description: {3}]", productId, title, price, description);
	}
}
