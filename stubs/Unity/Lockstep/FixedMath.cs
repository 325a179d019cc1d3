// Stand-in for the Lockstep framework's FixedMath: 16.16 fixed-point numbers held in long, integer-only trig.
using System;

namespace Lockstep
{
    public static class FixedMath
    {
        internal const int SHIFT_AMOUNT = 16;
        public const long One = 1L << SHIFT_AMOUNT;
        internal const long Half = One >> 1;

        public static long Create(int i) => (long)i << SHIFT_AMOUNT;
        public static long Create(long i) => i << SHIFT_AMOUNT;
        public static long Create(float f) => (long)Math.Round((double)f * One);

        public static long Add(this long f1, long f2) => f1 + f2;
        public static long Sub(this long f1, long f2) => f1 - f2;
        public static long Mul(this long f1, long f2) => (f1 * f2) >> SHIFT_AMOUNT;
        public static long Mul(this long f1, int i) => f1 * i;
        public static long Div(this long f1, long f2) => (f1 << SHIFT_AMOUNT) / f2;
        public static long Div(this long f1, int i) => f1 / i;
        public static long Min(long f1, long f2) => f1 < f2 ? f1 : f2;

        public static int ToInt(this long f1) => (int)(f1 >> SHIFT_AMOUNT);
        public static int CeilToInt(this long f1) => (int)((f1 + One - 1) >> SHIFT_AMOUNT);
        public static float ToFloat(this long f1) => f1 / (float)One;

        // Integer square root (floor).
        internal static ulong ISqrt(ulong n)
        {
            if (n < 2) return n;
            ulong x = (ulong)Math.Sqrt(n);
            while (x * x > n) x--;
            while ((x + 1) * (x + 1) <= n) x++;
            return x;
        }

        public static class Trig
        {
            // Q30 arithmetic: only integers, so every machine gets the same bits.
            private const int Q = 30;
            private const long QPi = 3373259427L;
            private const long QHalfPi = QPi / 2;
            private const long QTwoPi = QPi * 2;

            public static long Sin(long rad) => SinQ(rad << (Q - SHIFT_AMOUNT));

            public static long Cos(long rad) => SinQ((rad << (Q - SHIFT_AMOUNT)) + QHalfPi);

            private static long SinQ(long x)
            {
                x %= QTwoPi;
                if (x < 0) x += QTwoPi;
                bool neg = false;
                if (x >= QPi) { x -= QPi; neg = true; }
                if (x > QHalfPi) x = QPi - x;
                long x2 = (x * x) >> Q;
                long term = x, sum = x;
                for (int n = 2; n <= 12; n += 2)
                {
                    term = -((term * x2) >> Q) / (n * (n + 1));
                    sum += term;
                }
                long r = (sum + (1L << (Q - SHIFT_AMOUNT - 1))) >> (Q - SHIFT_AMOUNT);
                return neg ? -r : r;
            }
        }
    }
}
