/*
 * Poolable holder for a StringBuilder created with capacity 100. Reset clears its text so that a
 * reused builder starts empty.
 */
using System.Text;

namespace PelraTro.ObjectPool
{
    public class StringBuilderWrapper : PoolableDirtyObject<StringBuilderWrapper>
    {

        private readonly StringBuilder stringBuilder;

        public StringBuilderWrapper()
        {
            stringBuilder = new StringBuilder(100);
        }

        public void Reset()
        {
            stringBuilder.Clear();
        }
        
        public StringBuilder InnerStringBuilder { get { return stringBuilder;}}

    }
}
