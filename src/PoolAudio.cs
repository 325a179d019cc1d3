/*
 * Pools AudioSource objects. Spawn reuses a free source or makes a new one under the given parent
 * or the pool, and Despawn stops and parks it. Update watches sources from SpawnAuto and returns
 * them once they stop playing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace obneto.game
{
    // 音乐和音效的 AudioSource; SpawnAuto 出来的播完就还回去
    public class PoolAudio : MonoBehaviour
    {
        readonly Stack<AudioSource> _free = new Stack<AudioSource>();
        readonly List<AudioSource> _auto = new List<AudioSource>();

        public static PoolAudio Create(string name)
        {
            return new GameObject(name).AddComponent<PoolAudio>();
        }

        public AudioSource Spawn(Transform parent)
        {
            AudioSource src;
            if (_free.Count > 0)
            {
                src = _free.Pop();
                src.gameObject.SetActive(true);
            }
            else
            {
                src = new GameObject("audio").AddComponent<AudioSource>();
            }
            // Reused sources keep their previous clip and settings, so callers set what they need.
            src.transform.SetParent(parent ? parent : transform, false);
            return src;
        }

        public AudioSource SpawnAuto(Transform parent)
        {
            var src = Spawn(parent);
            // Play must start before this pool's next Update, or the idle source is returned
            // straight away.
            _auto.Add(src);
            return src;
        }

        public void Despawn(AudioSource src)
        {
            // Ignores destroyed sources and ones already free, so a double Despawn doesn't push
            // the same source twice.
            if (!src || _free.Contains(src))
            {
                return;
            }
            _auto.Remove(src);
            src.Stop();
            src.transform.SetParent(transform, false);
            src.gameObject.SetActive(false);
            _free.Push(src);
        }

        void Update()
        {
            for (int i = _auto.Count - 1; i >= 0; i--)
            {
                var src = _auto[i];
                if (!src)
                {
                    _auto.RemoveAt(i);
                }
                else if (!src.isPlaying)
                {
                    Despawn(src);
                }
            }
        }
    }
}
