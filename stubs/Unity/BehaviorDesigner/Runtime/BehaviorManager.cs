// Stand-in for Behavior Designer's BehaviorManager: ticks every enabled behavior tree, in the order they were
// enabled; with UpdateInterval Manual only when Tick() is called (the battle does once a lockstep frame).
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public enum UpdateIntervalType
    {
        EveryFrame,
        Manual
    }

    public class BehaviorManager : MonoBehaviour
    {
        public static BehaviorManager instance;

        private readonly List<BehaviorTree> _trees = new List<BehaviorTree>();

        public UpdateIntervalType UpdateInterval { get; set; }

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            if (instance == this) instance = null;
        }

        private void Update()
        {
            if (UpdateInterval == UpdateIntervalType.EveryFrame)
                Tick();
        }

        public void Tick()
        {
            // trees enabled during the tick run in it too; disabled ones leave a null to drop afterwards
            for (int i = 0; i < _trees.Count; i++)
                if (_trees[i] != null)
                    _trees[i].Tick();
            _trees.RemoveAll(t => t == null);
        }

        internal static void Register(BehaviorTree tree)
        {
            if (!instance)
                new GameObject("Behavior Manager").AddComponent<BehaviorManager>();
            instance._trees.Add(tree);
        }

        internal static void Unregister(BehaviorTree tree)
        {
            if (!instance) return;
            int i = instance._trees.IndexOf(tree);
            if (i >= 0) instance._trees[i] = null;
        }
    }
}
