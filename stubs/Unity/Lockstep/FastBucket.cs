// Stand-in for the Lockstep framework's FastBucket: slots that keep their index; freed slots are reused.
using System;
using System.Collections.Generic;

namespace Lockstep
{
    public class FastBucket<T>
    {
        public T[] innerArray = new T[8];
        public bool[] arrayAllocation = new bool[8];
        private readonly Stack<int> _openSlots = new Stack<int>();

        // Highest slot ever used + 1: loops run to here and check arrayAllocation.
        public int PeakCount { get; private set; }
        public int _Count { get; private set; }

        public T this[int index] => innerArray[index];

        public int Add(T item)
        {
            int index;
            if (_openSlots.Count > 0)
            {
                index = _openSlots.Pop();
            }
            else
            {
                index = PeakCount++;
                if (index == innerArray.Length)
                {
                    Array.Resize(ref innerArray, index * 2);
                    Array.Resize(ref arrayAllocation, index * 2);
                }
            }
            innerArray[index] = item;
            arrayAllocation[index] = true;
            _Count++;
            return index;
        }

        public void RemoveAt(int index)
        {
            if (!arrayAllocation[index]) return;
            innerArray[index] = default(T);
            arrayAllocation[index] = false;
            _openSlots.Push(index);
            _Count--;
        }

        public bool SafeRemoveAt(int index, T item)
        {
            if (index < 0 || index >= PeakCount || !arrayAllocation[index] || !EqualityComparer<T>.Default.Equals(innerArray[index], item))
                return false;
            RemoveAt(index);
            return true;
        }

        internal void Clear()
        {
            Array.Clear(innerArray, 0, PeakCount);
            Array.Clear(arrayAllocation, 0, PeakCount);
            _openSlots.Clear();
            PeakCount = 0;
            _Count = 0;
        }
    }
}
