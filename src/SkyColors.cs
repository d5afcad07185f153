/*
 * Registers with BackgroundColorManager at Start and loads a stars sprite's texture and UV
 * rectangle into the material. Each frame it tints the sprite with skyColor, using cloudsAlpha as
 * the alpha when isCloud is set.
 */
using UnityEngine;

public class SkyColors : MonoBehaviour {
    public Color skyColor;
    public Color overlayColor;

    public Sprite starsSprite;
    public float starsAlpha;
    public float cloudsAlpha;
    public bool isCloud;

    [SerializeField, HideInInspector] private SpriteRenderer spriteRenderer;

    void Start () {
        BackgroundColorManager.instance.RegisterSkyColors(this);

        // The hidden serialized field may already hold a renderer; only when it is empty is the
        // one on this object fetched.
        if (!spriteRenderer) {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if (spriteRenderer && starsSprite) {
            var r = starsSprite.textureRect;
            var texWidth = starsSprite.texture.width;
            var texHeight = starsSprite.texture.height;
            Vector4 minMaxUVs = new Vector4(r.xMin / texWidth, r.yMin / texHeight, r.xMax / texWidth, r.yMax / texHeight);

            // Writes to the shared material, so every renderer using that material gets these
            // stars values.
            spriteRenderer.sharedMaterial.SetTexture("_StarsTex", starsSprite.texture);
            spriteRenderer.sharedMaterial.SetVector("_StarsMinMaxUVs", minMaxUVs);
        }
    }

    void Update () {
        if (spriteRenderer) {
            Color c = skyColor;
            if (isCloud) {
                c.a = cloudsAlpha;
            }
            spriteRenderer.color = c;
        }
    }
}
