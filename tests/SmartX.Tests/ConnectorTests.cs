using System;
using System.Collections.Generic;
using System.IO;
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
        private class Connector : MatrixConnector
        {
            public readonly List<string> Errors = new List<string>();
            public readonly List<(long id, bool ok, string text)> Results = new List<(long, bool, string)>();

            public Connector(Connection.eFlags flags) : base(1000, 1000)
            {
                // As the terminal's connector starts it.
                InitializeConnectionInner("SMARTX/TEST", Connection.eLogLevel.LOG_INFO, Connection.eFlags.CONNECTION_FL_AUTOLOGIN | flags);
            }

            protected override void OnConnectionError(string errorMessage) => Errors.Add(errorMessage);

            protected override void OrderPerformedCallback(long id, long extId, bool succeded, string message) => Results.Add((id, succeded, message));
        }

        private class Recorder : IQuotesSubscriber, ITicksSubscriber, IDomSnapshoptSubscriber, IAlertsSubscriber, IMessagesSubscriber, IPortfolioListener
        {
            public readonly List<Quote> Quotes = new List<Quote>();
            public readonly List<Trade> Ticks = new List<Trade>();
            public DomSnapshot Snapshot;
            public readonly List<Alert> Alerts = new List<Alert>();
            public readonly List<SmartMessage> Messages = new List<SmartMessage>();
            public readonly Dictionary<long, MyOrder> Orders = new Dictionary<long, MyOrder>();
            public readonly Dictionary<string, OpenPos> Positions = new Dictionary<string, OpenPos>();
            public readonly List<MyTrade> Trades = new List<MyTrade>();
            public Portfolio? Money;

            public void QuoteUpdate(Quote quote) => Quotes.Add(quote);
            public void OnNewTicks(ConcurrentArraySegment<Trade>.ArrayChunkWrapper ticks) => Ticks.AddRange(ticks);
            public void UpdateSnapshot(DomSnapshot snapshot) => Snapshot = snapshot;
            public void AlertUpdate(List<Alert> alerts) => Alerts.AddRange(alerts);
            public void MessageReceived(List<SmartMessage> messages) => Messages.AddRange(messages);
            public void SetMyOrders(IEnumerable<MyOrder> orders) { foreach (var o in orders) Orders[o.id] = o; }
            public void SetOpenPos(IEnumerable<OpenPos> positions) { foreach (var p in positions) Positions[p.security] = p; }
            public void SetMyTrades(IEnumerable<MyTrade> trades) => Trades.AddRange(trades);
            public void SetClosePos(IEnumerable<ClosePos> positions) { }
            public void SetMyPortfolio(Portfolio portfolio) => Money = portfolio;
        }

        private sealed class Session : IDisposable
        {
            public readonly TradeServer.Server Server = new TradeServer.Server(null, 20);
            public readonly Connector Connector;
            public readonly Recorder Recorder = new Recorder();
            public readonly int Port;

            public Session(Connection.eFlags flags = Connection.eFlags.FLAGS_CLEAR)
            {
                InitPools();
                Port = Server.Start(0);
                Connector = new Connector(flags);
            }

            public Session(string login, string password) : this()
            {
                Login(login, password);
            }

            public void Login(string login, string password)
            {
                Connector.Connect(new ConnectionData("127.0.0.1", Port, login, password));
                Until(() => Connector.Connected, "connected");
            }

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

            public Quote Quote(string symbol)
            {
                Connector.SubscribeQuotes("EQ", symbol, Recorder);
                Until(() => Recorder.Quotes.Any(q => q.security_name == symbol), "a quote of " + symbol);
                return Recorder.Quotes.Last(q => q.security_name == symbol);
            }

            public void Dispose()
            {
                Connector.Disconnect();
                Server.Stop();
            }
        }

        private static bool poolsDone;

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
        public void Connect_LoadsSecuritiesAccountsAndServerTime()
        {
            using (var s = new Session("demo", "demo"))
            {
                var c = s.Connector;
                Assert.Equal(8, c.GetSymbolsCount());
                Assert.Equal(new[] { "DEMO-10001", "DEMO-10002" }, c.GetAccounts().Select(a => a.portfolio));
                Assert.Equal(3, c.GetExchanges().Count);
                Assert.True(c.IsAllowed("RTS_FUT"));
                // EQ steps come as decimal places and are normalised; kinds come from SetType.
                var sber = c.GetSymbol("SBER");
                Assert.Equal(0.01, sber.step);
                Assert.True(sber.IsStock());
                Assert.Equal(10, sber.GetRealLotSize());
                var ri = c.GetSymbol("RIH7");
                Assert.True(ri.IsFutures());
                Assert.Equal(1.35, ri.GetRealPunkt(), 6);
                Assert.True(c.GetSymbol("SU26238RMFS").IsBond());
                Assert.True(c.GetSymbol("USD000UTSTOM").IsTMS());
                Assert.True(c.Matrix);
                Assert.Same(ri, c.GetMatrixSymbol(ri.matrixid));
                Assert.True(Math.Abs((c.ServerTime - DateTime.Now).TotalSeconds) < 5);
            }
        }

        [Fact]
        public void WrongPassword_IsRefusedWithItsCode()
        {
            using (var s = new Session())
            {
                var states = new List<bool>();
                s.Connector.ConnectionState += states.Add;
                s.Connector.Connect(new ConnectionData("127.0.0.1", s.Port, "demo", "wrong"));
                s.Until(() => s.Connector.Connection.Status.errorCode != ConnectionStatus.ErrorCode.OK, "the refusal");
                Assert.False(s.Connector.Connected);
                Assert.Equal(ConnectionStatus.ErrorCode.UNAUTHORIZED, s.Connector.Connection.Status.errorCode);
                Assert.Contains(s.Connector.Errors, e => e.Contains("-1002"));
                Assert.DoesNotContain(true, states);
                // A refused password is not retried automatically.
                Assert.False(s.Connector.CanConnect());
            }
        }

        [Fact]
        public void UserDisconnect_IsNotReportedAsError()
        {
            using (var s = new Session("demo", "demo"))
            {
                s.Connector.Disconnect();
                s.Until(() => !s.Connector.Connected, "the disconnect");
                Assert.Empty(s.Connector.Errors);
                Assert.False(s.Connector.CanConnect());
            }
        }

        [Fact]
        public void LocalSymbolCache_GivesTheSecuritiesOfTheNextLogin()
        {
            using (var s = new Session(Connection.eFlags.CONNECTION_FL_USE_LOCAL_SYMBOLS_CACHE))
            {
                var cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SmartX", "symbols-127.0.0.1-" + s.Port + ".txt");
                try
                {
                    s.Login("demo", "demo");
                    Assert.Equal(8, s.Connector.GetSymbolsCount());
                    // The next login reads the cache, so a security left out of it is not known.
                    File.WriteAllLines(cache, File.ReadAllLines(cache).Where(line => !line.Contains("\tLKOH\t")));
                    s.Connector.Disconnect();
                    s.Login("demo", "demo");
                    Assert.Equal(7, s.Connector.GetSymbolsCount());
                    Assert.Null(s.Connector.GetSymbol("LKOH"));
                }
                finally
                {
                    File.Delete(cache);
                }
            }
        }

        [Fact]
        public void LostServer_IsReportedAndMayBeRetried()
        {
            using (var s = new Session("demo", "demo"))
            {
                s.Server.Stop();
                s.Until(() => !s.Connector.Connected, "the loss");
                Assert.Equal(ConnectionStatus.ErrorCode.NETWORK_ERROR, s.Connector.Connection.Status.errorCode);
                Assert.Contains(s.Connector.Errors, e => e.StartsWith("Ошибка соединения: -3"));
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
                var quote = s.Quote("GAZP");
                Assert.True(quote.bid > 0 && quote.bid < quote.ask && quote.bid <= quote.last);
                Assert.Equal(SecurityProperty.ExchangeStatus.Opened, quote.status);
                s.Until(() => r.Ticks.Count >= 3 && r.Snapshot != null, "ticks and a DOM");
                Assert.All(r.Ticks, t => Assert.Equal("GAZP", t.security_name));
                Assert.Equal("GAZP", r.Snapshot.Security);
                Assert.True(r.Snapshot.SortedBids[0].Price < r.Snapshot.SortedAsks[0].Price);
                Assert.True(r.Snapshot.SortedBids[1].Price < r.Snapshot.SortedBids[0].Price);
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
                Assert.Equal(30, minutes.Count);
                for (var i = 1; i < minutes.Count; i++)
                    Assert.Equal(TimeSpan.FromMinutes(1), minutes[i].TimeClose - minutes[i - 1].TimeClose);

                IBarList days = null;
                s.Connector.GetBars("SBER", DateTime.Now.AddDays(1), Bar.BarsInterval.Day, 20, bars => days = bars);
                s.Until(() => days != null, "day bars");
                Assert.Equal(20, days.Count);
                for (var i = 0; i < days.Count; i++)
                {
                    var b = days[i];
                    Assert.True(b.Low <= Math.Min(b.Open, b.Close) && b.High >= Math.Max(b.Open, b.Close) && b.Volume > 0);
                    Assert.Equal(DateTime.Today.AddDays(i - 18), b.TimeClose);
                }
            }
        }

        [Fact]
        public void LimitOrder_RestsThenFillsWhenThePriceReachesIt()
        {
            using (var s = new Session("demo", "demo"))
            {
                var r = s.Recorder;
                s.Connector.RequestPortfolio("DEMO-10001", r);
                var price = Math.Round(s.Quote("SBER").bid - 0.03, 2);
                s.Connector.ExecuteOrder("DEMO-10001", "EQ", "SBER", OrderAction.OA_Buy, 2, price, OrderType.OT_Limit, OrderValidity.GTC, false, 7);
                s.Until(() => s.Connector.Results.Count == 1, "the order result");
                var id = s.Connector.Results[0].id;
                Assert.True(s.Connector.Results[0].ok);
                s.Until(() => r.Orders.ContainsKey(id), "the order");
                Assert.Equal(OrderState.Open, r.Orders[id].state);
                Assert.Equal(7, r.Orders[id].mark_order_id);
                // Quotes are merged into the resting order (the price trailing stops follow).
                s.Until(() => r.Orders[id].lastPrice > 0, "the merged last price");
                s.Until(() => r.Orders[id].state == OrderState.Filled, "the fill", 60);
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
                Assert.Equal(250000, r.Money.Value.cash);
                s.Connector.ExecuteOrder("TRD-20001", "EQ", "GAZP", OrderAction.OA_Buy, 3, 0, OrderType.OT_Market, OrderValidity.Day, false, 0);
                s.Until(() => r.Trades.Count == 1 && r.Orders.ContainsKey(r.Trades[0].orderno) && r.Positions.ContainsKey("GAZP") && r.Money.Value.cash < 250000, "the fill");
                var trade = r.Trades[0];
                Assert.Equal(OrderState.Filled, r.Orders[trade.orderno].state);
                Assert.Equal(OpenPos.OpenType.Long, r.Positions["GAZP"].type);
                Assert.Equal(30, r.Positions["GAZP"].amount);
                Assert.Equal(trade.price, r.Positions["GAZP"].averagePrice, 6);
                var value = 3 * 10 * trade.price;
                Assert.Equal(250000 - value - Math.Round(value * 0.0001, 2), r.Money.Value.cash, 6);

                // Selling more than held turns the position short and records the closed part.
                s.Connector.ExecuteOrder("TRD-20001", "EQ", "GAZP", OrderAction.OA_Sell, 5, 0, OrderType.OT_Market, OrderValidity.Day, false, 0);
                s.Until(() => r.Trades.Count == 2 && r.Positions["GAZP"].type == OpenPos.OpenType.Short, "the reversal");
                Assert.Equal(20, r.Positions["GAZP"].amount);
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
                var price = Math.Round(s.Quote("SBER").bid - 5, 2);
                c.ExecuteOrder("DEMO-10001", "EQ", "SBER", OrderAction.OA_Buy, 1, price, OrderType.OT_Limit, OrderValidity.GTC, false, 0);
                s.Until(() => c.Results.Count == 1 && r.Orders.ContainsKey(c.Results[0].id), "the order");
                var id = c.Results[0].id;
                var placed = r.Orders[id].version;

                c.MoveOrder("DEMO-10001", id, price - 1, 0);
                s.Until(() => r.Orders[id].price == price - 1, "the move");
                Assert.True(r.Orders[id].version > placed);
                Assert.Equal(OrderState.Open, r.Orders[id].state);

                c.CancelOrder("DEMO-10001", id, "EQ", "SBER", OrderType.OT_Limit);
                s.Until(() => r.Orders[id].state == OrderState.Cancel, "the cancel");
                string reason = null;
                c.GetOrderCancelDescr(id, (orderId, text) => reason = text);
                s.Until(() => reason != null, "the cancel reason");
                Assert.Equal("Снята пользователем", reason);

                // An order that is no longer active cannot be cancelled again.
                c.CancelOrder("DEMO-10001", id, "EQ", "SBER", OrderType.OT_Limit);
                s.Until(() => c.Results.Count == 4, "the refusal");
                Assert.False(c.Results[3].ok);
            }
        }

        [Fact]
        public void Alert_FiresWhenItsConditionIsMet()
        {
            using (var s = new Session("demo", "demo"))
            {
                var r = s.Recorder;
                var c = s.Connector;
                c.SubscribeAlerts(r);
                var last = s.Quote("SBER").last;
                c.AddAlert("DEMO-10001", "EQ", "SBER", 0, Alert.AlertField.FIELD_LAST, Alert.AlertCondition.CONDITION_GT, last * 2, 0, Alert.AlertFlags.ALERT_FLAG_MBOX, "", "", "", "");
                c.AddAlert("DEMO-10001", "EQ", "SBER", 0, Alert.AlertField.FIELD_LAST, Alert.AlertCondition.CONDITION_GT, last / 2, 0, Alert.AlertFlags.ALERT_FLAG_MBOX, "", "", "", "");
                s.Until(() => r.Alerts.Any(a => a.status == Alert.AlertStatus.AS_FIRED), "the fired alert");
                var fired = r.Alerts.First(a => a.status == Alert.AlertStatus.AS_FIRED);
                Assert.Equal(last / 2, fired.cond_value);
                Assert.True(fired.fired_value >= last / 2);

                List<Alert> all = null;
                c.GetAlerts(0, alerts => all = alerts);
                s.Until(() => all != null, "the alert list");
                Assert.Equal(new[] { Alert.AlertStatus.STATUS_PENDING, Alert.AlertStatus.AS_FIRED }, all.Select(a => a.status).OrderBy(x => x).ToArray());
            }
        }

        [Fact]
        public void PersonalMessage_ArrivesOnItsChannel()
        {
            using (var s = new Session("demo", "demo"))
            {
                var r = s.Recorder;
                s.Connector.SubscribeMessages("*PERSONAL", r);
                s.Connector.ExecuteOrder("DEMO-10001", "EQ", "SBER", OrderAction.OA_Buy, 1, 0, OrderType.OT_Market, OrderValidity.Day, false, 0);
                s.Until(() => r.Messages.Any(), "the message");
                Assert.Contains("SBER", r.Messages[0].body);

                List<SmartMessage> today = null;
                s.Connector.GetMessages("*PERSONAL", DateTime.Today, DateTime.Now.AddMinutes(1), (channel, messages) => today = messages);
                s.Until(() => today != null, "the messages of today");
                Assert.Equal(new[] { "Добро пожаловать", r.Messages[0].title }, today.Select(m => m.title));
            }
        }
    }
}
