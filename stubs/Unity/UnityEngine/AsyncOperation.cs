// Stand-in for Unity's AsyncOperation: a coroutine waits until isDone.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; protected set; } = true;
        public virtual float progress => isDone ? 1f : 0f;
    }
}
