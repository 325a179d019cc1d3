// Stand-in for the Lockstep framework's PhysicsManager: each tick pushes overlapping circle bodies apart
// (lower Priority yields, layer-0 obstacles never move) and raises contact events.
using System.Collections.Generic;

namespace Lockstep
{
    public static class PhysicsManager
    {
        public static readonly FastBucket<LSBody> DynamicSimObjects = new FastBucket<LSBody>();
        private static HashSet<long> _contacts = new HashSet<long>();
        private static HashSet<long> _nextContacts = new HashSet<long>();
        private static readonly List<LSBody> _enters = new List<LSBody>();

        // Seconds one tick takes (used as smoothing time by visuals).
        public static float LerpTime => 1f / LockstepManager.FrameRate;

        internal static void Reset()
        {
            var bodies = DynamicSimObjects;
            for (int i = 0; i < bodies.PeakCount; i++)
                if (bodies.arrayAllocation[i])
                    bodies[i].Deactivate();
            bodies.Clear();
            _contacts.Clear();
        }

        internal static void UpdateObstacles()
        {
            var bodies = DynamicSimObjects;
            for (int i = 0; i < bodies.PeakCount; i++)
                if (bodies.arrayAllocation[i])
                    bodies[i].UpdateBlocking();
        }

        internal static void StartTick()
        {
            var bodies = DynamicSimObjects;
            for (int i = 0; i < bodies.PeakCount; i++)
                if (bodies.arrayAllocation[i])
                    bodies[i].StartTick();
        }

        internal static void Simulate()
        {
            UpdateObstacles();
            var bodies = DynamicSimObjects;
            _nextContacts.Clear();
            for (int i = 0; i < bodies.PeakCount; i++)
            {
                if (!bodies.arrayAllocation[i]) continue;
                for (int j = i + 1; j < bodies.PeakCount; j++)
                {
                    if (!bodies.arrayAllocation[j]) continue;
                    Collide(bodies[i], bodies[j]);
                }
            }
            var t = _contacts;
            _contacts = _nextContacts;
            _nextContacts = t;

            for (int i = 0; i < _enters.Count; i += 2)
            {
                LSBody a = _enters[i], b = _enters[i + 1];
                if (a._bucketIndex >= 0 && b._bucketIndex >= 0) a.OnContact(b);
                if (a._bucketIndex >= 0 && b._bucketIndex >= 0) b.OnContact(a);
            }
            _enters.Clear();

            for (int i = 0; i < bodies.PeakCount; i++)
                if (bodies.arrayAllocation[i] && !bodies[i].IsObstacle)
                    bodies[i].Position = GridManager.Clamp(bodies[i].Position);
        }

        private static void Collide(LSBody a, LSBody b)
        {
            long dx = b.Position.x - a.Position.x, dy = b.Position.y - a.Position.y, r = a.Radius + b.Radius;
            if (dx >= r || dx <= -r || dy >= r || dy <= -r) return;
            long dist2 = dx * dx + dy * dy;
            if (dist2 >= r * r) return;

            if ((a.contactId & b.contactMask) != 0 || (b.contactId & a.contactMask) != 0)
            {
                long key = a._id < b._id ? ((long)a._id << 32) | (uint)b._id : ((long)b._id << 32) | (uint)a._id;
                _nextContacts.Add(key);
                if (!_contacts.Contains(key))
                {
                    _enters.Add(a);
                    _enters.Add(b);
                }
                return;
            }
            if ((a.contactMask | b.contactMask) != 0) return;
            if (a.hasColliderId && b.hasColliderId && a.colliderId != -1 && a.colliderId == b.colliderId) return;

            bool aObstacle = a.IsObstacle, bObstacle = b.IsObstacle;
            if (aObstacle && bObstacle) return;
            if (aObstacle && b.ignoreLayer0 || bObstacle && a.ignoreLayer0) return;

            long dist = (long)FixedMath.ISqrt((ulong)dist2);
            long nx, ny;
            if (dist == 0)
            {
                nx = FixedMath.One;
                ny = 0;
            }
            else
            {
                nx = (dx << FixedMath.SHIFT_AMOUNT) / dist;
                ny = (dy << FixedMath.SHIFT_AMOUNT) / dist;
            }
            long overlap = r - dist;
            // share of the push that b takes
            long bShare = aObstacle || !bObstacle && a.Priority > b.Priority ? FixedMath.One
                : bObstacle || a.Priority < b.Priority ? 0 : FixedMath.Half;
            long pushB = overlap.Mul(bShare), pushA = overlap - pushB;
            if (pushA > 0)
            {
                a.Position = new Vector2d(a.Position.x - nx.Mul(pushA), a.Position.y - ny.Mul(pushA));
                a._collidedWith = b;
            }
            if (pushB > 0)
            {
                b.Position = new Vector2d(b.Position.x + nx.Mul(pushB), b.Position.y + ny.Mul(pushB));
                b._collidedWith = a;
            }
        }
    }
}
