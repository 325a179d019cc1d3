/*
 * Keeps one shared xorshift32 state, so every battle seeded with the same SetSeed value draws the
 * same sequence. Also holds small Unity helpers.
 */
using Lockstep;
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 战斗内确定性随机 (每场战斗以种子初始化) 和小工具
    /// </summary>
    public static class LSUtility
    {
        static uint _state = 1;

        public static void SetSeed(uint seed)
        {
            // Under xorshift a zero state would stay zero for ever, so a zero seed is replaced by
            // a fixed nonzero value.
            _state = seed == 0 ? 0x9E3779B9u : seed;
        }

        static uint Next()
        {
            // xorshift32
            uint x = _state;
            x ^= x << 13;
            x ^= x >> 17;
            x ^= x << 5;
            _state = x;
            return x;
        }

        public static int GetRandom(int n)
        {
            // The result is in 0..n-1; for example n=6 gives Next()%6. An n of 0 or less returns 0
            // without advancing the state.
            return n <= 0 ? 0 : (int)(Next() % (uint)n);
        }

        /// <summary>
        /// [0, 1) 定点数
        /// </summary>
        public static long GetRandomOne()
        {
            // Keeps the top 16 bits of a draw, giving 0..65535.
            return Next() >> 16;
        }

        public static long RandomRange(long min, long max)
        {
            if (max <= min)
                return min;
            // Two draws form a 64-bit value, which is reduced modulo max-min; for example min=10,
            // max=15 gives 10 + r%5.
            ulong r = ((ulong)Next() << 32) | Next();
            return min + (long)(r % (ulong)(max - min));
        }

        public static int RandomRange(int min, int max)
        {
            return max <= min ? min : min + GetRandom(max - min);
        }

        public static bool IsNull(object obj)
        {
            var o = obj as Object;
            // Destroyed Unity objects also count as null, through their overloaded bool.
            return obj == null || (o is Object && !o);
        }

        public static void SetActiveIfNot(this GameObject go, bool active)
        {
            if (go && go.activeSelf != active)
                go.SetActive(active);
        }
    }
}
