// Stand-in for the Lockstep framework's FastQueue: first in, first out.
using System.Collections.Generic;

namespace Lockstep
{
    public class FastQueue<T>
    {
        private readonly Queue<T> _items = new Queue<T>();

        public int Count => _items.Count;

        public void Add(T item) => _items.Enqueue(item);

        public T Pop() => _items.Dequeue();
    }
}
