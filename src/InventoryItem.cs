/// <summary>
/// The things the player can own. UserManager keeps the amounts and raises OnAmountChanged.
/// </summary>
public class InventoryItem
{
	public enum Item
	{
		None,
		DoubleJump,
		RubberDuck,
		RubberDuckWOF,
		BigHeadMode,
		CompleteTheGame,
		CostumeNinja,
		CostumePirate,
		CostumeGold
	}

	public delegate void OnAmountChangedHandler(Item item, int amount);
	public static event OnAmountChangedHandler OnAmountChanged;

	public static void RaiseAmountChanged(Item item, int amount)
	{
		if (OnAmountChanged != null)
		{
			OnAmountChanged(item, amount);
		}
	}
}
