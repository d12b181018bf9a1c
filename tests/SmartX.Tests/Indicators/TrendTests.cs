using System.Linq;
using SmartX.Controls.BranoRel.Analysis;
using Xunit;
using static SmartX.Tests.Indicators.IndicatorBench;

namespace SmartX.Tests.Indicators
{
    /// <summary>
    /// Trend indicators and signals on Close 10 11 12 11 10 11 13 12, High = Close + 1,
    /// Low = Close - 1 (true range 2, 3 on the jump to 13).
    /// </summary>
    [Collection(IndicatorCollection.Name)]
    public class TrendTests
    {
        private const double N = double.NaN;

        [Fact]
        public void DirectionalIndexesAndAdx()
        {
            var bench = Standard();
            // +DM 1 1 0 0 1 2 0 and -DM 0 0 1 1 0 0 1, smoothed over 2, over the true range 2.
            AssertValues(new[] { N, N, 50, 25, 12.5, 31.25 }, bench.Compute("PDI", ("Period", 2)).Take(6).ToArray());
            AssertValues(new[] { N, N, 0, 25, 37.5, 18.75 }, bench.Compute("MDI", ("Period", 2)).Take(6).ToArray());
            // DX 100 0 50 25; ADX starts at their first mean, 50, then moves half way.
            AssertValues(new[] { N, N, N, 50, 50, 37.5 }, bench.Compute("ADX", ("Period", 2)).Take(6).ToArray());
        }

        [Fact]
        public void AtrSmoothsTheTrueRange()
        {
            // True range 2 2 2 2 2 2 3 2: 2 until the jump, then 2 + 1/3, then 2.333 - 0.333/3.
            AssertValues(new[] { N, N, 2, 2, 2, 2, 2.3333, 2.2222 }, Standard().Compute("ATR", ("Period", 3)));
        }

        [Fact]
        public void ParabolicSarTrailsAndReverses()
        {
            // Long from bar 1 with the stop at 9 under both lows; the low of 9 on bar 4 crosses it
            // and the stop jumps to the high of 13; the high of 14 on bar 6 turns it back to 9.
            AssertValues(new[] { N, 9, 9, 9.16, 13, 12.92, 9, 9.1 }, Standard().Compute("ParabolicSAR"));
        }

        [Fact]
        public void TrendDirectionAndPower()
        {
            var bench = Standard();
            // Close - SMA(3): 12 - 11, 11 - 11.333; against the upper band: 12 - (11 + 2 * 0.8165).
            AssertValues(new[] { N, N, 1, -0.3333 }, bench.Compute("iTrendDir", ("BandsPeriod", 3)).Take(4).ToArray());
            Assert.Equal(-0.633, bench.Compute("iTrendDir", ("BandsPeriod", 3), ("BandsMode", (int)TrendType.Top))[2], 3);
            // 2 * EMA(3) - High - Low: 2 * (11 - 12), 2 * (11 - 11), 2 * (10.5 - 10).
            AssertValues(new[] { N, N, -2, 0, 1 }, bench.Compute("iTrendPow", ("PowerPeriod", 3)).Take(5).ToArray());
        }

        [Fact]
        public void CrossMarksWhereTheFastAverageCrossesTheSlow()
        {
            // SMA(2) - SMA(3): 0.5 0.167 -0.5 -0.167 0.667 0.5: down on bar 4 (at its high),
            // up on bar 6 (at its low).
            AssertValues(new[] { N, N, N, N, 11, N, 12, N }, Standard().Compute("Cross", ("FastPeriod", 2), ("SlowPeriod", 3)));
        }

        [Fact]
        public void AscTrendAlternatesBuyAndSellSignals()
        {
            // Risk 0: 100 + %R(3) is 75, 33.3, 25, 66.7, 80, 50 from bar 2; a buy above 67 is
            // marked a half range (1) under the low, a sell under 33 a half range over the high.
            AssertValues(new[] { N, N, 10, N, 12, N, 11, N }, Standard().Compute("ASCTrend", ("Risk", 0)));
        }

        [Fact]
        public void NumberAndPeriodOfTime()
        {
            var bench = Standard();
            Assert.All(bench.Compute("Number", ("Value", 5f)), v => Assert.Equal(5, v));
            // Bar i closes at 10:0(i+1); 10:03 to 10:05 keeps bars 2, 3 and 4.
            AssertValues(new[] { N, N, 12, 11, 10, N, N, N }, bench.Compute("PeriodOfTime", ("TimeStart", 1003), ("TimeEnd", 1005)));
        }
    }
}
