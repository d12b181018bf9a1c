/*
 * Provides four derived price series, Median, Typical, Weighted and (Open+Close)/2. Each is a
 * BarsVectorExt built from the whole analyzer and selected by a BarTypeValueExt member. As with
 * the raw bar series, Compute allocates the vector only when result is null and otherwise returns
 * the object it was given. Initialize registers a single color parameter with its own default.
 */
using System.Drawing;

using SmartX.Common;

using SmartAssembly.Attributes;

using PelraTro.Collections;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Kernel
{
    [Function("Median")]
    class Median : Function
    {
        protected override void Initialize()
        {
            RegParameter(new ParameterColor("ColorMedian", new string[] { "Цвет", L.T("Цвет") }, Color.OrangeRed));
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            // Unlike BarsVector, this receives the analyzer itself rather than its bar list. The
            // input vectors and value parameters are not read.
            if (result == null)
                result = new BarsVectorExt(analyzer, BarsVectorExt.BarTypeValueExt.Median);
            return result;
        }
    }

    [Function("Typical")]
    class Typical : Function
    {
        protected override void Initialize()
        {
            RegParameter(new ParameterColor("ColorTypical", new string[] { "Цвет", L.T("Цвет") }, Color.Salmon));
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            if (result == null)
                result = new BarsVectorExt(analyzer, BarsVectorExt.BarTypeValueExt.Typecal);
            return result;
        }
    }

    [Function("Weighted")]
    class Weighted : Function
    {
        protected override void Initialize()
        {
            RegParameter(new ParameterColor("ColorWeighted", new string[] { "Цвет", L.T("Цвет") }, Color.Snow));
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            if (result == null)
                result = new BarsVectorExt(analyzer, BarsVectorExt.BarTypeValueExt.Weighted);
            return result;
        }
    }

    /// <summary>
    /// The attribute carries the exact text "(Open+Close)/2", parentheses and slash included, as
    /// the function name.
    /// </summary>
    [Function("(Open+Close)/2")]
    class OpenClose : Function
    {
        protected override void Initialize()
        {
            RegParameter(new ParameterColor("ColorOpenClose", new string[] { "Цвет", L.T("Цвет") }, Color.Fuchsia));
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            if (result == null)
                result = new BarsVectorExt(analyzer, BarsVectorExt.BarTypeValueExt.OpenClose);
            return result;
        }
    }
}
