/*
 * Checks the volume indicators against hand-worked values: OBV and MFI on the Standard bench, and
 * AD and BWMFI on three bars built in the test.
 */
using Xunit;
using static SmartX.Tests.Indicators.IndicatorBench;

namespace SmartX.Tests.Indicators
{
    /// <summary>Volume indicators.</summary>
    [Collection(IndicatorCollection.Name)]
    public class VolumeTests
    {
        private const double N = double.NaN;

        /// <summary>
        /// The first bar counts its own volume. After that, 11 &gt; 10 adds 200 for 300, and the
        /// drop from 13 to 12 on the last bar subtracts 200, leaving 200.
        /// </summary>
        [Fact]
        public void OnBalanceVolumeAddsUpAndSubtractsDownVolume()
        {
            // Closes 10 11 12 11 10 11 13 12 with volumes 100 200 150 300 250 100 400 200.
            AssertValues(new double[] { 100, 300, 450, 150, -100, 0, 400, 200 }, Standard().Compute("OBV"));
        }

        [Fact]
        public void MoneyFlowIndexSplitsFlowByTheTypicalPrice()
        {
            // Typical price = close; flows 2200+ 1800+ 3300- 2500- over 2 bars:
            // 4000/0 -> 100, 1800/3300 -> 100 - 100 / (1 + 0.5455), 0/5800 -> 0.
            var mfi = Standard().Compute("MFI", ("Period", 2));
            // Flows start at the second bar, the first with a previous price to compare against,
            // so a 2-bar window first fills at index 2.
            AssertValues(new[] { N, N, 100, 35.2941, 0 }, new[] { mfi[0], mfi[1], mfi[2], mfi[3], mfi[4] });
        }

        [Fact]
        public void AccumulationDistributionAndMarketFacilitation()
        {
            var bench = new IndicatorBench();
            bench.Add(0, 11, 12, 10, 11.5f, 100); // close at 3/4 of the range: +0.5 * 100
            bench.Add(1, 11, 12, 10, 10.5f, 200); // at 1/4: -0.5 * 200
            bench.Add(2, 11, 11, 11, 11, 50);     // no range: nothing
            AssertValues(new double[] { 50, -50, -50 }, bench.Compute("AD"));
            // (High - Low) / Volume.
            AssertValues(new[] { 0.02, 0.01, 0 }, bench.Compute("BWMFI"));
        }
    }
}
