/*
 * Tracks which named animation a hero skin is playing. Play switches at once, and a play with stop
 * set locks that name for oneShotTime seconds. During the lock, PlayQueue only stores the next
 * name. Update counts the lock down and then swaps in the stored name.
 */
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 英雄皮肤的动画状态: 循环动画, 一次性动画 (播完后接队列中的动画)
    /// </summary>
    public class HeroAnim : MonoBehaviour
    {
        public float oneShotTime = 0.5f;
        public string current { get; private set; }
        string _queued;
        float _oneShotLeft;

        public void Play(string name, bool stop, bool restart)
        {
            // Replaying the current name is ignored unless restart is set, which is how Blend
            // forces a replay.
            if (current == name && !restart)
                return;
            current = name;
            // A one-shot also clears any queued name, so only names queued after it can follow it.
            _oneShotLeft = stop ? oneShotTime : 0;
            if (stop)
                _queued = null;
        }

        public void PlayQueue(string name)
        {
            if (_oneShotLeft > 0)
                _queued = name;
            else
                current = name;
        }

        public void Blend(string name, bool stop)
        {
            Play(name, stop, true);
        }

        void Update()
        {
            if (_oneShotLeft > 0)
            {
                _oneShotLeft -= Time.deltaTime;
                // The queued name is taken only on the frame the lock runs out.
                if (_oneShotLeft <= 0 && _queued != null)
                {
                    current = _queued;
                    _queued = null;
                }
            }
        }
    }
}
