// Stand-in for Unity's AudioClip: a blank clip (no sound data) with a name and a length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }
}
