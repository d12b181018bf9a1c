/*
 * Checks the averaging indicators against values worked out by hand on the eight closes of the
 * Standard bench. Each test asks the bench for an indicator by name, with its parameters as name
 * and value pairs, and compares the resulting series with AssertValues. In the expected arrays,
 * NaN marks the bars before the first full window.
 */
using System.Linq;
using SmartX.Controls.BranoRel.Analysis;
using SmartX.Controls.BranoRel.Analysis.Indicators.Toolbox;
using Xunit;
using static SmartX.Tests.Indicators.IndicatorBench;

namespace SmartX.Tests.Indicators
{
    /// <summary>Moving averages, MACD, Bollinger bands and the digital filters, on Close 10 11 12 11 10 11 13 12.</summary>
    [Collection(IndicatorCollection.Name)]
    public class AverageTests
    {
        private const double N = double.NaN;

        /// <summary>
        /// The number picks the MA kind named beside each case. With period 3, bars 0 and 1 have no
        /// full window, so every row starts with two NaN.
        /// </summary>
        [Theory]
        // (10+11+12)/3, (11+12+11)/3, ...
        [InlineData(0 /* Simple */, new[] { N, N, 11, 11.3333, 11, 10.6667, 11.3333, 12 })]
        // from 11 on: prev + (close - prev) / 2
        [InlineData(1 /* Exponential */, new[] { N, N, 11, 11, 10.5, 10.75, 11.875, 11.9375 })]
        // (3*12 + 2*11 + 10) / 6, ...
        [InlineData(2 /* LinearWeighted */, new[] { N, N, 11.3333, 11.3333, 10.6667, 10.6667, 11.8333, 12.1667 })]
        // from 11 on: prev + (close - prev) / 3
        [InlineData(3 /* Smoothed */, new[] { N, N, 11, 11, 10.6667, 10.7778, 11.5185, 11.6790 })]
        public void MovingAverageOfEachType(int type, double[] expected)
        {
            var ma = Standard().Compute("MA", ("Period", 3), (Function.PNameMaType, type));
            AssertValues(expected, ma);
        }

        [Fact]
        public void AnEditedParameterRecomputesTheWholeSeries()
        {
            var bench = Standard();
            var ma = IndicatorManager.CreateFunction("MA");
            // The test edits clones rather than ma.Parameters. It passes one array as both
            // arguments, so the second Compute gets the same figure it has already computed once.
            var figure = ma.Parameters.Select(p => p.Clone()).ToArray();
            var period = (IParameterValueBase)figure.Single(p => p.Name == "Period");
            period.ValueObject = 3;
            ma.Compute(bench.Analyzer, figure, figure);
            // Changing Period on that figure must recompute from bar 0. With period 2, the first
            // value comes one bar earlier: (10 + 11) / 2 = 10.5 at index 1, which a reused
            // period-3 result would lack.
            period.ValueObject = 2;
            AssertValues(new[] { N, 10.5, 11.5, 11.5, 10.5, 10.5, 12, 12.5 }, Values(ma.Compute(bench.Analyzer, figure, figure)));
        }

        [Fact]
        public void MacdSignalAndOscillatorFollowTheAverages()
        {
            var bench = Standard();
            // BaseMACD gets only the first three settings. The signal is a 2-bar simple average of
            // the MACD line, so it first appears at index 3: (0.5 + 0.1667) / 2 = 0.3333.
            var settings = new (string, object)[] { ("PeriodFastMA", 2), ("PeriodSlowMA", 3), (Function.PNameMaType, (int)MAType.Simple), ("PeriodSignalMA", 2) };
            // SMA2 - SMA3: 11.5 - 11, 11.5 - 11.333, ...
            AssertValues(new[] { N, N, 0.5, 0.1667, -0.5, -0.1667, 0.6667, 0.5 }, bench.Compute("BaseMACD", settings.Take(3).ToArray()));
            AssertValues(new[] { N, N, N, 0.3333, -0.1667, -0.3333, 0.25, 0.5833 }, bench.Compute("SignalMACD", settings));
            // MAO is MACD minus its signal, so at index 4 it is -0.5 - (-0.1667) = -0.3333.
            AssertValues(new[] { N, N, N, -0.1667, -0.3333, 0.1667, 0.4167, -0.0833 }, bench.Compute("MAO", settings));
        }

        [Fact]
        public void BollingerBandsLieDeviationsAroundTheAverage()
        {
            var bench = Standard();
            // 10 11 12: mean 11, deviation sqrt(2/3) = 0.8165; 11 12 11: mean 11.333, deviation 0.4714
            var top = bench.Compute("TopBB", ("Period", 3), ("Deviation", 2f));
            var bottom = bench.Compute("BottomBB", ("Period", 3), ("Deviation", 2f));
            // Deviation goes in as a float, and the bands sit two deviations off the mean: 11 + 2
            // * 0.8165 = 12.633 and 11 - 1.633 = 9.367.
            AssertValues(new[] { N, N, 12.633, 12.276 }, top.Take(4).ToArray());
            AssertValues(new[] { N, N, 9.367, 10.391 }, bottom.Take(4).ToArray());
            // A window of one bar has no spread.
            AssertValues(new double[] { 0, 0, 0, 0 }, bench.Compute("StdDev", ("Period", 1)).Take(4).ToArray());
        }

        [Theory]
        [InlineData("RFTL", 44, -0.0025097319)]
        [InlineData("SATL", 65, 0.0982862174)]
        [InlineData("RSTL", 91, -0.0074151919)]
        public void DigitalFilterPassesAFlatPrice_AndWeighsTheCurrentBarWithItsFirstCoefficient(string filter, int length, double first)
        {
            // A flat 100, then 101 on the last bar: the flat comes through, and the step there is the current bar's weight.
            var bench = new IndicatorBench();
            // Five bars beyond the filter length put the first output at index length - 1 and the
            // step on the last bar, index length + 4.
            for (int i = 0; i < length + 5; i++)
                bench.Add(i, 100, 100, 100, i == length + 4 ? 101 : 100, 1);
            var values = bench.Compute(filter);
            Assert.True(float.IsNaN(values[length - 2]));
            // A flat input coming through as 100 means the coefficients sum to one, to one decimal
            // place.
            Assert.Equal(100, values[length - 1], 1);
            // The previous output is the flat 100, so this difference is the step of 1 times the
            // current bar's weight.
            Assert.Equal(first, values[length + 4] - values[length + 3], 4);
        }

        [Fact]
        public void TriggerLineAveragesTheRegressionLine()
        {
            // Regression over 3 closes: (5 c0 + 2 c1 - c2) / 6 = 11.333, 10, 10.667; its average
            // over 3 (factor 1/2) starts there: 11.333, 10.667, 10.667.
            var trigger = (TriggerLine.TriggerVector)Standard().ComputeVector("TriggerLine", ("Rperiod", 3), ("LSMAPeriod", 3));
            // The regression line first has a value at index 3. There the window 11 12 11, newest
            // first, gives (55 + 24 - 11) / 6 = 11.333.
            AssertValues(new[] { N, N, N, 11.3333, 10, 10.6667 }, Values(trigger).Take(6).ToArray());
            // The average starts at that first value and then moves half-way each bar: 11.333 +
            // (10 - 11.333) / 2 = 10.667.
            AssertValues(new[] { N, N, N, 11.3333, 10.6667, 10.6667 }, Values(trigger.LsmaMaVector).Take(6).ToArray());
        }
    }
}
