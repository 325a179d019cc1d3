// Stand-in for the Lockstep framework's Move ability: walks the agent's body toward a destination at Speed
// (fixed units a second), over walkable grid nodes (A* when CanPathfind), turning it when CanTurn.
using System;
using System.Collections.Generic;

namespace Lockstep
{
    public class Move : Ability
    {
        private const long TurnRate = 26214;
        private const long GroupTightRadius = 4 * FixedMath.One;
        private static readonly List<Move> _pending = new List<Move>();
        private static int _nextGroupId;

        [NonSerialized] private Vector2d _destination;
        private readonly List<Vector2d> _path = new List<Vector2d>();
        [NonSerialized] private int _pathIndex;
        [NonSerialized] private AgentController _pendingGroup;
        [NonSerialized] private int _groupId;

        public long Speed { get; set; }
        [field: NonSerialized] public bool IsMoving { get; private set; }
        [field: NonSerialized] public bool Arrived { get; private set; }
        [field: NonSerialized] public bool MoveOnGroupProcessed { get; private set; }
        public bool CanPathfind { get; set; }
        public bool CanTurn { get; set; } = true;
        public bool CanCollisionStop { get; set; } = true;
        public long StopMultiplier { get; set; } = FixedMath.One / 4;
        public bool isFly;
        public event System.Action onStartMove;
        public event System.Action onStopMove;

        private LSBody Body => Agent.Body;

        public override void Initialize()
        {
            IsMoving = false;
            Arrived = false;
            MoveOnGroupProcessed = false;
            _pendingGroup = null;
            _groupId = 0;
            _path.Clear();
        }

        public override void Deactivate()
        {
            IsMoving = false;
            Arrived = false;
            _path.Clear();
            CancelGroupMove();
        }

        public void StartMove(Vector2d destination)
        {
            CancelGroupMove();
            StartMove(destination, 0);
        }

        private void CancelGroupMove()
        {
            if (!MoveOnGroupProcessed) return;
            MoveOnGroupProcessed = false;
            _pendingGroup = null;
            _pending.Remove(this);
        }

        // With a group (an AgentController) the move is resolved at the start of the next tick with the other
        // members that moved with the same group: a tight group keeps its shape.
        public void StartFormalMove(Vector2d destination, AgentController group)
        {
            if (group == null)
            {
                StartMove(destination);
                return;
            }
            CancelGroupMove();
            _destination = destination;
            _pendingGroup = group;
            Arrived = false;
            MoveOnGroupProcessed = true;
            _pending.Add(this);
        }

        public void StopMove() => StopMove(true);

        // arrived: whether the agent counts as having reached its destination.
        public void StopMove(bool arrived)
        {
            CancelGroupMove();
            Arrived = arrived;
            _path.Clear();
            if (!IsMoving) return;
            IsMoving = false;
            onStopMove?.Invoke();
        }

        private void StartMove(Vector2d destination, int groupId)
        {
            _destination = GridManager.Clamp(destination);
            _groupId = groupId;
            Arrived = false;
            _path.Clear();
            _pathIndex = 0;
            if (CanPathfind && !isFly && !LineWalkable(Body.Position, _destination))
                FindPath(Body.Position, _destination, _path);
            Body._collidedWith = null;
            if (IsMoving) return;
            IsMoving = true;
            onStartMove?.Invoke();
        }

        internal static void ProcessGroups()
        {
            while (_pending.Count > 0)
            {
                var group = _pending[0]._pendingGroup;
                var members = _pending.FindAll(m => m._pendingGroup == group);
                _pending.RemoveAll(m => m._pendingGroup == group);
                long cx = 0, cy = 0;
                foreach (var m in members)
                {
                    cx += m.Body.Position.x;
                    cy += m.Body.Position.y;
                }
                var center = new Vector2d(cx / members.Count, cy / members.Count);
                bool tight = true;
                foreach (var m in members)
                    if (m.Body.Position.FastDistance(center) > GroupTightRadius * GroupTightRadius)
                        tight = false;
                int id = ++_nextGroupId;
                foreach (var m in members)
                {
                    var dest = m._destination;
                    if (tight && members.Count > 1)
                    {
                        var offset = dest + (m.Body.Position - center);
                        if (m.isFly || GridManager.IsWalkable(offset)) dest = offset;
                    }
                    m.MoveOnGroupProcessed = false;
                    m._pendingGroup = null;
                    m.StartMove(dest, id);
                }
            }
        }

        public override void Simulate()
        {
            var collided = Body._collidedWith;
            Body._collidedWith = null;
            if (!IsMoving) return;

            var pos = Body.Position;
            bool final = _pathIndex >= _path.Count;
            var target = final ? _destination : _path[_pathIndex];
            var delta = target - pos;
            long dist = delta.Magnitude();
            long step = Speed / LockstepManager.FrameRate;

            if (final && CanCollisionStop && collided != null && StopsAt(collided, pos))
            {
                StopMove(true);
                return;
            }
            if (dist <= step)
            {
                if (TryMoveTo(target))
                {
                    if (final) StopMove(true);
                    else _pathIndex++;
                }
                else
                {
                    StopMove(false);
                }
                return;
            }
            if (final && dist <= Body.Radius.Mul(StopMultiplier))
            {
                StopMove(true);
                return;
            }

            var dir = delta;
            dir.Normalize();
            if (CanTurn)
            {
                var rot = Body.Rotation;
                rot.Lerp(dir.y, dir.x, TurnRate);
                Body.Rotation = rot;
            }
            var next = pos + dir * step;
            if (!TryMoveTo(next) && !TryMoveTo(new Vector2d(next.x, pos.y)) && !TryMoveTo(new Vector2d(pos.x, next.y)))
                StopMove(false);
        }

        // Stops when pushed by a standing agent near the destination, or one that arrived with the same group move.
        private bool StopsAt(LSBody other, Vector2d pos)
        {
            var otherMove = other.Agent != null ? other.Agent.GetAbility<Move>() : null;
            if (otherMove != null && otherMove.IsMoving) return false;
            if (otherMove != null && _groupId != 0 && otherMove._groupId == _groupId && otherMove.Arrived) return true;
            long near = (Body.Radius + other.Radius) * 2;
            return pos.FastDistance(_destination) <= near * near;
        }

        private bool TryMoveTo(Vector2d pos)
        {
            pos = GridManager.Clamp(pos);
            if (!isFly && GridManager.GridSize > 0 && !GridManager.IsWalkable(pos) && GridManager.IsWalkable(Body.Position))
                return false;
            Body.Position = pos;
            return true;
        }

        private static bool LineWalkable(Vector2d from, Vector2d to)
        {
            var delta = to - from;
            int steps = (int)(delta.Magnitude() / FixedMath.Half) + 1;
            for (int i = 1; i <= steps; i++)
                if (!GridManager.IsWalkable(from + new Vector2d(delta.x * i / steps, delta.y * i / steps)))
                    return false;
            return true;
        }

        // A* over the grid nodes (8 neighbours); leaves the node centres to walk through, the last node excluded.
        private static void FindPath(Vector2d from, Vector2d to, List<Vector2d> path)
        {
            var start = GridManager.GetNode(from.x, from.y);
            var goal = GridManager.GetNode(to.x, to.y);
            if (start == null || goal == null || goal.Unwalkable) return;
            int size = GridManager.GridSize, w = GridManager.Width;
            var cost = new int[size];
            var came = new int[size];
            for (int i = 0; i < size; i++) cost[i] = int.MaxValue;
            int s = start.gridY * w + start.gridX, g = goal.gridY * w + goal.gridX;
            var open = new SortedSet<(int f, int seq, int node)>();
            int seq = 0;
            cost[s] = 0;
            came[s] = -1;
            open.Add((0, seq++, s));
            while (open.Count > 0)
            {
                var cur = open.Min;
                open.Remove(cur);
                int n = cur.node;
                if (n == g) break;
                int nx = n % w, ny = n / w;
                for (int dy = -1; dy <= 1; dy++)
                    for (int dx = -1; dx <= 1; dx++)
                    {
                        if (dx == 0 && dy == 0) continue;
                        var node = GridManager.GetNode(nx + dx, ny + dy);
                        if (node == null || node.Unwalkable) continue;
                        if (dx != 0 && dy != 0 && (GridManager.GetNode(nx + dx, ny).Unwalkable || GridManager.GetNode(nx, ny + dy).Unwalkable)) continue;
                        int m = node.gridY * w + node.gridX;
                        int c = cost[n] + (dx != 0 && dy != 0 ? 14 : 10);
                        if (c >= cost[m]) continue;
                        cost[m] = c;
                        came[m] = n;
                        int hx = Math.Abs(node.gridX - goal.gridX), hy = Math.Abs(node.gridY - goal.gridY);
                        open.Add((c + 10 * Math.Max(hx, hy) + 4 * Math.Min(hx, hy), seq++, m));
                    }
            }
            if (cost[g] == int.MaxValue) return;
            for (int n = came[g]; n >= 0 && n != s; n = came[n])
                path.Insert(0, GridManager.Grid[n].WorldPos);
        }
    }
}
