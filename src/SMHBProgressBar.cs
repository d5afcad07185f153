/*
 * Feeds a UIProgressBar's value into the sprite material's _Progress every frame. Start first
 * stretches the sprite so its width spans 1280 units, so a sprite 2 units wide gets an x scale of
 * 640.
 */
using UnityEngine;

public class SMHBProgressBar : MonoBehaviour 
{
	public Camera screenCamera;
	public UIProgressBar progressBar;

	private SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start () 
	{
		spriteRenderer = GetComponent<SpriteRenderer>();

		float spriteWidth = spriteRenderer.sprite.bounds.size.x;
		float screenWidth = 1280;
		float scale = screenWidth / spriteWidth;
		Vector3 localScale = transform.localScale;
		localScale.x = scale;
		transform.localScale = localScale;
	}

	void Update()
	{
		if (spriteRenderer != null && progressBar != null)
		{
			spriteRenderer.material.SetFloat ("_Progress", progressBar.value);
			
			Rect rectTex = spriteRenderer.sprite.textureRect;
			float width = spriteRenderer.sprite.texture.width;
			float height = spriteRenderer.sprite.texture.height;
			
			// Normalizes the sprite's texture rect to 0..1 UVs, so pixels 256..512 of a 1024-wide
			// texture give 0.25..0.5.
			Vector4 minMaxUVs = new Vector4(rectTex.xMin / width, 
			                                rectTex.yMin / height,
			                                rectTex.xMax / width,
			                                rectTex.yMax / height);
			
			spriteRenderer.material.SetVector ("_MinMaxUVs", minMaxUVs);
		}
	}
}
