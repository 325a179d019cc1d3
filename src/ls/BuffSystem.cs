/*
 * Holds a unit's buffs in insertion order. It adds buffs from an IBuffParams set at a given level,
 * counts their frames down and removes expired ones. Every add and removal is reported through
 * onBuffChange, and Buff and BuffUserData objects come from pools and go back to them.
 */
using System;
using System.Collections.Generic;
using Lockstep;

namespace obneto.game.ls
{
    /// <summary>
    /// buff 的添加、叠加、刷新、到期和移除 (按加入顺序, 确定性)
    /// </summary>
    public class BuffSystem : IPoolable
    {
        readonly List<Buff> _buffs = new List<Buff>();
        public Action<Buff, bool> onBuffChange;

        public List<Buff> buffs { get { return _buffs; } }

        /// <summary>
        /// 立即生效的 buff, 每次添加都触发
        /// </summary>
        static bool IsInstant(BuffType type)
        {
            // Without a duration these get a one-frame lifetime, so they act once and leave on the
            // next Simulate.
            return type == BuffType.huifu || type == BuffType.zaochengshanghai || type == BuffType.zaochengshanghaiPercent;
        }

        public void Add(IBuffParams buffParams, int level, BuffUserData userData)
        {
            var list = buffParams.buffParams;
            // Level 1 or lower uses base values. At level 3, value 10 with valueUpgrade 5 gives 10
            // + 5 * 2 = 20.
            int up = Math.Max(0, level - 1);
            for (int i = 0; i < list.Count; i++)
            {
                var p = list[i];
                // Add takes ownership of userData: the last entry gets the passed object, earlier
                // entries get clones, and fresh empty data is used when none is passed.
                var data = userData == null ? BuffUserData.Spawn() : (i == list.Count - 1 ? userData : userData.Clone());
                int frames = (p.duration + p.durationUpgrade * up).ToFrame();
                bool instant = IsInstant(p.type);
                // Instant types and chixujiagong stack as separate buffs. Any other type keeps one
                // buff, which is replaced when the source or heroData differs.
                if (!instant && p.type != BuffType.chixujiagong)
                {
                    var old = GetBuff(p.type);
                    if (old != null)
                    {
                        // A matching source hash and heroData refreshes the old buff instead, and
                        // the longer remaining time wins. With 30 left, a new 50 gives 50; with 60
                        // left, it stays 60. A new duration of zero or less makes it permanent.
                        // The unused data goes back to the pool.
                        if (old.sourceHash == buffParams.idHash && (old.userData.heroData == data.heroData))
                        {
                            // 同一来源: 刷新时间
                            if (frames <= 0 || old.frameLeft < frames)
                                old.frameLeft = frames > 0 ? frames : int.MaxValue;
                            Pools.pools.buffUserData.Despawn(data);
                            continue;
                        }
                        RemoveBuff(old);
                    }
                }
                var buff = Pools.pools.buffs.Spawn();
                buff.type = p.type;
                buff.iBuff = p.iBuff;
                buff.value = p.value + p.valueUpgrade * up;
                buff.value2 = p.value2 + p.value2Upgrade * up;
                buff.userData = data;
                buff.sourceHash = buffParams.idHash;
                // A duration of zero or less means permanent, except for instant types, which last
                // one frame.
                buff.frameLeft = frames > 0 ? frames : (instant ? 1 : int.MaxValue);
                _buffs.Add(buff);
                if (onBuffChange != null)
                    onBuffChange(buff, true);
            }
            // With no entries, the passed userData is still owned here and is returned to the
            // pool.
            if (list.Count == 0 && userData != null)
                Pools.pools.buffUserData.Despawn(userData);
        }

        public Buff GetBuff(BuffType type)
        {
            for (int i = 0; i < _buffs.Count; i++)
            {
                if (_buffs[i].type == type)
                    return _buffs[i];
            }
            return null;
        }

        public void Remove(BuffType type)
        {
            for (int i = _buffs.Count - 1; i >= 0; i--)
            {
                if (i < _buffs.Count && _buffs[i].type == type)
                    RemoveBuff(_buffs[i]);
            }
        }

        public void RemoveAll()
        {
            while (_buffs.Count > 0)
                RemoveBuff(_buffs[_buffs.Count - 1]);
        }

        void RemoveBuff(Buff buff)
        {
            // Returns quietly for a buff already removed, so each buff is reported and despawned
            // once.
            if (!_buffs.Remove(buff))
                return;
            if (onBuffChange != null)
                onBuffChange(buff, false);
            Pools.pools.buffs.Despawn(buff);
        }

        /// <summary>
        /// 每帧计时, 到期移除
        /// </summary>
        public void Simulate()
        {
            for (int i = 0; i < _buffs.Count;)
            {
                var buff = _buffs[i];
                // Permanent buffs are never decremented. The index advances only when nothing was
                // removed.
                if (buff.frameLeft != int.MaxValue && --buff.frameLeft <= 0)
                {
                    RemoveBuff(buff);
                }
                else
                {
                    i++;
                }
            }
        }

        public void OnDespawn()
        {
            // Cleared first, so teardown sends no change notifications.
            onBuffChange = null;
            for (int i = 0; i < _buffs.Count; i++)
                Pools.pools.buffs.Despawn(_buffs[i]);
            _buffs.Clear();
        }
    }
}
