/*
 * Static registry mapping each pooled type to its pool, used to route returned objects by their
 * runtime type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PelraTro.ObjectPool
{
    public static class DirtyObjectPoolContainer
    {
        /// <summary>
        /// When true, ReturnToPool does nothing and reports false.
        /// </summary>
        public static bool Disabled = false;
        
        private static readonly ConcurrentDictionary<Type, IDirtyObjectReleaser> Pools = new ConcurrentDictionary<Type, IDirtyObjectReleaser>();

        public static void RegisterPool<TPoolObject>(IDirtyObjectReleaser objectPool) where TPoolObject : class, new()
        {
            var type = typeof(TPoolObject);
            Pools[type] = objectPool;
        }

        public static bool ReleaseObject(Type objectType, PoolableDirtyObjectBase pooledObject)
        {
            // The indexer throws if no pool was registered for the exact runtime type.
            return Pools[objectType].ReturnObject(pooledObject);
        }

        public static IEnumerable<KeyValuePair<Type, IDirtyObjectReleaser>> GetAllPools()
        {
            return Pools;
        }
    }
}
