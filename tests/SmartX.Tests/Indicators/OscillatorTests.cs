using System.Linq;
using Xunit;
using static SmartX.Tests.Indicators.IndicatorBench;

namespace SmartX.Tests.Indicators
{
    /// <summary>
    /// Oscillators on Close 10 11 12 11 10 11 13 12, High = Close + 1, Low = Close - 1, volumes
    /// 100 200 150 300 250 100 400 200.
    /// </summary>
    [Collection(IndicatorCollection.Name)]
    public class OscillatorTests
    {
        private const double N = double.NaN;

        [Fact]
        public void RsiSmoothsGainsAndLossesWilderStyle()
        {
            // Gains 1 1 0 0 1 2 0, losses 0 0 1 1 0 0 1; averages over 2 start at 1 and 0, then
            // move half way: 0.5/0.5, 0.25/0.75, 0.625/0.375, 1.3125/0.1875, 0.65625/0.59375.
            AssertValues(new[] { N, N, 100, 50, 25, 62.5, 87.5, 52.5 }, Standard().Compute("RSI", ("Period", 2)));
        }

        [Fact]
        public void StochasticPlacesTheCloseInTheRecentRange()
        {
            var bench = Standard();
            // Over 3 bars: (12 - 9) / (13 - 9), (11 - 10) / (13 - 10), (10 - 9) / (13 - 9).
            AssertValues(new[] { N, N, 75, 33.3333, 25 }, bench.Compute("StochK", ("KPeriod", 3), ("Slowing", 1)).Take(5).ToArray());
            // Slowing 2 sums two bars: (3 + 1) / (4 + 3).
            Assert.Equal(57.1429, bench.Compute("StochK", ("KPeriod", 3), ("Slowing", 2))[3], 3);
            AssertValues(new[] { N, N, N, 54.1667, 29.1667 }, bench.Compute("StochD", ("KPeriod", 3), ("Slowing", 1), ("DPeriod", 2)).Take(5).ToArray());
        }

        [Fact]
        public void CciMomentumAndWilliamsRange()
        {
            var bench = Standard();
            // Typical price = close here. (12 - 11) / (0.015 * 2/3); (11 - 11.333) / (0.015 * 4/9).
            AssertValues(new[] { N, N, 100, -50 }, bench.Compute("CCI", ("Period", 3)).Take(4).ToArray());
            AssertValues(new[] { N, N, 120, 100, 83.3333 }, bench.Compute("Momentum", ("Period", 2)).Take(5).ToArray());
            // -100 * (13 - 12) / (13 - 9), -100 * (13 - 11) / (13 - 10).
            AssertValues(new[] { N, N, -25, -66.6667 }, bench.Compute("WPR", ("Period", 3)).Take(4).ToArray());
        }

        [Fact]
        public void DeMarkerComparesAverageRisesAndFalls()
        {
            // Rises of the high 1 1 0 0 1 2 0, falls of the low 0 0 1 1 0 0 1, averaged over 2.
            AssertValues(new[] { N, N, 1, 0.5, 0, 0.5, 1, 0.6667 }, Standard().Compute("DeMarker", ("Period", 2)));
        }

        [Fact]
        public void BullsAndBearsPowerMeasureFromTheExponentialAverage()
        {
            var bench = Standard();
            // EMA(3): 11, 11, 10.5, 10.75, 11.875, 11.9375.
            AssertValues(new[] { N, N, 2, 1, 0.5 }, bench.Compute("BullsPower", ("Period", 3)).Take(5).ToArray());
            AssertValues(new[] { N, N, 0, -1, -1.5 }, bench.Compute("BearsPower", ("Period", 3)).Take(5).ToArray());
        }

        [Fact]
        public void AwesomeAndAcceleratorOscillators()
        {
            // Median price i: SMA(5) = i - 2 and SMA(34) = i - 16.5, so AO is 14.5 from bar 33 and
            // AC = AO - SMA(5) of AO is 0 from bar 37.
            var bench = new IndicatorBench();
            for (int i = 0; i < 40; i++)
                bench.Add(i, i, i + 1, i - 1, i, 10);
            var ao = bench.Compute("AO");
            var ac = bench.Compute("AC");
            Assert.True(float.IsNaN(ao[32]));
            Assert.Equal(14.5, ao[33], 3);
            Assert.Equal(14.5, ao[39], 3);
            Assert.True(float.IsNaN(ac[36]));
            Assert.Equal(0, ac[37], 3);
        }

        [Fact]
        public void LaguerreRsiFromTheFilterStages()
        {
            // Gamma 0.5, filter at 10, price 11: stages 10.5, 9.75, 10.125, 9.9375; up moves
            // 0.75 + 0.1875, down 0.375.
            var values = Standard().Compute("Laguerre", ("Gamma", 0.5f));
            Assert.True(float.IsNaN(values[0]));
            Assert.Equal(0.7143, values[1], 3);
        }

        [Fact]
        public void AroonCountsTheBarsSinceTheExtreme()
        {
            var bench = Standard();
            // Highs 11 12 13 12 11: the top is 1, then 2 bars back of 3.
            AssertValues(new[] { N, N, N, 66.6667, 33.3333 }, bench.Compute("AroonHornUp", ("Period", 3)).Take(5).ToArray());
            // Lows 9 10 11 10 9: the bottom is on the current bar.
            AssertValues(new[] { N, N, N, 100, 100 }, bench.Compute("AroonHornDown", ("Period", 3)).Take(5).ToArray());
        }

        [Fact]
        public void ForceIndexAveragesVolumeTimesChange()
        {
            // Volume * change: 0 200 150 -300 -250 100 800 -200, averaged over 2.
            AssertValues(new[] { N, 100, 175, -75, -275, -75, 450, 300 }, Standard().Compute("fi", ("Period", 2)));
        }
    }
}
