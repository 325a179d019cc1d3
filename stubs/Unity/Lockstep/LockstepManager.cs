// Stand-in for the Lockstep framework's LockstepManager: the battle's fixed-rate tick (15 a second) and its
// lifecycle; the game decides through canAdvanceFrame whether the next frame may run and runs its commands in onFrame.
using System;
using UnityEngine;

namespace Lockstep
{
    public static class LockstepManager
    {
        public const int FrameRate = 15;
        private const float TickSeconds = 1f / FrameRate;
        private const int MaxTicksPerUpdate = 4;
        private static float _accumulated;

        // Whether frame FrameCount may run now (null: always).
        public static Func<bool> canAdvanceFrame;
        // Runs the commands of frame FrameCount.
        public static Action<int> onFrame;

        public static int FrameCount { get; private set; }
        public static bool GameStarted { get; private set; }
        // How far (0..1) the time is between the last tick and the next, for visual interpolation.
        internal static float tickProgress => Math.Min(1f, _accumulated / TickSeconds);

        public static void Initialize(FastList<BehaviourHelper> helpers)
        {
            FrameCount = 0;
            GameStarted = false;
            _accumulated = 0;
            ClearAgents();
            PhysicsManager.Reset();
            ReplayManager.Reset();
            foreach (var saver in UnityEngine.Object.FindObjectsOfType<EnvironmentSaver>())
                saver.Apply();
            foreach (var saver in UnityEngine.Object.FindObjectsOfType<EnvironmentSaver>())
                saver.LateApply();
            PhysicsManager.UpdateObstacles();
            BehaviourHelperManager.Initialize(helpers);
        }

        public static void GameStart()
        {
            PhysicsManager.UpdateObstacles();
            GameStarted = true;
            BehaviourHelperManager.GameStart();
        }

        // Called every Unity frame: runs the ticks that are due, then visualizes.
        public static void Update()
        {
            _accumulated += Time.deltaTime;
            for (int i = 0; i < MaxTicksPerUpdate && _accumulated >= TickSeconds; i++)
            {
                if (!Simulate()) break;
                _accumulated -= TickSeconds;
            }
            if (_accumulated > TickSeconds) _accumulated = TickSeconds;
            Visualize();
        }

        // One tick, if the next frame may run.
        public static bool Simulate()
        {
            if (!GameStarted) return false;
            if (ReplayManager.IsPlayingBack)
            {
                ReplayManager.Execute(FrameCount);
            }
            else
            {
                if (canAdvanceFrame != null && !canAdvanceFrame()) return false;
                onFrame?.Invoke(FrameCount);
            }
            PhysicsManager.StartTick();
            Move.ProcessGroups();
            BehaviourHelperManager.Simulate();
            var agents = AgentController.activeAgents;
            for (int i = 0; i < agents.PeakCount; i++)
                if (agents.arrayAllocation[i])
                    agents[i].Simulate();
            PhysicsManager.Simulate();
            for (int i = 0; i < agents.PeakCount; i++)
                if (agents.arrayAllocation[i])
                    agents[i].UpdateInfluencer();
            FrameCount++;
            return true;
        }

        public static void Visualize()
        {
            if (!GameStarted) return;
            BehaviourHelperManager.Visualize();
            var agents = AgentController.activeAgents;
            for (int i = 0; i < agents.PeakCount; i++)
                if (agents.arrayAllocation[i] && agents[i])
                    agents[i].Visualize();
        }

        public static void Deactivate()
        {
            BehaviourHelperManager.Deactivate();
            ClearAgents();
            PhysicsManager.Reset();
            GameStarted = false;
            canAdvanceFrame = null;
            onFrame = null;
        }

        private static void ClearAgents()
        {
            var agents = AgentController.activeAgents;
            for (int i = 0; i < agents.PeakCount; i++)
                if (agents.arrayAllocation[i])
                    agents[i].Detach();
            agents.Clear();
        }
    }
}
