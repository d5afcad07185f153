/*
 * Represents a costume whose unlocked state follows InventoryItem amount events for its item while
 * it is enabled. OnUnlocked is raised only when that state changes. Lookup maps a sprite to its
 * costume replacement, using pairs found by renaming prefixes among the sprites loaded from
 * Resources under the texture's name. That table is built lazily on the first Lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class Costume : MonoBehaviour {

	public delegate void OnUnlockedHandler(bool isUnlocked);
	public event OnUnlockedHandler OnUnlocked;

	public string name;
	public InventoryItem.Item inventoryItem;
	public Sprite icon;

	private int _cost;
	public int Cost {
		get {return _cost; }
		set {_cost = value;}
	}

    public Texture2D texture;

    public string originalPrefix;
    public string replacementPrefix;

    /// <summary>
    /// Maps each original sprite to its replacement; it is built once, on the first Lookup.
    /// </summary>
    private Dictionary<Sprite, Sprite> spriteLookupDict;

    /// <summary>
    /// Starts false and changes only through inventory amount events received while the component
    /// is enabled.
    /// </summary>
    private bool _isUnlocked;

    private InventoryItem.Item m_requiredItem = InventoryItem.Item.None;

    public InventoryItem.Item RequiredItem
    {
        get { return m_requiredItem; }
        set { m_requiredItem = value; }
    }

	private void OnEnable(){
		InventoryItem.OnAmountChanged += OnInventoryItemAmountChanged;
	}

	private void OnDisable(){
		InventoryItem.OnAmountChanged -= OnInventoryItemAmountChanged;
	}

    Sprite FindSpriteByName(Sprite[] sprites, string name)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == name)
            {
                return sprites[i];
            }
        }
        return null;
    }
    void BuildLookupDictionary()
    {
        if (spriteLookupDict == null)
        {
            spriteLookupDict = new Dictionary<Sprite, Sprite>();
            // Loads every sprite at the Resources path matching the texture's name; both the
            // originals and their replacements are searched within this one set.
            Sprite[] replacementSprites = UnityEngine.Resources.LoadAll<Sprite>(texture.name);
           
            for (int i = 0; i < replacementSprites.Length; i++)
            {
                Sprite originalSprite = replacementSprites[i];

                if (originalSprite.name.StartsWith(originalPrefix))
                {
                    // Replace swaps every occurrence of originalPrefix in the name. With prefixes
                    // a_ and b_, a_arm is paired with b_arm if that sprite exists; if it does not,
                    // a_arm gets no entry.
                    string replacementName = originalSprite.name.Replace(originalPrefix, replacementPrefix);

                    Sprite replacement = FindSpriteByName(replacementSprites, replacementName);
                    if (replacement != null)
                    {
                        spriteLookupDict.Add(originalSprite, replacement);
                    }
                }
            }
        }
    }
    void Start()
    {
    }

    /// <summary>
    /// Returns the paired replacement when there is one and the input sprite otherwise; the sprite
    /// must not be null, because the dictionary rejects null keys.
    /// </summary>
    public Sprite Lookup(Sprite sprite)
    {
        if (spriteLookupDict == null)
        {
            this.BuildLookupDictionary();
        }

        Sprite lookupResult = sprite;
        if (spriteLookupDict.ContainsKey(sprite))
        {
            lookupResult = spriteLookupDict[sprite];
        }
        return lookupResult;
    }

    public bool IsUnlocked()
    {
        return _isUnlocked;
    }

    void OnInventoryItemAmountChanged(InventoryItem.Item inventoryItem, int amount){
		if (this.inventoryItem == inventoryItem) {
			// Any positive amount counts as unlocked, and OnUnlocked fires only when the state
			// actually flips.
			bool unlocked = amount > 0;
			if (this._isUnlocked != unlocked) {
				this._isUnlocked = unlocked;
				if (this.OnUnlocked != null) {
					this.OnUnlocked(unlocked);
				}
			}
		}
	}
}
