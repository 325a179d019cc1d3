// Stand-in for the Lockstep framework's BehaviourHelper: a scene component that joins the lockstep lifecycle.
using msgmodel;
using UnityEngine;

namespace Lockstep
{
    public class BehaviourHelper : MonoBehaviour
    {
        // When set, commands are passed to OnExecute.
        public bool listenCommand;

        internal void Initialize() => OnInitialize();
        internal void GameStart() => OnGameStart();
        internal void Simulate() => OnSimulate();
        internal void Visualize() => OnVisualize();
        internal void Deactivate() => OnDeactivate();
        internal void Execute(Command com) => OnExecute(com);

        protected virtual void OnInitialize() { }
        protected virtual void OnGameStart() { }
        protected virtual void OnSimulate() { }
        protected virtual void OnVisualize() { }
        protected virtual void OnDeactivate() { }
        protected virtual void OnExecute(Command com) { }
    }
}
