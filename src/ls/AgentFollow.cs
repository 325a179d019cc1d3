/*
 * Each LateUpdate, places a node on a hero agent or on one of its points, optionally copying
 * rotation and the hero's scale and adding a world-space offset. The public Follow overloads all
 * go through one private setter, which stores the target and snaps into place at once.
 */
using UnityEngine;

namespace obneto.game.ls
{
    // 每帧把自身放到英雄（或其挂点）的位置；英雄失效时不动
    public class AgentFollow : MonoBehaviour
    {
        HeroAgent _agent;
        Transform _point;
        bool _followRot;
        bool _followScale;
        Vector3 _offset;

        // 跟随中且仍有效的英雄，否则 null
        public HeroAgent followHero
        {
            get { return _agent && _agent.IsActive ? _agent : null; }
        }

        public void Follow(HeroAgent agent, Transform point = null)
        {
            Follow(agent, point, false, false, Vector3.zero);
        }

        public void Follow(HeroAgent agent, bool followRot, bool followScale, Vector3 offset)
        {
            Follow(agent, null, followRot, followScale, offset);
        }

        void Follow(HeroAgent agent, Transform point, bool followRot, bool followScale, Vector3 offset)
        {
            _agent = agent;
            _point = point;
            _followRot = followRot;
            _followScale = followScale;
            _offset = offset;
            // Runs the placement immediately, so the node does not sit at its old spot until the
            // next LateUpdate.
            LateUpdate();
        }

        void LateUpdate()
        {
            if (!followHero)
                return;
            var target = _point ? _point : _agent.transform;
            transform.position = target.position + _offset;
            if (_followRot)
                transform.rotation = target.rotation;
            if (_followScale)
                transform.localScale = _agent.transform.localScale;
        }
    }
}
