/*
 * For each bar, returns the absolute index of the highest source value in a trailing window of up
 * to Period bars. The last stored result is dropped and recomputed, then only the missing bars are
 * filled.
 */
using System;
using SmartX.Common;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Indicators.Toolbox{
    [Function("HighestIndex")]
    class HighestIndex : Function{
        internal override IVector Compute(Analyzer analyzer,ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,IVector result){
            int nPeriod = ((ParameterInteger)valueParameters[0]).Value;
            IVector vectSrc = vectors[0];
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
                // The window holds min(i, Period) bars ending at i, so bar 0 scans nothing and
                // keeps itself. E.g. values [1,5,3,4] with Period 2: bar 3 scans 4,3 and gives 3,
                // and bar 2 scans 3,5 and gives 1.
                int i_minPeriod = Math.Min(i, nPeriod);
                float fval = vectSrc[i];
                int lastidx = i;
                for (int j = i; j > i - i_minPeriod; j--)
                {
                    // The comparison is strict and the scan runs backward, so on a tie the most
                    // recent bar's index is kept.
                    if (vectSrc[j] > fval)
                    {
                        fval = vectSrc[j];
                        lastidx = j;
                    }
                }
                result.Add(lastidx);
            }
            return result;
        }
        protected override void Initialize(){
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 10, 1, 100000));
            RegParameter(CreateVectorParamApplyTo("High"));
        }
    }
}
