using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace ThirdParty.IAP
{
	/// <summary>
	/// Purchasing wrapper whose results reach callers only through the three UnityAction callbacks,
	/// each of which may be null.
	/// </summary>
	public class IAPManager : MonoBehaviour, IStoreListener
	{
		[Serializable]
		public class IAPProduct
		{
			public string productID;
			public ProductType type;
		}


		public UnityAction<bool> OnInAppPurchaseInitialized;
		public UnityAction<string, bool> OnInAppPurchaseSuccessful;
		public UnityAction<string> OnInAppPurchaseFailed;

		/// <summary>
		/// These are static, so every IAPManager shares one store connection. IsInitialized needs
		/// both of them set.
		/// </summary>
		private static IStoreController m_StoreController;          // The Unity Purchasing system.
		private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
		private static IAPManager _instance = null;

		public static IAPManager SharedInstance
		{
			get
			{
				// If _instance hasn't been set yet, we create it.
				// This will only happen the first time this reference is used.
				if (_instance == null)
				{
					// Created on first access and kept alive across scene loads.
					_instance = new GameObject("_IAPManager").AddComponent<IAPManager>();

					DontDestroyOnLoad(_instance.gameObject);
				}
				return _instance;
			}
		}

		public void InitializePurchasing(List<IAPProduct> productIAPs)
		{
			// Repeat calls are ignored only after OnInitialized has run. A call made while
			// initialization is still pending registers the products again.
			if (IsInitialized())
			{
				return;
			}

			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			// productIAPs must not be null, and each entry adds one product to the store
			// configuration.
			for (int i = 0; i < productIAPs.Count; i++)
			{
				builder.AddProduct(productIAPs[i].productID, productIAPs[i].type);
			}

			UnityPurchasing.Initialize(this, builder);

			Debug.Log("Initialize purchasing");
		}

		public bool IsInitialized()
		{
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}

		public string GetProductLocalizedPriceString(string productID)
		{
			if (IsInitialized())
			{
				return m_StoreController.products.WithID(productID).metadata.localizedPriceString;
			}

			return string.Empty;
		}

		public void Purchase(string productID)
		{
			if (IsInitialized())
			{
				Product product = m_StoreController.products.WithID(productID);
				if (product != null && product.availableToPurchase)
				{
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

					// The outcome arrives later through ProcessPurchase or OnPurchaseFailed, not
					// from this call.
					m_StoreController.InitiatePurchase(product);
				}
				else if (OnInAppPurchaseFailed != null)
				{
					OnInAppPurchaseFailed(string.Format("BuyProductID ({0}): FAILED. Either product not found or not available for purchase", productID));
				}
			}
			else if (OnInAppPurchaseFailed != null)
			{
				OnInAppPurchaseFailed("BuyProductID: FAILED. IAPs Not initialized.");
			}
		}

		public void RestoreNonConsumableItems()
		{
			if (!IsInitialized())
			{
				if (OnInAppPurchaseFailed != null)
				{
					OnInAppPurchaseFailed("RestorePurchases FAIL. Not initialized.");
				}
				return;
			}

			Debug.Log("RestorePurchases started ...");

			// Restored purchases come back through ProcessPurchase, which awards them like new ones.
			m_StoreExtensionProvider.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions((result) =>
			{
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}


		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			// Purchasing has succeeded initializing. Collect our Purchasing references.
			Debug.Log("OnInitialized: Successful!");

			// Overall Purchasing system, configured with products for this application.
			m_StoreController = controller;
			// Store specific subsystem, for accessing device-specific store features.
			m_StoreExtensionProvider = extensions;

			if (OnInAppPurchaseInitialized != null)
			{
				OnInAppPurchaseInitialized(true);
			}
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
			Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);

			if (OnInAppPurchaseInitialized != null)
			{
				OnInAppPurchaseInitialized(false);
			}
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			// Inside the loop this is still true. It becomes false only when Validate throws, and
			// that happens before any product is awarded.
			var validPurchase = true; // Presume valid for platforms with no R.V.

			// Prepare the validator with the secrets we prepared in the Editor
			// obfuscation window.
			var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
				AppleTangle.Data(), Application.identifier);

			try
			{
				// On Google Play, result has a single product ID.
				// On Apple stores, receipts contain multiple products.
				var result = validator.Validate(args.purchasedProduct.receipt);
				// Only GooglePlayReceipt entries trigger OnIAPSuccess; any other receipt type is
				// passed over.
				foreach (IPurchaseReceipt productReceipt in result)
				{
					GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
					if (null != google && validPurchase)
					{
						// The product is looked up by the receipt's product ID, not by
						// args.purchasedProduct.
						OnIAPSuccess(m_StoreController.products.WithID(productReceipt.productID));
					}
				}
			}
			catch (IAPSecurityException)
			{
				Debug.Log("Invalid receipt, not unlocking content");
				// Every path, including this one, still returns Complete, so the store does not
				// replay the purchase.
				validPurchase = false;

				if (OnInAppPurchaseFailed != null)
				{
					OnInAppPurchaseFailed("Invalid receipt, not unlocking content.");
				}
			}

			// Return a flag indicating whether this product has completely been received, or if the application needs 
			// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
			// saving purchased products to the cloud, and when that save is delayed. 
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
			// this reason with the user to guide their troubleshooting actions.
			Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

			if (OnInAppPurchaseFailed != null)
			{
				// Reports storeSpecificId, which can differ from the productID given to Purchase.
				OnInAppPurchaseFailed(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
			}
		}

		private void OnIAPSuccess(Product product)
		{
			if (OnInAppPurchaseSuccessful != null)
			{
				// The consumable flag tells the caller whether this grant can repeat or unlocks
				// something permanently.
				OnInAppPurchaseSuccessful(product.definition.storeSpecificId, product.definition.type == ProductType.Consumable);
			}
		}
	}
}
