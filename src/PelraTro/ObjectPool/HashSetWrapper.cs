/*
 * Poolable holder for a HashSet. Reset empties it so that a set taken from the pool starts without
 * old items.
 */
using System.Collections.Generic;

namespace PelraTro.ObjectPool
{
    public class HashSetWrapper<T> : PoolableDirtyObject<HashSetWrapper<T>>
    {
        private readonly HashSet<T> inner;

        public HashSetWrapper()
        {
            inner = new HashSet<T>();
        }

        public void Reset()
        {
            inner.Clear();
        }


        public HashSet<T> Inner { get { return inner; } }
    }
}
