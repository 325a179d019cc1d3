// Stand-in for the Lockstep framework's EnvironmentAgentInfo: a map agent and where it starts, read from the
// node it sits on (ground x, z, height y; facing from the y rotation).
using UnityEngine;

namespace Lockstep
{
    public class EnvironmentAgentInfo : MonoBehaviour
    {
        public LSAgent Agent => GetComponent<LSAgent>();

        public Vector3d Position
        {
            get
            {
                var p = transform.position;
                return new Vector3d(FixedMath.Create(p.x), FixedMath.Create(p.z), FixedMath.Create(p.y));
            }
        }

        public Vector2d Rotation => RotationOf(transform);

        internal static Vector2d RotationOf(Transform t)
        {
            long rad = FixedMath.Create(t.eulerAngles.y * Mathf.Deg2Rad);
            return new Vector2d(FixedMath.Trig.Cos(rad), FixedMath.Trig.Sin(rad));
        }
    }
}
