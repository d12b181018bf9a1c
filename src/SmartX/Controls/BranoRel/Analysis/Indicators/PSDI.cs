/*
 * Computes, bar by bar, a percentage for each rise in close, measured against a range built from
 * the current high and the previous low, and writes 0 where close did not rise. It extends an
 * existing result incrementally instead of rebuilding it.
 */
using PelraTro.ObjectPool;
using System;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    [SmartX.Controls.BranoRel.Analysis.Function("PSDI")]
    class PSDI : SmartX.Controls.BranoRel.Analysis.Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            IVector curHigh = vectors[0];
            IVector curClose = vectors[1];
            IVector curLow = vectors[2];
            
            // инициализация
            if (result == null)
            {
                result = new Vector();
            }
            // When result already covers every bar, its last value is dropped so the newest bar is
            // recomputed.
            if (result.Count == curHigh.Count)
            {
                result.RemoveLastValue();
            }

            // рассчет
            for (int i = result.Count; i < curHigh.Count; i++)
            {
                if (i > 0 && curClose[i] > curClose[i - 1])
                {
                    float v1 = Math.Max(curClose[i] - curHigh[i], curClose[i] - curLow[i - 1]);
                    // Example: close 10, previous close 9, high 11 and previous low 8 give v1 =
                    // max(-1, 2) = 2 and v2 = max(-3, 2) = 2, so the value is 1 / 2 * 100 = 50.
                    float v2 = Math.Max(curLow[i - 1] - curHigh[i], v1);
                    result.Add((curClose[i] - curClose[i - 1]) / v2 * 100.0f);
                }
                else
                {
                    result.Add(0.0f);
                }
            }

            return result;
        }

        protected override void Initialize()
        {
            SmartX.Controls.BranoRel.Analysis.Function funcMsdi = GetFunction("MSDI");
            RegParameter(funcMsdi);
        }
    }
}
