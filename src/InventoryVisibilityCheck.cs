using UnityEngine;

/// <summary>
/// Shows or hides this object based on how many of one inventory item the player has. The test is
/// strictly greater than value.
/// </summary>
public class InventoryVisibilityCheck : MonoBehaviour 
{
	public enum Criteria
	{
		HideAboveValue,
		ShowAboveValue
	}

	public InventoryItem.Item itemType;
	public Criteria criteria;
	public int value;

	// Use this for initialization
	void Start () 
	{
		// Subscribed in Start and removed in OnDestroy, not on disable, because the handler can
		// deactivate this object. Start only runs once it is active.
		InventoryItem.OnAmountChanged += OnInventoryItemAmountChanged;
		int amount = UserManager.GetInventoryItemAmount(itemType);
		OnInventoryItemAmountChanged(itemType, amount);
	}

	void OnDestroy()
	{
		InventoryItem.OnAmountChanged -= OnInventoryItemAmountChanged;
	}

	private void OnInventoryItemAmountChanged(InventoryItem.Item itemType, int amount)
	{
		if (this.itemType == itemType)
		{
			bool isAboveValue = amount > value;
			gameObject.SetActive(criteria == Criteria.ShowAboveValue ? isAboveValue : !isAboveValue);
		}
	}
}
