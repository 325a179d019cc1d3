/*
 * Root component of a pooled effect. Init resets scale, rotation, alpha and any follow target, the
 * properties wrap the transform, and components such as AgentFollow are fetched or added on
 * demand.
 */
using UnityEngine;
using obneto.game.ls;

namespace obneto.game
{
    // 特效预制体的根组件; duration: 自动特效还回池之前的秒数
    public class ParticleFields : MonoBehaviour
    {
        public float duration = 1f;

        float _alpha = 1f;
        AgentFollow _follow;

        public void Init()
        {
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
            _alpha = 1f;
            // Only a follower already created through follow is cleared; Init never adds one.
            if (_follow)
            {
                _follow.Follow(null);
            }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public float scale
        {
            // Reads x only and assumes the uniform scale that the setter writes.
            get { return transform.localScale.x; }
            set { transform.localScale = new Vector3(value, value, value); }
        }

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = value; }
        }

        public AgentFollow follow
        {
            get
            {
                if (!_follow)
                {
                    _follow = GetUserData<AgentFollow>();
                }
                return _follow;
            }
        }

        public T GetUserData<T>() where T : Component
        {
            // Adds the component when it is missing, so repeated calls return the same instance.
            var data = GetComponent<T>();
            if (!data)
            {
                data = gameObject.AddComponent<T>();
            }
            return data;
        }
    }
}
