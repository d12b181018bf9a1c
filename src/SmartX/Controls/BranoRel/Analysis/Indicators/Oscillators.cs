/*
 * Computes oscillators on bar vectors. Each Compute extends the result of its last call: when the
 * source has no new bar, the last value is dropped and computed again, then only the missing bars
 * are appended. RSI, %K, CCI, Momentum, WPR and Laguerre work directly on the prices. The others
 * combine shared function instances, obtained by name in Initialize, through Calc for intermediate
 * vectors and CalcTo for the final one. RSI and Laguerre keep running state in extra vectors of a
 * StateVector, indexed like the result, so the state of bar i - 1 is there when bar i is computed.
 */
using System;
using System.Drawing;
using PelraTro.ObjectPool;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    /// <summary>
    /// Wilder's relative strength index: 100 - 100 / (1 + average gain / average loss), the
    /// averages being smoothed (1 / period) and starting from the mean of the first period
    /// changes. 100 when there is no loss, 50 when nothing moved.
    /// </summary>
    [Function("RSI")]
    internal class RSI : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            int period = ((ParameterInteger)valueParameters[0]).Value;
            IVector vector = vectors[0];
            // A result from an earlier call is reused only if it is a StateVector; anything else
            // is replaced by a new one with four state vectors.
            var res = result as StateVector ?? new StateVector(4);
            if (res.Count == vector.Count)
                res.DropLast();
            // State 0 and 1 hold each bar's gain and loss, and 2 and 3 their smoothed averages.
            // One entry is added to each per bar, so all four stay aligned with the result index.
            Vector gains = res.State[0], losses = res.State[1], avgGains = res.State[2], avgLosses = res.State[3];
            for (int i = res.Count; i < vector.Count; i++)
            {
                // The first bar has no earlier price, so its gain and loss are NaN, not 0.
                float change = i > 0 ? vector[i] - vector[i - 1] : float.NaN;
                gains.Add(change > 0 ? change : (float.IsNaN(change) ? float.NaN : 0));
                losses.Add(change < 0 ? -change : (float.IsNaN(change) ? float.NaN : 0));
                // Because gains[0] is NaN, the first average that is not NaN is at bar period,
                // seeded from bars 1..period. Example with period 2 and closes 10, 11, 10, 12:
                // gains are NaN, 1, 0, 2 and losses NaN, 0, 1, 0. At bar 2 both averages are 0.5,
                // giving RSI 50. At bar 3 the gain is 0.5 + 0.5 * 1.5 = 1.25 and the loss 0.5 -
                // 0.25 = 0.25, giving 100 - 100 / 6 ≈ 83.33.
                float gain = MAMath.Value(MAType.Smoothed, gains, avgGains, i, period);
                float loss = MAMath.Value(MAType.Smoothed, losses, avgLosses, i, period);
                // Appended before the next bar so MAMath finds this average at i - 1.
                avgGains.Add(gain);
                avgLosses.Add(loss);
                // Bars before the first full window stay NaN in the result, although their gains
                // and losses are still stored.
                if (float.IsNaN(gain) || float.IsNaN(loss))
                    res.Add(float.NaN);
                else if (loss == 0)
                    res.Add(gain == 0 ? 50 : 100);
                else
                    res.Add(100 - 100 / (1 + gain / loss));
            }
            return res;
        }

        protected override void Initialize()
        {
            RegParameter(CreateVectorParamApplyTo("Close"));
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 14, 1, 10000));
            RegParameter(new ParameterColor("ColorRSI", new string[] { "Цвет", L.T("Цвет") }, Color.Blue));
        }
    }

    /// <summary>
    /// Stochastic %K with slowing: 100 * sum(Close - LowestLow) / sum(HighestHigh - LowestLow)
    /// over the last Slowing bars, the extremes taken over KPeriod bars; 100 when the range is
    /// empty.
    /// </summary>
    [Function("StochK")]
    internal class StochK : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            int kPeriod = ((ParameterInteger)valueParameters[0]).Value;
            int slowing = ((ParameterInteger)valueParameters[1]).Value;
            IVector high = vectors[0], low = vectors[1], close = vectors[2];
            if (result == null)
                result = new Vector();
            if (result.Count == close.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < close.Count; i++)
            {
                // The earliest bar read is i - slowing - kPeriod + 2, so this is the first bar
                // with all data. With kPeriod 5 and slowing 3, bars 0..5 are NaN and the first
                // value is at bar 6.
                if (i < kPeriod + slowing - 2)
                {
                    result.Add(float.NaN);
                    continue;
                }
                double sumLow = 0, sumHigh = 0;
                // Each of the last slowing bars gets its own highest high and lowest low over the
                // kPeriod bars ending at it. The close distances and the ranges are summed
                // separately before one division, rather than averaging per-bar ratios.
                for (int j = i - slowing + 1; j <= i; j++)
                {
                    float hh = high[j], ll = low[j];
                    for (int k = j - kPeriod + 1; k < j; k++)
                    {
                        hh = Math.Max(hh, high[k]);
                        ll = Math.Min(ll, low[k]);
                    }
                    sumLow += close[j] - ll;
                    sumHigh += hh - ll;
                }
                // A zero summed range from flat prices gives 100 instead of a division by zero.
                // Example with slowing 1: highest 12, lowest 8, close 11 gives 100 * 3 / 4 = 75.
                result.Add(sumHigh == 0 ? 100 : (float)(100 * sumLow / sumHigh));
            }
            return result;
        }

        protected override void Initialize()
        {
            // Compute reads high, low and close as vectors 0, 1 and 2. These vector parameters are
            // hidden, so they stay at their defaults in the settings.
            ParameterVector pvHigh = new ParameterVector("VectorHigh", "High");
            pvHigh.Visible = false;
            RegParameter(pvHigh);
            ParameterVector pvLow = new ParameterVector("VectorLow", "Low");
            pvLow.Visible = false;
            RegParameter(pvLow);
            ParameterVector pvClose = new ParameterVector("VectorClose", "Close");
            pvClose.Visible = false;
            RegParameter(pvClose);
            RegParameter(new ParameterInteger("KPeriod", new string[] { "Период %K", L.T("Период %K") }, 5, 1, 10000));
            RegParameter(new ParameterInteger("Slowing", new string[] { "Замедление", L.T("Замедление") }, 3, 1, 10000));
            RegParameter(new ParameterColor("ColorStochK", new string[] { "Цвет %K", L.T("Цвет %K") }, Color.ForestGreen));
        }
    }

    /// <summary>
    /// Stochastic %D: the moving average of %K over DPeriod bars.
    /// </summary>
    [Function("StochD")]
    internal class StochD : Function
    {
        private Function funcK;
        private Function funcMa;

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // StochK gets the three price vectors and the first two value parameters. The MA over
            // %K gets the next two, its period and its average type.
            IVector k = Calc(analyzer, funcK, new[] { vectors[0], vectors[1], vectors[2] }, valueParameters[0], valueParameters[1]);
            return CalcTo(result, analyzer, funcMa, new[] { k }, valueParameters[2], valueParameters[3]);
        }

        protected override void Initialize()
        {
            funcK = GetFunction("StochK");
            funcMa = GetFunction("MA");
            RegParameter(funcK);
            RegParameter(new ParameterInteger("DPeriod", new string[] { "Период %D", L.T("Период %D") }, 3, 1, 10000));
            RegParameter(CreateEnumParamMaType(MAType.Simple));
            RegParameter(new ParameterColor("ColorStochD", new string[] { "Цвет %D", L.T("Цвет %D") }, Color.GreenYellow));
        }
    }

    /// <summary>
    /// Commodity channel index: (price - its simple average) / (0.015 * mean absolute deviation
    /// from that average), over the period; 0 when the prices are all equal.
    /// </summary>
    [Function("CCI")]
    internal class CCI : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            int period = ((ParameterInteger)valueParameters[0]).Value;
            IVector vector = vectors[0];
            if (result == null)
                result = new Vector();
            if (result.Count == vector.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < vector.Count; i++)
            {
                // NaN until a full window of period bars is there, which also keeps MAMath.Simple
                // within range.
                if (i < period - 1)
                {
                    result.Add(float.NaN);
                    continue;
                }
                // Example with period 3 and prices 1, 2, 3: the mean is 2 and the mean absolute
                // deviation (1 + 0 + 1) / 3 ≈ 0.667, so CCI is (3 - 2) / (0.015 * 0.667) = 100.
                double mean = MAMath.Simple(vector, i, period);
                double deviation = 0;
                for (int j = i - period + 1; j <= i; j++)
                    deviation += Math.Abs(vector[j] - mean);
                deviation /= period;
                // Equal prices over the window make the deviation 0, and 0 is returned instead of
                // dividing.
                result.Add(deviation == 0 ? 0 : (float)((vector[i] - mean) / (0.015 * deviation)));
            }
            return result;
        }

        protected override void Initialize()
        {
            RegParameter(CreateVectorParamApplyTo("Typical"));
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 14, 1, 10000));
            RegParameter(new ParameterColor("ColorCCI", new string[] { "Цвет", L.T("Цвет") }, Color.Brown));
        }
    }

    /// <summary>
    /// Momentum: 100 * price / price period bars back.
    /// </summary>
    [Function("Momentum")]
    internal class Momentum : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            int period = ((ParameterInteger)valueParameters[0]).Value;
            IVector vector = vectors[0];
            if (result == null)
                result = new Vector();
            if (result.Count == vector.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < vector.Count; i++)
            {
                // Bars before period have no earlier price. NaN is used, which carries through the
                // division to a NaN result.
                float before = i >= period ? vector[i - period] : float.NaN;
                // A zero earlier price gives NaN instead of a division by zero. Example with
                // period 2 and prices 10, 12, 15: bar 2 gives 100 * 15 / 10 = 150.
                result.Add(before == 0 ? float.NaN : 100 * vector[i] / before);
            }
            return result;
        }

        protected override void Initialize()
        {
            RegParameter(CreateVectorParamApplyTo("Close"));
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 14, 1, 10000));
            RegParameter(new ParameterColor("ColorMomentum", new string[] { "Цвет", L.T("Цвет") }, Color.Firebrick));
        }
    }

    /// <summary>
    /// Williams' percent range: -100 * (HighestHigh - Close) / (HighestHigh - LowestLow) over the
    /// period, from -100 to 0; an empty range repeats the value before.
    /// </summary>
    [Function("WPR")]
    internal class WPR : Function
    {
        /// <summary>
        /// Returns NaN both for warm-up bars and for a window whose highest high equals its lowest
        /// low; Compute tells the two apart.
        /// </summary>
        internal static float At(IVector high, IVector low, IVector close, int i, int period)
        {
            if (period < 1 || i < period - 1)
                return float.NaN;
            float hh = high[i], ll = low[i];
            for (int j = i - period + 1; j < i; j++)
            {
                hh = Math.Max(hh, high[j]);
                ll = Math.Min(ll, low[j]);
            }
            // Example with highest 12, lowest 8 and close 11: -100 * (12 - 11) / 4 = -25. A close
            // at the high gives 0 and one at the low gives -100.
            return hh == ll ? float.NaN : -100 * (hh - close[i]) / (hh - ll);
        }

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            int period = ((ParameterInteger)valueParameters[0]).Value;
            IVector high = vectors[0], low = vectors[1], close = vectors[2];
            if (result == null)
                result = new Vector();
            if (result.Count == close.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < close.Count; i++)
            {
                float value = At(high, low, close, i, period);
                // Only a flat-range NaN past the warm-up is replaced by the previous value;
                // warm-up NaNs stay. If the first full bar is already flat, the previous value is
                // a warm-up NaN, so NaN is kept.
                if (float.IsNaN(value) && i >= period - 1 && i > 0)
                    value = result[i - 1];
                result.Add(value);
            }
            return result;
        }

        protected override void Initialize()
        {
            ParameterVector pvHigh = new ParameterVector("VectorHigh", "High");
            pvHigh.Visible = false;
            RegParameter(pvHigh);
            ParameterVector pvLow = new ParameterVector("VectorLow", "Low");
            pvLow.Visible = false;
            RegParameter(pvLow);
            RegParameter(CreateVectorParamApplyTo("Close"));
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 14, 1, 10000));
            RegParameter(new ParameterColor("ColorWPR", new string[] { "Цвет", L.T("Цвет") }, Color.ForestGreen));
        }
    }

    /// <summary>
    /// DeMarker: SMA(DeMax) / (SMA(DeMax) + SMA(DeMin)) over the period, DeMax being the rise of
    /// the high and DeMin the fall of the low; 0 when neither moved.
    /// </summary>
    [Function("DeMarker")]
    internal class DeMarker : Function
    {
        private Function funcDeMax;
        private Function funcDeMin;
        private Function funcMa;
        /// <summary>
        /// A fixed simple-average setting, so both DeMax and DeMin averages are always simple.
        /// </summary>
        private readonly Parameter maTypeSimpleParam = CreateEnumParamMaType(MAType.Simple);

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            Parameter period = valueParameters[0];
            // DeMax is computed from the high in vector 0 and DeMin from the low in vector 1. Both
            // are then averaged over the same period parameter.
            IVector deMax = Calc(analyzer, funcDeMax, new[] { vectors[0] });
            IVector deMin = Calc(analyzer, funcDeMin, new[] { vectors[1] });
            IVector maxAverage = Calc(analyzer, funcMa, new[] { deMax }, period, maTypeSimpleParam);
            IVector minAverage = Calc(analyzer, funcMa, new[] { deMin }, period, maTypeSimpleParam);
            if (result == null)
                result = new Vector();
            if (result.Count == maxAverage.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < maxAverage.Count; i++)
            {
                float sum = maxAverage[i] + minAverage[i];
                // Two zero averages give 0. A NaN in either makes the sum fail the test and gives
                // NaN. Example with averages 0.3 and 0.1: 0.3 / 0.4 = 0.75.
                result.Add(sum == 0 ? 0 : maxAverage[i] / sum);
            }
            return result;
        }

        protected override void Initialize()
        {
            funcDeMax = GetFunction("DeMax");
            funcDeMin = GetFunction("DeMin");
            funcMa = GetFunction("MA");
            ParameterVector pvHigh = new ParameterVector("VectorHigh", "High");
            pvHigh.Visible = false;
            RegParameter(pvHigh);
            ParameterVector pvLow = new ParameterVector("VectorLow", "Low");
            pvLow.Visible = false;
            RegParameter(pvLow);
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 14, 1, 10000));
            RegParameter(new ParameterColor("ColorDeMarker", new string[] { "Цвет", L.T("Цвет") }, Color.Brown));
        }
    }

    /// <summary>
    /// Elder's bulls power (High - EMA) and bears power (Low - EMA), EMA of the price over the
    /// period.
    /// </summary>
    internal abstract class ElderPower : Function
    {
        private Function funcMa;
        /// <summary>
        /// Fixed exponential setting, so the user can change only the period of the average.
        /// </summary>
        private readonly Parameter maTypeExpParam = CreateEnumParamMaType(MAType.Exponential);

        protected abstract bool Bulls { get; }

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // Vector 1 is the high for bulls and the low for bears; vector 0 is the price that is
            // averaged.
            IVector extreme = vectors[1];
            IVector ema = Calc(analyzer, funcMa, new[] { vectors[0] }, valueParameters[0], maTypeExpParam);
            if (result == null)
                result = new Vector();
            if (result.Count == ema.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < ema.Count; i++)
                result.Add(extreme[i] - ema[i]);
            return result;
        }

        protected override void Initialize()
        {
            funcMa = GetFunction("MA");
            RegParameter(CreateVectorParamApplyTo("Close"));
            // Bulls chooses both which price vector is registered and the name of the color
            // parameter; the two subclasses differ only there.
            ParameterVector pvExtreme = Bulls ? new ParameterVector("VectorHigh", "High") : new ParameterVector("VectorLow", "Low");
            pvExtreme.Visible = false;
            RegParameter(pvExtreme);
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 13, 1, 10000));
            RegParameter(new ParameterColor(Bulls ? "ColorBulls" : "ColorBears", new string[] { "Цвет", L.T("Цвет") }, Color.DodgerBlue));
        }
    }

    [Function("BullsPower")]
    internal class BullsPower : ElderPower
    {
        protected override bool Bulls => true;
    }

    [Function("BearsPower")]
    internal class BearsPower : ElderPower
    {
        protected override bool Bulls => false;
    }

    /// <summary>
    /// Bill Williams' awesome oscillator: SMA(5) - SMA(34) of the median price.
    /// </summary>
    [Function("AO")]
    internal class AO : Function
    {
        private Function funcMa;
        private Function funcSub;
        /// <summary>
        /// Fixed periods of 5 and 34 with empty names; they are not registered as settings.
        /// </summary>
        private readonly Parameter fastParam = new ParameterInteger("", 5);
        private readonly Parameter slowParam = new ParameterInteger("", 34);
        private readonly Parameter maTypeSimpleParam = CreateEnumParamMaType(MAType.Simple);

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            IVector fast = Calc(analyzer, funcMa, new[] { vectors[0] }, fastParam, maTypeSimpleParam);
            IVector slow = Calc(analyzer, funcMa, new[] { vectors[0] }, slowParam, maTypeSimpleParam);
            // The slow average is NaN until bar 33, the first full 34-bar window, and the fast one
            // until bar 4.
            return CalcTo(result, analyzer, funcSub, new[] { fast, slow });
        }

        protected override void Initialize()
        {
            funcMa = GetFunction("MA");
            funcSub = GetFunction("sub");
            ParameterVector pvMedian = new ParameterVector("VectorMedian", "Median");
            pvMedian.Visible = false;
            RegParameter(pvMedian);
        }
    }

    /// <summary>
    /// Bill Williams' accelerator oscillator: AO - SMA(5) of AO.
    /// </summary>
    [Function("AC")]
    internal class AC : Function
    {
        private Function funcAo;
        private Function funcMa;
        private Function funcSub;
        private readonly Parameter periodParam = new ParameterInteger("", 5);
        private readonly Parameter maTypeSimpleParam = CreateEnumParamMaType(MAType.Simple);

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // AO takes no value parameters, so it gets only the source vector. Its result is
            // averaged over a fixed simple period of 5.
            IVector ao = Calc(analyzer, funcAo, new[] { vectors[0] });
            IVector average = Calc(analyzer, funcMa, new[] { ao }, periodParam, maTypeSimpleParam);
            return CalcTo(result, analyzer, funcSub, new[] { ao, average });
        }

        protected override void Initialize()
        {
            funcAo = GetFunction("AO");
            funcMa = GetFunction("MA");
            funcSub = GetFunction("sub");
            RegParameter(funcAo);
        }
    }

    /// <summary>
    /// Ehlers' Laguerre RSI: the price through a four-stage Laguerre filter (damping Gamma),
    /// then CU / (CU + CD) over the differences of neighbouring stages, from 0 to 1; the filter
    /// starts at the first price, and a bar where the stages are equal repeats the value before.
    /// </summary>
    [Function("Laguerre")]
    internal class Laguerre : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            float gamma = ((ParameterFloat)valueParameters[0]).Value;
            IVector vector = vectors[0];
            var res = result as StateVector ?? new StateVector(4);
            if (res.Count == vector.Count)
                res.DropLast();
            for (int i = res.Count; i < vector.Count; i++)
            {
                float price = vector[i];
                // The previous bar's stages come from the state vectors. On bar 0 all four start
                // at the price, which makes every stage equal to it.
                float p0 = i > 0 ? res.State[0][i - 1] : price, p1 = i > 0 ? res.State[1][i - 1] : price;
                float p2 = i > 0 ? res.State[2][i - 1] : price, p3 = i > 0 ? res.State[3][i - 1] : price;
                // Each stage is computed from the one before it on this bar and from the previous
                // bar's stages, so the order L0, L1, L2, L3 matters.
                float l0 = (1 - gamma) * price + gamma * p0;
                float l1 = -gamma * l0 + p0 + gamma * p1;
                float l2 = -gamma * l1 + p1 + gamma * p2;
                float l3 = -gamma * l2 + p2 + gamma * p3;
                float cu = 0, cd = 0;
                // Each positive step between neighbouring stages adds to CU and each negative one
                // to CD; a zero step changes neither.
                foreach (float d in new[] { l0 - l1, l1 - l2, l2 - l3 })
                {
                    if (d > 0) cu += d;
                    else cd -= d;
                }
                // Example with gamma 0.5 and prices 10 then 12: bar 0 has equal stages and nothing
                // before it, so it gives NaN. Bar 1 gives stages 11, 9.5, 10.25 and 9.875, so CU
                // is 1.5 + 0.375 = 1.875, CD is 0.75, and the value is 1.875 / 2.625 ≈ 0.714.
                float value = cu + cd != 0 ? cu / (cu + cd) : (i > 0 ? res[i - 1] : float.NaN);
                // The value and the four new stages are stored together so the state stays aligned
                // with the result for the next bar.
                res.Append(value, l0, l1, l2, l3);
            }
            return res;
        }

        protected override void Initialize()
        {
            RegParameter(CreateVectorParamApplyTo("Close"));
            // Gamma is limited to 0..1, default 0.7. With 0, L0 equals the price.
            RegParameter(new ParameterFloat("Gamma", new string[] { "Гамма", L.T("Гамма") }, 0.7f, 0, 1));
            RegParameter(new ParameterColor("ColorLaguerre", new string[] { "Цвет", L.T("Цвет") }, Color.ForestGreen));
        }
    }

    /// <summary>
    /// Aroon up (from the highs) and Aroon down (from the lows): 100 * (period - bars since the
    /// extreme) / period, computed by __AroonHorn.
    /// </summary>
    internal abstract class AroonHornLine : Function
    {
        private Function funcAroon;
        private Parameter fieldParam;

        protected abstract bool Up { get; }

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // __AroonHorn gets the single price vector, the period and the field code.
            return CalcTo(result, analyzer, funcAroon, new[] { vectors[0] }, valueParameters[0], fieldParam);
        }

        protected override void Initialize()
        {
            funcAroon = GetFunction("__AroonHorn");
            // Field code handed to __AroonHorn: 0 for the up line and 1 for the down line. It is
            // created in Initialize, before any Compute uses it.
            fieldParam = new ParameterInteger("", Up ? 0 : 1);
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 14, 1, 10000));
            ParameterVector pvSource = Up ? new ParameterVector("VectorHigh", "High") : new ParameterVector("VectorLow", "Low");
            pvSource.Visible = false;
            RegParameter(pvSource);
            RegParameter(new ParameterColor(Up ? "ColorAroonUp" : "ColorAroonDown", new string[] { "Цвет", L.T("Цвет") }, Up ? Color.DarkBlue : Color.DarkGreen));
        }
    }

    [Function("AroonHornUp")]
    internal class AroonHornUp : AroonHornLine
    {
        protected override bool Up => true;
    }

    [Function("AroonHornDown")]
    internal class AroonHornDown : AroonHornLine
    {
        protected override bool Up => false;
    }

    /// <summary>
    /// Elder's force index: the moving average of volume * price change (RawFI).
    /// </summary>
    [Function("fi")]
    internal class ForceIndex : Function
    {
        private Function funcRawFi;
        private Function funcMa;

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // RawFI gets the price and volume vectors. Its result is averaged with the period and
            // MA type from the two value parameters.
            IVector raw = Calc(analyzer, funcRawFi, new[] { vectors[0], vectors[1] });
            return CalcTo(result, analyzer, funcMa, new[] { raw }, valueParameters[0], valueParameters[1]);
        }

        protected override void Initialize()
        {
            funcRawFi = GetFunction("RawFI");
            funcMa = GetFunction("MA");
            RegParameter(CreateVectorParamApplyTo("Close"));
            ParameterVector pvVolume = new ParameterVector("VectorVolume", "Volume");
            pvVolume.Visible = false;
            RegParameter(pvVolume);
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 13, 1, 10000));
            RegParameter(CreateEnumParamMaType(MAType.Simple));
            RegParameter(new ParameterColor("ColorFI", new string[] { "Цвет", L.T("Цвет") }, Color.DarkBlue));
        }
    }
}
