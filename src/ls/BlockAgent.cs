/*
 * Runs a scene obstacle's effect from its IBlock config on every simulated frame. Only the group
 * leader simulates. It gathers live heroes in range of any member, compares that set with the
 * heroes it already holds to fire Enter and Leave, and reapplies buffs at each execInterval while
 * a hero stays. Prop blocks instead spawn a PropAgent on a timer, and walls do nothing.
 */
using System.Collections.Generic;
using Lockstep;
using obneto.game.model;
using obneto.game.tcp.pro;
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 场景里的障碍物 (配置 IBlock): 墙, 树丛, 风口, 陷阱, 道具点.
    /// 同一 groupId 的块由第一个块统一处理.
    /// </summary>
    public class BlockAgent : Agent
    {
        public string blockId;
        public int groupId;
        /// <summary>
        /// 作用范围半径 (定点数)
        /// </summary>
        public long radius;

        IBlock _iBlock;
        List<BlockAgent> _members;
        bool _isLeader;
        readonly List<BlockHero> _inside = new List<BlockHero>();
        readonly List<HeroAgent> _scan = new List<HeroAgent>();
        PropAgent _prop;
        int _frame;

        public IBlock iBlock
        {
            get { return _iBlock ?? (_iBlock = ProtoItemManager.getIItem<IBlock>(blockId)); }
        }

        public BlockType type { get { return (BlockType)iBlock.type; } }

        public void InitializeBlocks(List<BlockAgent> group, BlockAgent leader)
        {
            // Non-leaders return early from OnSimulate, so each group counts frames and tracks
            // heroes only once.
            _isLeader = leader == this;
            _members = group;
            _frame = 0;
            if (radius > 0)
                SetRadius(radius);
            if (type != BlockType.Wall)
                Body.contactMask = 1 << 30;
        }

        bool isOpen
        {
            get
            {
                int open = iBlock.openTime.ToFrame(), close = iBlock.closeTime.ToFrame();
                // If either time is zero or less, the block is always open. Otherwise it cycles:
                // with 60 frames open and 40 closed, frames whose remainder by 100 is 0 to 59 are
                // open and 60 to 99 are closed.
                return open <= 0 || close <= 0 || _frame % (open + close) < open;
            }
        }

        protected override void OnSimulate()
        {
            if (!_isLeader || type == BlockType.Wall)
                return;
            _frame++;
            if (type == BlockType.Prop)
            {
                SimulateProp();
                return;
            }
            // _scan is rebuilt every frame. While the block is closed it stays empty, so every
            // hero inside leaves.
            _scan.Clear();
            if (isOpen)
            {
                if (_members == null)
                    Scan(this);
                else
                    for (int i = 0; i < _members.Count; i++)
                        Scan(_members[i]);
            }
            // 离开
            for (int i = _inside.Count - 1; i >= 0; i--)
            {
                var item = _inside[i];
                // Walking backward lets RemoveAt run without skipping entries. An inactive hero
                // still loses its entry, but Leave is called only for active heroes.
                if (!_scan.Contains(item.hero))
                {
                    _inside.RemoveAt(i);
                    if (item.hero.IsActive)
                        Leave(item.hero);
                    Pools.pools.blockHeroes.Despawn(item);
                }
            }
            // 进入 / 停留
            int interval = iBlock.execInterval.ToFrame();
            for (int i = 0; i < _scan.Count; i++)
            {
                var hero = _scan[i];
                var item = Find(hero);
                if (item == null)
                {
                    item = Pools.pools.blockHeroes.Spawn();
                    item.hero = hero;
                    item.enterFrame = _frame;
                    _inside.Add(item);
                    Enter(hero);
                }
                else if (interval > 0 && (_frame - item.enterFrame) % interval == 0)
                {
                    AddBuffs(hero);
                }
            }
        }

        void Scan(BlockAgent block)
        {
            // Uses this leader's target filter with each member's own position and radius. A hero
            // found by several members is added once.
            var list = LSInfluenceManager.ScanEnemys(null, iBlock.validTargetEnum, block.Body.Position, block.Body.Radius);
            for (int i = 0; i < list.Count; i++)
            {
                var hero = list[i];
                if (hero.isNotDead && !_scan.Contains(hero))
                    _scan.Add(hero);
            }
        }

        BlockHero Find(HeroAgent hero)
        {
            for (int i = 0; i < _inside.Count; i++)
            {
                if (_inside[i].hero == hero)
                    return _inside[i];
            }
            return null;
        }

        void Enter(HeroAgent hero)
        {
            if (type == BlockType.Shucong)
                hero.EnterShucong(this);
            AddBuffs(hero);
            // The tip shows only for heroes of the controlled group, and only once per IBlock per
            // scene.
            if (type == BlockType.Shucong && hero.groupCtrl.inControl && !string.IsNullOrEmpty(iBlock.tip))
            {
                var scene = LSBattleManager.instance.scene;
                if (!scene.GetBlockTipHasShow(iBlock))
                {
                    scene.SetBlockTipHasShow(iBlock);
                    LSBattleManager.instance.uiZhandou.ShowMessage(LSData.Local(iBlock.tip));
                }
            }
        }

        void Leave(HeroAgent hero)
        {
            if (type == BlockType.Shucong)
                hero.LeaveShucong(this);
            var list = iBlock.buffParams;
            for (int i = 0; i < list.Count; i++)
            {
                // Only the listed non-damage buff types are removed; the two damage types are left
                // in place.
                if (list[i].type != BuffType.zaochengshanghai && list[i].type != BuffType.zaochengshanghaiPercent)
                    hero.RemoveBuff(list[i].type);
            }
        }

        void AddBuffs(HeroAgent hero)
        {
            if (iBlock.buffParams.Count == 0)
                return;
            // A positive effectRate turns the whole set into a chance roll: the buffs apply only
            // when the random draw is below it. Zero or less always applies.
            if (iBlock.effectRate > 0 && LSUtility.GetRandomOne() >= iBlock.effectRate)
                return;
            var userData = BuffUserData.Spawn();
            userData.attackName = LSData.Local(iBlock.deadNotice ?? iBlock.name);
            // 风口: 顺着风的方向走是加速, 否则减速
            var rot = Body.Rotation;
            var heroRot = hero.Body.Rotation;
            // Uses the sign of the dot product of the block and hero facings. Block (1,0) with
            // hero (-1,0) gives -1, so false; perpendicular or matching facings give true.
            userData.fengkoujiajiansu = rot.x.Mul(heroRot.x) + rot.y.Mul(heroRot.y) >= 0;
            hero.AddBuffs(iBlock, 1, userData);
            if (!string.IsNullOrEmpty(iBlock.effectSound) && hero.groupCtrl.inControl)
                Pools.SpawnSound(iBlock.effectSoundAssetName, hero.transform.position);
        }

        /// <summary>
        /// 道具点: 没有道具时每 execInterval 按概率生成一个
        /// </summary>
        void SimulateProp()
        {
            if (_prop && _prop.IsActive)
                return;
            _prop = null;
            // Clamped to at least 1, so the modulo below never divides by zero.
            int interval = System.Math.Max(1, iBlock.execInterval.ToFrame());
            if (_frame % interval != 0 || !isOpen)
                return;
            var blocks = iBlock.spawnBlockListCache;
            if (blocks.Count == 0)
                return;
            var rates = iBlock.spawnBlockRate;
            // Weighted pick: the roll walks down the rate list, and entries beyond that list count
            // as FixedMath.One. With rates 0.3 and 0.5, a roll of 0.6 passes the first and,
            // reduced to 0.3, lands on the second. If the rates run out first, nothing spawns.
            long rand = LSUtility.GetRandomOne();
            IBlock pick = null;
            for (int i = 0; i < blocks.Count; i++)
            {
                long rate = i < rates.Count ? rates[i] : FixedMath.One;
                if (rand < rate)
                {
                    pick = blocks[i];
                    break;
                }
                rand -= rate;
            }
            if (pick == null)
                return;
            var pos = Body.Position;
            if (iBlock.propRange > 0)
            {
                pos.x += LSUtility.RandomRange(-iBlock.propRange, iBlock.propRange);
                pos.y += LSUtility.RandomRange(-iBlock.propRange, iBlock.propRange);
            }
            // An unwalkable position skips this spawn, and the next try comes an interval later.
            if (LSBattleManager.instance.IsWalkable(pos))
                _prop = PropAgent.Create(pick, pos);
        }

        protected override void OnDeactivate()
        {
            // Entries go back to the pool without calling Leave.
            for (int i = 0; i < _inside.Count; i++)
                Pools.pools.blockHeroes.Despawn(_inside[i]);
            _inside.Clear();
            _prop = null;
        }
    }
}
