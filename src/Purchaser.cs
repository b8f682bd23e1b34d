/*
 * Sets up Unity IAP for eight products, five consumable and three non-consumable, each registered
 * under the same id for the Apple App Store and Google Play. Start calls InitializePurchasing, and
 * Unity IAP answers through OnInitialized, which stores the controller and extension provider in
 * static fields. Until then IsInitialized is false, so BuyProductID and RestorePurchase do
 * nothing. Completed purchases arrive in ProcessPurchase, which validates the receipt and reports
 * it to Analytics. If the receipt is valid, it writes the reward into PlayerPrefs and redraws
 * ShopManager's labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Static, so the connection is shared by every Purchaser and kept across scene loads; it is
	/// set together with extensionProvider in OnInitialized.
	/// </summary>
	private static IStoreController storeController;
	

	private static IExtensionProvider extensionProvider;
	
	
	public const string productId1 = "money_660";
	public const string productId2 = "money_1380";
	public const string productId3 = "money_3000";
	public const string productId4 = "money_7000";
	public const string productId5 = "money_15000";
	public const string productId6 = "no_ads";
	public const string productId7 = "ads_money";
	public const string productId8 = "double_money";



	private static Action<bool> OnTransactionsRestored;
	private static Dictionary<string, int> mSpentKeys;	

	private void Start()
	{
		InitializePurchasing();
	}

	/// <summary>
	/// Both fields are set only by OnInitialized, so this stays false until Unity IAP has finished
	/// initializing, and stays false if initialization failed.
	/// </summary>
	private bool IsInitialized()
	{
		return storeController != null && extensionProvider != null;
	}

	public void InitializePurchasing()
	{
		// Skips a second initialization when the static store fields are already set.
		if (IsInitialized())
		{
			return;
		}
		var module = StandardPurchasingModule.Instance();
		var builder = ConfigurationBuilder.Instance(module);

		builder.AddProduct(productId1, ProductType.Consumable, new IDs()
		{
			{productId1, AppleAppStore.Name},
			{productId1, GooglePlay.Name},
		});
		builder.AddProduct(productId2, ProductType.Consumable, new IDs()
		{
			{productId2, AppleAppStore.Name},
			{productId2, GooglePlay.Name},
		});
		builder.AddProduct(productId3, ProductType.Consumable, new IDs()
		{
			{productId3, AppleAppStore.Name},
			{productId3, GooglePlay.Name},
		});
		builder.AddProduct(productId4, ProductType.Consumable, new IDs()
		{
			{productId4, AppleAppStore.Name},
			{productId4, GooglePlay.Name},
		});
		builder.AddProduct(productId5, ProductType.Consumable, new IDs()
		{
			{productId5, AppleAppStore.Name},
			{productId5, GooglePlay.Name},
		});
		builder.AddProduct(productId6, ProductType.NonConsumable, new IDs()
		{
			{productId6, AppleAppStore.Name},
			{productId6, GooglePlay.Name},
		});
		builder.AddProduct(productId7, ProductType.NonConsumable, new IDs()
		{
			{productId7, AppleAppStore.Name},
			{productId7, GooglePlay.Name},
		});
		builder.AddProduct(productId8, ProductType.NonConsumable, new IDs()
		{
			{productId8, AppleAppStore.Name},
			{productId8, GooglePlay.Name},
		});

		
		// Asynchronous: the result comes back later through OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}    

	public void BuyProductID(string productId)
	{
		try
		{
			// An unknown id, an unavailable product, an unready store and any exception all end
			// silently; a started purchase reports back through ProcessPurchase or
			// OnPurchaseFailed.
			if (IsInitialized())
			{
				Product product = storeController.products.WithID(productId);
				if (product != null && product.availableToPurchase)
				{
					storeController.InitiatePurchase(product);
				}
				else
				{

				}
			}
			else
			{

			}
		}
		catch (Exception e)
		{

		}
	}

	public void RestorePurchase()
	{
		if (!IsInitialized())
		{
			return;
		}

		// Restoring is requested only on Apple platforms; restored transactions are delivered
		// again through ProcessPurchase, and the callback itself only logs.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			var apple = extensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) =>
			{
				Debug.Log("RestorePurchases continuing: " + result +
				". If no further messages, no purchases available to restore.");
			});
		}
		else
		{

		}
	}

	public void OnInitialized(IStoreController sc, IExtensionProvider ep)
	{
		storeController = sc;
		extensionProvider = ep;
	}

	public void OnInitializeFailed(InitializationFailureReason reason)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		var validPurchase = true;
		// Validate throws IAPSecurityException for a receipt that fails the check against the
		// tangle data or the bundle identifier, which leaves validPurchase false so no reward is
		// granted.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		try
		{
			
			var result = validator.Validate(args.purchasedProduct.receipt);
			// One Analytics transaction is sent per validated receipt entry, each with the price
			// and currency of the purchased product.
			for (int i = 0; i < result.Length; i++)
			{
				Analytics.Transaction(result[i].productID, args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, result[i].transactionID, null);
			}
		}
		catch (IAPSecurityException)
		{
			validPurchase = false;
		}

		if (validPurchase)
		{
			switch (args.purchasedProduct.definition.id)
			{
				case productId1:
					// PlayerPrefs "Money" reads as 0 when unset, so this pack takes an empty
					// balance to 600.
					PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 600);
					PlayerPrefs.Save();
					ShopManager.instance.RefreshText();
					break;

				case productId2:
					PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 2160);
					PlayerPrefs.Save();
					ShopManager.instance.RefreshText();
					break;

				case productId3:
					PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 7800);
					PlayerPrefs.Save();
					ShopManager.instance.RefreshText();
					break;

				case productId4:
					PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 16800);
					PlayerPrefs.Save();
					ShopManager.instance.RefreshText();
					break;

				case productId5:
					PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 27000);
					PlayerPrefs.Save();
					ShopManager.instance.RefreshText();
					break;

				case productId6:
					PlayerPrefs.SetInt("Noads", 1);
					PlayerPrefs.Save();
					ShopManager.instance.RefreshText();
					break;
				// Grants 3600 money and sets both "Noads" and "Noads+money", which
				// ShopManager.RefreshText reads to mark both offers as owned.
				case productId7:
					PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 3600);
					PlayerPrefs.SetInt("Noads", 1);
					PlayerPrefs.SetInt("Noads+money", 1);
					PlayerPrefs.Save();
					ShopManager.instance.RefreshText();
					break;
				case productId8:
					// The flag key is the product id itself, "double_money", which
					// ShopManager.RefreshText checks.
					PlayerPrefs.SetInt(productId8, 1);
					PlayerPrefs.Save();
					ShopManager.instance.RefreshText();
					break;
			}
		}
		// Complete is returned for valid and invalid receipts alike, so Unity IAP treats every
		// transaction as finished.
		return PurchaseProcessingResult.Complete;
	}
	public void OnPurchaseFailed(Product p, PurchaseFailureReason error)
	{
		if (!error.Equals(PurchaseFailureReason.UserCancelled))
		{
			
		}
	}
}
