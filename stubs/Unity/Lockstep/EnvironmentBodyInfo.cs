// Stand-in for the Lockstep framework's EnvironmentBodyInfo: a map body and where it starts, read from the
// node it sits on (ground x, z; facing from the y rotation).
using UnityEngine;

namespace Lockstep
{
    public class EnvironmentBodyInfo : MonoBehaviour
    {
        public LSBody Body => GetComponent<LSBody>();

        public Vector2d Position => new Vector2d(transform.position);

        public Vector2d Rotation => EnvironmentAgentInfo.RotationOf(transform);
    }
}
