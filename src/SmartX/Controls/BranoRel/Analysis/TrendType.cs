/*
 * Distinguishes main, bottom and top trend lines by fixed numeric values.
 */
using SmartAssembly.Attributes;

namespace SmartX.Controls.BranoRel.Analysis
{
    [DoNotObfuscateType]
    internal enum TrendType
    {
        Main = 0,
        Bottom = 1,
        Top = 2,
    }
}
