// Stand-in for Unity's Collider: can be enabled or disabled; there is no physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }
}
