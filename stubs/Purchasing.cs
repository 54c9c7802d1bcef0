// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Security). The store
// answers unpaid: it initializes with the builder's products, declines every purchase, and a
// restore finds nothing. The receipt validator refuses every receipt: GooglePlayTangle and
// AppleTangle hold no key.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IGooglePlayStoreExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type) { this.id = storeSpecificId = id; this.type = type; }
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
	}

	public class Product
	{
		public Product(ProductDefinition definition, string receipt = null) { this.definition = definition; this.receipt = receipt; }
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; }
	}

	public class ProductCollection
	{
		private readonly List<Product> all;
		internal ProductCollection(List<Product> all) => this.all = all;
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;
		public Product purchasedProduct { get; }
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder.products);
			// The listener hears back before Initialize returns and never through
			// OnInitializeFailed, while Unity IAP answers later, once the store has replied.
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>The store behind the stand-in: every product is listed at one price, no purchase is ever paid.</summary>
	internal class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
	{
		private readonly IStoreListener listener;

		internal Store(IStoreListener listener, List<ProductDefinition> definitions)
		{
			this.listener = listener;
			// Unity IAP fills in the price and availability from the store's answer, in the
			// player's currency, but here they are fixed for every product.
			products = new ProductCollection(definitions.Select(d => new Product(d)
			{
				availableToPurchase = true,
				metadata = { localizedPriceString = "$0.99" }
			}).ToList());
		}

		public ProductCollection products { get; }

		/// <summary>
		/// ProcessPurchase is never called here, while Unity IAP calls it once the store reports a
		/// paid purchase.
		/// </summary>
		public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);

		public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

		public void RestoreTransactions(Action<bool> callback) => callback(true);
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; }
	}

	public class IAPSecurityException : Exception { }

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		/// <summary>No receipt can be checked without the store's key, so every receipt is refused.</summary>
		public IPurchaseReceipt[] Validate(string receipt) => throw new IAPSecurityException();
	}

	public static class GooglePlayTangle
	{
		public static byte[] Data() => new byte[0];
	}

	public static class AppleTangle
	{
		public static byte[] Data() => new byte[0];
	}
}
