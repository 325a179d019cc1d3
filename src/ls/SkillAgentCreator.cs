/*
 * Spawns the captain's hook as a Bullet agent at the hero's position, facing dir, then initializes
 * it with the group's captainSkill.
 */
using Lockstep;

namespace obneto.game.ls
{
    public static class SkillAgentCreator
    {
        /// <summary>
        /// 队长的飞钩
        /// </summary>
        public static SkillFeigouAgent CreateFeigou(GroupCtrl group, HeroAgent hero, Vector2d dir)
        {
            var agent = (SkillFeigouAgent)AgentCreator.Create(new AgentParam
            {
                bundleName = BattleLSScene.ls_skillfeigou,
                spawnType = SpawnType.Bullet,
                agentCtrl = group,
                pos = hero.Body.Position,
                rot = dir.ToRotation(),
            });
            // The skill level comes from group.kingCur, not from the hero.
            agent.Init(hero, group.captainSkill, group.kingCur.level, dir);
            return agent;
        }
    }
}
