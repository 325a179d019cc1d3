// Stand-in for Unity's BoxCollider: holds its box (NGUI sizes it to the widget).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
}
