/*
 * A generic free list: Spawn reuses the item returned most recently or constructs a new one.
 * Despawn resets IPoolable items before pushing them.
 */
using System.Collections.Generic;

namespace obneto.game.ls
{
    public interface IPoolable
    {
        void OnDespawn();
    }

    /// <summary>
    /// 普通对象池
    /// </summary>
    public class Pool<T> where T : class, new()
    {
        readonly Stack<T> _items = new Stack<T>();

        public T Spawn()
        {
            return _items.Count > 0 ? _items.Pop() : new T();
        }

        public void Despawn(T item)
        {
            // Null items are ignored and never pooled.
            if (item == null)
                return;
            var p = item as IPoolable;
            if (p != null)
                p.OnDespawn();
            _items.Push(item);
        }
    }
}
