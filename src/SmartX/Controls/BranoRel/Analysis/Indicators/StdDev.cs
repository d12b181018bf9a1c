/*
 * Computes a rolling population standard deviation of the first input vector over a window given
 * by the integer period parameter, writing into the supplied result vector or a new one. Repeated
 * calls extend the existing result instead of rebuilding it. Initialize registers the input,
 * period and colour parameters.
 */
using PelraTro.ObjectPool;
using SmartX.Common;
using System;
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    [SmartX.Controls.BranoRel.Analysis.Function("StdDev")]
    class StdDev : SmartX.Controls.BranoRel.Analysis.Function
    {
        internal override IVector Compute(SmartX.Controls.BranoRel.Analysis.Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<SmartX.Controls.BranoRel.Analysis.Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            ParameterInteger pi = (ParameterInteger)valueParameters[0];

            IVector VectorClose = vectors[0];
            int period = pi.Value;

            // With period 1 each window holds a single value, so every deviation is zero.
            if (period == 1)
            {
                if (result == null)
                {
                    result = new Vector();
                }
                // Only pads up to the input length, so values already in the result are kept.
                while (result.Count < VectorClose.Count)
                {
                    result.Add(0.0f);
                }
                return result;
            }
            
            // инициализация
            if (result == null)
            {
                result = new Vector();
            }
            // When the result is already full, its last value is dropped so the final bar is
            // recomputed from the current input.
            if (result.Count == VectorClose.Count)
            {
                result.RemoveLastValue();
            }

            // рассчет
            for (int i = result.Count + 1; i < VectorClose.Count + 1; i++)
            {
                // Until a full window exists, NaN keeps the output aligned with the input. With
                // period 13, the first 12 outputs are NaN.
                if (i < period)
                {
                    result.Add(float.NaN);
                    continue;
                }

                float sma = 0.0f;
                // Each window is summed afresh, costing period steps per bar.
                for (int k = i - period; k < i; k++)
                {
                    sma += VectorClose[k];
                }
                sma /= period;

                float s = 0;
                // This second pass over the same window needs the finished mean.
                for (int j = i - period; j < i; j++)
                {
                    s += (sma - VectorClose[j]) * (sma - VectorClose[j]);
                }
                // Divides by period, not period - 1. Example: period 3 over 1, 2, 3: mean 2,
                // squared deviations sum 2, result sqrt(2 / 3) ≈ 0.816.
                result.Add((float)Math.Sqrt(s / period));
            }

            return result;
        }

        protected override void Initialize()
        {

            RegParameter(CreateVectorParamApplyTo("Close"));
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 13, 1, 10000));
            RegParameter(new ParameterColor("ColorStdDev", new string[] { "Цвет", L.T("Цвет") }, Color.GreenYellow));
        }
    }
}
