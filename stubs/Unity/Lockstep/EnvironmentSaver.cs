// Stand-in for the Lockstep framework's EnvironmentSaver: a scene component that puts the map's saved bodies,
// objects and agents into the simulation when the battle initializes (Apply, then LateApply).
using UnityEngine;

namespace Lockstep
{
    public class EnvironmentSaver : MonoBehaviour
    {
        internal void Apply() => OnApply();

        internal void LateApply() => OnLateApply();

        protected virtual void OnSave() { }

        protected virtual void OnApply() { }

        protected virtual void OnLateApply() { }
    }
}
