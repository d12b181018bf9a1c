/*
 * Two contracts: one hands out or creates pooled objects of a single type; the other takes any
 * pooled object back and reports the available and outstanding counts.
 */
namespace PelraTro.ObjectPool;

using System;

public interface IDirtyObjectPool<TPoolObject>
    where TPoolObject : PoolableDirtyObject<TPoolObject>, new()
{
    TPoolObject GetObject();
    TPoolObject CreateObject(Func<TPoolObject> creator);
}

public interface IDirtyObjectReleaser
{
    long CountAvailable { get; }
    long CountOutside { get; }
    bool ReturnObject(PoolableDirtyObjectBase pooledObject);
}
