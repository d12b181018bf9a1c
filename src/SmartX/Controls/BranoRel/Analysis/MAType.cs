/*
 * Kinds of moving average: simple, exponential, linear weighted and smoothed.
 */
using SmartAssembly.Attributes;

namespace SmartX.Controls.BranoRel.Analysis
{
    [DoNotObfuscateType]
    internal enum MAType
    {
        Simple = 0,
        Exponential = 1,
        LinearWeighted = 2,
        Smoothed = 3,
    }
}
