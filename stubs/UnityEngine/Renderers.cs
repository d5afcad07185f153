// Stand-in for the Unity engine: renderers and materials (nothing is drawn)
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        /// <summary>
        /// Unity has no parameterless Material constructor; it needs a shader or a material to
        /// copy.
        /// </summary>
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? v : Vector4.zero; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture v; return textures.TryGetValue(name, out v) ? v : null; }
    }

    public abstract class Renderer : Component
    {
        // Shared by every renderer that was given no material.
        private static Material defaultMaterial;

        public bool enabled = true;
        public string sortingLayerName = "Default";

        private Material shared;
        // Not copied by Instantiate: a copy makes its own on first use.
        [System.NonSerialized]
        private Material instance;

        public Material sharedMaterial
        {
            get
            {
                if (shared == null)
                {
                    if (defaultMaterial == null)
                    {
                        defaultMaterial = new Material();
                    }
                    shared = defaultMaterial;
                }
                return shared;
            }
            set
            {
                shared = value;
                instance = null;
            }
        }

        // This renderer's own copy of its shared material, made on first use.
        public Material material
        {
            get
            {
                if (instance == null)
                {
                    // The copy keeps the source's name, where Unity appends " (Instance)" to it.
                    instance = new Material(sharedMaterial);
                    shared = instance;
                }
                return instance;
            }
            set
            {
                shared = value;
                instance = value;
            }
        }

        public virtual Bounds bounds
        {
            // A zero-size box at the object's position; Unity's bounds enclose what the renderer
            // draws.
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // The sprite's local bounds scaled by the object's world scale, around its position.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return base.bounds;
                }
                // Rotation is ignored, so a turned sprite keeps its upright box; Unity's world
                // bounds enclose the rotated sprite.
                Vector3 scale = transform.lossyScale;
                Bounds local = sprite.bounds;
                Vector3 centre = transform.position + Vector3.Scale(local.center, scale);
                Vector3 size = Vector3.Scale(local.size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                return new Bounds(centre, size);
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }
}
