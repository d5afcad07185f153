/*
 * Gives a sprite's material the sprite's rectangle within its texture as UVs, once at Start, then
 * sets _Progress from progress every frame.
 */
using UnityEngine;

public class ScrollUVs : MonoBehaviour {
    public float progress;
    public SpriteRenderer spriteRenderer;

    void Start () {
        if (spriteRenderer == null) {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        UpdateMaterial(spriteRenderer);
    }

    void Update () {
        if (spriteRenderer != null) {
            // .material gives this renderer its own material instance, so other users of the
            // material asset keep their value.
            spriteRenderer.material.SetFloat("_Progress", progress);
        }
    }

    void UpdateMaterial (SpriteRenderer spriteRenderer) {
        if (spriteRenderer == null) return;
        Sprite sprite = spriteRenderer.sprite;
        if (sprite == null) return;
        Texture texture = sprite.texture;
        if (texture == null) return;
        var r = spriteRenderer.sprite.textureRect;
        var texWidth = spriteRenderer.sprite.texture.width;
        var texHeight = spriteRenderer.sprite.texture.height;
        // The pixel rectangle becomes 0-1 UVs: x 64..128 in a 256-wide texture gives 0.25..0.5.
        Vector4 minMaxUVs = new Vector4(r.xMin / texWidth, r.yMin / texHeight, r.xMax / texWidth, r.yMax / texHeight);
        spriteRenderer.material.SetVector("_MinMaxUVs", minMaxUVs);
    }
}
