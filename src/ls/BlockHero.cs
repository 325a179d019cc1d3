/*
 * Pooled record of one hero inside a block and the frame it entered. Despawning drops the hero
 * reference.
 */
namespace obneto.game.ls
{
    /// <summary>
    /// 在障碍物范围内的英雄
    /// </summary>
    public class BlockHero : IPoolable
    {
        public HeroAgent hero;
        public int enterFrame;

        public void OnDespawn()
        {
            hero = null;
        }
    }
}
