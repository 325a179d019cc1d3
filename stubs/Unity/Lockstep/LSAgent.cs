// Stand-in for the Lockstep framework's LSAgent: a simulated unit with a body, abilities and a controller.
using System;
using System.Text;
using msgmodel;
using UnityEngine;

namespace Lockstep
{
    public class LSAgent : MonoBehaviour
    {
        private Ability[] _abilities = new Ability[0];
        [NonSerialized] private LSInfluencer _influencer;
        [NonSerialized] internal int _globalIndex = -1;

        public LSBody Body { get; private set; }
        [field: NonSerialized] public bool Setuped { get; private set; }
        [field: NonSerialized] public bool IsActive { get; private set; }
        [field: NonSerialized] public AgentController Controller { get; internal set; }
        [field: NonSerialized] public int LocalID { get; internal set; } = -1;

        public virtual bool createInfluencer => false;

        public T GetAbility<T>() where T : Ability
        {
            foreach (var a in _abilities)
                if (a is T t)
                    return t;
            return null;
        }

        public virtual void Setup()
        {
            Body = GetComponent<LSBody>() ?? gameObject.AddComponent<LSBody>();
            Body.Setup(this);
            _abilities = GetComponents<Ability>();
            foreach (var a in _abilities)
                a.Setup(this);
            Setuped = true;
        }

        public virtual void Initialize(Vector2d pos, Vector2d rot)
        {
            IsActive = true;
            Body.Initialize(pos, rot, true);
            foreach (var a in _abilities)
                a.Initialize();
            if (createInfluencer)
                _influencer = new LSInfluencer(this);
            AgentController.Activate(this);
        }

        public virtual void Simulate()
        {
            foreach (var a in _abilities)
                if (IsActive)
                    a.Simulate();
        }

        internal void UpdateInfluencer() => _influencer?.Locate();

        public virtual void Visualize()
        {
            Body.Visualize();
        }

        public virtual void Execute(Command com) { }

        public virtual void Deactivate() => Detach();

        // Takes the agent out of the simulation (also used when the battle ends, without the game's hooks).
        internal void Detach()
        {
            if (!IsActive) return;
            IsActive = false;
            foreach (var a in _abilities)
                a.Deactivate();
            Body.Deactivate();
            _influencer?.Remove();
            _influencer = null;
            AgentController.Deactivate(this);
        }

        public virtual int GetStateHash()
        {
            int result = 17;
            result = result * 23 + Body.Position.GetHashCode();
            result = result * 23 + Body.Rotation.GetHashCode();
            return result;
        }

        public virtual void GetStateHashString(StringBuilder sb)
        {
            sb.Append(name).Append(" pos").Append(Body.Position).Append(" rot").Append(Body.Rotation);
        }
    }
}
