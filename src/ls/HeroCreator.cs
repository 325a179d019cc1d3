/*
 * Builds a HeroParam for a unit and passes it to AgentCreator, casting the result to HeroAgent.
 * The second Create first adds the unit to the eater group's eaten-unit record. It then spawns the
 * hero at the hun's body position as a Summon.
 */
using Lockstep;
using obneto.game.model;

namespace obneto.game.ls
{
    public static class HeroCreator
    {
        /// <param name="formationIndex">阵形位置, 4 是队长 (中心)</param>
        public static HeroAgent Create(GroupCtrl group, Vector2d pos, IUnit iUnit, int level, int formationIndex, HeroBornType bornType)
        {
            var param = new HeroParam
            {
                bundleName = BattleLSScene.ls_hero,
                spawnType = iUnit.amTypeEnum == obneto.game.ls.AmType.Air ? SpawnType.AgentAir : SpawnType.Agent,
                agentCtrl = group,
                pos = pos,
                iUnit = iUnit,
                level = level,
                formationIndex = formationIndex,
                bornType = bornType,
            };
            return (HeroAgent)AgentCreator.Create(param);
        }

        /// <summary>
        /// 吃魂后在魂的位置生成英雄
        /// </summary>
        public static HeroAgent Create(HunAgent hun, HeroAgent eater, IUnit iUnit, int level, int formationIndex)
        {
            var group = eater.groupCtrl;
            group.AddEatHunUnit(iUnit);
            return Create(group, hun.Body.Position, iUnit, level, formationIndex, HeroBornType.Summon);
        }
    }
}
