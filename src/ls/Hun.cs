/*
 * Defines the pickup agent placed on the battle map and the creator that spawns it. Every creation
 * path builds a HunParam, and the shared Create(param) marks it as SpawnType.Hun, builds the agent
 * through AgentCreator and registers it with LSBattleManager.AddHun. OnInitialize then uses the
 * param's biggerCount to size both the physics radius and the visual scale.
 */
using UnityEngine;
using Lockstep;

namespace obneto.game.ls {
    public class HunAgent : Agent {
        [SerializeField]
        UIWidgetVisibleInCamera _widgetVisible;

        const long initHunRadius = 11141;
        const long addHunRadius = 13107; //Lockstep.FixedMath.Create(1) / 5;

        public UIWidgetVisibleInCamera widgetVisible {
            get {
                return _widgetVisible;
            }
        }

        public override bool createInfluencer {
            get {
                return true;
            }
        }

        IBlock _iBlock;



        public HunParam hunParam {
            get {
                return (HunParam)param;
            }
        }

        public int biggerCount {
            get {
                return hunParam.biggerCount;
            }
        }

        /// <summary>
        /// The body takes its contact mask from the shared hun block data before the size is set.
        /// </summary>
        protected override void OnInitialize() {
            _iBlock = LSData.hunBlock;
            Body.contactMask = _iBlock.contactMask;
            _widgetVisible.ResetBounds();
            Refresh();

            // The fixed-point scale grows linearly with biggerCount: One, plus addHunRadius once
            // for each count. With a biggerCount of 0 it is exactly One, so the radius equals
            // initHunRadius.
            long scale = FixedMath.One + FixedMath.Mul(addHunRadius, biggerCount);
            Body.SetRadius(FixedMath.Mul(initHunRadius, scale));


            float scaleFloat = scale.ToFloat();
            // The visual scale matches the physics scale. The two-argument Vector3 leaves z at 0.
            transform.localScale = new Vector3(scaleFloat, scaleFloat);
        }

        protected override void OnDeactivate() {
        }

        public void Refresh() {
        }

        protected override void OnAgentSetup() {
           
        }

        protected override void OnAgentDestroy() {
           
        }
    }

    public class HunCreator {

        /// <summary>
        /// Spawns a World-type agent at a random walkable position picked by the battle manager.
        /// </summary>
        public static HunAgent Create() {
            var manager = LSBattleManager.instance;
            Vector2d pos = manager.GetLSRandomWalkablePos();
            return Create(new HunParam() {
                bundleName = BattleLSScene.ls_hun,
                pos = pos,
                type = HunType.World
            });
        }

        /// <summary>
        /// Spawns a World-type agent at the walkable position the manager finds from heroPos along
        /// direct.
        /// </summary>
        public static HunAgent Create(Vector2d heroPos, Vector2d direct) {
            Vector2d pos = GetWalkablePosFromDirect(heroPos, direct);
            return Create(new HunParam() {
                bundleName = BattleLSScene.ls_hun,
                pos = pos,
                type = HunType.World
            });
        }

        public static Vector2d GetWalkablePosFromDirect(Vector2d heroPos, Vector2d direct) {
            var manager = LSBattleManager.instance;
            return manager.GetWalkablePosFromDirect(heroPos, direct);
        }
        
        /// <summary>
        /// Returns null, and spawns nothing, if the dead hero's position is not walkable. Otherwise
        /// the hero's biggerCount carries over, so the spawned agent is scaled to match.
        /// </summary>
        public static HunAgent CreateHunFromHeroDead(HeroAgent hero) {

            var manager = LSBattleManager.instance;
            var pos = hero.Body.Position;
            if (!LSBattleManager.instance.IsWalkable(pos)) {
                return null;
            }
            int biggerCount = hero.heroData.biggerCount;
            return Create(new HunParam() {
                bundleName = BattleLSScene.ls_hun,
                pos = pos,
                type = HunType.Hero,
                biggerCount = biggerCount
            });
        }

        public static HunAgent Create(HunParam param) {
            var manager = LSBattleManager.instance;
            param.spawnType = SpawnType.Hun;
            // The cast relies on SpawnType.Hun, set just above, making AgentCreator build a
            // HunAgent.
            HunAgent hun = (HunAgent)AgentCreator.Create(param);
            manager.AddHun(hun);
            return hun;
        }
    }
    public class HunParam : AgentParam {
        public HunType type;
        public int time;
        public int biggerCount;
    }

}
