/*
 * Self-referencing base that ties each poolable type to its own pool.
 */
namespace PelraTro.ObjectPool
{
    public class PoolableDirtyObject<TDerived> : PoolableDirtyObjectBase
        where TDerived : PoolableDirtyObject<TDerived>
    {
    }
}
