/*
 * Thread-safe pool of reusable objects of one type, backed by a concurrent queue, with one static
 * Instance per type. Initialize creates the pool, prefills it and registers it with
 * DirtyObjectPoolContainer, which routes objects back from ReturnToPool. Objects come back dirty:
 * ReturnObject only clears the reference count, so whoever takes an object resets it.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace PelraTro.ObjectPool
{
    public class ConcurrentExpandableDirtyObjectPool<TPoolObject> : IDirtyObjectPool<TPoolObject>, IDirtyObjectReleaser
        where TPoolObject : PoolableDirtyObject<TPoolObject>, new()
    {
        public static ConcurrentExpandableDirtyObjectPool<TPoolObject> Instance;

        private readonly ConcurrentQueue<TPoolObject> innerObjectContainer;
        private long countOutside;
        private long countAvailable;
        /// <summary>
        /// Upper bound on idle objects kept in the queue, passed as the second Initialize argument.
        /// </summary>
        private readonly int maxCapacity;

        public long CountAvailable => Interlocked.Read(ref countAvailable);
        public long CountOutside => Interlocked.Read(ref countOutside);

        public static void Initialize(int capacity, int chunk)
        {
            Instance = new ConcurrentExpandableDirtyObjectPool<TPoolObject>(capacity, chunk);
        }

        private ConcurrentExpandableDirtyObjectPool(int defaultPoolCapacity, int maxPoolCapacity)
        {
            DirtyObjectPoolContainer.RegisterPool<TPoolObject>(this);

            innerObjectContainer = new ConcurrentQueue<TPoolObject>();

            maxCapacity = maxPoolCapacity;

            for (var i = 0; i < defaultPoolCapacity; i++)
            {
                var dirtyObject = new TPoolObject();
                innerObjectContainer.Enqueue(dirtyObject);
                Interlocked.Increment(ref countAvailable);
            }
        }

        public TPoolObject GetObject()
        {
            // An empty queue never blocks or fails. A new object is built instead, and it still
            // counts as outside.
            if (innerObjectContainer.TryDequeue(out var dirtyObject))
            {
                Interlocked.Increment(ref countOutside);
                Interlocked.Decrement(ref countAvailable);

                return dirtyObject;
            }

            Interlocked.Increment(ref countOutside);
            return new TPoolObject();
        }

        /// <summary>
        /// For objects that need a custom constructor. ManualCreated keeps ReturnObject from
        /// enqueuing them.
        /// </summary>
        public TPoolObject CreateObject(Func<TPoolObject> creator)
        {
            Interlocked.Increment(ref countOutside);
            var dirtyObject = creator();
            dirtyObject.ManualCreated = true;

            return dirtyObject;
        }

        public bool ReturnObject(PoolableDirtyObjectBase pooledObject)
        {
            var typedObject = (TPoolObject) pooledObject;
            typedObject.ClearReferences();

            var available = Interlocked.Read(ref countAvailable);

            // Returns true when the object is queued again. A full pool or a manually created
            // object is left to the GC instead.
            if (available < maxCapacity && !pooledObject.ManualCreated)
            {
                Interlocked.Increment(ref countAvailable);
                Interlocked.Decrement(ref countOutside);
                innerObjectContainer.Enqueue(typedObject);
                return true;
            }

            // Suppressing the finalizer stops the base finalizer from offering the dropped object
            // to the pool again.
            GC.SuppressFinalize(pooledObject);
            Interlocked.Decrement(ref countOutside);

            if (available >= maxCapacity)
            {
                Trace.TraceWarning("!!!!!!!!!!! Pool max limit exceeded: Count={0} Type={1}", available, pooledObject.Type.FullName);
            }

            if (pooledObject.ManualCreated)
            {
                Trace.TraceWarning("!!!!!!!!!!! Return manual created obj -> to GC. Type={0}", pooledObject.Type.FullName);
            }

            return false;
        }
    }
}
