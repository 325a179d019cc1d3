/*
 * One active buff instance, taken from a pool. Despawning also returns its userData to that data's
 * pool, so a buff owns its userData. BuffSystem treats a frameLeft of int.MaxValue as never
 * expiring.
 */
using obneto.game.model;

namespace obneto.game.ls
{
    public class Buff : IPoolable
    {
        public BuffType type;
        public IBuff iBuff;
        public long value;
        public long value2;
        public BuffUserData userData;
        /// <summary>
        /// 来源 (IBuffParams.idHash)
        /// </summary>
        public int sourceHash;
        /// <summary>
        /// 剩余帧数
        /// </summary>
        public int frameLeft;

        public void OnDespawn()
        {
            if (userData != null)
            {
                Pools.pools.buffUserData.Despawn(userData);
                userData = null;
            }
            iBuff = null;
        }
    }
}
