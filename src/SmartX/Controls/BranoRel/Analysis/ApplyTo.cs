/*
 * Selects which bar price, single or combined, an analysis is applied to.
 */
using SmartAssembly.Attributes;

namespace SmartX.Controls.BranoRel.Analysis
{
    [DoNotObfuscateType]
    internal enum ApplyTo
    {
        Close = 0,
        Open = 1,
        High = 2,
        Low = 3,
        Median = 4,
        Typical = 5,
        Weighted = 6,
        OpenClose = 7,
    }
}
