// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite): art is a blank placeholder,
// a sprite records its sprite name, colour, scale and sorting order.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] tk2dSpriteCollectionData collection;
    [SerializeField] string currentName = "";
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;

    public tk2dSpriteCollectionData Collection => collection;
    public string spriteName => currentName;
    // Short form for views: sprite=Name.
    public string sprite { get => currentName; set => SetSprite(value); }
    public tk2dSpriteDefinition CurrentSprite => new tk2dSpriteDefinition { name = currentName };

    public Color color { get => _color; set => _color = value; }
    public Vector3 scale { get => _scale; set => _scale = value; }
    public int SortingOrder { get => GetComponent<Renderer>().sortingOrder; set => GetComponent<Renderer>().sortingOrder = value; }

    public void SetSprite(string name) => currentName = name;
    public void SetSprite(tk2dSpriteCollectionData newCollection, string name) { collection = newCollection; SetSprite(name); }

    // Size in pixels of the placeholder art (what GetBounds measures).
    protected virtual Vector2 ArtSize => new Vector2(100f, 100f);

    // Local-space bounds: the art size times the sprite scale, centred.
    public Bounds GetBounds() => new Bounds(Vector3.zero, new Vector3(Mathf.Abs(ArtSize.x * _scale.x), Mathf.Abs(ArtSize.y * _scale.y), 0f));
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
    protected override Vector2 ArtSize => new Vector2(50f, 50f);
}
