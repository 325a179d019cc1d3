/*
 * Returns effects to their pool after a lifetime. Add records the end time as the current game
 * time plus GetDuration, and Update despawns each entry once that time has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

namespace obneto.game
{
    // 特效时长到了就还回它的池
    public class ParticleAuto : MonoBehaviour
    {
        struct Entry
        {
            public ParticleFields fields;
            public SpawnPool pool;
            public float end;
        }

        readonly List<Entry> _list = new List<Entry>();

        public void Add(ParticleFields fields, SpawnPool pool)
        {
            if (!fields)
            {
                return;
            }
            // Time.time is scaled, so slow motion or a pause stretches the lifetime. A duration of
            // 1 added at 10 s ends on the first frame at or after 11 s.
            _list.Add(new Entry { fields = fields, pool = pool, end = Time.time + GetDuration(fields) });
        }

        protected virtual float GetDuration(ParticleFields fields)
        {
            return fields.duration;
        }

        void Update()
        {
            float now = Time.time;
            // Walks backward so RemoveAt doesn't skip entries. Destroyed effects and entries
            // without a pool are dropped without despawning.
            for (int i = _list.Count - 1; i >= 0; i--)
            {
                var e = _list[i];
                if (!e.fields)
                {
                    _list.RemoveAt(i);
                }
                else if (now >= e.end)
                {
                    _list.RemoveAt(i);
                    if (e.pool)
                    {
                        Pools.Despawn(e.pool, e.fields.transform);
                    }
                }
            }
        }
    }
}
