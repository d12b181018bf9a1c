/*
 * Takes an object from its type's pool, which must already be initialized.
 */
namespace PelraTro.ObjectPool
{
    public static class DirtyPoolHelper
    {
        public static TDirtyObject Get<TDirtyObject>() where TDirtyObject : PoolableDirtyObject<TDirtyObject>, new()
        {
            return ConcurrentExpandableDirtyObjectPool<TDirtyObject>.Instance.GetObject();
        }
    }
}
