using UnityEngine;

namespace obneto.game
{
    // frame rate check: a frame longer than 1/15 s means the device is too slow for optional effects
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
