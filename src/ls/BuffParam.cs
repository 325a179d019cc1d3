/*
 * Base values and per-level increments for one buff's duration, value and value2.
 */
using obneto.game.model;

namespace obneto.game.ls
{
    public class BuffParam
    {
        public BuffType type;
        public IBuff iBuff;
        public long duration;
        public long durationUpgrade;
        public long value;
        public long valueUpgrade;
        public long value2;
        public long value2Upgrade;
    }
}
