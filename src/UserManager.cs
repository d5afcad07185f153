using UnityEngine;

/// <summary>
/// The player's coins (dollas), high scores and inventory, all kept in PlayerPrefs. Item amounts
/// below 0 mean not owned; an item never saved reads -1.
/// </summary>
public class UserManager : MonoBehaviour
{
	public static UserManager instance;

	private static System.Action<int> onDollasChanged;
	private static System.Action<int, bool> onScoreSubmitted;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Announce what is saved, so costumes and visibility checks start in the right state.
		foreach (InventoryItem.Item item in System.Enum.GetValues(typeof(InventoryItem.Item)))
		{
			if (item != InventoryItem.Item.None)
			{
				InventoryItem.RaiseAmountChanged(item, GetInventoryItemAmount(item));
			}
		}
	}

	public int Dollas
	{
		get { return PlayerPrefs.GetInt(Const.dollas, 0); }
	}

	/// <summary>
	/// The high score of the current mode: ultrax mode keeps its own.
	/// </summary>
	public int Highscore
	{
		get { return PlayerPrefs.GetInt(HighscoreKey(), 0); }
	}

	private static string HighscoreKey()
	{
		return UltraxModeManager.IsUltraxModeEnabled() ? Const.ultrahighscore : Const.highscore;
	}

	/// <summary>
	/// Returns false, and spends nothing, when there are not enough coins.
	/// </summary>
	public bool SpendDollas(int amount)
	{
		int dollas = Dollas;
		if (dollas < amount)
		{
			return false;
		}

		PlayerPrefs.SetInt(Const.dollas, dollas - amount);
		RaiseDollasChanged();
		return true;
	}

	public void AddDollas(int amount)
	{
		PlayerPrefs.SetInt(Const.dollas, Dollas + amount);
		RaiseDollasChanged();
	}

	private void RaiseDollasChanged()
	{
		if (onDollasChanged != null)
		{
			onDollasChanged(Dollas);
		}
	}

	/// <summary>
	/// Saves the score if it beats the current mode's high score, tells the listeners and returns
	/// whether it did.
	/// </summary>
	public bool SubmitScore(int score)
	{
		bool isHighscore = score > Highscore;
		if (isHighscore)
		{
			PlayerPrefs.SetInt(HighscoreKey(), score);
		}

		if (onScoreSubmitted != null)
		{
			onScoreSubmitted(score, isHighscore);
		}

		return isHighscore;
	}

	private static string ItemKey(InventoryItem.Item item)
	{
		return "item." + item.ToString();
	}

	public static int GetInventoryItemAmount(InventoryItem.Item item)
	{
		return PlayerPrefs.GetInt(ItemKey(item), -1);
	}

	/// <summary>
	/// An item not owned (amount below 0) counts up from 0.
	/// </summary>
	public static void AddInventoryItem(InventoryItem.Item item, int count)
	{
		int amount = Mathf.Max(GetInventoryItemAmount(item), 0);
		SetInventoryItemAmount(item, amount + count);
	}

	/// <summary>
	/// Returns false, and changes nothing, when fewer than count are owned.
	/// </summary>
	public static bool ConsumeItem(InventoryItem.Item item, int count)
	{
		int amount = GetInventoryItemAmount(item);
		if (amount < count)
		{
			return false;
		}

		SetInventoryItemAmount(item, amount - count);
		return true;
	}

	private static void SetInventoryItemAmount(InventoryItem.Item item, int amount)
	{
		PlayerPrefs.SetInt(ItemKey(item), amount);
		InventoryItem.RaiseAmountChanged(item, amount);
	}

	public static void AddOnDollasChangedHandler(System.Action<int> handler)
	{
		onDollasChanged += handler;
	}

	public static void RemoveOnDollasChangedHandler(System.Action<int> handler)
	{
		onDollasChanged -= handler;
	}

	public static void AddOnScoreSubmittedHandler(System.Action<int, bool> handler)
	{
		onScoreSubmitted += handler;
	}

	public static void RemoveOnScoreSubmittedHandler(System.Action<int, bool> handler)
	{
		onScoreSubmitted -= handler;
	}
}
