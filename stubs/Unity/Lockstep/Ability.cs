// Stand-in for the Lockstep framework's Ability: a component of an agent that takes part in its ticks (e.g. Move).
using UnityEngine;

namespace Lockstep
{
    public class Ability : MonoBehaviour
    {
        public LSAgent Agent { get; private set; }

        internal void Setup(LSAgent agent)
        {
            Agent = agent;
            OnSetup();
        }

        protected virtual void OnSetup() { }

        public virtual void Initialize() { }

        public virtual void Simulate() { }

        public virtual void Deactivate() { }
    }
}
