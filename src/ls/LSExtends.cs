/*
 * Fixed-point helpers that turn a duration into a frame count by multiplying by
 * LockstepManager.FrameRate: Mul then ToInt for long, plain multiplication for int.
 */
using Lockstep;

namespace obneto.game.ls
{
    /// <summary>
    /// 定点数扩展
    /// </summary>
    public static class LSExtends
    {
        public static int ToFrame(this long f1)
        {
            return f1.Mul(LockstepManager.FrameRate).ToInt();
        }


        public static int ToFrame(this int f1)
        {
           return f1*LockstepManager.FrameRate;
        }

        
    }
}
