using System.Collections.Generic;

namespace SmartX.Controls.TableControl.Portfolio
{
    /// <summary>
    /// Lets a dictionary entry be taken apart into key and value (foreach (var (k, v) in map)),
    /// which .NET Framework's KeyValuePair does not do by itself.
    /// </summary>
    internal static class KeyValuePairExt
    {
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
