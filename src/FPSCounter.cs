/*
 * Judges the last frame's unscaled time against 1/15 s (about 66.7 ms): a 50 ms frame passes and
 * an 80 ms frame fails.
 */
using UnityEngine;

namespace obneto.game
{
    // 帧率检测: 一帧超过 1/15 秒说明设备太慢, 可选特效不播
    public static class FPSCounter
    {
        public static bool isOK
        {
            get { return Time.unscaledDeltaTime <= 1f / 15f; }
        }

        public static bool isNotOK
        {
            get { return !isOK; }
        }
    }
}
