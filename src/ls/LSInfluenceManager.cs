/*
 * Spatial queries over GridManager's scan nodes for lockstep agents. Each scan turns a square
 * around a position into a range of grid cell indices, using GridManager's offsets and a fixed
 * divisor of 4, with ToInt for the low bound and CeilToInt for the high bound. It then visits
 * every live slot in each cell's LocatedAgents bucket, filters by layer and by team relation
 * through GroupCtrl, and keeps the best candidate by distance, hp or a caller-supplied value.
 * Cells are visited x outer, y inner, then by slot index, and that order settles ties and which
 * captain or list entry comes first. ScanEnemys alone returns a list, in a shared static buffer
 * unless the caller supplies one.
 */
using Lockstep;
using UnityEngine;

namespace obneto.game.ls
{
    public class LSInfluenceManager
    {
        /// <summary>
        /// Storing the method group in a static delegate field means ScanHun does not allocate a
        /// new delegate on each call.
        /// </summary>
        private static EatFilter<object> _filterHun = FilterHun;

        /// <summary>
        /// Default result list for ScanEnemys; every call that uses it clears it, so an earlier
        /// result is lost.
        /// </summary>
        private static FastList<HeroAgent> bufferAgents = new FastList<HeroAgent>();

        public LSInfluenceManager()
        {
        }


        /// <summary>
        /// Nearest agent within radius whose LayerMask shares a bit with mask 8192; the cast
        /// assumes every agent matching that mask is a HunAgent.
        /// </summary>
        public static HunAgent ScanHun(HeroAgent hero, long radius)
        {
            return (HunAgent)ScanEat(hero, radius, _filterHun, null, 8192);
        }

        private static bool FilterHun(Agent eat, object param)
        {
            // Accepts every candidate, so for ScanHun only the layer mask and the distance decide.
            return true;
        }

        public static Agent ScanEat<T>(HeroAgent hero, long radius, EatFilter<T> filter, T param, int layerMask)
        {
            if (hero == null)
            {
                return null;
            }

            Agent tarEat = null;
            Vector2d pos = hero.Body.Position;
            // Starting at long.MaxValue lets the first in-range candidate always win the first
            // comparison.
            long shortest = long.MaxValue;

            GroupCtrl groupCtrl = hero.groupCtrl;

            long distance = 0;

            // 计算格子范围
            var sqrRadius = radius * radius;
            var offsetX = GridManager.OffsetX;
            var offsetY = GridManager.OffsetY;
            var gridSize = 4L;
            // The square's edges are offset by the grid origin and divided by the cell size;
            // rounding the upper edge up with CeilToInt keeps the far border cells in the range.
            var xMin = ((pos.x - radius - offsetX) / gridSize).ToInt();
            var xMax = ((pos.x + radius - offsetX) / gridSize).CeilToInt();
            var yMin = ((pos.y - radius - offsetY) / gridSize).ToInt();
            var yMax = ((pos.y + radius - offsetY) / gridSize).CeilToInt();


            //  遍历范围内的格子
            for (int xIndex = xMin; xIndex <= xMax; xIndex++)
            {
                for (int yIndex = yMin; yIndex <= yMax; yIndex++)
                {
                    ScanNode gridNode = GridManager.GetScanNode(xIndex, yIndex);
                    // A null node or one with no agents is skipped without touching its bucket.
                    if (gridNode.IsNotNull() && gridNode.AgentCount > 0)
                    {
                        // 遍历格子内的单位
                        FastBucket<LSInfluencer> agents = gridNode.LocatedAgents;
                        // PeakCount is the highest slot ever used, so freed slots inside it appear
                        // and are skipped through arrayAllocation.
                        for (int i = 0; i < agents.PeakCount; i++)
                        {
                            if (agents.arrayAllocation[i])
                            {
                                LSAgent agent = agents[i].Agent;
                                // 掩码判断
                                if ((agent.Body.LayerMask & layerMask) != 0x00)
                                {
                                    Agent eat = (Agent) agent;
                                    // 回调检查
                                    if (filter(eat, param))
                                    {
                                        distance = pos.FastDistance(eat.Body.Position);
                                        // Strict comparisons exclude a candidate exactly at the
                                        // radius, and on equal distances the one met first is
                                        // kept.
                                        if (distance < sqrRadius && distance < shortest)
                                        {
                                            shortest = distance;
                                            tarEat = eat;
                                        }
                                    }
                                }
                            }
                            
                        }
                    }
                }
            }

            return tarEat;
        }

        /// <summary>
        /// 搜索敌人
        /// </summary>
        /// <param name="hero"></param>
        /// <returns></returns>
        public static HeroAgent ScanEnemy(HeroAgent hero)
        {
            HeroAgent tar = null;
            Vector2d pos = hero.Body.Position;

            // The search square reaches twice the hero's radius beyond attackRange; the exact test
            // is IsInAttackRange, which also supplies range2 as the sort key.
            long range = hero.heroData.attackRange + hero.radius * 2;
            long shortest = long.MaxValue;

            GroupCtrl groupCtrl = hero.groupCtrl;

            long attackRange = hero.heroData.attackRange;
            long attackRangeMin = hero.heroData.attackRangeMin;

            long range2 = 0;
            
            // 计算格子范围
            var offsetX = GridManager.OffsetX;
            var offsetY = GridManager.OffsetY;
            var gridSize = 4L;
            var xMin = ((pos.x - range - offsetX) / gridSize).ToInt();
            var xMax = ((pos.x + range - offsetX) / gridSize).CeilToInt();
            var yMin = ((pos.y - range - offsetY) / gridSize).ToInt();
            var yMax = ((pos.y + range- offsetY) / gridSize).CeilToInt();
            
            
            

            // Matches the exact body layer rather than a bit mask as ScanEat does.
            int bodyLayer = (int)LayerEnum.Hero;
            //  遍历范围内的格子
            for (int xIndex = xMin; xIndex <= xMax; xIndex++)
            {
                for (int yIndex = yMin; yIndex <= yMax; yIndex++)
                {
                    ScanNode gridNode = GridManager.GetScanNode(xIndex, yIndex);
                    if (gridNode.IsNotNull() && gridNode.AgentCount > 0)
                    {
                        // 遍历格子内的单位
                        FastBucket<LSInfluencer> agents = gridNode.LocatedAgents;
                        for (int i = 0; i < agents.PeakCount; i++)
                        {
                            if (agents.arrayAllocation[i])
                            {
                                LSAgent agent = agents[i].Agent;
                                if (agent.Body.Layer == bodyLayer)
                                {
                                    HeroAgent heroAgent = (HeroAgent) agent;
                                    GroupCtrl tarGroupCtrl = heroAgent.groupCtrl;
                                    // A candidate must be an enemy group, attackable by this hero
                                    // and by its group, and within the min/max attack range;
                                    // IsInAttackRange runs last and its range2 output is what the
                                    // nearest comparison uses.
                                    if (groupCtrl.IsEnemy(tarGroupCtrl)
                                        && heroAgent.CanBeAttacked(hero) 
                                        && heroAgent.CanBeAttacked(groupCtrl)
                                        && hero.IsInAttackRange(heroAgent, out range2, attackRange, attackRangeMin))
                                    {
                                        // With AttackCaptainFirst the first captain found returns
                                        // at once, even if a nearer non-captain was already kept;
                                        // which captain wins depends on cell and slot order.
                                        if (LSSetting.SettingLockCaptainType == LockCaptainType.AttackCaptainFirst
                                            && heroAgent.isCaptain)
                                        {
                                            return heroAgent;
                                        }

                                        if (range2 < shortest)
                                        {
                                            shortest = range2;
                                            tar = heroAgent;
                                        }
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }

            return tar;
        }



        //判断“谁是友方治疗优先目标”，
        //如果 谁没开始说明已经满血安全了 排除
        //如果 距离太远不是在攻击范围内 排除
        //满足以上两个条件的选 hp最低的 为优先目标
        public static HeroAgent ScanHeal(HeroAgent hero, HeroAgent exclude)
        {
            HeroAgent tar = null;
            Vector2d pos = hero.Body.Position;

            long range = hero.heroData.attackRange + hero.radius * 2;
            GroupCtrl groupCtrl = hero.groupCtrl;


            long attackRange = hero.heroData.attackRange;
            long attackRangeMin = hero.heroData.attackRangeMin;

            long range2 = 0;
            
            // 计算格子范围
            var offsetX = GridManager.OffsetX;
            var offsetY = GridManager.OffsetY;
            var gridSize = 4L;
            var xMin = ((pos.x - range - offsetX) / gridSize).ToInt();
            var xMax = ((pos.x + range - offsetX) / gridSize).CeilToInt();
            var yMin = ((pos.y - range - offsetY) / gridSize).ToInt();
            var yMax = ((pos.y + range- offsetY) / gridSize).CeilToInt();

            long shortest = long.MaxValue;
            long hp;

            int bodyLayer = (int)LayerEnum.Hero;
            //  遍历范围内的格子
            for (int xIndex = xMin; xIndex <= xMax; xIndex++)
            {
                for (int yIndex = yMin; yIndex <= yMax; yIndex++)
                {
                    ScanNode gridNode = GridManager.GetScanNode(xIndex, yIndex);
                    if (gridNode.IsNotNull() && gridNode.AgentCount > 0)
                    {
                        // 遍历格子内的单位
                        FastBucket<LSInfluencer> agents = gridNode.LocatedAgents;
                        for (int i = 0; i < agents.PeakCount; i++)
                        {
                            if (agents.arrayAllocation[i])
                            {
                                LSAgent agent = agents[i].Agent;
                                if (agent.Body.Layer == bodyLayer)
                                {
                                    HeroAgent heroAgent = (HeroAgent) agent;
                                    GroupCtrl tarGroupCtrl = heroAgent.groupCtrl;
                                    // Unlike ScanEnemy this also drops inactive heroes, and the
                                    // caller can pass one hero to skip through exclude. Distance
                                    // only gates eligibility: among allies in range with hpFull
                                    // false, hpCur 300 and 120 give 120.
                                    if (heroAgent != exclude &&
                                        heroAgent.IsActive &&
                                        !groupCtrl.IsEnemy(tarGroupCtrl) && 
                                        heroAgent.CanBeAttacked(hero) &&
                                        !heroAgent.heroData.hpFull &&
                                        hero.IsInAttackRange(heroAgent, out range2, attackRange, attackRangeMin))
                                    {
                                        hp = heroAgent.heroData.hpCur;
                                        if (hp < shortest)
                                        {
                                            tar = heroAgent;
                                            shortest = hp;
                                        }
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }

            return tar;
        }

        /// <summary>
        /// Generic form of the teammate scan: filter decides eligibility and getMinValue gives the
        /// sort key, lowest wins. Unlike ScanHeal there is no IsActive or hpFull check unless the
        /// filter supplies it. param goes unchanged to both delegates, so value-type parameters
        /// pass without boxing.
        /// </summary>
        public static HeroAgent ScanTeammate<T>(HeroAgent hero, HeroAgent exclude,
            HeroFilter<T> filter, HeroMinValue<T> getMinValue, T param)
        {
            HeroAgent tar = null;
            Vector2d pos = hero.Body.Position;

            long range = hero.heroData.attackRange + hero.radius * 2;
            GroupCtrl groupCtrl = hero.groupCtrl;


            long attackRange = hero.heroData.attackRange;
            long attackRangeMin = hero.heroData.attackRangeMin;

            long range2 = 0;
            
            // 计算格子范围
            var offsetX = GridManager.OffsetX;
            var offsetY = GridManager.OffsetY;
            var gridSize = 4L;
            var xMin = ((pos.x - range - offsetX) / gridSize).ToInt();
            var xMax = ((pos.x + range - offsetX) / gridSize).CeilToInt();
            var yMin = ((pos.y - range - offsetY) / gridSize).ToInt();
            var yMax = ((pos.y + range- offsetY) / gridSize).CeilToInt();

            long shortest = long.MaxValue;
            long minValue;

            int bodyLayer = (int)LayerEnum.Hero;
            //  遍历范围内的格子
            for (int xIndex = xMin; xIndex <= xMax; xIndex++)
            {
                for (int yIndex = yMin; yIndex <= yMax; yIndex++)
                {
                    ScanNode gridNode = GridManager.GetScanNode(xIndex, yIndex);
                    if (gridNode.IsNotNull() && gridNode.AgentCount > 0)
                    {
                        // 遍历格子内的单位
                        FastBucket<LSInfluencer> agents = gridNode.LocatedAgents;
                        for (int i = 0; i < agents.PeakCount; i++)
                        {
                            if (agents.arrayAllocation[i])
                            {
                                LSAgent agent = agents[i].Agent;
                                if (agent.Body.Layer == bodyLayer)
                                {
                                    HeroAgent heroAgent = (HeroAgent) agent;
                                    GroupCtrl tarGroupCtrl = heroAgent.groupCtrl;
                                    if (heroAgent != exclude && 
                                        !groupCtrl.IsEnemy(tarGroupCtrl) && 
                                        heroAgent.CanBeAttacked(hero) &&
                                        hero.IsInAttackRange(heroAgent, out range2, attackRange, attackRangeMin) &&
                                        filter(heroAgent, tarGroupCtrl, param))
                                    {
                                        minValue = getMinValue(heroAgent, tarGroupCtrl, param);
                                        if (minValue < shortest)
                                        {
                                            tar = heroAgent;
                                            shortest = minValue;
                                        }
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }

            return tar;
        }

        /// <summary>
        /// 扫描敌人
        /// </summary>
        /// <param name="groupCtrl"></param>
        /// <param name="validTarget"></param>
        /// <param name="pos"></param>
        /// <param name="distance"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static FastList<HeroAgent> ScanEnemys(GroupCtrl groupCtrl, ValidTarget validTarget, Vector2d pos, long distance,
            FastList<HeroAgent> list = null)
        {
            // Without a list the shared buffer is returned, so copy its contents before the next
            // call that also uses it; a supplied list is cleared first, too.
            if (list == null)
            {
                list = bufferAgents;
            }

            list.FastClear();

            long range = distance;

            // 计算格子范围
            var offsetX = GridManager.OffsetX;
            var offsetY = GridManager.OffsetY;
            var gridSize = 4L;
            var xMin = ((pos.x - range - offsetX) / gridSize).ToInt();
            var xMax = ((pos.x + range - offsetX) / gridSize).CeilToInt();
            var yMin = ((pos.y - range - offsetY) / gridSize).ToInt();
            var yMax = ((pos.y + range - offsetY) / gridSize).CeilToInt();

            GroupCtrl tarGroup;

            int bodyLayer = (int)LayerEnum.Hero;
            //  遍历范围内的格子
            for (int xIndex = xMin; xIndex <= xMax; xIndex++)
            {
                for (int yIndex = yMin; yIndex <= yMax; yIndex++)
                {
                    ScanNode gridNode = GridManager.GetScanNode(xIndex, yIndex);
                    if (gridNode.IsNotNull() && gridNode.AgentCount > 0)
                    {
                        // 遍历格子内的单位
                        FastBucket<LSInfluencer> agents = gridNode.LocatedAgents;
                        for (int i = 0; i < agents.PeakCount; i++)
                        {
                            if (agents.arrayAllocation[i])
                            {
                                LSAgent agent = agents[i].Agent;
                                if (agent.Body.Layer == bodyLayer)
                                {
                                    HeroAgent tar = (HeroAgent) agent;
                                    tarGroup = tar.groupCtrl;
                                    if (tar.IsActive)
                                    {
                                        // A null groupCtrl accepts active heroes of every team.
                                        if (groupCtrl == null || groupCtrl.IsEnemy(tarGroup))
                                        {
                                            // The square only narrows the cells;
                                            // IsInBeAttackedRange against pos and distance is the
                                            // real range test, so results come in cell order, not
                                            // by distance.
                                            if (tar.CanBeAttacked(validTarget) && tar.IsInBeAttackedRange(pos, distance))
                                            {
                                                list.Add(tar);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Nearest active hero to pos that is in an enemy group (any group when groupCtrl is null),
        /// within IsInBeAttackedRange and accepted by filter; unlike ScanEnemys there is no
        /// CanBeAttacked test here, so the filter must supply one if needed.
        /// </summary>
        public static HeroAgent ScanEnemy<T>(GroupCtrl groupCtrl, Vector2d pos, long distance, HeroFilter<T> filter, T param)
        {
            HeroAgent tar = null;
            long range = distance;

            long shortest = long.MaxValue;

            GroupCtrl tarGroup;
            long distance2 = 0;

            int bodyLayer = (int)LayerEnum.Hero;
            // 计算格子范围
            var offsetX = GridManager.OffsetX;
            var offsetY = GridManager.OffsetY;
            var gridSize = 4L;
            var xMin = ((pos.x - range - offsetX) / gridSize).ToInt();
            var xMax = ((pos.x + range - offsetX) / gridSize).CeilToInt();
            var yMin = ((pos.y - range - offsetY) / gridSize).ToInt();
            var yMax = ((pos.y + range - offsetY) / gridSize).CeilToInt();
            //  遍历范围内的格子
            for (int xIndex = xMin; xIndex <= xMax; xIndex++)
            {
                for (int yIndex = yMin; yIndex <= yMax; yIndex++)
                {
                    ScanNode gridNode = GridManager.GetScanNode(xIndex, yIndex);
                    if (gridNode.IsNotNull() && gridNode.AgentCount > 0)
                    {
                        // 遍历格子内的单位
                        FastBucket<LSInfluencer> agents = gridNode.LocatedAgents;
                        for (int i = 0; i < agents.PeakCount; i++)
                        {
                            if (agents.arrayAllocation[i])
                            {
                                LSAgent agent = agents[i].Agent;
                                if (agent.Body.Layer == bodyLayer)
                                {
                                    HeroAgent hero = (HeroAgent) agent;
                                    tarGroup = hero.groupCtrl;
                                    if (hero.IsActive)
                                    {
                                        if (groupCtrl == null || groupCtrl.IsEnemy(tarGroup))
                                        {
                                            if (hero.IsInBeAttackedRange(pos, distance) && filter(hero, tarGroup, param))
                                            {
                                                // The sort key is FastDistance from pos to the
                                                // hero's body, not a value from the range test.
                                                distance2 = pos.FastDistance(agent.Body.Position);
                                                if (distance2 < shortest)
                                                {
                                                    shortest = distance2;
                                                    tar = hero;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }

            return tar;
        }
    }
}
