/*
 * Names the bar fields an analysis can read: four prices, volume, time and OpenInt.
 */
using SmartAssembly.Attributes;

namespace SmartX.Controls.BranoRel.Analysis
{
    [DoNotObfuscateType]
    internal enum BarsTypeValue
    {
        Open = 0,
        Low = 1,
        High = 2,
        Close = 3,
        Volume = 4,
        Time = 5,
        OpenInt = 6,
    }
}
