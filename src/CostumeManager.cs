using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Knows the costumes, which one is selected in the costume screen and which one is active
/// (null = the random choice, which wears a random unlocked costume). Costs and required items
/// come from the shop CSV's Costume rows, matched by the costume's inventory item name.
/// </summary>
public class CostumeManager : MonoBehaviour
{
	public delegate void OnCostumeChangedHandler(Costume costume);
	public static event OnCostumeChangedHandler OnSelectedCostumeChanged;
	public static event OnCostumeChangedHandler OnActiveCostumeChanged;

	public static CostumeManager instance;

	public Costume[] costumes;
	public TextAsset shopItemsCSV;
	public CostumeWearer wearer;

	private Costume selectedCostume;
	private Costume activeCostume;

	private const string activeCostumeKey = "activeCostume";

	void Awake()
	{
		instance = this;
		ReadCostumesFromCSV(shopItemsCSV.text);

		// Restored here rather than in Start so that every Start already sees the saved costume.
		activeCostume = FindCostume(PlayerPrefs.GetString(activeCostumeKey, string.Empty));
	}

	void Start()
	{
		// Worn here, after UserManager's Start (the manager comes before this one in the scene) has
		// announced the saved items, so the random choice sees which costumes are unlocked.
		WearActiveCostume();
	}

	private void ReadCostumesFromCSV(string csvText)
	{
		List<Dictionary<string, object>> rows = ParseCSV.parse(csvText);

		// Same cost columns as ShopItem.
		string costColumn = "cost";
		if (GameManager.isFreemium)
		{
			costColumn = "cost_freemium";
		}

		for (int i = 0; i < rows.Count; i++)
		{
			Dictionary<string, object> row = rows[i];
			if ((string)row["type"] != "Costume")
			{
				continue;
			}

			Costume costume = FindCostume((string)row["id"]);
			if (costume == null)
			{
				continue;
			}

			costume.Cost = int.Parse(((string)row[costColumn]).Replace(",", string.Empty));

			string unlockedWith = (string)row["unlocked_with"];
			if (unlockedWith != string.Empty)
			{
				costume.RequiredItem = EnumHelper.ParseEnum<InventoryItem.Item>(unlockedWith);
			}
		}
	}

	// Null when no costume has that inventory item name (e.g. "").
	private Costume FindCostume(string itemName)
	{
		for (int i = 0; i < costumes.Length; i++)
		{
			if (costumes[i].inventoryItem.ToString() == itemName)
			{
				return costumes[i];
			}
		}
		return null;
	}

	public Costume GetSelectedCostume()
	{
		return selectedCostume;
	}

	public Costume GetActiveCostume()
	{
		return activeCostume;
	}

	/// <summary>
	/// A random unlocked costume, or null when none is unlocked.
	/// </summary>
	public Costume GetRandomUnlockedCostume()
	{
		List<Costume> unlocked = new List<Costume>();
		for (int i = 0; i < costumes.Length; i++)
		{
			if (costumes[i].IsUnlocked())
			{
				unlocked.Add(costumes[i]);
			}
		}

		if (unlocked.Count == 0)
		{
			return null;
		}
		return unlocked[Random.Range(0, unlocked.Count)];
	}

	/// <summary>
	/// Puts the active costume on the runner. The random choice (null) picks an unlocked costume
	/// each time it is called, and wears none while no costume is unlocked.
	/// </summary>
	public void WearActiveCostume()
	{
		if (wearer)
		{
			wearer.costume = activeCostume != null ? activeCostume : GetRandomUnlockedCostume();
		}
	}

	public void SetSelectedCostume(Costume costume)
	{
		selectedCostume = costume;

		if (OnSelectedCostumeChanged != null)
		{
			OnSelectedCostumeChanged(costume);
		}
	}

	/// <summary>
	/// Saves the costume and puts it on the runner.
	/// </summary>
	public void SetActivateCostume(Costume costume)
	{
		activeCostume = costume;
		PlayerPrefs.SetString(activeCostumeKey, costume != null ? costume.inventoryItem.ToString() : string.Empty);

		WearActiveCostume();

		if (OnActiveCostumeChanged != null)
		{
			OnActiveCostumeChanged(costume);
		}
	}
}
