// Stand-in for Unity's AudioListener: global volume and pause, kept as values.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
