// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite): art is a blank placeholder,
// a sprite records its sprite name (and id in its collection), colour, scale and sorting order.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] tk2dSpriteCollectionData collection;
    [SerializeField] string currentName = "";
    [SerializeField] int currentId = -1;
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;
    // Size in pixels of the placeholder art (what GetBounds measures); views may set it.
    public Vector2 placeholderSize = new Vector2(100f, 100f);

    public tk2dSpriteCollectionData Collection => collection;
    public string spriteName => currentName;
    // Short form for views: sprite=Name.
    public string sprite { get => currentName; set => SetSprite(value); }
    public tk2dSpriteDefinition CurrentSprite
    {
        get { return collection != null && collection.IsValidSpriteId(currentId) ? collection.spriteDefinitions[currentId] : new tk2dSpriteDefinition { name = currentName }; }
    }

    public Color color { get => _color; set => _color = value; }
    public Vector3 scale { get => _scale; set => _scale = value; }
    public int SortingOrder { get => GetComponent<Renderer>().sortingOrder; set => GetComponent<Renderer>().sortingOrder = value; }

    // A collection that lists its sprites refuses other names, as tk2d does; without a list any name is placeholder art.
    public bool SetSprite(string name)
    {
        int id = collection != null ? collection.GetSpriteIdByName(name, -1) : -1;
        if (id < 0 && collection != null && collection.spriteDefinitions.Length > 0)
        {
            Debug.LogError("SetSprite - Sprite not found in collection: " + name);
            return false;
        }
        currentName = name;
        currentId = id;
        return true;
    }
    public bool SetSprite(tk2dSpriteCollectionData newCollection, string name) { collection = newCollection; return SetSprite(name); }

    protected virtual Vector2 ArtSize => placeholderSize;

    // Local-space bounds: the art size times the sprite scale, centred.
    public Bounds GetBounds() => new Bounds(Vector3.zero, new Vector3(Mathf.Abs(ArtSize.x * _scale.x), Mathf.Abs(ArtSize.y * _scale.y), 0f));
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] Vector2 _dimensions = new Vector2(50f, 50f);
    protected override Vector2 ArtSize => _dimensions;
}
