// Stand-in for the Lockstep framework's DeterminismTester (debug): keeps a hash of all agents per frame of a live
// battle and, while its replay plays, logs the first frame whose hash differs.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Lockstep
{
    public class DeterminismTester : MonoBehaviour
    {
        private static readonly Dictionary<int, int> _hashes = new Dictionary<int, int>();
        private int _lastFrame = -1;
        private bool _reported;

        private void Start()
        {
            if (!ReplayManager.IsPlayingBack)
                _hashes.Clear();
        }

        private void LateUpdate()
        {
            int frame = LockstepManager.FrameCount;
            if (frame == _lastFrame || !LockstepManager.GameStarted) return;
            _lastFrame = frame;
            int hash = 17;
            var agents = AgentController.activeAgents;
            for (int i = 0; i < agents.PeakCount; i++)
                if (agents.arrayAllocation[i])
                    hash = hash * 31 + agents[i].GetStateHash();
            if (!ReplayManager.IsPlayingBack)
            {
                _hashes[frame] = hash;
            }
            else if (!_reported && _hashes.TryGetValue(frame, out int recorded) && recorded != hash)
            {
                _reported = true;
                var sb = new StringBuilder();
                for (int i = 0; i < agents.PeakCount; i++)
                    if (agents.arrayAllocation[i])
                        agents[i].GetStateHashString(sb.Append('\n'));
                Debug.LogError("Desync at frame " + frame + ", agents in the replay:" + sb);
            }
        }
    }
}
