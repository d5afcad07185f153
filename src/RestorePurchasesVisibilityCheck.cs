using UnityEngine;

/// <summary>
/// Hides the restore-purchases button once purchases are restored, and shows it otherwise.
/// </summary>
public class RestorePurchasesVisibilityCheck : MonoBehaviour 
{
	void Awake()
	{
		// Subscribed in Awake and removed in OnDestroy, so the handlers keep working while the
		// object is inactive.
		InAppPurchaseManager.OnStoreInitialised += HandleStoreInitialized;
		InAppPurchaseManager.OnRestorePurchases += HandleOnRestorePurchases;
	}

	void OnDestroy()
	{
		InAppPurchaseManager.OnStoreInitialised -= HandleStoreInitialized;
		InAppPurchaseManager.OnRestorePurchases -= HandleOnRestorePurchases;
	}

	// Use this for initialization
	void Start () 
	{
	
	}

	private void HandleStoreInitialized()
	{
		Debug.Log("RestorePurchasesVisibilityCheck.HandleStoreInitialized");
		HandleOnRestorePurchases(InAppPurchaseManager.instance.PurchasesAlreadyRestored());
	}

	private void HandleOnRestorePurchases(bool success)
	{
		Debug.Log("RestorePurchasesVisibilityCheck.HandleOnRestorePurchases success=" + success);

		gameObject.SetActive(!success);
	}
}
