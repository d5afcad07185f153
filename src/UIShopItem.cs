/*
 * Maps one ShopItem's state onto its widget: the title, cost, amount, image, padlock, purchased
 * label, toggle and purchase button.
 */
using UnityEngine;

public class UIShopItem : MonoBehaviour {
	
	public UILabel titleLabel;
	public UILabel costLabel;
	public UILabel purchasedLabel;
	public UILabel amountLabel;
	public UISprite imageSprite;
	public UISprite padlockSprite;
    public UIWidget purchaseButton;
    public UIWidget toggleButton;

    void Start()
    {
    }

	// Update is called once per frame
	void Update () {
	}

    public void Update(ShopItem shopItem)
    {
        bool unlocked = shopItem.unlocked;
        bool consumable = shopItem.type == ShopItem.Type.Consumable;
        bool toggleable = shopItem.type == ShopItem.Type.Toggleable;
        // An amount of 0 or more counts as purchased.
        bool purchased = shopItem.amount >= 0;

        int amount = shopItem.amount;

        amountLabel.gameObject.SetActive(consumable && unlocked);
        // Negative amounts are clamped, so -1 shows as "x0".
        amountLabel.text = "x" + Mathf.Max(amount, 0);

        titleLabel.text = shopItem.name;

        // Falls back to the base image when the item is not owned or its purchased image is empty.
        if (purchased == true && shopItem.imagePurchased != string.Empty)
        {
            imageSprite.spriteName = shopItem.imagePurchased;
        }
        else
        {
            imageSprite.spriteName = shopItem.image;
        }

        costLabel.text = " " + shopItem.cost.ToString("n0");

        // The toggle is shown only for owned toggleables, and it reads on only when amount is
        // above 0.
        toggleButton.gameObject.SetActive (toggleable && !(shopItem.amount < 0));

        UIToggle toggle = toggleButton.GetComponent<UIToggle> ();
        toggle.startsActive = shopItem.amount > 0;
        toggle.value = shopItem.amount > 0;

        // The purchased label appears only for items that are neither toggleable nor consumable,
        // once amount is above 0.
        purchasedLabel.enabled = !toggleable && !consumable && shopItem.amount > 0;
        // Consumables keep a purchase button after buying, and it responds only while the item is
        // unlocked.
        purchaseButton.gameObject.SetActive (!purchased || consumable);

        purchaseButton.enabled = (!purchased || consumable) && unlocked;
        // The image stays tappable for owned toggleables even when their purchase button is
        // disabled.
        imageSprite.gameObject.GetComponent<Button>().enabled = purchaseButton.enabled || (toggleable && purchased);

		Color col;

		col = costLabel.color;
		// The cost text and its child sprites drop to half alpha when purchasing is disabled.
		col.a = purchaseButton.enabled ? 1.0f : 0.5f;
		costLabel.color = col;

		foreach(UISprite sprite in costLabel.transform.GetComponentsInChildren<UISprite>())
		{
			col = sprite.color;
			col.a = purchaseButton.enabled ? 1.0f : 0.5f;
			sprite.color = col;
		}

        padlockSprite.gameObject.SetActive (unlocked == false);
        // The padlock object is active for every locked item, but its sprite draws only when
        // showPadlock is set.
        padlockSprite.enabled = unlocked == false && shopItem.showPadlock == true;
    }

    public void OnToggleChanged()
    {
    }
}
