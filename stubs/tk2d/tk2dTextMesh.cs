// Stand-in for 2D Toolkit's tk2dTextMesh: records its text, colours, scale and layout settings; draws nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] string _text = "";
    public Color color = Color.white;
    public Color color2 = Color.white;
    public Vector3 scale = Vector3.one;
    public int maxChars = 16;
    public TextAnchor anchor = TextAnchor.LowerLeft;

    public string text { get => _text; set => _text = value ?? ""; }
    public int SortingOrder { get => GetComponent<Renderer>().sortingOrder; set => GetComponent<Renderer>().sortingOrder = value; }

    // tk2d rebuilds its mesh here; the stand-in has no mesh, its state is already current.
    public void Commit() { }
    public void ForceBuild() => Commit();
}
