// Stand-in for the Lockstep framework's ReplayManager: records every executed command by frame and plays a
// recording back in place of the live frames.
using System.Collections.Generic;
using System.IO;
using msgmodel;
using ProtoBuf;

namespace Lockstep
{
    public static class ReplayManager
    {
        private static readonly List<Frame> _recorded = new List<Frame>();
        private static readonly Dictionary<int, Frame> _playback = new Dictionary<int, Frame>();

        public static bool IsPlayingBack { get; private set; }

        internal static void Record(Command com)
        {
            if (IsPlayingBack) return;
            int index = LockstepManager.FrameCount;
            if (_recorded.Count == 0 || _recorded[_recorded.Count - 1].index != index)
                _recorded.Add(new Frame { index = index });
            _recorded[_recorded.Count - 1].commands.Add(com);
        }

        // A new battle starts: a new recording unless a replay is playing.
        internal static void Reset()
        {
            if (!IsPlayingBack) _recorded.Clear();
        }

        public static Replay SerializeCurrent()
        {
            using (var ms = new MemoryStream())
            {
                Serializer.Serialize(ms, _recorded);
                return new Replay { Content = ms.ToArray() };
            }
        }

        public static void Play(Replay replay)
        {
            _playback.Clear();
            using (var ms = new MemoryStream(replay.Content))
                foreach (var frame in Serializer.Deserialize<List<Frame>>(ms))
                    _playback[frame.index] = frame;
            IsPlayingBack = true;
        }

        internal static void Execute(int frameIndex)
        {
            if (!_playback.TryGetValue(frameIndex, out var frame)) return;
            foreach (var com in frame.commands)
                BehaviourHelperManager.Execute(com);
        }

        public static void Stop()
        {
            IsPlayingBack = false;
            _playback.Clear();
        }
    }
}
