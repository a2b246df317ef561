// Stand-in for 2D Toolkit's tk2dCamera: a pixel-perfect camera (one world unit per screen pixel, centred).
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public static tk2dCamera Instance => FindObjectOfType<tk2dCamera>();
    public Rect ScreenExtents => new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
}
