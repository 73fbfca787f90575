// Stands in for Unity IAP's API types (UnityEngine.Purchasing); the store behind them is FakeStore.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Each enum holds only the members the game uses; Unity IAP's own enums have more, such as
	/// further product types and failure reasons.
	/// </summary>
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable }

	public class ProductDefinition
	{
		internal ProductDefinition(string id, string storeSpecificId) { this.id = id; m_StoreId = storeSpecificId; }
		internal readonly string m_StoreId;
		public string id { get; private set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> m_Products = new List<Product>();

		public Product WithID(string id) { return m_Products.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	// Store name -> product id in that store.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> m_Ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores) { foreach (string store in stores) m_Ids[store] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_Ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class AppleAppStore { public const string Name = "AppleAppStore"; }
	public class GooglePlay { public const string Name = "GooglePlay"; }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return s_Instance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

		/// <summary>
		/// This stub ignores the modules it is given and returns a fresh, empty builder; Unity's
		/// builder is set up from its purchasing module.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = id;
			// Only the GooglePlay entry replaces the product id here, whatever store is running,
			// and every other store's id is dropped.
			foreach (KeyValuePair<string, string> p in storeIDs) if (p.Key == GooglePlay.Name) storeId = p.Value;
			m_Products.Add(new ProductDefinition(id, storeId));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// This stub initializes synchronously, so the listener's callback has already run when
		/// this returns; Unity reports initialization later.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) { new FakeStore(listener, builder).Initialize(); }
	}
}
