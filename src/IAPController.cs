/*
 * A remove-ads button press asks the store to buy remove_ads; the store answers through the
 * purchase and restore handlers, and a matching purchased or restored transaction goes through
 * RemoveAds. The handlers are hooked up only while the component is enabled, so a store answer
 * that comes while it is disabled changes nothing. RemoveAds clears AdController.ShowAd before
 * raising the event, so its listeners already read ads as off.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Buys the remove-ads product when OnClickRemoveAds asks. A purchase or a restore that holds the product
/// turns the ads off and raises OnFinishPurchasedRemoveAd.
/// </summary>
public class IAPController : MonoBehaviour {

	public static event System.Action OnFinishPurchasedRemoveAd;

	public const string RemoveAdsProductID = "remove_ads";

	void OnEnable () {
		OnClickRemoveAds.OnClickRemoveAdButton += BuyRemoveAds;
		Billing.DidFinishProductPurchaseEvent += OnDidFinishProductPurchase;
		Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
	}

	void OnDisable () {
		OnClickRemoveAds.OnClickRemoveAdButton -= BuyRemoveAds;
		Billing.DidFinishProductPurchaseEvent -= OnDidFinishProductPurchase;
		Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
	}

	void BuyRemoveAds () {
		NPBinding.Billing.BuyProduct (RemoveAdsProductID);
	}

	void OnDidFinishProductPurchase (BillingTransaction _transaction) {
		Utilities.DebugLog ("Purchase of " + _transaction.ProductIdentifier + ": " + _transaction.TransactionState);
		// Failed transactions and other products are only logged.
		if (_transaction.ProductIdentifier == RemoveAdsProductID && _transaction.TransactionState == eBillingTransactionState.PURCHASED)
			RemoveAds ();
	}

	void OnDidFinishRestoringPurchases (BillingTransaction[] _transactions, string _error) {
		// Each matching entry calls RemoveAds, so a product listed twice raises the event twice;
		// _error is not read.
		foreach (BillingTransaction transaction in _transactions) {
			if (transaction.ProductIdentifier == RemoveAdsProductID && transaction.TransactionState == eBillingTransactionState.RESTORED)
				RemoveAds ();
		}
	}

	void RemoveAds () {
		AdController.ShowAd = false;
		if (OnFinishPurchasedRemoveAd != null)
			OnFinishPurchasedRemoveAd ();
	}
}
