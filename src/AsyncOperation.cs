/*
 * Lets a coroutine yield on a hand-made operation. MoveNext stays true until SetDone, and because
 * Current is null Unity checks it again each frame.
 */
using System.Collections;

namespace obneto.game
{
    // yield return op: 协程等到 SetDone()
    public class AsyncOperation : IEnumerator
    {
        public bool isDone { get; private set; }

        public void SetDone()
        {
            isDone = true;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !isDone;
        }

        public void Reset()
        {
        }
    }
}
