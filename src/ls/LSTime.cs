/*
 * Exposes the current lockstep frame count as the game's time.
 */
using Lockstep;

namespace obneto.game.ls
{
    public class LSTime
    {
        public static int time {
            get { return Lockstep.LockstepManager.FrameCount; }
        }
    }
}
