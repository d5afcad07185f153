/*
 * Runs the costume selection screen. Show fills one widget per costume from CostumeManager. The
 * screen then follows CostumeManager's active and selected costume events, moving the highlight
 * flags between widgets and updating the preview wearer and name label. Clicks are passed back to
 * CostumeManager instead of changing widgets directly. Purchases spend currency through
 * UserManager or open BuyCoinsScreen, which hides this screen for a while and shows it again on
 * close, keeping the original hide callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class CostumesScreen : MonoBehaviour 
{
	public static CostumesScreen instance;

	public Camera camera;
	public UISprite developmentCanvas;
	public CostumeWidget[] costumeWidgets;
	public CostumeWidget randomCostumeWidget;
	public List<CostumeWidget> inUseCostumeWidgets = new List<CostumeWidget>();
	public CostumeWearer previewWearer;
	public UILabel costumeNameLabel;

	private CostumeWidget activeCostumeWidget;
	private CostumeWidget selectedCostumeWidget;
	private Animator animator;
	private System.Action<bool> onHideCallback;
	private float randomTimer;
	public float randomTimerDuration = 0.1f;
	private bool isTempHide;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		// Starts hidden. Awake has already registered the instance, so other code can call Show.
		gameObject.SetActive(false);

		if (developmentCanvas != null)
		{
			developmentCanvas.enabled = false;
		}
	}

	void OnEnable()
	{
		animator = GetComponent<Animator>();

		CostumeManager.OnActiveCostumeChanged += HandleOnActiveCostumeChanged;
		CostumeManager.OnSelectedCostumeChanged += HandleOnSelectedCostumeChanged;
	}

	void OnDisable()
	{
		CostumeManager.OnActiveCostumeChanged -= HandleOnActiveCostumeChanged;
		CostumeManager.OnSelectedCostumeChanged -= HandleOnSelectedCostumeChanged;
	}

	void Update()
	{
		// While the random option is selected, the preview shows a new random unlocked costume
		// every randomTimerDuration seconds, which is about ten changes per second at 0.1.
		if (selectedCostumeWidget == randomCostumeWidget)
		{
			randomTimer += Time.deltaTime;
			if (randomTimer > randomTimerDuration)
			{
				randomTimer = 0.0f;
				if (previewWearer)
				{
					previewWearer.costume = CostumeManager.instance.GetRandomUnlockedCostume();
				}
			}
		}
	}

	public void Show(System.Action<bool> onHideCallback)
	{
		gameObject.SetActive(true);

		transform.position = camera.transform.position;

		// A null callback keeps the one stored earlier, which is how the reshow after the coin
		// screen keeps the caller's callback.
		if (onHideCallback != null)
		{
			this.onHideCallback = onHideCallback;	
		}

		UpdateCostumeWidgets();
	}

	public void Hide()
	{
		SoundManager.instance.Play(SoundManager.PoolType.UI, SoundType.Close, false);

		if (animator)
		{
			animator.SetBool("Show", false);
		}

		// Skipped while isTempHide is set, so leaving for the coin screen does not report this
		// screen as closed.
		if (isTempHide == false && onHideCallback != null)
		{
			onHideCallback(true);
		}
	}

	public void OnHideComplete()
	{
		Vector3 position = camera.transform.position;
		// Parks the screen one camera width plus 100 units to the left of the camera before
		// deactivating it.
		position.x -= camera.OrthographicBounds().size.x + 100.0f;
		transform.position = position;
		gameObject.SetActive(false);
	}

	private CostumeWidget GetWidgetForCostume(Costume costume)
	{
		CostumeWidget costumeWidget = null;

		// A null costume stands for the random choice. A costume with no matching widget yields
		// null.
		if (costume == null)
		{
			costumeWidget = randomCostumeWidget;
		} 
		else
		{
			for (int i = 0; i < costumeWidgets.Length; ++i)
			{
				if (costumeWidgets[i].costume == costume)
				{
					costumeWidget = costumeWidgets[i];
					break;
				}
			}
		}

		return costumeWidget;
	}

	private void HandleOnActiveCostumeChanged(Costume costume)
	{
		CostumeWidget costumeWidget = GetWidgetForCostume(costume);

		if (activeCostumeWidget)
		{
			activeCostumeWidget.SetCostumeActive(false);
		}

		activeCostumeWidget = costumeWidget;
		activeCostumeWidget.SetCostumeActive(true);
	}

	private void HandleOnSelectedCostumeChanged(Costume costume)
	{
		CostumeWidget costumeWidget = GetWidgetForCostume(costume);

		if (selectedCostumeWidget)
		{
			selectedCostumeWidget.SetCostumeSelected(false);
		}

		selectedCostumeWidget = costumeWidget;
		selectedCostumeWidget.SetCostumeSelected(true);

		if (previewWearer)
		{
			previewWearer.costume = costume;
		}

		if (costumeNameLabel)
		{
			costumeNameLabel.text = (costume != null ? costume.name : "Random");
		}
	}

	public void OnCostumeSelected(CostumeWidget costumeWidget)
	{
		Costume costume = costumeWidget.costume;
		// Widgets are not touched here. Their highlight changes only in the
		// OnSelectedCostumeChanged handler.
		CostumeManager.instance.SetSelectedCostume(costume);
	}

	public void ActivateSelectedCostume()
	{
		if (selectedCostumeWidget != null)
		{
			Costume costume = selectedCostumeWidget.costume;
			CostumeManager.instance.SetActivateCostume(costume);
		}
		Hide();
	}

	public void PurchaseSelectedCostume()
	{
		Costume costume = CostumeManager.instance.GetSelectedCostume();
		if (costume != null)
		{
			bool isUnique = costume.RequiredItem != InventoryItem.Item.None;
			// Costumes with no RequiredItem count as owning it. Because of the && below,
			// SpendDollas runs only when the item is held, so nothing is spent when a limited
			// costume's item is missing.
			bool hasRequiredItem = !isUnique || UserManager.GetInventoryItemAmount(costume.RequiredItem) > 0;

			if (hasRequiredItem && UserManager.instance.SpendDollas(costume.Cost))
			{
				UserManager.AddInventoryItem(costume.inventoryItem, 1);
				CostumeManager.instance.SetActivateCostume(costume);
			} 
			else if (InAppPurchaseManager.isAvailable && !isUnique)
			{
				OpenBuyCoinsScreen();
			} 
			else
			{
				DialogDesc dialogDesc = new DialogDesc();

				if (hasRequiredItem)
				{
					dialogDesc.message = "Not enough money!";
				}
				else
				{
					dialogDesc.message = "Limited Edition Only!";
				}

				dialogDesc.duration = 1.5f;
				DialogManager.instance.ShowPopUpDialog(dialogDesc);
			}
		}
	}

	private void UpdateCostumeWidgets()
	{
		inUseCostumeWidgets.Clear();

		Costume[] costumes = CostumeManager.instance.costumes;
		for (int i = 0; i < costumeWidgets.Length; ++i)
		{
			CostumeWidget costumeWidget = costumeWidgets[i];
			// Surplus widgets are hidden: with 8 widgets and 6 costumes, widgets 6 and 7 are
			// deactivated and left out of inUseCostumeWidgets.
			if (i >= costumes.Length)
			{
				costumeWidget.gameObject.SetActive(false);
				continue;
			}

			Costume costume = costumes[i];
			costumeWidget.gameObject.SetActive(true);
			costumeWidget.SetCostume(costume);

			inUseCostumeWidgets.Add(costumeWidget);
		}

		randomCostumeWidget.gameObject.SetActive(true);

		// Replays the current active and selected costumes so the highlights and preview catch up
		// with changes made while the screen was disabled and unsubscribed.
		if (CostumeManager.instance)
		{
			HandleOnActiveCostumeChanged(CostumeManager.instance.GetActiveCostume());
		}

		if (CostumeManager.instance)
		{
			HandleOnSelectedCostumeChanged(CostumeManager.instance.GetSelectedCostume());
		}
	}

	public void OpenBuyCoinsScreen()
	{
		if (BuyCoinsScreen.instance == null)
		{
			return;
		}
		
		BuyCoinsScreen.instance.Show(OnBuyCoinsScreenClosed);
		// Set after BuyCoinsScreen.Show but before Hide, so Hide skips onHideCallback.
		isTempHide = true;
		Hide();
	}

	private void OnBuyCoinsScreenClosed(bool success)
	{
		// Showing again with null keeps the stored callback. The success flag is not used.
		Show(null);
		isTempHide = false;
	}
}
