/*
 * Hides and zero-scales its object in Awake when in-app purchases are unavailable.
 */
using UnityEngine;

public class RequiresInAppPurchases : MonoBehaviour 
{
	void Awake()
	{
		if (!InAppPurchaseManager.isAvailable)
		{
			transform.localScale = new Vector3(0f,0f,0f);
			gameObject.SetActive(false);
		}
	}
}
