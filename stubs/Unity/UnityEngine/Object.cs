// Stand-in for the Unity engine (UnityEngine): the base of every engine object.
namespace UnityEngine
{
    public class Object
    {
        public string name;
    }
}
