// Stand-in for Unity IAP (UnityEngine.Purchasing; not Unity's code): Product/ProductDefinition and a store that
// answers unpaid. No purchase succeeds unless a test sets StoreStandIn.paid; Engine.Reset sets it back to false.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public string id;

		public ProductDefinition(string id) { this.id = id; }
	}

	public class Product
	{
		public ProductDefinition definition;

		public Product(ProductDefinition definition) { this.definition = definition; }
	}

	public static class StoreStandIn
	{
		// Tests only.
		public static bool paid;

		// The store's price list (product id -> localized price text), filled by the host; empty means unknown.
		public static readonly Dictionary<string, string> prices = new Dictionary<string, string>();

		static StoreStandIn()
		{
			Engine.onReset += () => { paid = false; };
		}

		public static void Purchase(string productId, Action<Product> onSuccess, Action<string> onFail)
		{
			if (paid)
			{
				Debug.Log("Store: purchase of " + productId + " paid");
				onSuccess(new Product(new ProductDefinition(productId)));
				return;
			}
			string reason = "Purchase of " + productId + " failed: payment declined";
			Debug.Log("Store: " + reason);
			onFail(reason);
		}

		// The price text the store shows for a product, or "" when the store has none.
		public static string GetPrice(string productId)
		{
			string price;
			return productId != null && prices.TryGetValue(productId, out price) ? price : "";
		}
	}
}
