/*
 * Ways a function's values can be drawn: none, lines, histograms, Wingdings characters or blocks.
 */
using SmartAssembly.Attributes;

namespace SmartX.Controls.BranoRel.Analysis
{
    [DoNotObfuscateType]
    internal enum FunctionDrawStyle
    {
        None = 0,
        Line = 1,
        Histogram = 2,
        WingdingsChar = 3,
        Block = 4,
        TwoColorHistogram = 5,
        TwoColorHistogramWill = 6,
    }
}
