/*
 * Trend indicators for the chart analyzer: +DI and -DI, ADX, ATR, parabolic SAR and the two
 * i-Trend lines. Each Function registers its inputs in Initialize, and Compute reads them back by
 * position, with vector inputs and value inputs each counted in their own registration order.
 * Compute works incrementally: it extends the given result from its current length up to the input
 * length. When the result already covers every bar, its last value is removed first, so the final
 * bar is computed again. DirectionalIndex and TrueRange keep raw and smoothed series in
 * StateVector state and share TrueRange.At, while ADX, iTrendDir and iTrendPow build on other
 * functions fetched by name and run through Calc.
 */
using System;
using System.Drawing;
using PelraTro.ObjectPool;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    /// <summary>
    /// Wilder's directional indicators +DI (PDI) and -DI (MDI): 100 * smoothed directional
    /// movement / smoothed true range over the period. +DM is the rise of the high when it
    /// exceeds the fall of the low (else 0), -DM the fall of the low when it exceeds the rise of
    /// the high. The smoothing starts from the mean of the first period bars after the first.
    /// </summary>
    internal abstract class DirectionalIndex : Function
    {
        /// <summary>
        /// Chooses which directional movement is kept: true keeps the rise of the high (+DM), false
        /// the fall of the low (-DM).
        /// </summary>
        protected abstract bool Plus { get; }

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            int period = ((ParameterInteger)valueParameters[0]).Value;
            IVector high = vectors[0], low = vectors[1], close = vectors[2];
            // Four state series run alongside the output: raw moves, raw true ranges, and the
            // smoothed value of each.
            var res = result as StateVector ?? new StateVector(4);
            if (res.Count == close.Count)
                res.DropLast();
            // Raw and smoothed series are indexed by bar, like the result, so index i in each
            // refers to the same bar.
            Vector moves = res.State[0], ranges = res.State[1], avgMoves = res.State[2], avgRanges = res.State[3];
            for (int i = res.Count; i < close.Count; i++)
            {
                // The first bar has no previous high, low or close, so its move and range are NaN
                // rather than the plain High - Low that TrueRange.At would give.
                if (i == 0)
                {
                    moves.Add(float.NaN);
                    ranges.Add(float.NaN);
                }
                else
                {
                    // For example, a high that rises by 2 while the low falls by 1 gives up = 2
                    // and down = 1, so +DM is 2 and -DM is 0. When up equals down, both are 0.
                    float up = high[i] - high[i - 1], down = low[i - 1] - low[i];
                    float move = Plus ? (up > down && up > 0 ? up : 0) : (down > up && down > 0 ? down : 0);
                    moves.Add(move);
                    ranges.Add(TrueRange.At(high, low, close, i));
                }
                // Each average for bar i is appended only after both calls, so at call time
                // avgMoves and avgRanges hold values up to bar i - 1 only.
                float avgMove = MAMath.Value(MAType.Smoothed, moves, avgMoves, i, period);
                float avgRange = MAMath.Value(MAType.Smoothed, ranges, avgRanges, i, period);
                avgMoves.Add(avgMove);
                avgRanges.Add(avgRange);
                // A zero smoothed range gives 0 instead of a division by zero. A NaN average
                // compares unequal to 0, so the output stays NaN through float arithmetic.
                res.Add(avgRange == 0 ? 0 : 100 * avgMove / avgRange);
            }
            return res;
        }

        protected override void Initialize()
        {
            ParameterVector pvHigh = new ParameterVector("VectorHigh", "High");
            pvHigh.Visible = false;
            RegParameter(pvHigh);
            ParameterVector pvLow = new ParameterVector("VectorLow", "Low");
            pvLow.Visible = false;
            RegParameter(pvLow);
            ParameterVector pvClose = new ParameterVector("VectorClose", "Close");
            pvClose.Visible = false;
            RegParameter(pvClose);
            // Being the only value parameter, Period is valueParameters[0] in Compute, while the
            // three vectors above fill vectors[0..2] as high, low and close.
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 14, 1, 10000));
            // The parameter name and default colour follow Plus, so PDI and MDI get distinct
            // settings.
            RegParameter(new ParameterColor(Plus ? "ColorPDI" : "ColorMDI", new string[] { "Цвет", L.T("Цвет") }, Plus ? Color.Green : Color.BurlyWood));
        }
    }

    [Function("PDI")]
    internal class PDI : DirectionalIndex
    {
        protected override bool Plus => true;
    }

    [Function("MDI")]
    internal class MDI : DirectionalIndex
    {
        protected override bool Plus => false;
    }

    /// <summary>
    /// Wilder's average directional index: DX smoothed over the period, starting from the mean of
    /// the first period DX values.
    /// </summary>
    [Function("ADX")]
    internal class ADX : Function
    {
        /// <summary>
        /// Both functions are looked up by name in Initialize, which must run before Compute uses
        /// them.
        /// </summary>
        private Function funcDx;
        private Function funcMa;
        /// <summary>
        /// Never registered, so the ADX smoothing type is always Smoothed and cannot be changed by
        /// the user.
        /// </summary>
        private readonly Parameter maTypeSmoothedParam = CreateEnumParamMaType(MAType.Smoothed);

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // The first value parameter is handed to DX and then reused as the MA period, so a
            // single setting drives both steps.
            IVector dx = Calc(analyzer, funcDx, new[] { vectors[0], vectors[1], vectors[2] }, valueParameters[0]);
            // Writes the smoothed DX into the caller's result through CalcTo rather than
            // allocating a separate vector.
            return CalcTo(result, analyzer, funcMa, new[] { dx }, valueParameters[0], maTypeSmoothedParam);
        }

        protected override void Initialize()
        {
            funcDx = GetFunction("DX");
            funcMa = GetFunction("MA");
            // Registers the DX function itself, so its inputs and parameters appear in ADX's own
            // parameter list.
            RegParameter(funcDx);
            RegParameter(new ParameterColor("ColorADX", new string[] { "Цвет ADX", L.T("Цвет ADX") }, Color.RosyBrown));
        }
    }

    /// <summary>
    /// Wilder's average true range: the true range (the largest of High - Low, |High - previous
    /// Close|, |Low - previous Close|; High - Low on the first bar) smoothed over the period,
    /// starting from the mean of the first period values.
    /// </summary>
    [Function("ATR")]
    internal class TrueRange : Function
    {
        internal static float At(IVector high, IVector low, IVector close, int i)
        {
            // Example: with high 12, low 10 and previous close 9, the range is 2, |12 - 9| = 3 and
            // |10 - 9| = 1, so the true range is 3, which captures the gap.
            float range = high[i] - low[i];
            if (i == 0)
                return range;
            return Math.Max(range, Math.Max(Math.Abs(high[i] - close[i - 1]), Math.Abs(low[i] - close[i - 1])));
        }

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            int period = ((ParameterInteger)valueParameters[0]).Value;
            IVector high = vectors[0], low = vectors[1], close = vectors[2];
            // A single state series holds the raw true ranges, while res itself holds the smoothed
            // ATR.
            var res = result as StateVector ?? new StateVector(1);
            if (res.Count == close.Count)
                res.DropLast();
            for (int i = res.Count; i < close.Count; i++)
            {
                res.State[0].Add(At(high, low, close, i));
                // res is passed as the smoothed series while still holding values up to bar i - 1,
                // and gets its value for bar i right after.
                res.Add(MAMath.Value(MAType.Smoothed, res.State[0], res, i, period));
            }
            return res;
        }

        protected override void Initialize()
        {
            ParameterVector pvHigh = new ParameterVector("VectorHigh", "High");
            pvHigh.Visible = false;
            RegParameter(pvHigh);
            ParameterVector pvLow = new ParameterVector("VectorLow", "Low");
            pvLow.Visible = false;
            RegParameter(pvLow);
            ParameterVector pvClose = new ParameterVector("VectorClose", "Close");
            pvClose.Visible = false;
            RegParameter(pvClose);
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 14, 1, 10000));
            RegParameter(new ParameterColor("ColorATR", new string[] { "Цвет", L.T("Цвет") }, Color.Gold));
        }
    }

    /// <summary>
    /// Wilder's parabolic stop and reverse. The second bar opens the first trend (up when its
    /// median is not below the first bar's), with the stop at the other side of the two bars.
    /// Each bar the stop moves by AF * (extreme point - stop), stays beyond the two bars before,
    /// and a bar crossing it reverses the trend with the stop at the old extreme; AF starts at
    /// Step and grows by Step, up to Maximum, with every new extreme.
    /// </summary>
    [Function("ParabolicSAR")]
    internal class ParabolicSAR : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            float step = ((ParameterFloat)valueParameters[0]).Value;
            float maximum = ((ParameterFloat)valueParameters[1]).Value;
            IVector high = vectors[0], low = vectors[1];
            // Three state series hold, per bar, the trend direction (1 up, -1 down), the extreme
            // point and the acceleration factor.
            var res = result as StateVector ?? new StateVector(3);
            if (res.Count == high.Count)
                res.DropLast();
            for (int i = res.Count; i < high.Count; i++)
            {
                if (i == 0)
                {
                    // A single bar cannot set a trend, so bar 0 has no stop.
                    res.Append(float.NaN);
                    continue;
                }
                if (i == 1)
                {
                    // Compares sums instead of medians, which gives the same order. Example: bar 0
                    // with high 10 and low 8 (18) and bar 1 with high 11 and low 9 (20) start an
                    // uptrend with stop 8, extreme 11 and factor Step.
                    bool longTrend = high[1] + low[1] >= high[0] + low[0];
                    res.Append(longTrend ? Math.Min(low[0], low[1]) : Math.Max(high[0], high[1]),
                        longTrend ? 1 : -1, longTrend ? Math.Max(high[0], high[1]) : Math.Min(low[0], low[1]), step);
                    continue;
                }
                // State is read from the previous bar, so each bar depends only on bar i - 1 and
                // the raw highs and lows.
                float trend = res.State[0][i - 1], extreme = res.State[1][i - 1], factor = res.State[2][i - 1];
                // Example: stop 8, extreme 11 and factor 0.02 give 8 + 0.02 * 3 = 8.06.
                float sar = res[i - 1] + factor * (extreme - res[i - 1]);
                if (trend > 0)
                {
                    // In an uptrend the stop may not rise above the lows of the two bars before.
                    sar = Math.Min(sar, Math.Min(low[i - 1], low[i - 2]));
                    if (low[i] < sar)
                    {
                        // A low below the stop reverses the trend: the new stop is the old highest
                        // high, the extreme restarts at this bar's low and the factor resets to
                        // Step.
                        trend = -1; sar = extreme; extreme = low[i]; factor = step;
                    }
                    else if (high[i] > extreme)
                    {
                        // Each new high raises the factor by Step, so 0.02 becomes 0.04, then
                        // 0.06, up to Maximum.
                        extreme = high[i]; factor = Math.Min(factor + step, maximum);
                    }
                }
                else
                {
                    // Mirrors the uptrend: a falling stop may not drop below the highs of the two
                    // bars before.
                    sar = Math.Max(sar, Math.Max(high[i - 1], high[i - 2]));
                    if (high[i] > sar)
                    {
                        trend = 1; sar = extreme; extreme = high[i]; factor = step;
                    }
                    else if (low[i] < extreme)
                    {
                        extreme = low[i]; factor = Math.Min(factor + step, maximum);
                    }
                }
                res.Append(sar, trend, extreme, factor);
            }
            return res;
        }

        protected override void Initialize()
        {
            // Step and Maximum are valueParameters[0] and [1]. Colour and Width are registered
            // here but not read in Compute.
            RegParameter(new ParameterFloat("Step", new string[] { "Шаг", L.T("Шаг") }, 0.02f, 0.001f, 1));
            RegParameter(new ParameterFloat("Maximum", new string[] { "Максимум", L.T("Максимум") }, 0.2f, 0.001f, 1));
            // Though registered after the floats, high and low are vectors[0] and vectors[1],
            // since vectors are counted separately.
            ParameterVector pvHigh = new ParameterVector("VectorHigh", "High");
            pvHigh.Visible = false;
            RegParameter(pvHigh);
            ParameterVector pvLow = new ParameterVector("VectorLow", "Low");
            pvLow.Visible = false;
            RegParameter(pvLow);
            RegParameter(new ParameterColor("Color", new string[] { "Цвет", L.T("Цвет") }, Color.Blue));
            RegParameter(new ParameterInteger("Width", new string[] { "Толщина", L.T("Толщина") }, 1, 1, 10));
        }
    }

    /// <summary>
    /// i-Trend direction: the price minus the Bollinger line chosen by BandsMode (the simple
    /// average, or the band Deviation standard deviations below or above it).
    /// </summary>
    [Function("iTrendDir")]
    internal class iTrendDir : Function
    {
        private Function funcMa;
        private Function funcStdDev;
        private readonly Parameter maTypeSimpleParam = CreateEnumParamMaType(MAType.Simple);

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            Parameter period = valueParameters[0];
            float deviation = ((ParameterFloat)valueParameters[1]).Value;
            var mode = (TrendType)((ParameterEnum)valueParameters[2]).Value;
            IVector vector = vectors[0];
            IVector ma = Calc(analyzer, funcMa, new[] { vector }, period, maTypeSimpleParam);
            // The standard deviation is computed only when a band line is chosen, and Main uses
            // the plain average.
            IVector sd = mode == TrendType.Main ? null : Calc(analyzer, funcStdDev, new[] { vector }, period);
            // Top adds the band offset and any other non-Main mode subtracts it.
            float sign = mode == TrendType.Top ? 1 : -1;
            if (result == null)
                result = new Vector();
            if (result.Count == ma.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < ma.Count; i++)
                result.Add(vector[i] - (sd == null ? ma[i] : ma[i] + sign * deviation * sd[i]));
            return result;
        }

        protected override void Initialize()
        {
            funcMa = GetFunction("MA");
            funcStdDev = GetFunction("StdDev");
            RegParameter(CreateVectorParamApplyTo("Close"));
            RegParameter(new ParameterInteger("BandsPeriod", new string[] { "Период полос", L.T("Период полос") }, 20, 1, 10000));
            RegParameter(new ParameterFloat("BandsDeviation", new string[] { "Отклонение полос", L.T("Отклонение полос") }, 2, 0, 100));
            RegParameter(new ParameterEnum("BandsMode", new string[] { "Линия полос", L.T("Линия полос") }, (int)TrendType.Main, typeof(TrendType)));
            RegParameter(new ParameterColor("ColorTrendDir", new string[] { "Цвет", L.T("Цвет") }, Color.Red));
        }
    }

    /// <summary>
    /// i-Trend power: minus the sum of bulls and bears power, 2 * EMA - High - Low.
    /// </summary>
    [Function("iTrendPow")]
    internal class iTrendPow : Function
    {
        private Function funcMa;
        private readonly Parameter maTypeExpParam = CreateEnumParamMaType(MAType.Exponential);

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            IVector high = vectors[1], low = vectors[2];
            // The average runs over the apply-to vector, Close by default, with the PowerPeriod
            // value and an always exponential type.
            IVector ema = Calc(analyzer, funcMa, new[] { vectors[0] }, valueParameters[0], maTypeExpParam);
            if (result == null)
                result = new Vector();
            if (result.Count == ema.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < ema.Count; i++)
                result.Add(2 * ema[i] - high[i] - low[i]);
            return result;
        }

        protected override void Initialize()
        {
            funcMa = GetFunction("MA");
            // The apply-to vector is registered first, so it is vectors[0], and high and low
            // follow as vectors[1] and vectors[2].
            RegParameter(CreateVectorParamApplyTo("Close"));
            ParameterVector pvHigh = new ParameterVector("VectorHigh", "High");
            pvHigh.Visible = false;
            RegParameter(pvHigh);
            ParameterVector pvLow = new ParameterVector("VectorLow", "Low");
            pvLow.Visible = false;
            RegParameter(pvLow);
            RegParameter(new ParameterInteger("PowerPeriod", new string[] { "Период силы", L.T("Период силы") }, 13, 1, 10000));
            RegParameter(new ParameterColor("ColorTrendPow", new string[] { "Цвет", L.T("Цвет") }, Color.Green));
        }
    }
}
