/*
 * Poolable holder for a List with initial capacity 50. Reset empties it, and List.Clear keeps the
 * allocated capacity.
 */
using System.Collections.Generic;

namespace PelraTro.ObjectPool
{
    public class ListWrapper<T> : PoolableDirtyObject<ListWrapper<T>>
    {
        private readonly List<T> inner;

        public ListWrapper()
        {
            inner = new List<T>(50);
        }

        public void Reset()
        {
            inner.Clear();
        }


        public List<T> InnerList
        {
            get { return inner; }
        }
    }
}
