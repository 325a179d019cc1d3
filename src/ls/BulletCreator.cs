/*
 * Spawns a bullet from the ls_bullet bundle at the attacker's position under the attacker's group.
 * Init then sets its target and fixes the damage.
 */
namespace obneto.game.ls
{
    public static class BulletCreator
    {
        /// <summary>
        /// 发射追踪子弹, 伤害在发射时计算
        /// </summary>
        public static BulletAgent Create(HeroAgent attacker, HeroAgent target)
        {
            var bullet = (BulletAgent)AgentCreator.Create(new AgentParam
            {
                bundleName = BattleLSScene.ls_bullet,
                spawnType = SpawnType.Bullet,
                agentCtrl = attacker.groupCtrl,
                pos = attacker.Body.Position,
            });
            bullet.Init(attacker, target);
            return bullet;
        }
    }
}
