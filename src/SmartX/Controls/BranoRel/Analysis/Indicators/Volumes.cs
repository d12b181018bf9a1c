/*
 * Four volume indicators that share one incremental scheme. Each Compute gets back the vector it
 * returned before and cuts its last value when that vector is as long as the input. It then
 * appends values only from result.Count onward, so the newest bar is always recomputed from the
 * current inputs and older values are kept. Compute reads vectors and valueParameters by index, in
 * the order its class's Initialize registers the matching parameters. The output always has
 * exactly one value per element of the input vector that drives the loop.
 */
using System.Drawing;
using PelraTro.ObjectPool;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    /// <summary>
    /// On balance volume: starts at the first bar's volume, then adds the volume of a bar that
    /// closes higher and subtracts that of one that closes lower.
    /// </summary>
    [Function("OBV")]
    internal class OBV : Function
    {
        /// <summary>
        /// Close is vectors[0] and volume is vectors[1]. For example, closes 10, 11, 11, 9 with
        /// volumes 5, 3, 4, 2 give 5, 8 (up, +3), 8 (unchanged) and 6 (down, -2).
        /// </summary>
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            IVector close = vectors[0], volume = vectors[1];
            if (result == null)
                result = new Vector();
            // When every bar already has a value, the last one is dropped and recomputed. Its
            // predecessor result[i - 1] stays, so the running total carries on from it.
            if (result.Count == close.Count)
                result.RemoveLastValue();
            // Each value builds on the previous entry of result, so result must be the vector this
            // method returned for the same inputs, or null to start over.
            for (int i = result.Count; i < close.Count; i++)
            {
                if (i == 0)
                    result.Add(volume[0]);
                else if (close[i] > close[i - 1])
                    result.Add(result[i - 1] + volume[i]);
                else if (close[i] < close[i - 1])
                    result.Add(result[i - 1] - volume[i]);
                else
                    result.Add(result[i - 1]);
            }
            return result;
        }

        protected override void Initialize()
        {
            // The registration order fixes the indexes in Compute: the applied-to vector first
            // (read as close), then the volume vector, which is marked not visible.
            RegParameter(CreateVectorParamApplyTo("Close"));
            ParameterVector pvVolume = new ParameterVector("VectorVolume", "Volume");
            pvVolume.Visible = false;
            RegParameter(pvVolume);
            RegParameter(new ParameterColor("ColorOBV", new string[] { "Цвет", L.T("Цвет") }, Color.ForestGreen));
        }
    }

    /// <summary>
    /// Money flow index: 100 - 100 / (1 + positive flow / negative flow) over the period, the
    /// flow of a bar being typical price * volume, positive when the typical price rose and
    /// negative when it fell; 100 without negative flow, 50 without any.
    /// </summary>
    [Function("MFI")]
    internal class MFI : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // The period comes from the first value parameter, which defaults to 14 and is limited
            // to 1 to 10000.
            int period = ((ParameterInteger)valueParameters[0]).Value;
            IVector high = vectors[0], low = vectors[1], close = vectors[2], volume = vectors[3];
            if (result == null)
                result = new Vector();
            if (result.Count == close.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < close.Count; i++)
            {
                // Each window also reads the bar before its first bar, so a value needs index i -
                // period to exist. With period 14 the first value is at i = 14 and reads bars 0 to
                // 14.
                if (i < period)
                {
                    result.Add(float.NaN);
                    continue;
                }
                // The sums are kept in double. A bar whose typical price did not change adds to
                // neither side.
                double positive = 0, negative = 0;
                for (int j = i - period + 1; j <= i; j++)
                {
                    float typical = (high[j] + low[j] + close[j]) / 3;
                    // "before" is the typical price of the previous bar, so positive or negative
                    // flow is chosen by the direction of the move, not by the bar's own range.
                    float before = (high[j - 1] + low[j - 1] + close[j - 1]) / 3;
                    if (typical > before) positive += typical * volume[j];
                    else if (typical < before) negative += typical * volume[j];
                }
                // For example, positive 300 and negative 100 give 100 - 100 / (1 + 3) = 75.
                if (negative == 0)
                    result.Add(positive == 0 ? 50 : 100);
                else
                    result.Add((float)(100 - 100 / (1 + positive / negative)));
            }
            return result;
        }

        protected override void Initialize()
        {
            // The four vectors are registered in the order Compute reads them: high, low, close
            // and volume at indexes 0 to 3. All of them are marked not visible.
            ParameterVector pvHigh = new ParameterVector("VectorHigh", "High");
            pvHigh.Visible = false;
            RegParameter(pvHigh);
            ParameterVector pvLow = new ParameterVector("VectorLow", "Low");
            pvLow.Visible = false;
            RegParameter(pvLow);
            ParameterVector pvClose = new ParameterVector("VectorClose", "Close");
            pvClose.Visible = false;
            RegParameter(pvClose);
            ParameterVector pvVolume = new ParameterVector("VectorVolume", "Volume");
            pvVolume.Visible = false;
            RegParameter(pvVolume);
            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 14, 1, 10000));
            RegParameter(new ParameterColor("ColorMFI", new string[] { "Цвет", L.T("Цвет") }, Color.Chocolate));
        }
    }

    /// <summary>
    /// Accumulation/distribution: the running sum of volume * ((Close - Low) - (High - Close)) /
    /// (High - Low); a bar without range adds nothing.
    /// </summary>
    [Function("AD")]
    internal class AD : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            IVector high = vectors[0], low = vectors[1], close = vectors[2], volume = vectors[3];
            if (result == null)
                result = new Vector();
            if (result.Count == close.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < close.Count; i++)
            {
                // For example, high 12, low 10, close 11.5 and volume 100 give 100 * (1.5 - 0.5) /
                // 2 = 50, which is added to the previous total.
                float range = high[i] - low[i];
                float flow = range == 0 ? 0 : volume[i] * ((close[i] - low[i]) - (high[i] - close[i])) / range;
                // The first bar starts from zero. Later bars build on result[i - 1], which the
                // trimming above keeps intact.
                result.Add((i > 0 ? result[i - 1] : 0) + flow);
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
            ParameterVector pvClose = new ParameterVector("VectorClose", "Close");
            pvClose.Visible = false;
            RegParameter(pvClose);
            ParameterVector pvVolume = new ParameterVector("VectorVolume", "Volume");
            pvVolume.Visible = false;
            RegParameter(pvVolume);
            RegParameter(new ParameterColor("ColorAD", new string[] { "Цвет", L.T("Цвет") }, Color.Red));
        }
    }

    /// <summary>
    /// Bill Williams' market facilitation index: (High - Low) / Volume; NaN for a bar without
    /// volume.
    /// </summary>
    [Function("BWMFI")]
    internal class BWMFI : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // Volume drives the loop here, so the output length follows the volume vector, not the
            // price vectors.
            IVector high = vectors[0], low = vectors[1], volume = vectors[2];
            if (result == null)
                result = new Vector();
            if (result.Count == volume.Count)
                result.RemoveLastValue();
            for (int i = result.Count; i < volume.Count; i++)
                result.Add(volume[i] == 0 ? float.NaN : (high[i] - low[i]) / volume[i]);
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
            ParameterVector pvVolume = new ParameterVector("VectorVolume", "Volume");
            pvVolume.Visible = false;
            RegParameter(pvVolume);
            RegParameter(new ParameterColor("ColorBWMFI", new string[] { "Цвет", L.T("Цвет") }, Color.Indigo));
        }
    }
}
