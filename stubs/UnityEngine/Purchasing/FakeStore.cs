// Stands in for the device's store (Google Play) behind Unity IAP: it answers purchases unpaid unless a test sets PayPurchases.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		// Set by a test's own call to have purchases paid; otherwise every purchase is declined.
		public static bool PayPurchases;
		// Product ids whose purchases were confirmed (finished), in order.
		public static readonly List<string> Confirmed = new List<string>();

		static int s_Orders;
		static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly IStoreListener m_Listener;
		readonly ProductCollection m_Products = new ProductCollection();

		internal FakeStore(IStoreListener listener, ConfigurationBuilder builder)
		{
			m_Listener = listener;
			bool korean = Application.systemLanguage == SystemLanguage.Korean;
			foreach (ProductDefinition d in builder.m_Products)
			{
				// Every product costs the same, in won for Korean, else in dollars.
				decimal price = korean ? 1100m : 0.99m;
				string text = korean ? "₩" + Math.Round(price).ToString("#,0", CultureInfo.InvariantCulture) : "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
				m_Products.m_Products.Add(new Product { definition = d, availableToPurchase = true, metadata = new ProductMetadata { localizedPriceString = text } });
			}
		}

		internal void Initialize()
		{
			// Without a network the store can't be reached.
			if (Application.internetReachability == NetworkReachability.NotReachable) m_Listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
			else if (m_Products.m_Products.Count == 0) m_Listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
			else m_Listener.OnInitialized(this, this);
		}

		public ProductCollection products { get { return m_Products; } }

		public void InitiatePurchase(Product product)
		{
			if (!PayPurchases)
			{
				Debug.Log("[Store] " + product.definition.id + " not paid");
				m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			string token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
			string json = JsonSerializer.Serialize(new
			{
				orderId = "GPA.0000-0000-0000-" + (++s_Orders).ToString("D5"),
				packageName = "com.example.game",
				productId = product.definition.m_StoreId,
				purchaseToken = token,
				purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
			}, s_Json);
			string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
			string payload = JsonSerializer.Serialize(new { json = json, signature = signature }, s_Json);
			product.receipt = JsonSerializer.Serialize(new { Store = GooglePlay.Name, TransactionID = token, Payload = payload }, s_Json);
			Debug.Log("[Store] " + product.definition.id + " paid");
			if (m_Listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete) ConfirmPendingPurchase(product);
		}

		public void ConfirmPendingPurchase(Product product)
		{
			Confirmed.Add(product.definition.id);
			Debug.Log("[Store] " + product.definition.id + " confirmed");
		}

		public T GetExtension<T>() where T : IStoreExtension { return this is T ? (T)(object)this : default(T); }

		// No App Store here, so nothing is restored.
		public void RestoreTransactions(Action<bool> callback) { callback(false); }
	}
}
