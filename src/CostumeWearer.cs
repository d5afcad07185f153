using UnityEngine;

/// <summary>
/// Dresses this object's sprites in a costume: each SpriteRenderer shows costume.Lookup of its
/// original sprite. A null costume shows the originals.
/// </summary>
public class CostumeWearer : MonoBehaviour
{
	public Costume costume;

	private SpriteRenderer[] spriteRenderers;
	private Sprite[] originalSprites;
	private Costume appliedCostume;

	void Awake()
	{
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
		originalSprites = new Sprite[spriteRenderers.Length];
		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			originalSprites[i] = spriteRenderers[i].sprite;
		}
	}

	void LateUpdate()
	{
		if (costume == appliedCostume)
		{
			return;
		}

		appliedCostume = costume;

		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			spriteRenderers[i].sprite = originalSprites[i];

			// Lookup throws on a null sprite, so empty renderers stay empty.
			if (costume != null && originalSprites[i] != null)
			{
				spriteRenderers[i].sprite = costume.Lookup(originalSprites[i]);
			}
		}
	}
}
