// Stand-in for Unity's AnimationClip: a named clip with a length; nothing is animated on screen.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;

        // View value form: name[:length[:loop]]
        internal static AnimationClip Parse(string text)
        {
            string[] p = text.Split(':');
            return new AnimationClip
            {
                name = p[0],
                length = p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 1f,
                wrapMode = p.Length > 2 && p[2] == "loop" ? WrapMode.Loop : WrapMode.Default
            };
        }
    }
}
