// Stand-in for Unity's Rect and Bounds value types.
namespace UnityEngine
{
    public struct Rect
    {
        public float width, height;
        public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 size;
        public Bounds(Vector3 center, Vector3 size) { this.size = size; }
    }
}
