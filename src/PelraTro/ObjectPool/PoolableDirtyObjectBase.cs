/*
 * Base of every pooled object. It carries its runtime type for pool lookup, a reference count that
 * returns it to the pool at zero, and a finalizer that offers an abandoned object back to its
 * pool.
 */
using System;

namespace PelraTro.ObjectPool
{
    public abstract class PoolableDirtyObjectBase
    {
        internal readonly Type Type;
        private int referenceCount;
        internal bool ManualCreated;

        protected PoolableDirtyObjectBase()
        {
            Type = GetType();
        }

        ~PoolableDirtyObjectBase()
        {
            var takenBack = ReturnToPool(true);

            if (!takenBack)
                return;

            // If the pool took the object back, it is registered again so that its finalizer runs
            // once more the next time it is abandoned.
            GC.ReRegisterForFinalize(this);
        }

        public void ClearReferences()
        {
            referenceCount = 0;
        }

        public void SetReferenceCount(int refCount)
        {
            referenceCount = refCount;
        }

        public void AddReference()
        {
            referenceCount += 1;
        }

        public void RemoveReference()
        {
            if ((referenceCount -= 1) == 0)
            {
                ReturnToPool(false);
            }
        }

        public bool ReturnToPool(bool fromFinalizer)
        {
            if (DirtyObjectPoolContainer.Disabled)
                return false;
            
            // The cleanup hook runs only on explicit returns, never from the finalizer.
            if (!fromFinalizer)
            {
                BeforeReturnToPool();
            }

            return DirtyObjectPoolContainer.ReleaseObject(Type, this);
        }

        protected virtual void BeforeReturnToPool()
        {
        }
    }
}
