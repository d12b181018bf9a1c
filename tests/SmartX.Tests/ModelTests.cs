/*
 * Tests the bar series and the trading model. BarSeriesTests feed single-price ticks into a
 * BarCollection for minute, day, range and volume intervals, and check each resulting bar.
 * Pools.Init must set up the shared pools before the first BarCollection is built. TradeModelTests
 * cover order states, how amounts follow the kind of security, the bond yield figure, BCD time
 * conversion, and the connection's error texts and retry policy.
 */
using System;
using System.Collections.Generic;
using PelraTro.Collections;
using PelraTro.Model;
using PelraTro.ObjectPool;
using PelteTra;
using Xunit;
using static PelteTra.Bar;
using Bar = PelraTro.Model.Bar;

namespace SmartX.Tests
{
    /// <summary>The pools the bar series rent from, sized as the program sizes them.</summary>
    internal static class Pools
    {
        private static bool done;

        public static void Init()
        {
            // The flag is checked and set inside the lock, after all three initializations, so
            // test classes running in parallel set up the pools only once per process.
            lock (typeof(Pools))
            {
                if (done) return;
                ConcurrentArraySegment<Bar>.Initialize(50000);
                ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<Bar>>.Initialize(capacity: 4, chunk: 10);
                ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<Bar>.ArrayChunkWrapper>.Initialize(capacity: 50, chunk: 1000);
                done = true;
            }
        }
    }

    public class BarSeriesTests
    {
        private static readonly DateTime T0 = new DateTime(2026, 12, 14, 10, 0, 0);

        private static BarCollection Build(BarsInterval interval, params (int sec, float price, float vol)[] ticks)
        {
            Pools.Init();
            // Each tick becomes a one-price bar at T0 plus its seconds, and the collection merges
            // it into the bar its timeframe assigns.
            var bars = new BarCollection(TimeFrame.CreateTimeFrame(interval), 100);
            foreach (var t in ticks)
                bars.Add(new Bar(t.price, t.price, t.price, t.price, t.vol, T0.AddSeconds(t.sec).Ticks));
            return bars;
        }

        private static void AssertBar(Bar b, float o, float h, float l, float c, float v)
        {
            Assert.Equal(new[] { o, h, l, c, v }, new[] { b.Open, b.High, b.Low, b.Close, b.Volume });
        }

        [Fact]
        public void TicksMergeIntoMinuteBars()
        {
            // Ticks at 10, 30 and 50 seconds fall in the first minute and give 100 / 102 / 99 / 99
            // with volume 4. The ticks at 65 and 170 seconds each start a new bar, and every bar
            // closes at the end of its minute.
            var bars = Build(BarsInterval.Minute1, (10, 100, 1), (30, 102, 2), (50, 99, 1), (65, 101, 3), (170, 104, 1));
            Assert.Equal(3, bars.Count);
            AssertBar(bars[0], 100, 102, 99, 99, 4);
            Assert.Equal(T0.AddMinutes(1), bars[0].TimeClose);
            AssertBar(bars[1], 101, 101, 101, 101, 3);
            Assert.Equal(T0.AddMinutes(2), bars[1].TimeClose);
            AssertBar(bars[2], 104, 104, 104, 104, 1);
            Assert.Equal(T0.AddMinutes(3), bars[2].TimeClose);
        }

        [Fact]
        public void DayBarsRollOverAtTheEveningSession()
        {
            // From 19:00 the ticks belong to the next day's bar.
            var bars = Build(BarsInterval.Day, (0, 100, 1), (8 * 3600, 105, 1), (9 * 3600 + 1800, 103, 2));
            // The ticks come at 10:00, 18:00 and 19:30, and only the last one is past 19:00.
            Assert.Equal(2, bars.Count);
            AssertBar(bars[0], 100, 105, 100, 105, 2);
            Assert.Equal(T0.Date, bars[0].TimeClose.Date);
            AssertBar(bars[1], 103, 103, 103, 103, 2);
            Assert.Equal(T0.Date.AddDays(1), bars[1].TimeClose.Date);
        }

        [Fact]
        public void RangeBarsSplitAMoveIntoStepsOfTheRange()
        {
            // A range interval is the price range * 100000: 1.0 here.
            var bars = Build((BarsInterval)100000, (1, 100, 1), (2, 100.5f, 1), (3, 102.5f, 5));
            // The tick at 102.5 carries the price through 101 and 102. The first bar closes at 101
            // with the volume 2 it already had. A full-range bar from 101 to 102 gets no volume.
            // The remainder opens the third bar with the tick's volume of 5.
            Assert.Equal(3, bars.Count);
            AssertBar(bars[0], 100, 101, 100, 101, 2);
            AssertBar(bars[1], 101, 102, 101, 102, 0);
            AssertBar(bars[2], 102, 102.5f, 102, 102.5f, 5);
        }

        [Fact]
        public void VolumeBarsCloseAtTheirVolume()
        {
            // A volume interval is the negated volume: bars of 100 here.
            var bars = Build((BarsInterval)(-100), (1, 10, 80), (2, 11, 150));
            // The second tick's 150 is split three ways. Its first 20 tops up the first bar, which
            // keeps its price of 10. The next 100 fill a bar at 11, and the last 30 stay in an
            // open bar.
            Assert.Equal(3, bars.Count);
            AssertBar(bars[0], 10, 10, 10, 10, 100);
            AssertBar(bars[1], 11, 11, 11, 11, 100);
            AssertBar(bars[2], 11, 11, 11, 11, 30);
        }

        [Fact]
        public void EachChartIntervalGetsItsTimeFrame()
        {
            // Tick and 5-minute intervals return shared timeframe instances, and Full uses the
            // tick calculator.
            Assert.Same(TimeFrame.TimeFrameTick, TimeFrame.CreateTimeFrame(BarsInterval.Tick));
            Assert.Same(TimeFrame.TimeFrame5Min, TimeFrame.CreateTimeFrame(BarsInterval.Minute5));
            Assert.IsType<TimeFrameMinute>(TimeFrame.CreateTimeFrame(BarsInterval.Minute15).Calculator);
            Assert.Equal("4 Hour", TimeFrame.CreateTimeFrame(BarsInterval.Hour4).Name);
            Assert.IsType<TimeFrameTick>(TimeFrame.CreateTimeFrame(BarsInterval.Full).Calculator);
            Assert.Equal("1 Day", TimeFrame.CreateTimeFrame(BarsInterval.Day).Name);
            Assert.IsType<TimeFrameQuater>(TimeFrame.CreateTimeFrame(BarsInterval.Quarter).Calculator);
            Assert.IsType<TimeFrameYear>(TimeFrame.CreateTimeFrame(BarsInterval.Year).Calculator);
        }
    }

    public class TradeModelTests
    {
        [Fact]
        public void OnlyPendingOpenAndPartialOrdersAreActive()
        {
            var active = new List<MyOrder.OrderState>();
            // Every enum value is tried, so any state reported active must be one of the three
            // listed.
            foreach (MyOrder.OrderState s in Enum.GetValues(typeof(MyOrder.OrderState)))
                if (MyOrder.IsActive(s))
                    active.Add(s);
            Assert.All(active, s => Assert.Contains(s, new[] { MyOrder.OrderState.Pending, MyOrder.OrderState.Active, MyOrder.OrderState.Partial }));
            Assert.False(MyOrder.IsActive(MyOrder.OrderState.Filled));
            Assert.False(MyOrder.IsActive(MyOrder.OrderState.Cancelled));
            Assert.False(MyOrder.IsActive(MyOrder.OrderState.SystemReject));
        }

        [Fact]
        public void StockLotsAndFuturesPointsFollowTheSecurityKind()
        {
            // The connection reads an EQ step as decimal places; other exchanges give the step itself.
            Assert.Equal(0.01, Connection.GetStep(2, 2, "EQ"));
            Assert.Equal(0.5, Connection.GetStep(0.5, 1, "RTS_FUT"));
            var stock = new Security { exchange_name = "EQ", security_type = "S", code = "SBER", lot_size = 10, punkt = 0.01, step = 0.01 };
            stock.SetType();
            Assert.True(stock.IsStock());
            // Stock amounts are counted in lots: 25 shares at lot size 10 give 2.5 lots, and 3
            // lots give 30 shares.
            Assert.Equal(2.5, stock.GetAmountFromPapers(25));
            Assert.Equal(30, stock.GetAmountFromLots(3));

            var fut = new Security { exchange_name = "RTS_FUT", security_type = "FUT", code = "SiZ6", lot_size = 1000, punkt = 1, step = 0.5 };
            fut.SetType();
            Assert.True(fut.IsFutures());
            // For futures, the real lot size is 1 even though lot_size is 1000, so 7 lots stay 7.
            Assert.Equal(2, fut.GetRealPunkt());
            Assert.Equal(1, fut.GetRealLotSize());
            Assert.Equal(7, fut.GetAmountFromLots(7));

            var tms = new Security { exchange_name = "CETS", security_type = "TMS", code = "USD000UTSTOM", lot_size = 100, punkt = 1, step = 0.0025 };
            tms.SetType();
            Assert.True(tms.IsTMS());
            // Unlike the stock, 250 at lot size 100 gives a whole 2.
            Assert.Equal(2, tms.GetAmountFromPapers(250));

            // A zero-coupon bond (coupon period 0) counts its one coupon and the order book's
            // yield figure returns.
            var bond = new Security { exchange_name = "EQ", security_type = "EQOB", code = "SU26238", face_value_float = 1000, maturity = DateTime.Today.AddDays(365) };
            bond.SetType();
            var quote = new Quote { yield = 10, coupon_date = DateTime.Today.AddDays(30) };
            // The calculation runs on its own task so that, if it never returns, the test fails
            // after five seconds instead of hanging the run.
            var figure = System.Threading.Tasks.Task.Run(() => Security.calcBondYieldKoefDiff(bond, quote));
            Assert.True(figure.Wait(5000), "the yield figure of a zero-coupon bond");
            Assert.Equal(1000 / 1.21, figure.Result, 6);
        }

        [Fact]
        public void BcdTimeConvertsBothWays()
        {
            // The BCD form holds the date and time digits as hex nibbles, and the 300 milliseconds
            // are not kept when encoding.
            Assert.Equal(new DateTime(2024, 3, 15, 14, 30, 25), Connection.BCDTimeToDateTime(0x2024031514302500UL));
            Assert.Equal(0x2026121409050700UL, Connection.DateTimeToBCDTime(new DateTime(2026, 12, 14, 9, 5, 7, 300)));
            // Zero decodes to the default DateTime, and a value whose month digits read 13 decodes
            // to DateTime.MinValue.
            Assert.Equal(default(DateTime), Connection.BCDTimeToDateTime(0));
            Assert.Equal(DateTime.MinValue, Connection.BCDTimeToDateTime(0x2024131514302500UL));
        }

        [Fact]
        public void ConnectionErrorCodesGiveTextAndRetryPolicy()
        {
            // The unauthorized code gives a Russian message saying the user name or password is
            // wrong, and NO_ERROR gives empty text.
            Assert.Equal("Неверное имя пользователя или пароль", ConnectionStatus.getErrorText(ConnectionStatus.ErrorCode.UNAUTHORIZED));
            Assert.Equal(string.Empty, ConnectionStatus.getErrorText(ConnectionStatus.ErrorCode.NO_ERROR));
            // The retry policy differs by code: bad credentials give NOT_UNDERSTAND, a closed
            // server connection gives CAN_CONNECT, and a network error gives CONNECT_OR_DIE.
            Assert.Equal(ConnectionStatus.CanConnect.NOT_UNDERSTAND, ConnectionStatus.canConnect(ConnectionStatus.ErrorCode.UNAUTHORIZED));
            Assert.Equal(ConnectionStatus.CanConnect.CAN_CONNECT, ConnectionStatus.canConnect(ConnectionStatus.ErrorCode.SERVER_CLOSED_CONNECTION));
            Assert.Equal(ConnectionStatus.CanConnect.CONNECT_OR_DIE, ConnectionStatus.canConnect(ConnectionStatus.ErrorCode.NETWORK_ERROR));
        }
    }
}
