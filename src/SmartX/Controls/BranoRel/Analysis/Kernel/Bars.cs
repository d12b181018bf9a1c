/*
 * Exposes each field of the analyzer's bar series (close, high, open, low, volume, open interest
 * and time) as a named function whose result is a BarsVector over those bars. Each Compute here
 * creates its vector only when the caller passes a null result. Otherwise it returns the given
 * object untouched, so the caller is expected to keep the previous result and pass it back.
 * Initialize registers one color parameter with its own default for the price, volume and
 * open-interest series, while Time and switch register none. The switch function computes nothing
 * and hands back one of its input vectors, chosen by an integer parameter.
 */
using System.Drawing;

using SmartX.Common;

using SmartAssembly.Attributes;

using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Kernel
{
    [Function("Close")]
    class Close : Function
    {
        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            // The vector is built once from the analyzer's bars and symbol. On later calls the
            // passed-in vector is returned as is, and this method does no per-bar work.
            if (result == null)
                result = new BarsVector(analyzer.GetBars(), BarsTypeValue.Close, analyzer.Symbol);
            return result;
        }

        protected override void Initialize()
        {
            // The caption array pairs the literal "Цвет" with its L.T translation. Every color
            // parameter in this file uses the same pair, each with its own parameter name and
            // default color.
            RegParameter(new ParameterColor("ColorClose", new string[] { "Цвет", L.T("Цвет") }, Color.Khaki));
        }
    }

    [Function("High")]
    class High : Function
    {
        internal override IVector Compute(
            Analyzer analyzer, 
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, 
            IVector result)
        {
            if (result == null)
                result = new BarsVector(analyzer.GetBars(), BarsTypeValue.High, analyzer.Symbol);
            return result;
        }

        protected override void Initialize()
        {
            RegParameter(new ParameterColor("ColorHigh", new string[] { "Цвет", L.T("Цвет") }, Color.MediumBlue));
        }
    }

    [Function("Open")]
    class Open : Function
    {
        protected override void Initialize()
        {
            RegParameter(new ParameterColor("ColorOpen", new string[] { "Цвет", L.T("Цвет") }, Color.Goldenrod));
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            if (result == null)
                result = new BarsVector(analyzer.GetBars(), BarsTypeValue.Open, analyzer.Symbol);
            return result;
        }
    }

    [Function("Low")]
    class Low : Function
    {
        protected override void Initialize()
        {
            RegParameter(new ParameterColor("ColorLow", new string[] { "Цвет", L.T("Цвет") }, Color.Gainsboro));
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            if (result == null)
                result = new BarsVector(analyzer.GetBars(), BarsTypeValue.Low, analyzer.Symbol);
            return result;
        }
    }

    [Function("Volume")]
    class Volume : Function
    {
        protected override void Initialize()
        {
            RegParameter(new ParameterColor("ColorVolume", new string[] { "Цвет", L.T("Цвет") }, Color.DarkBlue));
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            if (result == null)
                result = new BarsVector(analyzer.GetBars(), BarsTypeValue.Volume, analyzer.Symbol);
            return result;
        }
    }

    [Function("OpenInt")]
    class OpenInt : Function
    {
        protected override void Initialize()
        {
            RegParameter(new ParameterColor("ColorOpenInt", new string[] { "Цвет", L.T("Цвет") }, Color.DarkGreen));
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            if (result == null)
                result = new BarsVector(analyzer.GetBars(), BarsTypeValue.OpenInt, analyzer.Symbol);
            return result;
        }
    }

    [Function("Time")]
    class Time : Function
    {
        /// <summary>
        /// Time registers no color parameter, unlike the other bar series in this file.
        /// </summary>
        protected override void Initialize()
        {
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            if (result == null)
                result = new BarsVector(analyzer.GetBars(), BarsTypeValue.Time, analyzer.Symbol);
            return result;
        }
    }

    [Function("switch")]
    class SwitchFunction : Function
    {
        protected override void Initialize()
        {
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            // Ignores the analyzer and result. valueParameters[0] must be a ParameterInteger or
            // the cast throws InvalidCastException. Its Value indexes vectors directly, so a value
            // of 1 returns the second input vector object itself rather than a new vector.
            ParameterInteger indexParameter = (ParameterInteger)valueParameters[0];
            return vectors[indexParameter.Value];
        }
    }
}
