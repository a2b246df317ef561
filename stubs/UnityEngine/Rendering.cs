// Stand-in for Unity's rendering types (Renderer, SpriteRenderer, Material, Texture2D, Sprite,
// SortingLayer): plain data, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;
        Material mat;
        public string sortingLayerName { get => SortingLayer.IDToName(sortingLayerID); set => sortingLayerID = SortingLayer.NameToID(value); }
        public Material material => mat ?? (mat = new Material());
        /// <summary>
        /// A zero-size box at the transform's position for every renderer without an override,
        /// MeshRenderer included; Unity's box encloses the rendered mesh.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override Bounds bounds
        {
            get => new Bounds(transform.position, sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale));
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Texture mainTexture { set => values["_MainTex"] = value; }
        public void SetColor(string property, Color value) => values[property] = value;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        // Unity uploads the pixels to the GPU here; the stand-in keeps them in memory only.
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // The pivot and the texture's pixels are ignored, so bounds stay centred on zero; in
            // Unity a pivot away from the centre shifts Sprite.bounds.
            return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    // Sorting layers: "Default" plus every name used so far (the project's layer list), with ids by position.
    public struct SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };
        public static int NameToID(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
        public static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "";
    }
}
