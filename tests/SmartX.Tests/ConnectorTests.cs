/*
 * Tests a MatrixConnector subclass by connecting it to a TradeServer.Server that listens on the
 * port returned by Start(0), and by pumping Process() from the test itself. Each Session owns one
 * server, one connector and one Recorder. Its constructor first sets up the shared object pools,
 * then starts the server, then builds the connector. Dispose disconnects the connector before it
 * stops the server. Every wait goes through Session.Until, which calls Process() on each pass, so
 * anything Process() delivers reaches the Recorder and the Connector's lists while the test waits
 * on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PelraTro.Collections;
using PelraTro.Model;
using PelraTro.ObjectPool;
using PelteTra;
using PelviZa;
using Xunit;
using static PelteTra.MyOrder;
using Bar = PelteTra.Bar;

namespace SmartX.Tests
{
    /// <summary>
    /// The connector as the terminal drives it: MatrixConnector over Connection and the client,
    /// against the trading-server stand-in on a free loopback port, with Process() pumped as the
    /// GUI timer does.
    /// </summary>
    public class ConnectorTests
    {
        /// <summary>
        /// Keeps what the base class reports through its two overridable callbacks in public lists,
        /// so tests can assert on errors and order outcomes after pumping Process().
        /// </summary>
        private class Connector : MatrixConnector
        {
            /// <summary>
            /// Holds each message passed to OnConnectionError, in order; a disconnect the user
            /// asked for must leave this list empty.
            /// </summary>
            public readonly List<string> Errors = new List<string>();
            /// <summary>
            /// Holds one entry per OrderPerformedCallback, in arrival order, and tests index it by
            /// position: in CancelAndMove the place, move, first cancel and second cancel give
            /// entries 0 to 3.
            /// </summary>
            public readonly List<(long id, bool ok, string text)> Results = new List<(long, bool, string)>();

            /// <summary>
            /// The caller's flags are ORed onto CONNECTION_FL_AUTOLOGIN instead of replacing it, so
            /// that flag is set for every connector built here.
            /// </summary>
            public Connector(Connection.eFlags flags) : base(1000, 1000)
            {
                // As the terminal's connector starts it.
                InitializeConnectionInner("SMARTX/TEST", Connection.eLogLevel.LOG_INFO, Connection.eFlags.CONNECTION_FL_AUTOLOGIN | flags);
            }

            protected override void OnConnectionError(string errorMessage) => Errors.Add(errorMessage);

            protected override void OrderPerformedCallback(long id, long extId, bool succeded, string message) => Results.Add((id, succeded, message));
        }

        /// <summary>
        /// Acts as every subscriber and listener at once. Quotes, ticks and trades accumulate;
        /// orders and positions keep only the latest update per key; the snapshot and the portfolio
        /// keep only the last one received.
        /// </summary>
        private class Recorder : IQuotesSubscriber, ITicksSubscriber, IDomSnapshoptSubscriber, IPortfolioListener
        {
            public readonly List<Quote> Quotes = new List<Quote>();
            public readonly List<Trade> Ticks = new List<Trade>();
            public DomSnapshot Snapshot;
            /// <summary>
            /// Keyed by order id, so a later update of the same order replaces the earlier one and
            /// tests read its current state, such as Open, then Filled or Cancel.
            /// </summary>
            public readonly Dictionary<long, MyOrder> Orders = new Dictionary<long, MyOrder>();
            public readonly Dictionary<string, OpenPos> Positions = new Dictionary<string, OpenPos>();
            public readonly List<MyTrade> Trades = new List<MyTrade>();
            /// <summary>
            /// Nullable so that HasValue tells whether any portfolio has arrived yet.
            /// </summary>
            public Portfolio? Money;

            public void QuoteUpdate(Quote quote) => Quotes.Add(quote);
            /// <summary>
            /// Copies the ticks out of the chunk wrapper into the plain list, which tests then
            /// read.
            /// </summary>
            public void OnNewTicks(ConcurrentArraySegment<Trade>.ArrayChunkWrapper ticks) => Ticks.AddRange(ticks);
            public void UpdateSnapshot(DomSnapshot snapshot) => Snapshot = snapshot;
            public void SetMyOrders(IEnumerable<MyOrder> orders) { foreach (var o in orders) Orders[o.id] = o; }
            public void SetOpenPos(IEnumerable<OpenPos> positions) { foreach (var p in positions) Positions[p.security] = p; }
            public void SetMyTrades(IEnumerable<MyTrade> trades) => Trades.AddRange(trades);
            /// <summary>
            /// Closed positions are not checked by any test, so they are dropped.
            /// </summary>
            public void SetClosePos(IEnumerable<ClosePos> positions) { }
            public void SetMyPortfolio(Portfolio portfolio) => Money = portfolio;
        }

        private sealed class Session : IDisposable
        {
            public readonly TradeServer.Server Server = new TradeServer.Server(null, 20);
            public readonly Connector Connector;
            public readonly Recorder Recorder = new Recorder();
            public readonly int Port;

            /// <summary>
            /// The pools must be initialized before the server or connector exist; the order of the
            /// three steps below matters.
            /// </summary>
            public Session(Connection.eFlags flags = Connection.eFlags.FLAGS_CLEAR)
            {
                InitPools();
                // Start(0) returns the port actually bound, and Login connects to that port.
                Port = Server.Start(0);
                Connector = new Connector(flags);
            }

            /// <summary>
            /// Chains to the default constructor, so FLAGS_CLEAR is added to the autologin flag,
            /// then logs in and waits for the connection.
            /// </summary>
            public Session(string login, string password) : this()
            {
                Login(login, password);
            }

            public void Login(string login, string password)
            {
                Connector.Connect(new ConnectionData("127.0.0.1", Port, login, password));
                // Connect only begins the attempt; Connected turns true only after Process() has
                // been pumped enough times.
                Until(() => Connector.Connected, "connected");
            }

            /// <summary>
            /// Polls until condition holds or the deadline passes, calling Process() before each
            /// check so that pending callbacks are applied first. It sleeps 10 ms between passes,
            /// so the default 20 seconds allows up to about 2000 passes. A timeout fails the test
            /// with what named in the message.
            /// </summary>
            public void Until(Func<bool> condition, string what, int seconds = 20)
            {
                var deadline = DateTime.Now.AddSeconds(seconds);
                while (DateTime.Now < deadline)
                {
                    Connector.Process();
                    if (condition()) return;
                    Thread.Sleep(10);
                }
                Assert.True(false, "timed out waiting for " + what);
            }

            /// <summary>
            /// Subscribes the recorder and waits for a quote of this symbol, then returns the
            /// newest one, since earlier quotes of the same symbol may already be in the list.
            /// </summary>
            public Quote Quote(string symbol)
            {
                Connector.SubscribeQuotes("EQ", symbol, Recorder);
                Until(() => Recorder.Quotes.Any(q => q.security_name == symbol), "a quote of " + symbol);
                return Recorder.Quotes.Last(q => q.security_name == symbol);
            }

            /// <summary>
            /// Disconnecting first means the connector is not left to report a lost server while
            /// Stop runs.
            /// </summary>
            public void Dispose()
            {
                Connector.Disconnect();
                Server.Stop();
            }
        }

        /// <summary>
        /// Shared by every test in the process and read only under the lock in InitPools.
        /// </summary>
        private static bool poolsDone;

        /// <summary>
        /// Pools.Init runs on every call, outside the lock. The fixed-capacity pools and segments
        /// are set up once per process: the lock plus poolsDone keep parallel Sessions from
        /// initializing them twice.
        /// </summary>
        private static void InitPools()
        {
            Pools.Init();
            lock (typeof(ConnectorTests))
            {
                if (poolsDone) return;
                ConcurrentArraySegment<Bar>.Initialize(50000);
                ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<Bar>>.Initialize(capacity: 2, chunk: 10);
                ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<Bar>.ArrayChunkWrapper>.Initialize(capacity: 50, chunk: 1000);
                ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<Trade>>.Initialize(capacity: 2, chunk: 10);
                ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<Trade>.ArrayChunkWrapper>.Initialize(capacity: 150, chunk: 10000);
                ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<DomLevel>>.Initialize(capacity: 2, chunk: 10);
                ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper>.Initialize(capacity: 200, chunk: 10000);
                ConcurrentExpandableDirtyObjectPool<DomSnapshot>.Initialize(capacity: 100, chunk: 10000);
                ConcurrentArraySegment<IPortfolioListener>.Initialize(1000);
                ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<IPortfolioListener>>.Initialize(capacity: 2, chunk: 10);
                ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<IPortfolioListener>.ArrayChunkWrapper>.Initialize(capacity: 50, chunk: 1000);
                poolsDone = true;
            }
        }

        [Fact]
        public void UserDisconnect_IsNotReportedAsError()
        {
            using (var s = new Session("demo", "demo"))
            {
                // Disconnecting on request must not go through OnConnectionError, and afterwards
                // CanConnect() is false.
                s.Connector.Disconnect();
                s.Until(() => !s.Connector.Connected, "the disconnect");
                Assert.Empty(s.Connector.Errors);
                Assert.False(s.Connector.CanConnect());
            }
        }

        [Fact]
        public void LostServer_IsReportedAndMayBeRetried()
        {
            using (var s = new Session("demo", "demo"))
            {
                // Stopping the server under a live connection is the network loss this test
                // expects to be reported.
                s.Server.Stop();
                s.Until(() => !s.Connector.Connected, "the loss");
                Assert.Equal(ConnectionStatus.ErrorCode.NETWORK_ERROR, s.Connector.Connection.Status.errorCode);
                // The reported message has to start with the expected prefix followed by code -3.
                Assert.Contains(s.Connector.Errors, e => e.StartsWith("Ошибка соединения: -3"));
                // Unlike the user disconnect above, a lost server leaves CanConnect() true.
                Assert.True(s.Connector.CanConnect());
            }
        }

        [Fact]
        public void Subscriptions_DeliverQuotesTicksAndDom()
        {
            using (var s = new Session("demo", "demo"))
            {
                var r = s.Recorder;
                s.Connector.SubscribeTicks("EQ", "GAZP", r);
                s.Connector.SubscribeSnapshots("EQ", "GAZP", r);
                // Ticks and the DOM were subscribed before this call, so they flow while Quote
                // waits for the first quote.
                var quote = s.Quote("GAZP");
                Assert.True(quote.bid > 0 && quote.bid < quote.ask && quote.bid <= quote.last);
                Assert.Equal(SecurityProperty.ExchangeStatus.Opened, quote.status);
                s.Until(() => r.Ticks.Count >= 3 && r.Snapshot != null, "ticks and a DOM");
                Assert.All(r.Ticks, t => Assert.Equal("GAZP", t.security_name));
                Assert.Equal("GAZP", r.Snapshot.Security);
                // Both sides are sorted from the best level outward: the best bid is below the
                // best ask, and each deeper bid is lower.
                Assert.True(r.Snapshot.SortedBids[0].Price < r.Snapshot.SortedAsks[0].Price);
                Assert.True(r.Snapshot.SortedBids[1].Price < r.Snapshot.SortedBids[0].Price);
                // SumVolume accumulates from the best level, so for asks of 10 and 15 lots the
                // second level's SumVolume is 25.
                Assert.Equal(r.Snapshot.SortedAsks[0].Volume + r.Snapshot.SortedAsks[1].Volume, r.Snapshot.SortedAsks[1].SumVolume);
            }
        }

        [Fact]
        public void History_ComesBackForMinuteAndDay()
        {
            using (var s = new Session("demo", "demo"))
            {
                // The blocking form waits on this thread, which is also the one that runs Process().
                var minutes = s.Connector.GetBars("EQ", "SBER", Bar.BarsInterval.Minute1, 30);
                // Exactly 30 bars must come back, with strictly rising close times, which means no
                // duplicates.
                Assert.Equal(30, minutes.Count);
                for (var i = 1; i < minutes.Count; i++)
                    Assert.True(minutes[i].TimeClose > minutes[i - 1].TimeClose);

                IBarList days = null;
                // The callback form returns at once; days is set only once Until pumps Process().
                s.Connector.GetBars("SBER", DateTime.Now.AddDays(1), Bar.BarsInterval.Day, 20, bars => days = bars);
                s.Until(() => days != null, "day bars");
                Assert.Equal(20, days.Count);
                for (var i = 1; i < days.Count; i++)
                    Assert.True(days[i].TimeClose > days[i - 1].TimeClose);
            }
        }

        [Fact]
        public void LimitOrder_RestsThenFillsWhenThePriceReachesIt()
        {
            using (var s = new Session("demo", "demo"))
            {
                var r = s.Recorder;
                s.Connector.RequestPortfolio("DEMO-10001", r);
                // Three kopecks under the bid, rounded to two decimals, so the buy rests. For
                // example, a bid of 250.10 gives 250.07.
                var price = Math.Round(s.Quote("SBER").bid - 0.03, 2);
                s.Connector.ExecuteOrder("DEMO-10001", "EQ", "SBER", OrderAction.OA_Buy, 2, price, OrderType.OT_Limit, OrderValidity.GTC, false, 7);
                // Only one order is sent, so the first result is the one for this order and
                // carries its id.
                s.Until(() => s.Connector.Results.Count == 1, "the order result");
                var id = s.Connector.Results[0].id;
                Assert.True(s.Connector.Results[0].ok);
                s.Until(() => r.Orders.ContainsKey(id), "the order");
                Assert.Equal(OrderState.Open, r.Orders[id].state);
                // The mark passed as ExecuteOrder's last argument comes back on the order.
                Assert.Equal(7, r.Orders[id].mark_order_id);
                // Quotes are merged into the resting order (the price trailing stops follow).
                s.Until(() => r.Orders[id].lastPrice > 0, "the merged last price");
                // The price falls below the order: it fills.
                s.Server.SetPrice("SBER", price - 0.05);
                // Filled is reached only after SetPrice and the pumping in Until, so the order's
                // state is checked in the recorder, not on the server.
                s.Until(() => r.Orders[id].state == OrderState.Filled, "the fill");
                // The fill's trade must belong to this order, cover both lots and be at or below
                // the limit.
                Assert.Contains(r.Trades, t => t.orderno == id && t.price <= price && t.amount == 2);
            }
        }

        [Fact]
        public void MarketOrder_FillsAndShowsInPositionsTradesAndMoney()
        {
            using (var s = new Session("trader", "secret"))
            {
                var r = s.Recorder;
                s.Connector.RequestPortfolio("TRD-20001", r);
                s.Until(() => r.Money.HasValue, "the money");
                // Cash before the order, so the fill can be seen as a drop in cash.
                var cash = r.Money.Value.cash;
                s.Connector.ExecuteOrder("TRD-20001", "EQ", "GAZP", OrderAction.OA_Buy, 3, 0, OrderType.OT_Market, OrderValidity.Day, false, 0);
                // The trade, the order, the position and the money can arrive in any order, so all
                // four are awaited in one condition.
                s.Until(() => r.Trades.Count == 1 && r.Orders.ContainsKey(r.Trades[0].orderno) && r.Positions.ContainsKey("GAZP") && r.Money.Value.cash < cash, "the fill");
                Assert.Equal(OrderState.Filled, r.Orders[r.Trades[0].orderno].state);
                Assert.Equal(OpenPos.OpenType.Long, r.Positions["GAZP"].type);
            }
        }

        [Fact]
        public void CancelAndMove_ChangeTheOrder()
        {
            using (var s = new Session("demo", "demo"))
            {
                var r = s.Recorder;
                var c = s.Connector;
                c.RequestPortfolio("DEMO-10001", r);
                // Five below the bid keeps the order far from the market, so it cannot fill during
                // the move and the cancel.
                var price = Math.Round(s.Quote("SBER").bid - 5, 2);
                c.ExecuteOrder("DEMO-10001", "EQ", "SBER", OrderAction.OA_Buy, 1, price, OrderType.OT_Limit, OrderValidity.GTC, false, 0);
                s.Until(() => c.Results.Count == 1 && r.Orders.ContainsKey(c.Results[0].id), "the order");
                var id = c.Results[0].id;
                // The version at placement; the move must raise it.
                var placed = r.Orders[id].version;

                c.MoveOrder("DEMO-10001", id, price - 1, 0);
                // Waits on the price itself, since the move result alone does not show that the
                // order was updated.
                s.Until(() => r.Orders[id].price == price - 1, "the move");
                Assert.True(r.Orders[id].version > placed);
                Assert.Equal(OrderState.Open, r.Orders[id].state);

                c.CancelOrder("DEMO-10001", id, "EQ", "SBER", OrderType.OT_Limit);
                s.Until(() => r.Orders[id].state == OrderState.Cancel, "the cancel");
                string reason = null;
                // The reason arrives through the callback once Process() is pumped, so it is
                // awaited rather than read directly.
                c.GetOrderCancelDescr(id, (orderId, text) => reason = text);
                s.Until(() => reason != null, "the cancel reason");
                Assert.Equal("Снята пользователем", reason);

                // An order that is no longer active cannot be cancelled again.
                c.CancelOrder("DEMO-10001", id, "EQ", "SBER", OrderType.OT_Limit);
                // A count of four means the second cancel has its result: place, move, first
                // cancel and this one.
                s.Until(() => c.Results.Count == 4, "the refusal");
                Assert.False(c.Results[3].ok);
            }
        }
    }
}
