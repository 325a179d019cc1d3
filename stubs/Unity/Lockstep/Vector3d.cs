// Stand-in for the Lockstep framework's Vector3d: a ground position (x, y) plus a height z, in 16.16 fixed numbers.
namespace Lockstep
{
    public struct Vector3d
    {
        public long x;
        public long y;
        public long z;

        public Vector3d(long x, long y, long z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector2d ToVector2d() => new Vector2d(x, y);
    }
}
