/*
 * Runs every indicator in the chart's list over 120 generated bars in two ways: computed once
 * after all bars are in, and recomputed as the bars arrive. The test requires the two results to
 * match value for value. AddBar feeds each bar as a half-way bar followed by a completing tick.
 * ComputeAll computes every function of an indicator against one parameter figure. The test keeps
 * only the latest stepwise result per indicator, for the final comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmartX.Controls.BranoRel.Analysis;
using Xunit;
using static SmartX.Tests.Indicators.IndicatorBench;

namespace SmartX.Tests.Indicators
{
    /// <summary>The chart's indicator list, each indicator computed as a chart figure computes it.</summary>
    [Collection(IndicatorCollection.Name)]
    public class IndicatorListTests
    {
        /// <summary>
        /// This must stay even. Odd bars are computed after their completing tick, so with an even
        /// count the last bar, 119, is computed whole, and the stepwise result covers the same data
        /// as the one-pass one.
        /// </summary>
        private const int BarCount = 120;

        /// <summary>A wavy series; each bar arrives as a half-way bar and then a tick that completes it.</summary>
        private static void AddBar(IndicatorBench bench, int i, bool completing)
        {
            // Each open continues from the previous close. The wick widths vary with i: at i = 4
            // the high is 1.5 above the body and the low 1 below it.
            float open = i == 0 ? 100 : Close(i - 1), close = Close(i);
            float high = Math.Max(open, close) + 1 + i % 3 * 0.5f, low = Math.Min(open, close) - 1 - i % 2 * 0.5f;
            // This groups as (i * 37) % 200, so volume runs from 100 to 299; at i = 4 it is 248.
            float volume = 100 + i * 37 % 200;
            if (!completing)
            {
                float half = (open + close) / 2;
                // The forming bar's high and low only span the open and the half-way price, so the
                // completing tick has to widen them.
                bench.Add(i, open, Math.Max(open, half), Math.Min(open, half), half, volume / 2, 20);
            }
            else
            {
                bench.Add(i, close, high, low, close, volume / 2, 45);
            }
        }

        private static float Close(int i) => (float)(100 + 10 * Math.Sin(i / 6.0) + 3 * Math.Sin(i * 1.7));

        private static List<float[]> ComputeAll(IndicatorBench bench, Indicator indicator, Parameter[] figure)
        {
            // The figure's parameters serve as the cache key of the figure.
            return indicator.Functions.Select(f => Values(f.Compute(bench.Analyzer, figure, figure))).ToList();
        }

        [Fact]
        public void EveryIndicatorIsListedAndComputesTheSameInOnePassAndBarByBar()
        {
            var indicators = IndicatorManager.Indicators.ToList();
            Assert.Equal(45, indicators.Count);
            Assert.Equal(45, indicators.Select(i => i.Name).Distinct().Count());
            Assert.Contains(indicators, i => i.Name == "Volume (2 color)" && i.IsSeparateWindow);
            Assert.All(indicators, i => Assert.Equal(i.Functions.Count, i.FunctionStyles.Count));

            var whole = new IndicatorBench();
            var stepwise = new IndicatorBench();
            // Each indicator gets two separate parameter sets, so the one-pass and stepwise
            // figures never share a cached computation.
            var figures = indicators.Select(i => (indicator: i, whole: i.GetParameters(), stepwise: i.GetParameters())).ToList();
            var last = new List<float[]>[figures.Count];
            for (int i = 0; i < BarCount; i++)
            {
                foreach (bool completing in new[] { false, true })
                {
                    AddBar(whole, i, completing);
                    AddBar(stepwise, i, completing);
                    // Every other bar is computed only while it is forming, so the tick that
                    // completes it arrives together with the next bar.
                    if (completing && i % 2 == 0)
                        continue;
                    // The result is overwritten on each pass, so after the loop last holds the
                    // computation made after the final tick.
                    for (int k = 0; k < figures.Count; k++)
                        last[k] = ComputeAll(stepwise, figures[k].indicator, figures[k].stepwise);
                }
            }

            Assert.Equal(BarCount, whole.Bars.Count);
            for (int k = 0; k < figures.Count; k++)
            {
                var name = figures[k].indicator.Name;
                var onePass = ComputeAll(whole, figures[k].indicator, figures[k].whole);
                // At least one function must give a value in the second half of the bars, so an
                // indicator that stays NaN throughout fails here.
                Assert.True(onePass.Any(values => values.Skip(BarCount / 2).Any(v => !float.IsNaN(v))), name + " gives no values");
                for (int f = 0; f < onePass.Count; f++)
                {
                    Assert.True(onePass[f].Length == BarCount, $"{name}: {onePass[f].Length} values");
                    try
                    {
                        AssertValues(onePass[f].Select(v => (double)v).ToArray(), last[k][f]);
                    }
                    catch (Exception e)
                    {
                        throw new Exception($"{name}, function {f}: {e.Message}");
                    }
                }
            }
        }
    }
}
