/*
 * Turns TriggerLine output into separate buy and sell lines. Each class runs TriggerLine through
 * the analyzer with its own two parameters and source. It keeps the trigger value only on bars
 * where WtVector is above (buy) or below (sell) LsmaMaVector, and writes NaN on all other bars.
 * Initialize must run before Compute, because it fetches the TriggerLine function that Compute
 * passes on.
 */
using System;
using SmartX.Common;
using System.Windows.Forms;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Indicators.Toolbox
{
    [Function("TriggerLineBuy")]
    internal class TriggerLineBuy : Function
    {
        Function functrigger;
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // The first two value parameters are passed on unchanged, in the same order, as
            // TriggerLine's own parameters.
            Parameter tlperiod = valueParameters[0];
            Parameter tlval = valueParameters[1];
            IVector source = vectors[0];
            var vectorsInner = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(2);
            var objFuncs = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(1);
            vectorsInner[0] = tlperiod;
            vectorsInner[1] = tlval;

            objFuncs[0] = source;

            // The result is cast to TriggerVector to reach its WtVector and LsmaMaVector series
            // next to its own values.
            TriggerLine.TriggerVector tr = (TriggerLine.TriggerVector)analyzer.Compute(this, functrigger, objFuncs, vectorsInner, false, null);

            if (result == null)
            {
                result = new Vector();
            }
            // When the lengths match, the last bar is dropped and recomputed, because its
            // TriggerLine value can change between calls; new bars are then appended starting at
            // result.Count.
            if (result.Count == tr.Count)
            {
                result.RemoveLastValue();
            }
            for (int i = result.Count; i < tr.Count; i++)
            {

                result.Add(float.NaN);
                // Bars where the two series are equal, or where either one is NaN, stay NaN in
                // both the buy line and the sell line.
                if (tr.WtVector[i] > tr.LsmaMaVector[i])
                    result[i] = tr[i];
            }

            return result;
        }
        protected override void Initialize()
        {
            // Compute reads functrigger, so the field stays null until this method runs.
            functrigger = GetFunction("TriggerLine");
            RegParameter(functrigger);
        }
    }

    [Function("TriggerLineSell")]
    internal class TriggerLineSell : Function
    {
        Function functrigger;
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            Parameter tlperiod = valueParameters[0];
            Parameter tlval = valueParameters[1];
            IVector source = vectors[0];
            var vectorsInner = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(2);
            var objFuncs = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(1);
            vectorsInner[0] = tlperiod;
            vectorsInner[1] = tlval;

            objFuncs[0] = source;

            TriggerLine.TriggerVector tr = (TriggerLine.TriggerVector)analyzer.Compute(this, functrigger, objFuncs, vectorsInner, false, null);

                if (result == null)
                {
                result = new Vector();
                }
                if (result.Count == tr.Count)
                {
                result.RemoveLastValue();
                }
                for (int i = result.Count; i < tr.Count; i++)
                {

                result.Add(float.NaN);
                // This is the opposite test to TriggerLineBuy, so with the same inputs a bar never
                // carries a value in both lines.
                if (tr.WtVector[i] < tr.LsmaMaVector[i])
                    result[i] = tr[i];
                }


            return result;
        }
        protected override void Initialize()
        {
            functrigger = GetFunction("TriggerLine");
            RegParameter(functrigger);
        }
    }
}
