// Stand-in for the Lockstep framework's FastList: a growable array whose FastClear keeps the storage.
using System;

namespace Lockstep
{
    public class FastList<T>
    {
        private T[] _items = new T[8];

        public int Count { get; private set; }

        public T this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public void Add(T item)
        {
            if (Count == _items.Length) Array.Resize(ref _items, Count * 2);
            _items[Count++] = item;
        }

        public void FastClear() => Count = 0;
    }
}
