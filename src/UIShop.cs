/*
 * Loads shop items from a CSV asset into ShopItem objects and keeps the matching NGUI widgets in
 * step with the inventory and dollas. Start collects the child UIShopItem widgets, parses the rows
 * while skipping costumes, and pairs item i with widget i. Every dollas change, purchase or toggle
 * reruns ShopItem.Update and then UIShopItem.Update for each pair. BuyShopItemByWidget stores
 * selectedShopItem and then toggles the item, redirects to the coin screen, buys at once, or opens
 * a confirm popup whose confirm button is Buy.
 */
using UnityEngine;

[System.Serializable]
public class ShopItem
{
	public enum Type
	{
		Feature,
		Toggleable,
		Consumable,
		Max
	}

	public string id;
	public string name;
	public string namePurchased;
	public string image;
	public string imagePurchased;
	public string unlockedWith;
	public int cost;
    public Type type;
	public bool showPadlock;
	public bool unlocked;
	
	private bool _affordable;

	public bool Affordable
	{
		get
		{
			return _affordable;
		}
	}
	/// <summary>
	/// Refreshed from the inventory in Update. This code treats a negative amount as not owned and
	/// a positive one as switched on or held.
	/// </summary>
	public int amount;

	/// <summary>
	/// Reads the required CSV columns by key; a missing column throws, as does a cost cell that is
	/// not a number once its commas are removed.
	/// </summary>
	public ShopItem(System.Collections.Generic.Dictionary<string,object> setup)
	{
		id = (string)setup["id"];
		name = (string)setup["name"];
		namePurchased = (string)setup["name_purchased"];
		image = (string)setup["image"];
		imagePurchased = (string)setup["image_purchased"];
		unlockedWith = (string)setup["unlocked_with"];
		type = EnumHelper.ParseEnum<Type>((string)setup["type"]);
		
		// Items without a purchased image get the padlock sprite while locked.
		showPadlock = imagePurchased == string.Empty;
		
		string costColumn = "cost";
		// Freemium builds price items from the cost_freemium column instead.
		if(GameManager.isFreemium)
		{
			costColumn = "cost_freemium";
		}
		// Commas are stripped, so a cell such as "1,500" parses as 1500.
		cost = int.Parse(((string)setup[costColumn]).Replace(",", string.Empty));
	}

	/// <summary>
	/// The prerequisite's amount is read fresh, not from its cached field, so the order in which
	/// items are updated does not matter.
	/// </summary>
	public void Update(UserManager userManager, ShopItem[] shopItems)
	{
		unlocked = true;
		// An item with no prerequisite, or whose prerequisite id matches no shop item, stays
		// unlocked. Otherwise it unlocks once the prerequisite's amount is 0 or more.
		if(unlockedWith != string.Empty)
		{
			for(int i=0;i<shopItems.Length;i++)
		      {
		          if(unlockedWith == shopItems[i].id)
		          {
					ShopItem unlockedWithItem = shopItems[i];
					int value = unlockedWithItem.GetAmount(userManager);
					unlocked = value >= 0;
					break;
		          }
		      }
		}
		
		_affordable = userManager.Dollas >= cost;
		amount = GetAmount(userManager);
	}

	public InventoryItem.Item GetInventoryItemType()
	{
		return EnumHelper.ParseEnum<InventoryItem.Item>(this.id);
	}

	public int GetAmount(UserManager userManager)
	{
		InventoryItem.Item itemType = GetInventoryItemType();
		return UserManager.GetInventoryItemAmount(itemType);
	}
}

public class UIShop : View
{
	public int dollas;
	public UILabel priceLabel;

    public ViewController viewController;

    /// <summary>
    /// Stays true from Show until OnHideComplete or Back, so Show is ignored while the close
    /// animation is still playing.
    /// </summary>
    private bool isShopOpen;

    public Screens previousScreen;

    public AudioClip tapLockedAudio;
    public AudioClip tapUnlockedAudio;
    public AudioClip purchaseNoAudio;
    public AudioClip purchaseYesAudio;
    public AudioClip purchaseCompleteTheGameAudio;

	public ShopItem[] shopItems;

    public UIShopItem[] shopItemWidgets;
    public TextAsset shopItemsCSV;
    public ShopItem selectedShopItem;

    public bool IsShopOpen
    {
        get
        {
            return isShopOpen;
        }
    }

	public enum Screens
	{
		menu,
		gameOver,
		front,
		none
	}

    private void Awake()
    {
        previousScreen = Screens.none;
        // Registered for the object's lifetime and removed in OnDestroy; every balance change
        // refreshes all item widgets.
        UserManager.AddOnDollasChangedHandler(HandleOnDollasChanged);
    }

    private void OnDestroy()
    {
        UserManager.RemoveOnDollasChangedHandler(HandleOnDollasChanged);
    }

    public bool isInitialised;

    private void Start()
    {
        // Widgets come back in hierarchy order and items are matched to them by index, so the CSV
        // row order must follow the order of the child widgets.
        shopItemWidgets = GetComponentsInChildren<UIShopItem> ();
        InitShopItemsFromCSV(shopItemsCSV.text);
        // Set only after the first refresh, so ToggleShopItemByWidget ignores calls made while the
        // widgets are being filled in.
        isInitialised = true;
        base.Hide();
    }

    private void InitShopItemsFromCSV(string csvText)
    {
        System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> itemList
            = ParseCSV.parse(csvText);

        System.Collections.Generic.List<ShopItem> shopItemList = new System.Collections.Generic.List<ShopItem>();

        for (int i = 0; i < itemList.Count; i++)
        {
            System.Collections.Generic.Dictionary<string, object> dict = itemList[i];
            // Costume rows are dropped before construction, so they take no widget slot.
            string type = (string)dict["type"];
            
            // Skip costumes
            if (type == "Costume") 
            { 
                continue;
            }

            ShopItem shopItem = new ShopItem(dict);
            shopItemList.Add(shopItem);
        }

        shopItems = shopItemList.ToArray();

        // The mismatch is only logged, and loading continues.
        if(shopItems.Length > shopItemWidgets.Length)
        {
            DebugOnly.LogError("More shop items than shop item controls " + shopItems.Length + "/" + shopItemWidgets.Length);
        }
           
        UpdateShopItemControls();
    }

    private void HandleOnDollasChanged(int numDollas)
    {
        UpdateShopItemControls();
    }

    private void UpdateShopItemControls()
    {
        // Until a UserManager exists, items and widgets stay unrefreshed; the next dollas change
        // or RefreshLabels call fills them in.
        if (UserManager.instance == null)
        {
            return;
        }
        
        for (int i = 0; i < shopItems.Length; i++)
        {
            ShopItem shopItem = shopItems[i];
			// Each item is updated before its widget, because the widget reads the item's
			// unlocked, amount and Affordable fields.
			shopItem.Update(UserManager.instance, shopItems);
			
            UIShopItem shopItemWidget = shopItemWidgets[i];
            shopItemWidget.Update(shopItem);
        }
    }

	public override void Show()
	{
		if (isShopOpen == true)
		{
			return;
		}

		isShopOpen = true;
		SoundManager.PlayMusic(MusicType.Shop, SoundManager.PlaybackPoint.FromLast);

		RefreshLabels();

		Animator animator = GetComponent<Animator>();
		if(animator != null)
		{
			animator.SetBool("Show",true);
		}
		
		base.Show();
	}
	
	/// <summary>
	/// Only starts the hide animation. The view stays active and isShopOpen stays true until
	/// OnHideComplete runs.
	/// </summary>
	public override void Hide()
	{
		Animator animator = GetComponent<Animator>();
		if(animator != null)
		{
			animator.SetBool("Show",false);
		}
	}
	
	public void OnHideComplete() 
	{
		isShopOpen = false;
		base.Hide();
	}

    public void SetInactive()
    {
        Hide();
    }

	public void AnimateShop(Screens prevScreen)
	{
		previousScreen = prevScreen;
		this.gameObject.SetActive(true);
		
		Show();
        isShopOpen = true;
	}

    public void Back()
    {
		// Unlike Hide, Back clears isShopOpen at once, so Show works again before the close
		// animation ends.
		SoundManager.PlayMusic(MusicType.MainMenu, SoundManager.PlaybackPoint.FromLast);
        SoundManager.instance.Play(SoundManager.PoolType.UI, SoundType.Close);

        viewController.viewMenu.CloseShop();

        if (GameManager.instance.gameState == GameState.MainMenu)
        {
            ViewMenu menu = FindObjectOfType<ViewMenu>();
            menu.ShowWheelOfFortuneButton();
        }

        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("Show", false);
        }

        isShopOpen = false;
    }

	// Returns null if item wasn't found.
	private ShopItem GetShopItemFromWidget(GameObject widget)
	{
		// Walks up from the tapped object to its UIShopItem and returns the item at the same
		// index.
		UIShopItem itemWidget = widget.GetComponentInParent<UIShopItem>();

		for (int i = 0; i < shopItemWidgets.Length; i++)
		{
			if (shopItemWidgets[i] == itemWidget)
			{
				return shopItems[i];
			}
		}

		return null;
	}

	public void ToggleShopItemByWidget(GameObject widget)
	{
		if (isInitialised == false)
			return;

		UIToggle toggle = widget.GetComponent<UIToggle>();
		bool	value = toggle.value;

		UserManager userManager = UserManager.instance;
		if (userManager == null)
        {
			DebugOnly.LogError("No UserManager object!");
            return;
        }

		ShopItem shopItem = GetShopItemFromWidget(widget);
		InventoryItem.Item itemType = shopItem.GetInventoryItemType();

		// Switching on with 0 held adds one, and switching off with more than 0 consumes one, so
		// the amount moves between 0 and 1. Any other case leaves the inventory unchanged.
		if (value == true && shopItem.GetAmount(userManager) == 0) 
		{
			UserManager.AddInventoryItem(itemType, 1);
		} 
		else if (value == false && shopItem.GetAmount(userManager) > 0)
		{
			UserManager.ConsumeItem(itemType, 1);
		}

		// This item also switches the mode manager to match the toggle.
		if(itemType == InventoryItem.Item.CompleteTheGame)
		{
			UltraxModeManager.instance.EnableUltraxMode(value);
		}

		RefreshLabels();
	}


    public void BuyShopItemByWidget(GameObject widget)
    {
		selectedShopItem = GetShopItemFromWidget(widget);

		if (selectedShopItem != null)
		{
			// Checks run in this order. An owned toggleable only flips its toggle. An unaffordable
			// item leads to the coin screen or a 1.5 second popup. An unlocked consumable is
			// bought without confirmation. Anything else opens the confirm popup showing its cost.
			if(selectedShopItem.amount >= 0 && selectedShopItem.type == ShopItem.Type.Toggleable)
			{
				// already purchased, just toggle
				UIShopItem shopItem = widget.GetComponentInParent<UIShopItem>();
				shopItem.toggleButton.GetComponent<UIToggle>().value = !shopItem.toggleButton.GetComponent<UIToggle>().value;
			}
			else if (!selectedShopItem.Affordable)
			{
				if (InAppPurchaseManager.isAvailable)
				{
					OpenBuyCoinsScreen();
				}
				else
				{
					DialogDesc dialog = new DialogDesc();
					dialog.message = "Not enough money!";
					dialog.duration = 1.5f;
					DialogManager.instance.ShowPopUpDialog(dialog);
				}
			}
			else if (selectedShopItem.type == ShopItem.Type.Consumable && selectedShopItem.unlocked)
			{
				// Can buy multiple consumables
				Buy();
			}
			else
			{
				OpenPopup(selectedShopItem.cost);
			}
		}
    }

	public void Buy()
	{
		// Acts on the item stored by BuyShopItemByWidget, so it must follow that call.
		ShopItem shopItem = selectedShopItem;

		UserManager userManager = UserManager.instance;
		DebugOnly.Log("Buying " + shopItem.name + " for " + shopItem.cost.ToString() + " coins");
		
		if (userManager == null)
		{
			DebugOnly.LogError("No UserManager object!");
			return;
		}
		
		// If SpendDollas refuses, nothing is added and the confirm popup stays open.
		if (!UserManager.instance.SpendDollas(shopItem.cost))
		{
			DebugOnly.LogError("Not enough money - only have " + userManager.Dollas + " coins");
			return;
		}

		InventoryItem.Item itemType = shopItem.GetInventoryItemType();

		UserManager.AddInventoryItem(itemType, 1);

		if(itemType == InventoryItem.Item.DoubleJump)
		{
			StatsManager.UpdateStat("Purchase.DoubleJump");
		}

		RefreshLabels();

		if(itemType == InventoryItem.Item.CompleteTheGame)
		{
			SoundManager.PlaySFX(purchaseCompleteTheGameAudio, SFX.UserInterface);
		}
		else
		{
			SoundManager.PlaySFX(purchaseYesAudio, SFX.UserInterface);
		}

		// Closes the popup silently because a purchase sound has already played.
		ClosePopupNoSound();
	}
	
	public void BackToMenu()
	{
		viewController.ToMenu(true);
	}
	
	/// <summary>
	/// The confirm popup is driven by the Animator's ShowConfirm flag; ClosePopup clears that flag
	/// with the cancel sound, and ClosePopupNoSound clears it without one.
	/// </summary>
	public void OpenPopup(int price)
	{
		SoundManager.PlaySFX(tapUnlockedAudio, SFX.UserInterface);
		priceLabel.text = price.ToString("n0");
		
		Animator animator = GetComponent<Animator>();
		if(animator != null)
		{
			animator.SetBool("ShowConfirm",true);
		}
	}
	
	public void ClosePopup()
	{
		DebugOnly.Log("Close popup");
		SoundManager.PlaySFX(purchaseNoAudio, SFX.UserInterface);

		Animator animator = GetComponent<Animator>();
		if(animator != null)
		{
			animator.SetBool("ShowConfirm",false);
		}
	}

	public void ClosePopupNoSound()
	{
		DebugOnly.Log("Close popup");

		Animator animator = GetComponent<Animator>();
		if(animator != null)
		{
			animator.SetBool("ShowConfirm",false);
		}
	}

	public void RefreshLabels()
	{
		if (UserManager.instance == null)
        {
            return;
        }

        UpdateShopItemControls();
	}
	
	/// <summary>
	/// Returns true at the first item that is unlocked, affordable and not owned, for example cost
	/// 500, 600 dollas, amount -1 and an owned prerequisite. It refreshes item state along the way
	/// but does not update the widgets.
	/// </summary>
	public bool isNewProductAvailable()
	{
		if (UserManager.instance == null)
		{
			return false;
		}

		for (int i = 0; i < shopItems.Length; i++)
		{
			ShopItem shopItem = shopItems[i];
			shopItem.Update(UserManager.instance, shopItems);
			
			if (shopItem.unlocked && 
			    shopItem.Affordable && 
			    shopItem.GetAmount(UserManager.instance) < 0)
			{
				return true;
			}
		}

		return false;
	}

    public void OpenBuyCoinsScreen()
    {
        if (BuyCoinsScreen.instance == null)
        {
            return;
        }

        // Whatever the buy screen reports, closing it calls Show again.
        BuyCoinsScreen.instance.Show(OnBuyCoinsScreenClosed);

        this.Hide();
    }

    private void OnBuyCoinsScreenClosed(bool success)
    {
        Show();
    }
}
