// Stands in for Unity's math types: UnityEngine.Bounds, an axis-aligned box (the members the game calls).
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2f; }

        public Vector3 size => extents * 2f;
        public Vector3 min => new Vector3(center.x - extents.x, center.y - extents.y, center.z - extents.z);
        public Vector3 max => center + extents;
    }
}
