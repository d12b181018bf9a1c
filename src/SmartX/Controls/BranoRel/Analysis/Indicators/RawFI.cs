/*
 * Multiplies each bar's volume by the change in value from the previous bar, writing 0 for the
 * first bar and appending only bars not yet in result.
 */
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    [SmartX.Controls.BranoRel.Analysis.Function("RawFI")]
    class RawFI : SmartX.Controls.BranoRel.Analysis.Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            IVector vector = vectors[0];
            IVector vectorVolume = vectors[1];

            // инициализация
            if (result == null)
            {
                result = new Vector();
            }
            // Dropping the last stored value makes the newest bar be recomputed on every call.
            if (result.Count == vector.Count)
            {
                result.RemoveLastValue();
            }

            // рассчет
            for (int i = result.Count; i < vector.Count; i++)
            {
                if (i == 0)
                {
                    result.Add(0.0f);
                }
                else
                {
                    // Example: previous value 100, current value 102 and volume 500 give 500 * 2 =
                    // 1000.
                    result.Add(vectorVolume[i] * (vector[i] - vector[i - 1]));
                }
            }

            return result;
        }

        /// <summary>
        /// No parameters are registered; only the two input vectors are used.
        /// </summary>
        protected override void Initialize()
        {
        }
    }
}
