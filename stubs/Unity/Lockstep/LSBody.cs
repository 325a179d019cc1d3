// Stand-in for the Lockstep framework's LSBody: a circle on the ground plane that PhysicsManager pushes and checks
// for contacts each tick; layer-0 bodies are static obstacles.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lockstep
{
    public class LSBody : MonoBehaviour
    {
        private static int _nextId;

        [SerializeField] private int _layer;
        public Vector3 _rotationOffset;
        public int contactId;
        public int contactMask;
        public int colliderId = -1;
        public bool hasColliderId;
        public bool ignoreLayer0;
        public event Action<LSBody> onContactEnter;

        // simulation state: not copied by Instantiate
        [NonSerialized] private Vector2d _position;
        [NonSerialized] private Vector2d _rotation = new Vector2d(FixedMath.One, 0L);
        [NonSerialized] private Vector2d _lastPosition;
        private readonly List<GridNode> _blockedNodes = new List<GridNode>();
        [NonSerialized] private bool _blocking;
        [NonSerialized] private Vector2d _blockedPosition;
        [NonSerialized] private long _blockedRadius;
        [NonSerialized] internal int _id;
        [NonSerialized] internal int _bucketIndex = -1;
        [NonSerialized] internal bool _immovable;
        // The body that stopped this one in the last tick (for Move.CanCollisionStop).
        [NonSerialized] internal LSBody _collidedWith;

        [field: NonSerialized] public LSAgent Agent { get; private set; }
        public long Radius { get; private set; } = FixedMath.Half;
        public int Priority { get; set; }
        public long HeightPos { get; set; }
        public int Layer { get => _layer; set => _layer = value; }
        public int LayerMask => 1 << _layer;
        // Layer-0 (or static) bodies that are not triggers block others and the grid.
        internal bool IsObstacle => (_layer == 0 || _immovable) && contactMask == 0;

        public Vector2d Position
        {
            get => _position;
            set => _position = value;
        }

        // A unit vector; (1, 0) faces +y. A zero vector keeps the old rotation.
        public Vector2d Rotation
        {
            get => _rotation;
            set
            {
                if (value.x == 0 && value.y == 0) return;
                value.Normalize();
                _rotation = value;
            }
        }

        internal void Setup(LSAgent agent) => Agent = agent;

        public void SetRadius(long radius) => Radius = radius;

        public void Rotate(long cos, long sin)
        {
            var r = _rotation;
            r.Rotate(cos, sin);
            Rotation = r;
        }

        public void Initialize(Vector2d position, Vector2d rotation, bool isDynamic)
        {
            if (_bucketIndex >= 0) Deactivate();
            _id = ++_nextId;
            _immovable = !isDynamic;
            _position = position;
            _lastPosition = position;
            Rotation = rotation;
            _collidedWith = null;
            _bucketIndex = PhysicsManager.DynamicSimObjects.Add(this);
        }

        internal void Deactivate()
        {
            if (_bucketIndex < 0) return;
            PhysicsManager.DynamicSimObjects.RemoveAt(_bucketIndex);
            _bucketIndex = -1;
            UpdateBlocking();
        }

        // Keeps the grid nodes whose centre lies in this obstacle (and the node under its centre) unwalkable.
        internal void UpdateBlocking()
        {
            bool block = _bucketIndex >= 0 && IsObstacle;
            if (block == _blocking && (!block || _blockedPosition == _position && _blockedRadius == Radius)) return;
            foreach (var node in _blockedNodes)
                node._obstacles--;
            _blockedNodes.Clear();
            _blocking = block;
            _blockedPosition = _position;
            _blockedRadius = Radius;
            if (!block) return;
            int x0 = (_position.x - Radius - GridManager.OffsetX).ToInt(), x1 = (_position.x + Radius - GridManager.OffsetX).ToInt();
            int y0 = (_position.y - Radius - GridManager.OffsetY).ToInt(), y1 = (_position.y + Radius - GridManager.OffsetY).ToInt();
            long r2 = Radius * Radius;
            for (int y = y0; y <= y1; y++)
                for (int x = x0; x <= x1; x++)
                {
                    var node = GridManager.GetNode(x, y);
                    if (node != null && (node.WorldPos.FastDistance(_position) < r2 || node == GridManager.GetNode(_position.x, _position.y)))
                    {
                        node._obstacles++;
                        _blockedNodes.Add(node);
                    }
                }
        }

        internal void OnContact(LSBody other) => onContactEnter?.Invoke(other);

        internal void StartTick() => _lastPosition = _position;

        public void LerpOverReset() => _lastPosition = _position;

        // Puts the transform at the body, between the last two ticks.
        internal void Visualize()
        {
            var p = _lastPosition;
            p.Lerp(_position, FixedMath.Create(LockstepManager.tickProgress));
            transform.position = new Vector3(p.x.ToFloat(), HeightPos.ToFloat(), p.y.ToFloat());
            float yaw = Mathf.Atan2(_rotation.y.ToFloat(), _rotation.x.ToFloat()) * Mathf.Rad2Deg;
            transform.eulerAngles = new Vector3(_rotationOffset.x, _rotationOffset.y + yaw, _rotationOffset.z);
        }
    }
}
