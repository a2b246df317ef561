// Stand-in for 2D Toolkit's tk2dTextMesh: records its text and colour; draws nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] string _text = "";
    public Color color = Color.white;

    public string text { get => _text; set => _text = value; }
}
