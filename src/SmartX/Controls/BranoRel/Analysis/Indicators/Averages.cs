/*
 * Computes moving averages and the indicators built on them, one value per bar of a vector. MAMath
 * holds the per-bar formulas and MA applies them to a source. The MACD, OsMA and Bollinger classes
 * combine shared MA, sub and StdDev instances, obtained by name in Initialize, through Calc for
 * intermediate vectors and CalcTo for the final one. The digital filters apply a fixed coefficient
 * table to the source. Each Compute extends the result from its last call: when the source has no
 * new bar, the last value is removed and that bar is computed again, and only the missing bars are
 * appended.
 */
using System;
using System.Drawing;
using PelraTro.ObjectPool;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    /// <summary>
    /// One value of a moving average of src at bar i, the values before i being in res. Simple:
    /// the mean of the last period values; linear weighted: weights period..1 from the newest;
    /// exponential (factor 2 / (period + 1)) and smoothed (factor 1 / period) start from the
    /// simple average of the first full window and then follow prev + factor * (value - prev).
    /// NaN until a full window of values is there.
    /// </summary>
    internal static class MAMath
    {
        internal static float Value(MAType type, IVector src, IVector res, int i, int period)
        {
            // Before the first full window, for example i = 1 with period 3, the answer is NaN. A
            // period below 1 makes every value NaN.
            if (period < 1 || i < period - 1)
                return float.NaN;
            switch (type)
            {
                case MAType.Exponential:
                case MAType.Smoothed:
                    // The previous value is read from res, so res must already hold bars 0..i-1. A
                    // missing or NaN previous value restarts the recursion from the simple average
                    // of the window ending at i.
                    float prev = i > 0 && i - 1 < res.Count ? res[i - 1] : float.NaN;
                    if (float.IsNaN(prev))
                        return Simple(src, i, period);
                    // Example with period 3 and src 1, 2, 3, 4: at i = 2 there is no previous
                    // value, so the seed is (1 + 2 + 3) / 3 = 2. At i = 3 the exponential factor
                    // 0.5 gives 2 + 0.5 * (4 - 2) = 3, and the smoothed factor 1/3 gives 2 + (4 -
                    // 2) / 3 ≈ 2.667.
                    double factor = type == MAType.Exponential ? 2.0 / (period + 1) : 1.0 / period;
                    return (float)(prev + factor * (src[i] - prev));
                case MAType.LinearWeighted:
                    double sum = 0;
                    // The newest bar gets weight period and the oldest gets 1. The weights add up
                    // to period * (period + 1) / 2, which is the divisor below. With period 3 and
                    // src 1, 2, 3 at i = 2: (3*3 + 2*2 + 1*1) * 2 / 12 = 14 / 6 ≈ 2.333.
                    for (int j = 0; j < period; j++)
                        sum += (double)src[i - j] * (period - j);
                    return (float)(sum * 2.0 / (period * (period + 1.0)));
                default:
                    return Simple(src, i, period);
            }
        }

        /// <summary>
        /// Mean of src[i - period + 1..i]; callers must make sure i &gt;= period - 1. A NaN
        /// anywhere in the window makes the result NaN, which the exponential seeding above relies
        /// on to try again at the next bar.
        /// </summary>
        internal static float Simple(IVector src, int i, int period)
        {
            // Summed in double so long windows of floats lose less precision before the single
            // division.
            double sum = 0;
            for (int j = i - period + 1; j <= i; j++)
                sum += src[j];
            return (float)(sum / period);
        }
    }

    /// <summary>
    /// Moving average of the source: period and type (simple, exponential, linear weighted,
    /// smoothed).
    /// </summary>
    [Function("MA")]
    internal class MA : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            int period = ((ParameterInteger)valueParameters[0]).Value;
            var type = (MAType)((ParameterEnum)valueParameters[1]).Value;
            IVector vector = vectors[0];
            // On the first call there is no result yet, so a new VectorMA is made and filled from
            // bar 0.
            if (result == null)
                result = new VectorMA();
            // When the source gained no bar since the last call, the last value is removed so that
            // the last bar is computed again from its current source value. Otherwise the existing
            // values stay and only new bars are appended.
            if (result.Count == vector.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < vector.Count; i++)
                result.Add(MAMath.Value(type, vector, result, i, period));
            return result;
        }

        protected override void Initialize()
        {
            RegParameter(CreateVectorParamApplyTo("Close"));
            // Period defaults to 13 and is limited to 1..10000.
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 13, 1, 10000));
            RegParameter(CreateEnumParamMaType(MAType.Simple));
        }
    }

    /// <summary>
    /// MACD line: fast average minus slow average (12 and 26, exponential). A fourth value
    /// parameter, when given, is the percent flag of "sub".
    /// </summary>
    [Function("BaseMACD")]
    internal class BaseMACD : Function
    {
        private Function funcMa;
        private Function funcSub;

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            Parameter fast = valueParameters[0];
            Parameter slow = valueParameters[1];
            Parameter maType = valueParameters[2];
            IVector vector = vectors[0];
            // Both averages come from the same shared MA instance, each with its own period and
            // the common MA type.
            IVector maFast = Calc(analyzer, funcMa, new[] { vector }, fast, maType);
            IVector maSlow = Calc(analyzer, funcMa, new[] { vector }, slow, maType);
            // When a fourth value parameter is present it is forwarded to sub. Otherwise sub gets
            // only the two average vectors.
            if (valueParameters.Length > 3)
                return CalcTo(result, analyzer, funcSub, new[] { maFast, maSlow }, valueParameters[3]);
            return CalcTo(result, analyzer, funcSub, new[] { maFast, maSlow });
        }

        protected override void Initialize()
        {
            // Shared instances from the registry, so every function asking for "MA" gets the same
            // object.
            funcMa = GetFunction("MA");
            funcSub = GetFunction("sub");
            RegParameter(CreateVectorParamApplyTo("Close"));
            RegParameter(new ParameterInteger("PeriodFastMA", new string[] { "Быстрая МА", L.T("Быстрая МА") }, 12, 1, 10000));
            RegParameter(new ParameterInteger("PeriodSlowMA", new string[] { "Медленная МА", L.T("Медленная МА") }, 26, 1, 10000));
            RegParameter(CreateEnumParamMaType(MAType.Exponential));
            RegParameter(new ParameterColor("ColorBaseMACD", new string[] { "Цвет", L.T("Цвет") }, Color.Blue));
        }
    }

    /// <summary>
    /// MACD signal line: the simple average of the MACD line over the signal period (9).
    /// </summary>
    [Function("SignalMACD")]
    internal class SignalMACD : Function
    {
        private Function funcBaseMacd;
        private Function funcMa;
        /// <summary>
        /// A fixed simple-average setting that the signal line always uses, so the user's MA type
        /// only affects the MACD line.
        /// </summary>
        private readonly Parameter maTypeSimpleParam = CreateEnumParamMaType(MAType.Simple);

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // The first three value parameters go to BaseMACD unchanged; the fourth is the signal
            // period for the MA below.
            IVector macd = Calc(analyzer, funcBaseMacd, new[] { vectors[0] }, valueParameters[0], valueParameters[1], valueParameters[2]);
            // The MA type comes from maTypeSimpleParam and not from a value parameter, so the
            // signal line is always a simple average of the MACD line.
            return CalcTo(result, analyzer, funcMa, new[] { macd }, valueParameters[3], maTypeSimpleParam);
        }

        protected override void Initialize()
        {
            funcBaseMacd = GetFunction("BaseMACD");
            funcMa = GetFunction("MA");
            RegParameter(funcBaseMacd);
            RegParameter(new ParameterInteger("PeriodSignalMA", new string[] { "Сигнальная МА", L.T("Сигнальная МА") }, 9, 1, 10000));
            RegParameter(new ParameterColor("ColorSignalMACD", new string[] { "Цвет сигнальной", L.T("Цвет сигнальной") }, Color.Red));
        }
    }

    /// <summary>
    /// Moving average of oscillator (OsMA): MACD line minus its signal line, that is HistMACD.
    /// </summary>
    [Function("MAO")]
    internal class MAO : Function
    {
        private Function funcHistMacd;
        /// <summary>
        /// Always false. It is passed to HistMACD after the four forwarded parameters.
        /// </summary>
        private readonly Parameter notPercentParam = new ParameterBool("Precent", false);

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // The four value parameters are handed on unchanged, followed by notPercentParam as a
            // fifth.
            return CalcTo(result, analyzer, funcHistMacd, new[] { vectors[0] },
                valueParameters[0], valueParameters[1], valueParameters[2], valueParameters[3], notPercentParam);
        }

        protected override void Initialize()
        {
            funcHistMacd = GetFunction("HistMACD");
            RegParameter(funcHistMacd);
        }
    }

    /// <summary>
    /// Bollinger band: the average (21, simple) plus Sign times Deviation (2) standard deviations
    /// over the same period.
    /// </summary>
    internal abstract class BollingerBand : Function
    {
        private Function funcMa;
        private Function funcStdDev;

        protected abstract int Sign { get; }

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            Parameter period = valueParameters[0];
            Parameter maType = valueParameters[1];
            // Deviation multiplier, limited to 0..100, default 2. With 0 both bands coincide with
            // the average.
            float deviation = ((ParameterFloat)valueParameters[2]).Value;
            IVector vector = vectors[0];
            // The average and the standard deviation use the same period parameter, so the band at
            // bar i is built from one window.
            IVector ma = Calc(analyzer, funcMa, new[] { vector }, period, maType);
            IVector sd = Calc(analyzer, funcStdDev, new[] { vector }, period);
            if (result == null)
                result = new Vector();
            if (result.Count == ma.Count)
                result.RemoveLastValue();
            // The loop runs over ma.Count, so sd must hold at least as many values. NaN in either
            // one during warm-up gives NaN. Example: ma 10, sd 0.5, deviation 2 gives TopBB 11 and
            // BottomBB 9.
            for (int i = result.Count; i < ma.Count; i++)
                result.Add(ma[i] + Sign * deviation * sd[i]);
            return result;
        }

        protected override void Initialize()
        {
            funcMa = GetFunction("MA");
            funcStdDev = GetFunction("StdDev");
            RegParameter(funcMa);
            ((IParameterValueBase)GetParameter("Period")).ValueObject = 21;
            RegParameter(new ParameterFloat("Deviation", new string[] { "Отклонение", L.T("Отклонение") }, 2, 0, 100));
        }
    }

    [Function("TopBB")]
    internal class TopBB : BollingerBand
    {
        /// <summary>
        /// +1 puts the band Deviation standard deviations above the average; BottomBB uses -1 for
        /// the band below.
        /// </summary>
        protected override int Sign => 1;

        protected override void Initialize()
        {
            // base.Initialize runs first so the shared parameters are registered before the band's
            // own color.
            base.Initialize();
            RegParameter(new ParameterColor("ColorTopBB", new string[] { "Цвет верхней", L.T("Цвет верхней") }, Color.Green));
        }
    }

    [Function("BottomBB")]
    internal class BottomBB : BollingerBand
    {
        protected override int Sign => -1;

        protected override void Initialize()
        {
            base.Initialize();
            RegParameter(new ParameterColor("ColorBottomBB", new string[] { "Цвет нижней", L.T("Цвет нижней") }, Color.Green));
        }
    }

    /// <summary>
    /// Digital filter: the sum of Coefficients[k] times the source k bars back, k = 0 being the
    /// current bar; NaN until there are as many bars as coefficients.
    /// </summary>
    internal abstract class DigitalFilter : Function
    {
        protected abstract double[] Coefficients { get; }

        protected abstract Color DefaultColor { get; }

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            IVector vector = vectors[0];
            // Read once per call rather than once per bar.
            double[] coefficients = Coefficients;
            if (result == null)
                result = new Vector();
            if (result.Count == vector.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < vector.Count; i++)
            {
                // A value needs Coefficients.Length bars. With 44 coefficients, bars 0..42 are NaN
                // and the first value is at bar 43.
                if (i < coefficients.Length - 1)
                {
                    result.Add(float.NaN);
                    continue;
                }
                double sum = 0;
                for (int k = 0; k < coefficients.Length; k++)
                    sum += coefficients[k] * vector[i - k];
                result.Add((float)sum);
            }
            return result;
        }

        protected override void Initialize()
        {
            RegParameter(CreateVectorParamApplyTo("Close"));
            // The color parameter name is built from Name, so each filter class gets its own color
            // key.
            RegParameter(new ParameterColor("Color" + Name, new string[] { "Цвет", L.T("Цвет") }, DefaultColor));
        }
    }

    /// <summary>
    /// Reference fast trend line (44 coefficients).
    /// </summary>
    [Function("RFTL")]
    internal class RFTL : DigitalFilter
    {
        private static readonly double[] Koef =
        {
            -0.0025097319, 0.0513007762, 0.1142800493, 0.1699342860, 0.2025269304, 0.2025269304,
            0.1699342860, 0.1142800493, 0.0513007762, -0.0025097319, -0.0353166244, -0.0433375629,
            -0.0311244617, -0.0088618137, 0.0120580088, 0.0233183633, 0.0221931304, 0.0115769653,
            -0.0022157966, -0.0126536111, -0.0157416029, -0.0113395830, -0.0025905610, 0.0059521459,
            0.0105212252, 0.0096970755, 0.0046585685, -0.0017079230, -0.0063513565, -0.0074539350,
            -0.0050439973, -0.0007459678, 0.0032271474, 0.0051357867, 0.0044454862, 0.0018784961,
            -0.0011065767, -0.0031162862, -0.0033443253, -0.0022163335, 0.0002573669, 0.0003650790,
            0.0060440751, 0.0018747783,
        };

        /// <summary>
        /// 44 entries, so the first value is at bar 43.
        /// </summary>
        protected override double[] Coefficients => Koef;

        protected override Color DefaultColor => Color.GreenYellow;
    }

    /// <summary>
    /// Slow adaptive trend line (65 coefficients).
    /// </summary>
    [Function("SATL")]
    internal class SATL : DigitalFilter
    {
        private static readonly double[] Koef =
        {
            0.0982862174, 0.0975682269, 0.0961401078, 0.0940230544, 0.0912437090, 0.0878391006,
            0.0838544303, 0.0793406350, 0.0743569346, 0.0689666682, 0.0632381578, 0.0572428925,
            0.0510534242, 0.0447468229, 0.0383959950, 0.0320735368, 0.0258537721, 0.0198005183,
            0.0139807863, 0.0084512448, 0.0032639979, -0.0015350359, -0.0059060082, -0.0098190256,
            -0.0132507215, -0.0161875265, -0.0186164872, -0.0205446727, -0.0219739146, -0.0229204861,
            -0.0234080863, -0.0234566315, -0.0231017777, -0.0223796900, -0.0213300463, -0.0199924534,
            -0.0184126992, -0.0166377699, -0.0147139428, -0.0126796776, -0.0105938331, -0.0084736770,
            -0.0063841850, -0.0043466731, -0.0023956944, -0.0005535180, 0.0011421469, 0.0026845693,
            0.0040471369, 0.0052380201, 0.0062194591, 0.0070340085, 0.0076266453, 0.0080376628,
            0.0083037666, 0.0083694798, 0.0082901022, 0.0080741359, 0.0077543820, 0.0073260526,
            0.0068163569, 0.0062325477, 0.0056078229, 0.0049516078, 0.0161380976,
        };

        /// <summary>
        /// 65 entries, so the first value is at bar 64.
        /// </summary>
        protected override double[] Coefficients => Koef;

        protected override Color DefaultColor => Color.DeepSkyBlue;
    }

    /// <summary>
    /// Reference slow trend line (91 coefficients).
    /// </summary>
    [Function("RSTL")]
    internal class RSTL : DigitalFilter
    {
        private static readonly double[] Koef =
        {
            -0.0074151919, -0.0060698985, -0.0044979052, -0.0027054278, -0.0007031702, 0.0014951741,
            0.0038713513, 0.0064043271, 0.0090702334, 0.0118431116, 0.0146922652, 0.0175884606,
            0.0204976517, 0.0233865835, 0.0262218588, 0.0289681736, 0.0315922931, 0.0340614696,
            0.0363444061, 0.0384120882, 0.0402373884, 0.0417969735, 0.0430701377, 0.0440399188,
            0.0446941124, 0.0450230100, 0.0450230100, 0.0446941124, 0.0440399188, 0.0430701377,
            0.0417969735, 0.0402373884, 0.0384120882, 0.0363444061, 0.0340614696, 0.0315922931,
            0.0289681736, 0.0262218588, 0.0233865835, 0.0204976517, 0.0175884606, 0.0146922652,
            0.0118431116, 0.0090702334, 0.0064043271, 0.0038713513, 0.0014951741, -0.0007031702,
            -0.0027054278, -0.0044979052, -0.0060698985, -0.0074151919, -0.0085278517, -0.0094111161,
            -0.0100658241, -0.0104994302, -0.0107227904, -0.0107450280, -0.0105824763, -0.0102517019,
            -0.0097708805, -0.0091581551, -0.0084345004, -0.0076214397, -0.0067401718, -0.0058083144,
            -0.0048528295, -0.0038816271, -0.0029244713, -0.0019911267, -0.0010974211, -0.0002535559,
            0.0005231953, 0.0012297491, 0.0018539149, 0.0023994354, 0.0028490136, 0.0032221429,
            0.0034936183, 0.0036818974, 0.0038037944, 0.0038338964, 0.0037975350, 0.0036986051,
            0.0035521320, 0.0033559226, 0.0031224409, 0.0028550092, 0.0025688349, 0.0022682355,
            0.0073925495,
        };

        /// <summary>
        /// 91 entries, so the first value is at bar 90.
        /// </summary>
        protected override double[] Coefficients => Koef;

        protected override Color DefaultColor => Color.Gold;
    }
}
