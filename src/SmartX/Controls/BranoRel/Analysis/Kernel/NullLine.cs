/*
 * Produces a horizontal reference line with one value per bar: the integer NullLineValue while
 * ShowNullLine is on, and NaN while it is off. A color parameter is registered for drawing it.
 */
using System.Drawing;

using SmartX.Common;

using SmartAssembly.Attributes;

using PelraTro.Collections;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Kernel
{
    [Function("NullLine")]
    class NullLine : Function
    {
        protected override void Initialize()
        {
            RegParameter(new ParameterBool("ShowNullLine", new string[] { "Видимость нулевой линии", L.T("Видимость нулевой линии") }, true));
            RegParameter(new ParameterInteger("NullLineValue", new string[] { "Значение нулевой линии", L.T("Значение нулевой линии") }, 0, -10000000, 10000000));
            RegParameter(new ParameterColor("ColorNullLine", new string[] { "Цвет нулевой линии", L.T("Цвет нулевой линии") }, Color.Olive));
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result)
        {
            // Value parameters are read by position, matching the registration order in
            // Initialize: index 0 must be the ParameterBool and index 1 the ParameterInteger.
            ParameterBool showParameter = (ParameterBool)valueParameters[0];
            ParameterInteger valueParameter = (ParameterInteger)valueParameters[1];            
            
            PelraTro.Collections.IBarList bars = analyzer.GetBars();            
            
            if (result == null)
                result = new Vector();

            // Unlike the arithmetic functions, no last value is removed first, because each entry
            // is a constant. Both loops only append for bars beyond result.Count.
            if (showParameter.Value)
                for (int i = result.Count; i < bars.Count; i++)
                    result.Add(valueParameter.Value);
            else
                for (int i = result.Count; i < bars.Count; i++)
                    result.Add(float.NaN);

            return result;
        }
    }
}
