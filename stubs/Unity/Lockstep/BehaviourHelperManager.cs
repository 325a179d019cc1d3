// Stand-in for the Lockstep framework's BehaviourHelperManager: runs the lifecycle of the battle's helpers and
// hands every executed command to those that listen (recording it for the replay).
using System.Collections.Generic;
using msgmodel;

namespace Lockstep
{
    public static class BehaviourHelperManager
    {
        private static readonly List<BehaviourHelper> _helpers = new List<BehaviourHelper>();

        internal static void Initialize(FastList<BehaviourHelper> helpers)
        {
            _helpers.Clear();
            for (int i = 0; i < helpers.Count; i++)
                if (helpers[i])
                    _helpers.Add(helpers[i]);
            foreach (var h in _helpers.ToArray()) h.Initialize();
        }

        internal static void GameStart()
        {
            foreach (var h in _helpers.ToArray()) if (h) h.GameStart();
        }

        internal static void Simulate()
        {
            foreach (var h in _helpers.ToArray()) if (h) h.Simulate();
        }

        internal static void Visualize()
        {
            foreach (var h in _helpers.ToArray()) if (h) h.Visualize();
        }

        internal static void Deactivate()
        {
            foreach (var h in _helpers.ToArray()) if (h) h.Deactivate();
            _helpers.Clear();
        }

        public static void Execute(Command com)
        {
            ReplayManager.Record(com);
            foreach (var h in _helpers.ToArray())
                if (h && h.listenCommand)
                    h.Execute(com);
        }
    }
}
