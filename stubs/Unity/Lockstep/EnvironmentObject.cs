// Stand-in for the Lockstep framework's EnvironmentObject: a map object told when the environment is applied.
using UnityEngine;

namespace Lockstep
{
    public class EnvironmentObject : MonoBehaviour
    {
        public void Initialize() => OnInitialize();

        public void LateInitialize() => OnLateInitialize();

        protected virtual void OnInitialize() { }

        protected virtual void OnLateInitialize() { }
    }
}
