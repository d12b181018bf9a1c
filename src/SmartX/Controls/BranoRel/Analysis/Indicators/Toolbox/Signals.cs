/*
 * Chart functions for signals and filters, each computed incrementally: Compute receives the
 * previous result, removes its last value when it already covers every bar, then appends values
 * from its current length up to the input's length. Earlier bars are kept and only the newest one
 * is redone. Initialize registers the parameters that Compute reads back by position. Cross and
 * TriggerLine look up other functions by name (MA, LineReg) there and run them through Calc.
 * ASCTrend and TriggerLine keep extra per-bar data beside their values, a state channel and two
 * inner vectors, which must be trimmed and extended in step with the result.
 */
using System;
using System.Drawing;
using PelraTro.ObjectPool;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Indicators.Toolbox
{
    /// <summary>
    /// Direction of the zigzag's current leg.
    /// </summary>
    internal enum ZZTrend
    {
        Null = 0,
        Up = 1,
        Down = 2,
    }

    /// <summary>
    /// Crossings of a fast and a slow moving average: NaN except on the bar where the fast one
    /// crosses the slow one, which holds the bar's Low when it crosses upwards (buy, marked below
    /// the bar) and its High when it crosses downwards (sell, marked above).
    /// </summary>
    [Function("Cross")]
    internal class Cross : Function
    {
        /// <summary>
        /// Set in Initialize from the function registered as MA; Compute runs it twice, once per
        /// period.
        /// </summary>
        private Function funcMa;

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            IVector high = vectors[1], low = vectors[2];
            // Both averages apply the MA to the first vector with the third value parameter. Only
            // the period differs: the first value parameter for the fast one, the second for the
            // slow one.
            IVector fast = Calc(analyzer, funcMa, new[] { vectors[0] }, valueParameters[0], valueParameters[2]);
            IVector slow = Calc(analyzer, funcMa, new[] { vectors[0] }, valueParameters[1], valueParameters[2]);
            if (result == null)
                result = new Vector();
            // When the result already covers every bar, its last value is removed and recomputed,
            // as the last bar may still be changing; earlier crossings are kept.
            if (result.Count == fast.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < fast.Count; i++)
            {
                // The sign of fast minus slow on this bar and the one before decides the signal.
                // On bar 0 both are NaN, and every comparison with NaN is false, so it gets NaN.
                // Example: -0.5 then 0.3 is a buy giving low[i]; 0 then -0.2 is a sell, since a
                // zero difference counts on either side.
                float now = i > 0 ? fast[i] - slow[i] : float.NaN;
                float before = i > 0 ? fast[i - 1] - slow[i - 1] : float.NaN;
                if (before <= 0 && now > 0)
                    result.Add(low[i]);
                else if (before >= 0 && now < 0)
                    result.Add(high[i]);
                else
                    result.Add(float.NaN);
            }
            return result;
        }

        protected override void Initialize()
        {
            funcMa = GetFunction("MA");
            RegParameter(CreateVectorParamApplyTo("Close"));
            ParameterVector pvHigh = new ParameterVector("VectorHigh", "High");
            pvHigh.Visible = false;
            RegParameter(pvHigh);
            ParameterVector pvLow = new ParameterVector("VectorLow", "Low");
            pvLow.Visible = false;
            RegParameter(pvLow);
            RegParameter(new ParameterInteger("FastPeriod", new string[] { "Быстрая МА", L.T("Быстрая МА") }, 5, 1, 10000));
            RegParameter(new ParameterInteger("SlowPeriod", new string[] { "Медленная МА", L.T("Медленная МА") }, 20, 1, 10000));
            RegParameter(CreateEnumParamMaType(MAType.Simple));
            RegParameter(new ParameterColor("ColorCross", new string[] { "Цвет", L.T("Цвет") }, Color.Blue));
        }
    }

    /// <summary>
    /// ASCTrend signals from Williams' percent range over 3 + 2 * Risk bars, as 100 + %R: a buy
    /// where it rises above 67 + Risk, a sell where it falls below 33 - Risk, each only after a
    /// signal of the other kind (or none). A buy holds the Low less half the average range of the
    /// last 10 bars, a sell the High plus that; other bars are NaN.
    /// </summary>
    [Function("ASCTrend")]
    internal class ASCTrend : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // Risk sets both the %R period and the thresholds. Example: Risk 3 uses 9 bars, buys
            // above 70 and sells below 30; Risk 0 uses 3 bars with 67 and 33.
            int risk = ((ParameterInteger)valueParameters[0]).Value;
            IVector high = vectors[0], low = vectors[1], close = vectors[2];
            // The StateVector carries one state per bar besides the value: 1 after a buy, -1 after
            // a sell, 0 before any signal. That state is what stops a second buy or a second sell
            // in a row.
            var res = result as StateVector ?? new StateVector(1);
            if (res.Count == close.Count)
                res.DropLast();
            for (int i = res.Count; i < close.Count; i++)
            {
                float value = 100 + WPR.At(high, low, close, i, 3 + 2 * risk);
                // The state of the previous bar; bar 0 starts from 0, so either signal may come
                // first.
                float last = i > 0 ? res.State[0][i - 1] : 0;
                double range = 0;
                // The average high-low range over the last 10 bars, or over all bars so far near
                // the start: bar 3 averages bars 0 to 3.
                int count = Math.Min(10, i + 1);
                for (int j = i - count + 1; j <= i; j++)
                    range += high[j] - low[j];
                range /= count;
                // Example: Risk 3, value 75, previous state -1, low 100 and average range 2 give a
                // buy at 99 with state 1. Bars without a signal carry the previous state forward
                // with a NaN value.
                if (value > 67 + risk && last != 1)
                    res.Append((float)(low[i] - range / 2), 1);
                else if (value < 33 - risk && last != -1)
                    res.Append((float)(high[i] + range / 2), -1);
                else
                    res.Append(float.NaN, last);
            }
            return res;
        }

        protected override void Initialize()
        {
            RegParameter(new ParameterInteger("Risk", new string[] { "Риск", L.T("Риск") }, 3, 0, 30));
            ParameterVector pvHigh = new ParameterVector("VectorHigh", "High");
            pvHigh.Visible = false;
            RegParameter(pvHigh);
            ParameterVector pvLow = new ParameterVector("VectorLow", "Low");
            pvLow.Visible = false;
            RegParameter(pvLow);
            ParameterVector pvClose = new ParameterVector("VectorClose", "Close");
            pvClose.Visible = false;
            RegParameter(pvClose);
            RegParameter(new ParameterColor("ColorASCTrend", new string[] { "Цвет", L.T("Цвет") }, Color.Blue));
        }
    }

    /// <summary>
    /// A constant: the given number on every bar.
    /// </summary>
    [Function("Number")]
    internal class Number : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            float value = ((ParameterFloat)valueParameters[0]).Value;
            // The length follows the analyzer's bars, as this function reads no input vector.
            int count = analyzer.GetBars().Count;
            if (result == null)
                result = new Vector();
            if (result.Count == count)
                result.RemoveLastValue();
            for (int i = result.Count; i < count; i++)
                result.Add(value);
            return result;
        }

        protected override void Initialize()
        {
            RegParameter(new ParameterFloat("Value", new string[] { "Значение", L.T("Значение") }, 0, -10000000, 10000000));
            RegParameter(new ParameterColor("ColorNumber", new string[] { "Цвет", L.T("Цвет") }, Color.Red));
        }
    }

    /// <summary>
    /// The source on bars whose close time of day (hours * 100 + minutes) lies from TimeStart to
    /// TimeEnd inclusive, through midnight when TimeEnd is earlier; NaN on other bars.
    /// </summary>
    [Function("PeriodOfTime")]
    internal class PeriodOfTime : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // Both limits are hours * 100 + minutes, e.g. 1000 for 10:00.
            int start = ((ParameterInteger)valueParameters[0]).Value;
            int end = ((ParameterInteger)valueParameters[1]).Value;
            IVector source = vectors[0];
            // The second vector is cast to BarsVector for the bar close times; it needs at least
            // as many bars as the source.
            BarsVector candle = (BarsVector)vectors[1];
            if (result == null)
                result = new Vector();
            if (result.Count == source.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < source.Count; i++)
            {
                DateTime time = candle.Bars[i].TimeClose;
                int hhmm = time.Hour * 100 + time.Minute;
                // Example: start 2200, end 600: bars closing at 23:30 (2330) or 05:00 (500) are
                // inside, one at 12:00 is not. With start equal to end, only that minute passes.
                bool inside = start <= end ? hhmm >= start && hhmm <= end : hhmm >= start || hhmm <= end;
                result.Add(inside ? source[i] : float.NaN);
            }
            return result;
        }

        protected override void Initialize()
        {
            RegParameter(new ParameterInteger("TimeStart", new string[] { "Начало (ЧЧММ)", L.T("Начало (ЧЧММ)") }, 1000, 0, 2359));
            RegParameter(new ParameterInteger("TimeEnd", new string[] { "Конец (ЧЧММ)", L.T("Конец (ЧЧММ)") }, 1800, 0, 2359));
            RegParameter(CreateVectorParamApplyTo("Close"));
            ParameterVector vectorTime = new ParameterVector("vectorTime", "Time");
            vectorTime.Visible = false;
            RegParameter(vectorTime);
            RegParameter(new ParameterColor("ColorPeriodOfTime", new string[] { "Цвет", L.T("Цвет") }, Color.Green));
        }
    }

    /// <summary>
    /// Trigger lines: the linear regression value of the source over Rperiod bars (WtVector, also
    /// the values of the result) and its exponential average over LSMAPeriod bars
    /// (LsmaMaVector), which starts at the first regression value.
    /// </summary>
    [Function("TriggerLine")]
    internal class TriggerLine : Function
    {
        private Function funcLineReg;

        /// <summary>
        /// Result type that keeps the regression line and its average beside the values; Compute
        /// reuses the previous result when it is one and otherwise starts a new one.
        /// </summary>
        internal class TriggerVector : Vector
        {
            internal readonly Vector WtVector = new Vector();
            internal readonly Vector LsmaMaVector = new Vector();

            /// <summary>
            /// Disposes the two inner vectors.
            /// </summary>
            public override void DisposeInternal()
            {
                WtVector.Dispose();
                LsmaMaVector.Dispose();
            }
        }

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            int lsmaPeriod = ((ParameterInteger)valueParameters[1]).Value;
            // The regression line of the first vector over the period given by the first value
            // parameter.
            IVector wt = Calc(analyzer, funcLineReg, new[] { vectors[0] }, valueParameters[0]);
            var res = result as TriggerVector ?? new TriggerVector();
            // All three vectors are trimmed together, so index i keeps meaning the same bar in
            // each.
            if (res.Count == wt.Count)
            {
                res.RemoveLastValue();
                res.WtVector.RemoveLastValue();
                res.LsmaMaVector.RemoveLastValue();
            }
            // Smoothing factor of an exponential average: LSMAPeriod 8 gives 2 / 9, about 0.222.
            float factor = 2f / (lsmaPeriod + 1);
            for (int i = res.Count; i < wt.Count; i++)
            {
                float value = wt[i];
                // With no previous average (bar 0, or a NaN while the regression has no value) the
                // current value seeds it. Example: previous average 10 and value 19 with factor
                // 0.222 give 12.
                float prev = i > 0 ? res.LsmaMaVector[i - 1] : float.NaN;
                res.WtVector.Add(value);
                res.LsmaMaVector.Add(float.IsNaN(prev) ? value : prev + factor * (value - prev));
                res.Add(value);
            }
            return res;
        }

        protected override void Initialize()
        {
            funcLineReg = GetFunction("LineReg");
            RegParameter(CreateVectorParamApplyTo("Close"));
            RegParameter(new ParameterInteger("Rperiod", new string[] { "Период регрессии", L.T("Период регрессии") }, 20, 2, 10000));
            RegParameter(new ParameterInteger("LSMAPeriod", new string[] { "Период средней", L.T("Период средней") }, 8, 1, 10000));
            RegParameter(new ParameterColor("ColorTriggerLine", new string[] { "Цвет", L.T("Цвет") }, Color.Blue));
        }
    }
}
