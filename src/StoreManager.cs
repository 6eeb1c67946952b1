/*
 * Wraps Unity IAP. Products from the purchases array are registered at Start, and the controller
 * and extension provider are kept in static fields once OnInitialized fires. Buy and
 * RestorePurchases look products up by entry name and raise showHalfShutter first. Each way those
 * flows end raises hideHalfShutter a second later through HideProgressShutter, including the
 * ProcessPurchase and OnPurchaseFailed callbacks. A completed purchase runs the matching entry's
 * purchaseEvent.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class StoreManager : MonoBehaviour, IStoreListener
{
	public StoreMap.StoreEntry[] purchases;

	/// <summary>
	/// Static, so a later StoreManager instance reuses an initialized store instead of initializing
	/// again.
	/// </summary>
	private static IStoreController m_StoreController;

	private static IExtensionProvider m_StoreExtensionProvider;

	public static StoreManager instance;

	public UnityEvent showHalfShutter;

	public UnityEvent hideHalfShutter;

	public bool verbose;

	private void Awake()
	{
		StoreManager.instance = this;
	}

	private void Start()
	{
		if (StoreManager.m_StoreController == null)
		{
			this.InitializePurchasing();
		}
	}

	public void InitializePurchasing()
	{
		if (this.IsInitialized())
		{
			return;
		}
		ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance(), new IPurchasingModule[0]);
		for (int i = 0; i < this.purchases.Length; i++)
		{
			// isDifferent overwrites id with id_android in place, so every later lookup by id uses
			// that value.
			if (this.purchases[i].isDifferent)
			{
				this.purchases[i].id = this.purchases[i].id_android;
			}
			configurationBuilder.AddProduct(this.purchases[i].id, this.purchases[i].type);
		}
		// Initialization is asynchronous; the store can be used only after OnInitialized stores
		// the controller.
		UnityPurchasing.Initialize(this, configurationBuilder);
	}

	private bool IsInitialized()
	{
		return StoreManager.m_StoreController != null && StoreManager.m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Reads the static controller without a null check, so it must run after initialization; an
	/// unknown name leaves the product id empty.
	/// </summary>
	public string GetPrice(string name)
	{
		string productId = string.Empty;
		foreach (StoreMap.StoreEntry storeEntry in this.purchases)
		{
			if (storeEntry.name == name)
			{
				productId = storeEntry.id;
				break;
			}
		}
		Product product = StoreManager.m_StoreController.products.WithID(productId);
		return product.metadata.localizedPriceString;
	}

	/// <summary>
	/// An unmatched name passes an empty id on to BuyProductID.
	/// </summary>
	public void Buy(string name)
	{
		string productId = string.Empty;
		foreach (StoreMap.StoreEntry storeEntry in this.purchases)
		{
			if (storeEntry.name == name)
			{
				productId = storeEntry.id;
				break;
			}
		}
		this.BuyProductID(productId);
	}

	private void BuyProductID(string productId)
	{
		// The shutter is shown first. Each branch that does not start a purchase hides it again,
		// and a started purchase is hidden by ProcessPurchase or OnPurchaseFailed.
		this.showHalfShutter.Invoke();
		if (this.IsInitialized())
		{
			Product product = StoreManager.m_StoreController.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				if (this.verbose)
				{
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				}
				StoreManager.m_StoreController.InitiatePurchase(product);
			}
			else
			{
				base.StartCoroutine(this.HideProgressShutter());
				if (this.verbose)
				{
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
		}
		else
		{
			base.StartCoroutine(this.HideProgressShutter());
			if (this.verbose)
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}
	}

	private void AutoRestorePurchases()
	{
	}

	public void RestorePurchases()
	{
		this.showHalfShutter.Invoke();
		if (!this.IsInitialized())
		{
			if (this.verbose)
			{
				Debug.Log("RestorePurchases FAIL. Not initialized.");
			}
			base.StartCoroutine(this.HideProgressShutter());
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			if (this.verbose)
			{
				Debug.Log("RestorePurchases started ...");
			}
			// Reached only on iPhone and macOS players; other platforms take the branch below and
			// just hide the shutter.
			IAppleExtensions extension = StoreManager.m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Restored purchases arrive through ProcessPurchase; this callback only reports that
			// the request finished.
			extension.RestoreTransactions(delegate(bool result)
			{
				if (this.verbose)
				{
					Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				}
				base.StartCoroutine(this.HideProgressShutter());
			});
		}
		else
		{
			if (this.verbose)
			{
				Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
			base.StartCoroutine(this.HideProgressShutter());
		}
	}

	/// <summary>
	/// Waits one second before hiding the shutter.
	/// </summary>
	private IEnumerator HideProgressShutter()
	{
		yield return new WaitForSeconds(1f);
		this.hideHalfShutter.Invoke();
		yield break;
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		if (this.verbose)
		{
			Debug.Log("Purchasing OnInitialized: PASS");
		}
		StoreManager.m_StoreController = controller;
		StoreManager.m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		if (this.verbose)
		{
			Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		}
	}

	/// <summary>
	/// Matches the store product id against entry ids with an ordinal comparison; an entry with an
	/// empty name is treated as unrecognized.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string productName = string.Empty;
		int index = 0;
		for (int j = 0; j < this.purchases.Length; j++)
		{
			if (string.Equals(args.purchasedProduct.definition.id, this.purchases[j].id, StringComparison.Ordinal))
			{
				productName = this.purchases[j].name;
				index = j;
				break;
			}
		}
		if (productName != string.Empty)
		{
			if (this.verbose)
			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			}
			this.purchases[index].purchaseEvent.Invoke();
			base.StartCoroutine(this.HideProgressShutter());
		}
		else
		{
			base.StartCoroutine(this.HideProgressShutter());
			if (this.verbose)
			{
				Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			}
		}
		// Complete is returned in both branches, so the transaction is finished even for an
		// unrecognized product.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		base.StartCoroutine(this.HideProgressShutter());
		if (this.verbose)
		{
			Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		}
	}
}
