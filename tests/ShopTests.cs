/*
 * Opens the shop, costume and coin-pack screens from a built scene and checks prices and names
 * loaded from CSV, purchases, confirmations and moves between screens. OpenShopWith credits the
 * wallet before the shop opens, so what each button does depends on the coins given there. Coin
 * packs go through StoreInventory and pay out only for an id marked with MarkPaidForTest. The
 * tests read the wallet, inventory amounts and stats after each step.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class ShopTests : SceneTest
{
	void OpenShopWith(int dollas)
	{
		Build();
		UserManager.instance.AddDollas(dollas);
		scene.Click("Shop");
	}

	/// <summary>
	/// A rubber duck costs 3 and is bought at once, so two ducks take 20 to 14 and stack to x2.
	/// </summary>
	[Fact]
	public void ShopItemsFromTheCsvAreBoughtWithCoinsAndConsumablesStack()
	{
		OpenShopWith(20);
		Assert.True(Shown("ShopScreen"));
		Assert.False(Shown("Menu"));
		Assert.Equal("Double Jump", Text("Title.DoubleJump"));
		Assert.Equal(" 1,500", Text("Cost.CompleteTheGame"));
		// Big Head Mode is locked behind Double Jump.
		Assert.True(Shown("Padlock.BigHeadMode"));
		Assert.True(Obj("Padlock.BigHeadMode").GetComponent<UISprite>().enabled);

		scene.Click("Buy.RubberDuck");
		scene.Click("Buy.RubberDuck");
		Assert.Equal(14, Dollas);
		Assert.Equal(2, Amount(InventoryItem.Item.RubberDuck));
		Assert.Equal("x2", Text("Amount.RubberDuck"));

		// Double Jump costs 8 and first asks for confirmation, leaving the wallet at 14.
		// Confirming takes it to 6, counts the purchase, marks the item as purchased and unlocks
		// Big Head Mode.
		scene.Click("Buy.DoubleJump");
		Assert.Equal("8", Text("ConfirmPrice"));
		Assert.Equal(14, Dollas);
		scene.Click("ConfirmBuy");
		Assert.Equal(6, Dollas);
		Assert.Equal(1, Amount(InventoryItem.Item.DoubleJump));
		Assert.Equal(1, Stat("Lifetime.Purchase.DoubleJump"));
		Assert.True(Obj("Purchased.DoubleJump").GetComponent<UILabel>().enabled);
		Assert.False(Shown("Buy.DoubleJump"));
		Assert.False(Shown("Padlock.BigHeadMode"));
	}

	[Fact]
	public void ShortOfCoinsOpensBuyCoinsOrSaysNotEnoughMoneyWithoutTheStore()
	{
		// With 7 coins, Double Jump's price of 8 cannot be paid, so the buy-coins screen opens in
		// place of the shop.
		OpenShopWith(7);
		scene.Click("Buy.DoubleJump");
		Scene.Wait(0.3f);
		Assert.True(Shown("BuyCoinsScreen"));
		Assert.False(Shown("ShopScreen"));
		scene.Click("BuyCoinsBack");
		Scene.Wait(0.3f);
		Assert.True(Shown("ShopScreen"));
		Assert.False(Shown("BuyCoinsScreen"));

		// With the store unavailable, the same click shows a two-second Not enough money dialog.
		// Nothing is spent, and the item stays at -1, never added.
		InAppPurchaseManager.isAvailable = false;
		scene.Click("Buy.DoubleJump");
		Scene.Wait(0.3f);
		Assert.True(Shown("DialogPanel"));
		Assert.Equal("Not enough money!", Text("DialogMessage"));
		Assert.False(Shown("BuyCoinsScreen"));
		Scene.Wait(2);
		Assert.False(Shown("DialogPanel"));
		Assert.Equal(7, Dollas);
		Assert.Equal(-1, Amount(InventoryItem.Item.DoubleJump));
	}

	[Fact]
	public void OwnedCompleteTheGameTogglesUltraxModeAndTheMenuFollows()
	{
		// Buying CompleteTheGame for exactly 1,500 empties the wallet and turns Ultrax mode on.
		OpenShopWith(1500);
		scene.Click("Buy.CompleteTheGame");
		scene.Click("ConfirmBuy");
		Assert.Equal(0, Dollas);
		Assert.True(UltraxModeManager.IsUltraxModeEnabled());

		// Its amount works as a switch: the toggle sets it to 0, which turns Ultrax off, and the
		// image sets it back to 1, which turns it on. The menu toggle then follows after going
		// back.
		scene.Click("Toggle.CompleteTheGame");
		Assert.Equal(0, Amount(InventoryItem.Item.CompleteTheGame));
		Assert.False(UltraxModeManager.IsUltraxModeEnabled());
		scene.Click("Image.CompleteTheGame");
		Assert.Equal(1, Amount(InventoryItem.Item.CompleteTheGame));
		Assert.True(UltraxModeManager.IsUltraxModeEnabled());

		scene.Click("ShopBack");
		Scene.Wait(0.3f);
		Assert.True(Obj("UltraxToggle").GetComponent<UIToggle>().value);
	}

	[Fact]
	public void GameOverBadgeShowsOnlyWhileAnAffordableItemIsNotOwned()
	{
		Play();
		Scene.Wait(4.6f);
		// After a ten-coin run, an item the player can afford but does not own exists, so the
		// badge shows.
		Assert.True(Shown("NewShopItem"));

		// With Double Jump owned and Duck and Big Head Mode added at zero, the badge stays hidden
		// after a second run, even with 20 coins.
		UserManager.AddInventoryItem(InventoryItem.Item.DoubleJump, 1);
		UserManager.AddInventoryItem(InventoryItem.Item.RubberDuck, 0);
		UserManager.AddInventoryItem(InventoryItem.Item.BigHeadMode, 0);
		scene.Click("Restart");
		Scene.Wait(4.9f);
		Assert.Equal(20, Dollas);
		Assert.True(Shown("GameOver"));
		Assert.False(Shown("NewShopItem"));
	}

	[Fact]
	public void InventoryAndCoinsRefuseToGoBelowWhatIsOwned()
	{
		// A bare UserManager with no scene is enough for inventory and wallet rules.
		UserManager users = new GameObject("Users").AddComponent<UserManager>();
		InventoryItem.Item duck = InventoryItem.Item.RubberDuck;
		// An item never added reads -1, and consuming it fails without changing that value.
		Assert.Equal(-1, Amount(duck));
		Assert.False(UserManager.ConsumeItem(duck, 1));
		Assert.Equal(-1, Amount(duck));

		// Adding 2 to an unowned item gives 2, not 1. Consuming more than is owned fails without
		// change, consuming all of it leaves 0, and consuming from 0 fails.
		UserManager.AddInventoryItem(duck, 2);
		Assert.Equal(2, Amount(duck));
		Assert.False(UserManager.ConsumeItem(duck, 3));
		Assert.True(UserManager.ConsumeItem(duck, 2));
		Assert.Equal(0, Amount(duck));
		Assert.False(UserManager.ConsumeItem(duck, 1));
		Assert.Equal(0, Amount(duck));

		users.AddDollas(3);
		// Spending more than the wallet holds fails and leaves 3. Spending exactly 3 succeeds and
		// saves 0.
		Assert.False(users.SpendDollas(5));
		Assert.Equal(3, users.Dollas);
		Assert.True(users.SpendDollas(3));
		Assert.Equal(0, PlayerPrefs.GetInt(Const.dollas));
	}

	[Fact]
	public void CostumesArePreviewedBoughtWornAndTheRandomChoiceWearsAnUnlockedOne()
	{
		Build();
		UserManager.instance.AddDollas(10);
		scene.Click("Costumes");
		Assert.True(Shown("CostumesScreen"));
		Assert.False(Shown("Menu"));

		// With nothing owned the random choice keeps the runner's own sprites.
		scene.Click("RandomCostumeButton");
		scene.Click("ActivateCostume");
		Scene.Wait(0.3f);
		Assert.Equal("tipler_body", SpriteOf("body"));
		scene.Click("Costumes");

		scene.Click("Costume1Button");
		Assert.Equal("Ninja", Text("CostumeName"));
		Assert.Equal("4", Text("CostumeCost"));
		Assert.True(Obj("Costume1Locked").GetComponent<UISprite>().enabled);
		Assert.True(Shown("PurchaseCostume"));
		Assert.False(Shown("ActivateCostume"));

		// The Ninja costs 4, so 10 becomes 6. Buying it also unlocks it and puts it on the runner
		// at once, body and head.
		scene.Click("PurchaseCostume");
		Assert.Equal(6, Dollas);
		Assert.Equal(1, Amount(InventoryItem.Item.CostumeNinja));
		Assert.False(Obj("Costume1Locked").GetComponent<UISprite>().enabled);
		Assert.True(Shown("ActivateCostume"));
		Assert.Equal("ninja_body", SpriteOf("body"));
		Assert.Equal("ninja_head", SpriteOf("headSprite"));

		// With Ninja the only costume owned, the random preview shows it, and activating it wears
		// it and returns to the menu.
		scene.Click("RandomCostumeButton");
		Scene.Wait(0.3f);
		Assert.Equal("Random", Text("CostumeName"));
		Assert.Equal("ninja_body", SpriteOf("CostumePreview"));

		scene.Click("ActivateCostume");
		Scene.Wait(0.3f);
		Assert.Equal("ninja_body", SpriteOf("body"));
		Assert.Equal("ninja_head", SpriteOf("headSprite"));
		Assert.False(Shown("CostumesScreen"));
		Assert.True(Shown("Menu"));
	}

	[Fact]
	public void LimitedCostumeTakesNoCoinsAndAShortOneOpensBuyCoinsEachVisit()
	{
		Build();
		UserManager.instance.AddDollas(20);
		scene.Click("Costumes");
		scene.Click("Costume3Button");
		// The limited costume charges nothing and is not added. It shows a dialog in place of the
		// buy-coins screen.
		scene.Click("PurchaseCostume");
		Scene.Wait(0.3f);
		Assert.True(Shown("DialogPanel"));
		Assert.Equal("Limited Edition Only!", Text("DialogMessage"));
		Assert.False(Shown("BuyCoinsScreen"));
		Assert.Equal(20, Dollas);
		Assert.Equal(-1, Amount(InventoryItem.Item.CostumeGold));
		Scene.Wait(2);
		scene.Click("CostumesBack");
		Scene.Wait(0.3f);
		Assert.False(Shown("CostumesScreen"));

		// The second costume costs more than the 20 coins held, so it opens buy coins. Going back
		// returns first to costumes and then to the menu.
		scene.Click("Costumes");
		scene.Click("Costume2Button");
		scene.Click("PurchaseCostume");
		Scene.Wait(0.3f);
		Assert.True(Shown("BuyCoinsScreen"));
		Assert.False(Shown("Menu"));
		Assert.Equal(20, Dollas);
		scene.Click("BuyCoinsBack");
		Scene.Wait(0.3f);
		Assert.True(Shown("CostumesScreen"));
		Assert.False(Shown("BuyCoinsScreen"));
		scene.Click("CostumesBack");
		Scene.Wait(0.3f);
		Assert.True(Shown("Menu"));
		Assert.False(Shown("CostumesScreen"));
	}

	[Fact]
	public void CoinPacksShowTheStoreCsvAndAnUnpaidPurchaseAddsNothing()
	{
		OpenShopWith(0);
		// With 0 coins, trying to buy Double Jump opens the buy-coins screen, where the pack
		// labels come from the store CSV.
		scene.Click("Buy.DoubleJump");
		Scene.Wait(0.3f);
		Assert.Equal("$0.99", Text("PackPrice.coins_small"));
		Assert.Equal("x5,000", Text("PackAmount.coins_medium"));
		Assert.Equal("A CHEST OF COINS", Text("PackText.coins_large"));

		// An unpaid pack adds no coins and leaves the screen open.
		scene.Click("BuyPack.coins_small");
		Assert.Equal(0, Dollas);
		Assert.True(Shown("BuyCoinsScreen"));

		Assert.True(Shown("RestorePurchases"));
		scene.Click("RestorePurchases");
		Assert.True(Shown("RestorePurchases"));
		RestorePurchasesVisibilityCheck check = Obj("RestorePurchases").GetComponent<RestorePurchasesVisibilityCheck>();
		DestroyNow(check.gameObject);
		// Once destroyed, the restore button must no longer listen to either store event.
		Assert.False(Hooked(typeof(InAppPurchaseManager), "OnStoreInitialised", null, check) || Hooked(typeof(InAppPurchaseManager), "OnRestorePurchases", null, check));
	}

	[Fact]
	public void PaidPacksAddTheirCoinsAndClose()
	{
		OpenShopWith(0);
		scene.Click("Buy.DoubleJump");
		Scene.Wait(0.3f);
		// A paid remove_ads pack closes buy coins. On the next visit the pack is hidden and
		// AdsRemoved is shown.
		StoreInventory.MarkPaidForTest("remove_ads");
		scene.Click("BuyPack.remove_ads");
		Scene.Wait(0.3f);
		Assert.False(Shown("BuyCoinsScreen"));
		Assert.True(Shown("ShopScreen"));

		scene.Click("Buy.DoubleJump");
		Scene.Wait(0.3f);
		Assert.True(Shown("AdsRemoved"));
		Assert.False(Shown("Pack.remove_ads"));
		StoreInventory.MarkPaidForTest("coins_medium");
		scene.Click("BuyPack.coins_medium");
		Scene.Wait(0.3f);
		// The paid medium pack adds 5,000 coins, the amount its label shows, and closes the
		// screen.
		Assert.Equal(5000, Dollas);
		Assert.False(Shown("BuyCoinsScreen"));
		Assert.True(Shown("ShopScreen"));
	}

	[Fact]
	public void WidgetsThatNeedTheStoreShowWhenItIsAvailable()
	{
		Build();
		Assert.True(InAppPurchaseManager.isAvailable);
		Assert.True(Shown("StoreBadge"));
	}
}
