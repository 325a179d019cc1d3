/*
 * Keeps an effect stretched between two transforms in every LateUpdate. Link applies the pose at
 * once, and Unlink freezes the last pose.
 */
using UnityEngine;

namespace obneto.game
{
    // 两点之间的连线特效: 放在中点, 转向并拉伸到两点的距离
    public class ParticleLink : MonoBehaviour
    {
        Transform _from;
        Transform _to;

        public void Link(Transform from, Transform to)
        {
            _from = from;
            _to = to;
            LateUpdate();
        }

        public void Unlink()
        {
            _from = null;
            _to = null;
        }

        void LateUpdate()
        {
            if (!_from || !_to)
            {
                return;
            }
            Vector3 a = _from.position;
            Vector3 b = _to.position;
            // From (0,0,0) to (3,4,0) this gives centre (1.5,2,0), a z angle of about 53.13
            // degrees and an x scale of 5. Only x and y set the angle.
            Vector3 d = b - a;
            transform.position = (a + b) * 0.5f;
            transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
            transform.localScale = new Vector3(d.magnitude, 1f, 1f);
        }
    }
}
