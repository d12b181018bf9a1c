/*
 * Computes an Aroon-style score for each bar: how recently the highest value (mode 0) or the
 * lowest value (any other mode) occurred within the last Period bars. The score is scaled so that
 * an extreme on the current bar gives 100.
 */
using System;
using PelraTro.ObjectPool;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    /// <summary>
    /// Для внутреннего использования. 
    /// </summary>
    [Function("__AroonHorn")]
    class __AroonHorn : Function
    {
        internal override IVector Compute(Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            ParameterInteger pPeriod = (ParameterInteger)valueParameters[0];
            ParameterInteger searchMode = (ParameterInteger)valueParameters[1];
            IVector vectSrc = vectors[0];
            int period = pPeriod.Value;

            if (result == null)
            {
                result = new Vector();
            }
            if (result.Count == vectSrc.Count)
            {
                result.RemoveLastValue();
            }
            for (int i = result.Count; i < vectSrc.Count; i++)
            {
                // Bars before index Period get NaN, so the first Period outputs are empty.
                if (i < period)
                {
                    result.Add(float.NaN);
                    continue;
                }
                float fMinOrMax = vectSrc[i];
                float iMaxBars = 0;
                // The loop scans backward over Period bars ending at i. Because the comparisons
                // are strict, a tie keeps the newer bar's distance.
                for (int j = i; j >= i - period + 1; j--)
                {
                    if (searchMode.Value == 0)//max
                    {
                        if (vectSrc[j] > fMinOrMax)
                        {
                            iMaxBars = i - j;
                        }
                        fMinOrMax = Math.Max(vectSrc[j], fMinOrMax);
                    }
                    else//min
                    {
                        if (vectSrc[j] < fMinOrMax)
                        {
                            iMaxBars = i - j;
                        }
                        fMinOrMax = Math.Min(vectSrc[j], fMinOrMax);
                    }
                }
               
                // iMaxBars is a float, so the division is not truncated. E.g. Period 5 with the
                // extreme two bars back gives 100 - 0.4*100 = 60, and the oldest bar in the window
                // gives 20.
                float periodFraction = iMaxBars / period;
                result.Add(100 - periodFraction * 100);
            }
            return result;
        }

        /// <summary>
        /// No parameters are registered here, yet Compute still reads two integer values from
        /// valueParameters.
        /// </summary>
        protected override void Initialize(){}
    }
}
