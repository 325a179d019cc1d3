// Stand-in for the Lockstep framework's Vector2d: a 2D vector of 16.16 fixed numbers (x, y on the ground plane x, z).
using System;
using UnityEngine;

namespace Lockstep
{
    [Serializable]
    public struct Vector2d : IEquatable<Vector2d>
    {
        public long x;
        public long y;

        public static readonly Vector2d zero = new Vector2d(0L, 0L);
        public static readonly Vector2d right = new Vector2d(FixedMath.One, 0L);

        public Vector2d(long x, long y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2d(float x, float y) : this(FixedMath.Create(x), FixedMath.Create(y)) { }

        public Vector2d(Vector3 v) : this(v.x, v.z) { }

        // Squared distance in raw units (scale 2^32).
        public long FastDistance(Vector2d other)
        {
            long dx = other.x - x, dy = other.y - y;
            return dx * dx + dy * dy;
        }

        internal long FastMagnitude() => x * x + y * y;

        internal long Magnitude() => (long)FixedMath.ISqrt((ulong)FastMagnitude());

        public void Normalize()
        {
            long m = Magnitude();
            if (m == 0) return;
            x = (x << FixedMath.SHIFT_AMOUNT) / m;
            y = (y << FixedMath.SHIFT_AMOUNT) / m;
        }

        // Rotates by the angle whose cosine and sine are given (fixed).
        public void Rotate(long cos, long sin)
        {
            long nx = (x * cos - y * sin) >> FixedMath.SHIFT_AMOUNT;
            y = (x * sin + y * cos) >> FixedMath.SHIFT_AMOUNT;
            x = nx;
        }

        public void Lerp(long targetX, long targetY, long amount)
        {
            x += (targetX - x).Mul(amount);
            y += (targetY - y).Mul(amount);
        }

        public void Lerp(Vector2d target, long amount) => Lerp(target.x, target.y, amount);

        // A direction as a rotation and back: the two axes swap (rotation (1, 0) faces +y).
        public Vector2d ToRotation() => new Vector2d(y, x);

        public Vector3 ToVector3(float height) => new Vector3(x.ToFloat(), height, y.ToFloat());

        public static Vector2d operator +(Vector2d a, Vector2d b) => new Vector2d(a.x + b.x, a.y + b.y);
        public static Vector2d operator -(Vector2d a, Vector2d b) => new Vector2d(a.x - b.x, a.y - b.y);
        public static Vector2d operator *(Vector2d a, long f) => new Vector2d(a.x.Mul(f), a.y.Mul(f));
        public static Vector2d operator /(Vector2d a, int i) => new Vector2d(a.x / i, a.y / i);
        public static bool operator ==(Vector2d a, Vector2d b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2d a, Vector2d b) => !(a == b);

        public bool Equals(Vector2d other) => this == other;
        public override bool Equals(object obj) => obj is Vector2d v && this == v;
        public override int GetHashCode() => x.GetHashCode() * 31 + y.GetHashCode();
        public override string ToString() => "(" + x.ToFloat() + ", " + y.ToFloat() + ")";
    }
}
