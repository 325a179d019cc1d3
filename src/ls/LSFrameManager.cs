/*
 * Buffers lockstep frames from the network in an array indexed by frame number, with a parallel
 * flag array marking filled slots. ProcessFrame is the entry for incoming frames: repeats are
 * dropped, and a gap before the new frame sends LSNetwork a request for the missing range.
 * Simulate then runs a stored frame's commands followed by the locally queued commands and empties
 * that queue. CanAdvanceFrame tells whether the frame for the current LockstepManager.FrameCount
 * has arrived. Initialize resets only the flags and frameMax.
 */
using System;
using System.Collections.Generic;
using Debugger;
using msgmodel;
using UnityEngine;
using Lockstep;

namespace obneto.game.ls
{
    public class LSFrameManager : MonoBehaviour
    {
        private const int StartCapacity = 20000;
        private static int capacity = StartCapacity;
        /// <summary>
        /// Frames and hasFrame are always resized together to capacity, so one index is valid in
        /// both.
        /// </summary>
        private static bool[] hasFrame = new bool[StartCapacity];

        /// <summary>
        /// max frame
        /// </summary>
        public static int frameMax { get; private set; }

        /// <summary>
        /// last frame
        /// </summary>
        public static Frame lastFrame { get; private set; }

        public static Frame[] Frames = new Frame[StartCapacity];

        public static bool CanAdvanceFrame
        {
            get { return HasFrame(Lockstep.LockstepManager.FrameCount); }
        }

        public static bool HasFrame(int frame)
        {
            return frame < capacity && hasFrame[frame];
        }

        public static Frame GetFrame(int frame)
        {
            if (HasFrame(frame))
            {
                return Frames[frame];
            }

            return null;
        }

        public static int GetMoreFrameCount()
        {
            // Counts buffered frames ahead of the simulation: frameMax 105 with FrameCount 100
            // gives 5; it is negative when frameMax is behind FrameCount.
            return frameMax - Lockstep.LockstepManager.FrameCount;
        }

        public static void Initialize()
        {
            frameMax = 0;
            Array.Clear(hasFrame, 0, hasFrame.Length);
        }

        public static void Simulate(int FrameCount)
        {
            // Reads the slot without checking hasFrame, so call it only for a frame where HasFrame
            // is true.
            Frame frame = Frames[FrameCount];
            lastFrame = frame;

            List<Command> Commands = frame.commands;
            for (int i = 0, len = Commands.Count; i < len; i++)
            {
                Execute(Commands[i]);
            }

            // Local commands run after the network frame's commands and are cleared afterwards, so
            // each runs exactly once.
            FastList<Command> localCommands = LSNetwork.instance.localCommand;
            for (int i = 0, len = localCommands.Count; i < len; i++)
            {
                Execute(localCommands[i]);
            }

            localCommands.FastClear();
        }

        private static void Execute(Command com)
        {
            // 逻辑未初始化的时候不执行开始，结束的指令事件
            if (!Lockstep.LockstepManager.GameStarted) {
                Debug.LogError("LSFrameManager.Execute() error. GameStarted == false");
                return;
            }

            Lockstep.BehaviourHelperManager.Execute(com);
        }

        private static void AddFrame(Frame frame)
        {
            int index = frame.index;
            EnsureCapacity(index + 1);

            // check frame last index
            if (index != 0 && !HasFrame(index - 1))
            {
                int end = index - 1;
                int start = end;
                for (; start - 1 >= Lockstep.LockstepManager.FrameCount && !HasFrame((start - 1)); start--)
                {
                }

                LSNetwork.instance.SendGetLoseFrame(start, end);
                Debugger.Debugger.LogError("frame error. frame({0}) not found. frame({1}) come in. send GetLoseFrame [{2} - {3}]", index - 1, index, start, end);
            }

            Frames[index] = frame;
            hasFrame[index] = true;
            // frameMax is the highest index received, not the end of a gap-free run.
            if (index > frameMax)
                frameMax = index;
        }

        private static void EnsureCapacity(int min)
        {
            if (capacity < min)
            {
                // Doubles first and falls back to min when doubling is not enough: capacity 20000
                // with min 20001 becomes 40000, with min 50000 it becomes 50000.
                capacity *= 2;
                if (capacity < min)
                {
                    capacity = min;
                }

                Array.Resize(ref Frames, capacity);
                Array.Resize(ref hasFrame, capacity);
            }
        }

        

        public static void ProcessFrame(Frame frame)
        {
            // A repeated frame keeps the first copy; the repeat is logged only in debug builds.
            if (!HasFrame(frame.index))
            {
                AddFrame(frame);
            }
            else if (App.isDebug)
            {
                Debugger.Debugger.LogError("frame({0}) has found.", frame.index);
            }
        }

    }
}
