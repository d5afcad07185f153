/*
 * Once at Start, hands the material the sprite's rectangle within its texture as UVs, plus the
 * tile counts. Later changes to tileX, tileY or the sprite are not applied.
 */
using UnityEngine;

public class SpriteUVShader : MonoBehaviour {
    public bool useSharedMaterial;
    public float tileX = 1f;
    public float tileY = 1f;

    void Start () {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        UpdateMaterial(spriteRenderer);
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
        // For example, a rect spanning y 0..32 in a 128-high texture gives 0..0.25.
        Vector4 minMaxUVs = new Vector4(r.xMin / texWidth, r.yMin / texHeight, r.xMax / texWidth, r.yMax / texHeight);
        // The shared material changes every renderer that uses it, while .material gives this
        // renderer its own instance.
        Material mat = useSharedMaterial ? spriteRenderer.sharedMaterial : spriteRenderer.material;
        mat.SetVector("_MinMaxUVs", minMaxUVs);
        mat.SetFloat("_TileX", tileX);
        mat.SetFloat("_TileY", tileY);
    }
}
