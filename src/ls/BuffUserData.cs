/*
 * Pooled record of who applied a buff. Clone draws a new object from the pool and copies every
 * field, so each buff can own and later despawn its own copy. OnDespawn resets all fields for
 * reuse.
 */
namespace obneto.game.ls
{
    /// <summary>
    /// buff 的施加者信息
    /// </summary>
    public class BuffUserData : IPoolable
    {
        public HeroData heroData;
        public GroupCtrl groupCtrl;
        public long attackValue;
        public string attackName;
        public bool fengkoujiajiansu;

        public static BuffUserData Spawn()
        {
            return Pools.pools.buffUserData.Spawn();
        }

        public BuffUserData Clone()
        {
            var data = Spawn();
            data.heroData = heroData;
            data.groupCtrl = groupCtrl;
            data.attackValue = attackValue;
            data.attackName = attackName;
            data.fengkoujiajiansu = fengkoujiajiansu;
            return data;
        }

        public void OnDespawn()
        {
            heroData = null;
            groupCtrl = null;
            attackValue = 0;
            attackName = null;
            fengkoujiajiansu = false;
        }
    }
}
