/*
 * Trades through the terminal's panels, menus and hot keys and checks what reaches the trading
 * server by reading its private order and position lists by reflection under its sync lock. Each
 * test starts connected with confirmations off and messages sent to the log; Dispose cancels
 * active orders, flattens SBER, waits for the log to settle and puts back those settings, the risk
 * settings cache and hidden panels, so the next test in the shared collection starts from the same
 * state. New orders are found by taking the server's order count first and skipping it. Amounts
 * and positions are compared in lots, as the server holds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using PelteTra;
using SmartX.Common;
using SmartX.Common.PortfolioCalculator;
using SmartX.Common.RiskManager;
using SmartX.Controls.Trading;
using SmartX.Forms;
using SmartX.Properties;
using Xunit;

namespace SmartX.Tests
{
    /// <summary>J16 trading panels, J17 mass cancel, J18 hot keys, J21 risk checks and trailing stops.</summary>
    [Collection(TerminalCollection.Name)]
    public class TradingTests : IDisposable
    {
        /// <summary>
        /// The account every test trades on; ServerPosition keys positions by this name, a '|' and
        /// the symbol.
        /// </summary>
        private const string Pf = "DEMO-10001";
        private readonly Terminal t;
        private readonly int ordersAtStart;

        public TradingTests(Terminal terminal)
        {
            t = terminal;
            ordersAtStart = ServerOrders().Count;
            t.Connect();
            // Confirmations off so orders go out without a box, messages to the log so the
            // server's answers can be awaited with WaitLog; Dispose turns both back.
            Settings.Default.ConfimOrders = false;
            Settings.Default.MessagesToLog = true;
            // Every test needs the account, which exists only once the portfolios have loaded.
            t.Until(() => Program.DataManager.GetPortfolio(Pf) != null, "the account");
        }

        public void Dispose()
        {
            // Every order still active on the server is cancelled, whichever test placed it, using
            // the order's own account, exchange, symbol and type.
            var cancelled = ServerOrders().Where(o => o.Active).ToList();
            foreach (var o in cancelled)
                t.Ui(() => Program.DataManager.CancelOrder(o.Pf, o.Id, o.Exch, o.Sec, (MyOrder.OrderType)o.Type));
            t.Until(() => !ServerOrders().Any(o => o.Active), "the test's orders cancelled");
            // Flattened after the cancels, so no resting order can fill and reopen the position.
            Flatten("SBER");
            // The server's answers that carry a text reach the log before it goes back to message boxes.
            for (var lines = -1; lines != t.LogLines().Count; System.Threading.Thread.Sleep(500))
                lines = t.LogLines().Count;
            // Settings go back only once the log has stopped growing; the loop above samples the
            // count every 500 ms until two samples match.
            Settings.Default.ConfimOrders = true;
            Settings.Default.MessagesToLog = false;
            // Drops any risk settings a test injected.
            Risk.SettingsCache = null;
            t.Ui(() =>
            {
                // Every open trading and stop panel is hidden; ToList takes the list before any
                // form is touched.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f is ITradingPanel || f is ITradingStopPanel).ToList())
                    form.Hide();
            });
        }

        /// <summary>An order as the trading server holds it (amounts in lots).</summary>
        private sealed class ServerOrder
        {
            public long Id;
            public string Pf, Exch, Sec, CondSec;
            /// <summary>
            /// In these tests Limit comes back as Type 2, Stop as 3 and StopLimit as 4, buys as
            /// Action 1 and sells as 2.
            /// </summary>
            public int Action, Type, Cond;
            public double Price, Stop, Take, Amount, CondVal;
            public bool Active;
        }

        private List<ServerOrder> ServerOrders() => t.Ui(() =>
        {
            // Copies each server order into a ServerOrder under the server's lock, so the test
            // works on a snapshot that later server changes do not touch.
            lock (Terminal.Get<object>(t.Server, "sync"))
                return Terminal.Get<IList>(t.Server, "orders").Cast<object>().Select(o => new ServerOrder
                {
                    Id = Terminal.Get<long>(o, "Id"), Pf = Terminal.Get<string>(o, "Pf"), Exch = Terminal.Get<string>(o, "Exch"),
                    Sec = Terminal.Get<string>(o, "Sec"), CondSec = Terminal.Get<string>(o, "CondSec"), Action = Terminal.Get<int>(o, "Action"), Type = Terminal.Get<int>(o, "Type"),
                    Cond = Terminal.Get<int>(o, "Cond"), Price = Terminal.Get<double>(o, "Price"), Stop = Terminal.Get<double>(o, "Stop"),
                    Take = Terminal.Get<double>(o, "Take"), Amount = Terminal.Get<double>(o, "Amount"),
                    CondVal = Terminal.Get<double>(o, "CondVal"), Active = Terminal.Get<bool>(o, "Active")
                }).ToList();
        });

        /// <summary>The server's position in lots, signed.</summary>
        private double ServerPosition(string sec)
        {
            // The dictionary is fetched outside the lock but read inside it; a missing key counts
            // as no position, 0.
            var positions = Terminal.Get<IDictionary>(t.Server, "positions");
            lock (Terminal.Get<object>(t.Server, "sync"))
                return positions.Contains(Pf + "|" + sec) ? Terminal.Get<double>(positions[Pf + "|" + sec], "Qty") : 0;
        }

        private void Flatten(string sec)
        {
            // Sends a market order opposite the held lots, e.g. a held -6 becomes a buy of 6, then
            // waits until the server holds 0.
            var held = ServerPosition(sec);
            if (held == 0) return;
            t.Ui(() => Program.DataManager.ExecuteOrder(Pf, "EQ", sec, held > 0 ? MyOrder.OrderAction.Sell : MyOrder.OrderAction.Buy,
                (int)Math.Abs(held), 0, MyOrder.OrderType.Market, MyOrder.OrderValidity.Day, false, 0));
            t.Until(() => ServerPosition(sec) == 0, "a flat position");
        }

        /// <summary>
        /// The DataManager's private risk manager; tests put their RiskSettings into its
        /// SettingsCache, and Dispose sets that back to null.
        /// </summary>
        private RiskManager Risk => Terminal.Get<RiskManager>(Program.DataManager, "riskManager");

        /// <summary>
        /// Orders added since the count was taken; this relies on the server appending new orders
        /// to the end of its list.
        /// </summary>
        private List<ServerOrder> NewOrders(int before) => ServerOrders().Skip(before).ToList();

        /// <summary>The panel type set in Preferences, opened from the toolbar and prepared for SBER on the account.</summary>
        private ITradingPanel OpenPanel(string type, int amount = 2, decimal price = 0)
        {
            // SetTradingPanel reads TrPanelType, so the setting must be written first; the toolbar
            // button then shows the panel, and PrepareOrder fills in SBER, the account, the amount
            // and the price.
            Settings.Default.TrPanelType = type;
            t.Ui(() => t.Main.SetTradingPanel());
            t.Click("cmdAddOrder");
            t.Until(() => ((Form)t.Main.TradingPanel).Visible, "the trading panel");
            var panel = t.Main.TradingPanel;
            t.Ui(() => panel.PrepareOrder(this, new PrepareOrderEventArgs
            {
                Symbol = "SBER", Account = Program.DataManager.GetPortfolio(Pf), Amount = amount, Price = price
            }));
            return panel;
        }

        /// <summary>The server's bid of SBER.</summary>
        private double Bid
        {
            get
            {
                // SBER's bid from the server's own securities table, under the same lock as the
                // orders.
                lock (Terminal.Get<object>(t.Server, "sync"))
                    return Terminal.Get<double>(Terminal.Get<IDictionary>(t.Server, "secs")["SBER"], "Bid");
            }
        }

        /// <summary>
        /// The button is looked up by field name and its public PerformClick is called by
        /// reflection, since the field is only known as a Control.
        /// </summary>
        private void Press(object panel, string button) => t.Ui(() => Terminal.Get<Control>(panel, button).GetType()
            .GetMethod("PerformClick").Invoke(Terminal.Get<Control>(panel, button), null));

        [Fact]
        public void ProPanel_PreparedBuysShowTheLotsHeld_ReverseAndCloseSendTheirPosition()
        {
            // Starting flat makes the counts exact: three buys of 2 lots give 2, 4 and then 6.
            Flatten("SBER");
            var panel = OpenPanel("Pro");
            t.Ui(() =>
            {
                Assert.IsType<CtlTradingPanel>(panel);
                Assert.Equal("SBER", panel.ActiveSymbol);
                Assert.Equal(Pf, panel.ActiveAccount.PfName);
                Assert.Equal(2, panel.Volume);
            });
            for (var i = 1; i <= 3; i++)
            {
                Press(panel, "nMarketBuy");
                t.Until(() => ServerPosition("SBER") == 2 * i, "buy " + i);
            }
            // The server holds 6 lots (60 papers); the account and the positions table show 6 lots.
            t.Until(() => panel.ActiveAccount.GetOpenPos("SBER").amount == 6, "the position of 6 lots");

            var before = ServerOrders().Count;
            // Reverse sends a single order of twice the position: 6 lots long become one order of
            // Type 1, Action 2 (sell) for 12 lots, leaving -6.
            Assert.True(t.Ui(() => panel.Reverse()));
            t.Until(() => ServerPosition("SBER") == -6, "the reversed position");
            var reverse = NewOrders(before).Single();
            Assert.Equal((1, 2, 12.0), (reverse.Type, reverse.Action, reverse.Amount));

            t.Until(() => panel.ActiveAccount.GetOpenPos("SBER").type == OpenPos.OpenType.Short, "the short position");
            // The short is closed by a limit buy of its 6 lots one step below the ask (it fills only if the price falls).
            before = ServerOrders().Count;
            var ask = 0.0;
            // The ask is read in the same t.Ui call as CloseAsk, so the expected price matches the
            // quote the panel used.
            Assert.True(t.Ui(() => { ask = Program.DataManager.GetLastQuote("SBER").ask; return panel.CloseAsk(); }));
            t.Until(() => NewOrders(before).Count == 1, "the close order");
            var close = NewOrders(before).Single();
            Assert.Equal((2, 1, 6.0), (close.Type, close.Action, close.Amount));
            // E.g. an ask of 250.30 gives a close price of 250.29.
            Assert.Equal(Math.Round(ask - 0.01, 2), close.Price, 6);
            // The close order is cancelled instead of filled, and Flatten then closes the short.
            t.Ui(() => Program.DataManager.CancelOrder(Pf, close.Id, "EQ", "SBER", MyOrder.OrderType.Limit));
            t.Until(() => !ServerOrders().Single(o => o.Id == close.Id).Active, "the close order gone");
            Flatten("SBER");
        }

        [Fact]
        public void BigPanel_SendsEveryOrderTypeToTheServer_AndCancelsBuysSellsAndAll()
        {
            var panel = OpenPanel("Big", 1);
            var bid = Bid;
            // Prices 2% either side of the bid, e.g. 245.00 and 255.00 for a bid of 250.00, keep
            // the limits resting; the buy stop at high and the sell stop-limit triggered at low
            // are away from the market as well.
            var low = Math.Round(bid * 0.98, 2);
            var high = Math.Round(bid * 1.02, 2);
            var before = ServerOrders().Count;
            var logged = t.LogLines().Count;
            t.Ui(() =>
            {
                var big = (frmTradingPanel)panel;
                Assert.True(big.ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Limit, low, 0, 1));
                Assert.True(big.ExecuteOrder(MyOrder.OrderAction.Sell, MyOrder.OrderType.Limit, high, 0, 1));
                Assert.True(big.ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Stop, 0, high, 1));
                Assert.True(big.ExecuteOrder(MyOrder.OrderAction.Sell, MyOrder.OrderType.StopLimit, low - 0.5, low, 1));
            });
            t.Until(() => NewOrders(before).Count(o => o.Active) == 4, "the four resting orders");
            var sent = NewOrders(before);
            Assert.Equal(new[] { 2, 2, 3, 4 }, sent.Select(o => o.Type));
            // Limits carry their price in Price, the stop orders theirs in Stop.
            Assert.Equal(new[] { low, high, high, low }, new[] { sent[0].Price, sent[1].Price, sent[2].Stop, sent[3].Stop }.Select(p => Math.Round(p, 2)));

            // CancelBuys and CancelSells work from the account's order list, so the account must
            // show the orders as open first.
            t.Until(() => panel.ActiveAccount.GetAllOrders("SBER").Count(o => o.state == MyOrder.OrderState.Open) >= 2, "the orders at the account");
            Assert.True(t.Ui(() => panel.CancelBuys()));
            t.Until(() => !NewOrders(before)[0].Active, "the buy cancelled");
            // Only the buy went; the sell stays active until CancelSells, and the two stops are
            // left for Dispose.
            Assert.True(NewOrders(before)[1].Active);
            Assert.True(t.Ui(() => panel.CancelSells()));
            t.Until(() => !NewOrders(before)[1].Active, "the sell cancelled");
            // Neither an accepted order nor a cancel brings a message (here the log would take it).
            for (var lines = -1; lines != t.LogLines().Count; System.Threading.Thread.Sleep(500))
                lines = t.LogLines().Count;
            // Checked only after the log has stopped growing, so a late message would still be
            // counted.
            Assert.DoesNotContain(t.LogLines().Skip(logged), l => l.StartsWith("Заявка"));
        }

        [Fact]
        public void ChecksBeforeSending_RefuseWithoutAccountInstrumentVolume_AndAskOnConfirmation()
        {
            var panel = (CtlTradingPanel)OpenPanel("Pro", 1);
            var before = ServerOrders().Count;
            // Volume 0 must be refused before sending; calls that open a message box go through
            // Post, and CloseMessageBox then closes the box and returns its text.
            t.Ui(() => Terminal.Get<NNumericUpDown>(panel, "nVolumeNum").Value = 0);
            t.Post(() => panel.ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Market, 0, 0, 0));
            Assert.Equal("Вы должны выставить правильный объем!", t.CloseMessageBox());

            // Clearing the instrument and then the account makes each check in turn the first to
            // fail.
            t.Ui(() => Terminal.Get<NComboBox>(panel, "nInstrumentBox").SelectedIndex = -1);
            t.Post(() => panel.ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Market, 0, 0, 1));
            Assert.Equal("Вы должны сначала выбрать инструмент!", t.CloseMessageBox());

            t.Ui(() => Terminal.Get<NComboBox>(panel, "PortfolioComboBox").SelectedIndex = -1);
            t.Post(() => panel.ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Market, 0, 0, 1));
            Assert.Equal("Вы должны сначала выбрать субсчет!", t.CloseMessageBox());

            // An account that may not trade the instrument's exchange.
            t.Ui(() => panel.PrepareOrder(this, new PrepareOrderEventArgs { Symbol = "SBER", Account = Program.DataManager.GetPortfolio("DEMO-10002"), Amount = 1 }));
            t.Post(() => panel.ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Market, 0, 0, 1));
            Assert.Equal("Нельзя совершать операции с инструментом SBER по субсчету DEMO-10002!", t.CloseMessageBox());

            // A price further from the market than the limit of the settings asks first.
            OpenPanel("Pro", 1, (decimal)Math.Round(Bid * 0.8, 2));
            // The price is 80% of the bid, 20% away, beyond the 10% the message names; the check
            // is on only for this call and off again in finally, and No declines the order.
            Settings.Default.CheckPriceVariation = true;
            try
            {
                t.Post(() => panel.ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Limit, Math.Round(Bid * 0.8, 2), 0, 1));
                Assert.StartsWith("Внимание! Вы ввели цену, отклоняющуюся от текущей рыночной более, чем на 10%.", t.CloseMessageBox(DialogResult.No));
            }
            finally
            {
                Settings.Default.CheckPriceVariation = false;
            }

            // With confirmations on, a cancelled confirmation sends nothing.
            OpenPanel("Pro", 1);
            // The confirmation names the symbol; Cancel on it must leave the server's list as it
            // was at the start, which also proves none of the refused orders above went out.
            Settings.Default.ConfimOrders = true;
            t.Post(() => panel.ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Limit, Math.Round(Bid * 0.98, 2), 0, 1));
            Assert.Contains("SBER", t.CloseMessageBox(DialogResult.Cancel));
            Assert.Empty(NewOrders(before));
        }

        [Fact]
        public void RiskSettings_RefuseOversizedOrdersAndPositions_WithTheirMessageInTheLog()
        {
            Flatten("SBER");
            // Limits in lots: at most 5 per order and 3 held. A buy of the panel's 6 breaks the
            // order limit; a sell of 4 passes it but would leave -4, beyond 3.
            var settings = new RiskSettings { Symbol = "SBER", MaxOrderAmount = 5, MaxPosition = 3 };
            Risk.SettingsCache = new[] { settings };
            var panel = OpenPanel("Pro", 6);
            var before = ServerOrders().Count;
            var log = t.LogLines().Count;
            Assert.True(t.Ui(() => panel.OrderMarket(MyOrder.OrderAction.Buy)));
            t.WaitLog("Объем заявки превышает максимально разрешенный объем заявки.", log);
            log = t.LogLines().Count;
            Assert.True(t.Ui(() => panel.OrderMarket(MyOrder.OrderAction.Sell, 4)));
            t.WaitLog("превышению максимально допустимой открытой позиции", log);
            // Refused orders never reach the server.
            Assert.Empty(NewOrders(before));

            // With a position of 1 lot (10 papers) one more lot is within the 3-lot limit and three more are not.
            Assert.True(t.Ui(() => panel.OrderMarket(MyOrder.OrderAction.Buy, 1)));
            t.Until(() => ServerPosition("SBER") == 1 && panel.ActiveAccount.GetOpenPos("SBER").amount == 1, "the first lot");
            log = t.LogLines().Count;
            // 1 held + 3 = 4 > 3 is refused; 1 + 1 = 2 goes through.
            Assert.True(t.Ui(() => panel.OrderMarket(MyOrder.OrderAction.Buy, 3)));
            t.WaitLog("превышению максимально допустимой открытой позиции", log);
            Assert.True(t.Ui(() => panel.OrderMarket(MyOrder.OrderAction.Buy, 1)));
            t.Until(() => ServerPosition("SBER") == 2, "the allowed order");
        }

        /// <summary>
        /// One buy below and one sell above the market, a lot each, sent straight through
        /// DataManager in that order; callers index the new orders as buy first, sell second.
        /// </summary>
        private void PlaceLimits(double low, double high)
        {
            t.Ui(() =>
            {
                Program.DataManager.ExecuteOrder(Pf, "EQ", "SBER", MyOrder.OrderAction.Buy, 1, low, MyOrder.OrderType.Limit, MyOrder.OrderValidity.Day, false, 0);
                Program.DataManager.ExecuteOrder(Pf, "EQ", "SBER", MyOrder.OrderAction.Sell, 1, high, MyOrder.OrderType.Limit, MyOrder.OrderValidity.Day, false, 0);
            });
        }

        [Fact]
        public void MassCancelToolbar_AsksFirst_ThenCancelsTheBuysAndAllLimitOrders()
        {
            var before = ServerOrders().Count;
            PlaceLimits(Math.Round(Bid * 0.98, 2), Math.Round(Bid * 1.02, 2));
            // Waits until both the server and the account see the two orders, since the menu
            // cancels from the account's list.
            t.Until(() => NewOrders(before).Count(o => o.Active) == 2
                && Program.DataManager.GetPortfolio(Pf).GetAllOrders("SBER").Count(o => o.state == MyOrder.OrderState.Open) == 2, "the two limit orders");

            // With confirmations on, each click asks first: Cancel leaves the orders, and the
            // second click's OK cancels only the buy.
            Settings.Default.ConfimOrders = true;
            t.Click("mnuCancelBuy");
            Assert.Equal("Отменить заявку на покупку?", t.CloseMessageBox(DialogResult.Cancel));
            t.Click("mnuCancelBuy");
            t.CloseMessageBox(DialogResult.OK);
            t.Until(() => !NewOrders(before)[0].Active, "the buy cancelled");
            Assert.True(NewOrders(before)[1].Active);

            // Off again before Cancel All, so no box is left to answer.
            Settings.Default.ConfimOrders = false;
            t.Until(() => Program.DataManager.GetPortfolio(Pf).GetAllOrders("SBER").Count(o => o.state == MyOrder.OrderState.Open) == 1, "the account's orders");
            t.Click("mnuCancelAll");
            t.Until(() => !NewOrders(before).Any(o => o.Active), "every order cancelled");
        }

        /// <summary>A key pressed in the program, through the key filter the main window registered.</summary>
        private bool PressKey(Keys key) => t.Ui(() =>
        {
            // Application keeps its message filters in a private field; the one of type
            // MessageFilter is handed a key message for the main window, and its return value
            // tells whether it consumed the key.
            var filter = Terminal.Get<IEnumerable>(typeof(Application), "message_filters").Cast<IMessageFilter>().Single(f => f.GetType().Name == "MessageFilter");
            var message = Message.Create(t.Main.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
            return filter.PreFilterMessage(ref message);
        });

        [Fact]
        public void HotKey_BoundToAnAction_RunsItAndLogsIt_NothingWhenHotKeysAreOff()
        {
            // The panel's price is 98% of the bid; the hot key's limit buy must go out at that
            // price.
            var panel = OpenPanel("Pro", 1, (decimal)Math.Round(Bid * 0.98, 2));
            var buyLimit = HotKeyHandler.Instance.BuyLimit;
            var key = buyLimit.Key;
            // The old key and the saved string are put back in finally, so the new binding does
            // not reach later tests.
            var saved = Settings.Default.HotKeysString;
            try
            {
                // Settings > Hot keys: F9 pressed in the Buy Limit box, then OK.
                t.Click("mnuSettingsHotKey");
                t.Until(() => Application.OpenForms.Cast<Form>().Any(f => f is FrmPreferences && f.Visible), "the preferences");
                var preferences = t.Ui(() => Application.OpenForms.Cast<Form>().OfType<FrmPreferences>().First(f => f.Visible));
                t.Ui(() =>
                {
                    var box = Terminal.Find<Control>(preferences, "BuyLimit");
                    var press = new object[] { Message.Create(box.Handle, 0x100, (IntPtr)(int)Keys.F9, IntPtr.Zero), Keys.F9 };
                    // ProcessCmdKey is protected, so it is invoked by reflection with an F9 key
                    // message; true means the box took the key, and it then shows the key's name.
                    Assert.True((bool)box.GetType().GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(box, press));
                    Assert.Equal("F9", box.Text);
                });
                Press(preferences, "btnOk");
                t.Until(() => !preferences.Visible, "the preferences closed");
                Assert.Equal(Keys.F9, buyLimit.Key);
                Assert.Contains("F9", Settings.Default.HotKeysString);

                var before = ServerOrders().Count;
                var log = t.LogLines().Count;
                // With hot keys off the filter lets F9 pass; with them on it consumes it, logs the
                // action's name and sends one limit buy at the panel's price.
                Settings.Default.UseHotKeys = false;
                Assert.False(PressKey(Keys.F9));
                Settings.Default.UseHotKeys = true;
                Assert.True(PressKey(Keys.F9));
                Assert.Equal("HotKey pressed: 'Buy Limit'", t.WaitLog("HotKey pressed", log));
                t.Until(() => NewOrders(before).Count == 1, "the hot key's order");
                var order = NewOrders(before).Single();
                Assert.Equal((2, 1), (order.Type, order.Action));
                Assert.Equal(t.Ui(() => panel.Price), order.Price, 6);
                // F1 must now pass through unconsumed.
                Assert.False(PressKey(Keys.F1), "the old binding");
            }
            finally
            {
                buyLimit.Key = key;
                Settings.Default.HotKeysString = saved;
            }
        }

        /// <summary>
        /// Calls the server's public SetPrice by reflection to move a symbol's price.
        /// </summary>
        private void SetPrice(string sec, double price) => t.Server.GetType().GetMethod("SetPrice").Invoke(t.Server, new object[] { sec, price });

        /// <summary>
        /// Sets a public property of a form's private control by name, since the control's type is
        /// not known here.
        /// </summary>
        private static void Set(Control owner, string member, string property, object value)
        {
            var control = Terminal.Get<Control>(owner, member);
            control.GetType().GetProperty(property).SetValue(control, value);
        }

        [Fact]
        public void BigPanel_IqIcebergAndTakeStopTabs_ReachTheServerAsTheirOrderTypes_ExpiryOnlyForOptions()
        {
            Flatten("SBER");
            var low = Math.Round(Bid * 0.98, 2);
            var panel = (frmTradingPanel)OpenPanel("Big", 2, (decimal)low);
            // A long lot is bought and awaited before the order count is taken, so this market
            // order is not among the three checked below.
            t.Ui(() => panel.OrderMarket(MyOrder.OrderAction.Buy, 1));
            t.Until(() => ServerPosition("SBER") == 1, "the position");
            var before = ServerOrders().Count;
            // An IQ order prepared from a table: the condition symbol, value and direction.
            t.Ui(() => panel.PrepareOrder(this, new PrepareOrderEventArgs
            {
                OrderType = PrepareOrderEventArgs.PrepareOrderType.IqLimit, Symbol = "SBER", Account = Program.DataManager.GetPortfolio(Pf),
                Amount = 2, Price = (decimal)low, CondSymbol = "GAZP", CondValue = 1, Condition = PrepareOrderEventArgs.PrepareOrderCondition.Fall
            }));
            // The IQ prepare fills the IQ tab; its buy button sends a conditional limit on GAZP
            // falling, checked as the first order.
            Press(panel, "btnIQBuyLimit");
            var tabs = Terminal.Get<NTabControl>(panel, "nTabControl1");
            t.Ui(() =>
            {
                // Tab 4 holds the iceberg fields, where a visible quantity of 1 is set before its
                // buy; tab 3 holds the take/stop fields, where a market stop and a take 10% over
                // low are set.
                tabs.SelectedIndex = 4;
                Set(panel, "npdIcebergQuant", "Value", 1m);
            });
            Press(panel, "btnIcebergBuy");
            t.Ui(() =>
            {
                tabs.SelectedIndex = 3;
                Set(panel, "nMarketStop", "Checked", true);
                Set(panel, "npdPriceLimitOCO", "Value", (decimal)Math.Round(low * 1.1, 2));
            });
            Press(panel, "btnSellOCO");
            // Expiry is for options only: for a share the button says so and stays off.
            t.Ui(() => tabs.SelectedIndex = 5);
            Assert.Equal((false, "Экспирация недоступна"), t.Ui(() => (Terminal.Get<Control>(panel, "btnExpiry").Enabled, Terminal.Get<Control>(panel, "btnExpiry").Text)));
            t.Until(() => NewOrders(before).Count == 3, "the three orders");
            var sent = NewOrders(before);
            // The three orders arrive in the order pressed: IQ, iceberg, take/stop.
            Assert.Equal(new[] { 5, 7, 10 }, sent.Select(o => o.Type));
            Assert.Equal(("GAZP", 1.0, (int)MyOrder.OrderCond.PRICE_FALL), (sent[0].CondSec, sent[0].CondVal, sent[0].Cond));
            Assert.Equal(low, sent[0].Price, 6);
            Assert.Equal(low, sent[1].Price, 6);
            // The take is 110% of low, e.g. 245.00 gives 269.50, and the stop is the panel's
            // price, low.
            Assert.Equal(Math.Round(low * 1.1, 2), sent[2].Take, 6);
            Assert.Equal(low, sent[2].Stop, 6);
        }

        [Fact]
        public void StopPanel_ReadsThePositionInLots_ItsTrailingStopFollowsTheRisingPrice()
        {
            Flatten("SBER");
            var panel = OpenPanel("Pro", 2);
            // Without an amount OrderMarket uses the panel's volume, 2 here.
            t.Ui(() => panel.OrderMarket(MyOrder.OrderAction.Buy));
            t.Until(() => ServerPosition("SBER") == 2 && panel.ActiveAccount.GetOpenPos("SBER").amount == 2, "the position");
            var average = t.Ui(() => panel.ActiveAccount.GetOpenPos("SBER").averagePrice);
            // Stop 2 below and take 3 above the average price, trail 1; the stop panel fills its
            // boxes from these settings.
            Risk.SettingsCache = new[] { new RiskSettings { Symbol = "SBER", StopLoss = 2, TakeProfit = 3, TrailLoss = 1 } };

            t.Ui(() => t.Main.InitTradingStopPanel());
            var stopPanel = (Form)t.Main.TradingStopPanel;
            t.Ui(() => t.Main.TradingStopPanel.PrepareOrder(this, new PrepareOrderEventArgs { Symbol = "SBER", Account = Program.DataManager.GetPortfolio(Pf) }));
            t.Ui(() =>
            {
                Assert.Equal(2m, Terminal.Get<NumericUpDown>(stopPanel, "nVolumeNum").Value);
                // E.g. an average of 250.00 gives a stop of 248.00 and a take of 253.00.
                Assert.Equal(Math.Round(average - 2, 2), (double)Terminal.Get<NumericUpDown>(stopPanel, "nStopPrice").Value, 6);
                Assert.Equal(Math.Round(average + 3, 2), (double)Terminal.Get<NumericUpDown>(stopPanel, "nTakePrice").Value, 6);
                Assert.Equal(1m, Terminal.Get<NumericUpDown>(stopPanel, "nTrailNum").Value);
            });

            // The trailing engine follows the last price of the quotes table.
            t.Ui(() => Terminal.Get<SmartX.Controls.TableControl.ctlData>(t.Main, "ctlData").AddL1Watch("SBER"));
            t.Until(() => Program.DataManager.GetLastQuote("SBER").last > 0, "the SBER quote");
            var before = ServerOrders().Count;
            // A trail of 0 (the open positions table's menu sends the risk setting as it is) is
            // refused by the trailing engine, and no plain stop goes out in its place.
            t.Ui(() => Program.DataManager.ExecuteTrailStopOrder(Pf, "EQ", "SBER", MyOrder.OrderAction.Sell, 2, Math.Round(average - 2, 2), 0, MyOrder.OrderValidity.GoodTillCancelled, 0));
            // The panel's trailing button is then the only source of a new order, so exactly one
            // new order proves the zero-trail call sent nothing.
            Press(stopPanel, "btnTrailStop");
            t.Until(() => NewOrders(before).Count == 1, "the trailing stop");
            var stop = NewOrders(before).Single();
            // Type 3, Action 2: a sell stop for the 2 lots at average - 2.
            Assert.Equal((3, 2, 2.0), (stop.Type, stop.Action, stop.Amount));
            Assert.Equal(Math.Round(average - 2, 2), stop.Stop, 6);
            // The price rises by more than two trail steps: the stop moves up with it.
            SetPrice("SBER", average + 2.6);
            // The price moves to average + 2.6; the stop must reach at least the average, two
            // steps of 1 above its start, within a wait of 30, and the count stays one because the
            // order is moved, not replaced.
            t.Until(() => ServerOrders().Single(o => o.Id == stop.Id).Stop >= Math.Round(average - 2 + 2, 2), "the stop moved up", 30);
            Assert.Single(NewOrders(before));
        }

        [Fact]
        public void StopPanel_FollowsThePositionWhenItIsReversed_ItsButtonsKeepTheirSideAfterPreferences()
        {
            Flatten("SBER");
            var panel = OpenPanel("Pro", 1);
            t.Ui(() => panel.OrderMarket(MyOrder.OrderAction.Buy));
            t.Until(() => ServerPosition("SBER") == 1 && panel.ActiveAccount.GetOpenPos("SBER").amount == 1, "the long position");
            Risk.SettingsCache = new[] { new RiskSettings { Symbol = "SBER", StopLoss = 2, TakeProfit = 3 } };
            t.Ui(() => t.Main.InitTradingStopPanel());
            var stopPanel = (Form)t.Main.TradingStopPanel;
            t.Ui(() => t.Main.TradingStopPanel.PrepareOrder(this, new PrepareOrderEventArgs { Symbol = "SBER", Account = Program.DataManager.GetPortfolio(Pf) }));
            // Reads a stop-panel control's text by field name.
            string Text(string control) => t.Ui(() => Terminal.Get<Control>(stopPanel, control).Text);
            Assert.StartsWith("Long 1 ", Text("lblPosition"));
            Assert.StartsWith("Продать", Text("btnStopLoss"));

            // Two lots sold reverse the position: the open panel shows the short and offers buys.
            t.Ui(() => Program.DataManager.ExecuteOrder(Pf, "EQ", "SBER", MyOrder.OrderAction.Sell, 2, 0, MyOrder.OrderType.Market, MyOrder.OrderValidity.Day, false, 0));
            // The stop panel shows the short without being prepared again.
            t.Until(() => ServerPosition("SBER") == -1 && Text("lblPosition").StartsWith("Short 1 "), "the short position in the stop panel");
            var average = t.Ui(() => panel.ActiveAccount.GetOpenPos("SBER").averagePrice);
            // For a short the stop lies above the average: average + 2.
            Assert.Equal(Math.Round(average + 2, 2), (double)t.Ui(() => Terminal.Get<NumericUpDown>(stopPanel, "nStopPrice").Value), 6);

            // OK in Preferences relabels the windows; the buttons keep their side.
            t.Click("mnuSettingsCommon");
            t.Until(() => Application.OpenForms.Cast<Form>().Any(f => f is FrmPreferences && f.Visible), "the preferences");
            var preferences = t.Ui(() => Application.OpenForms.Cast<Form>().OfType<FrmPreferences>().First(f => f.Visible));
            Press(preferences, "btnOk");
            t.Until(() => !preferences.Visible, "the preferences closed");
            // After OK in Preferences both buttons still offer buys for the short.
            Assert.StartsWith("Купить", Text("btnTakeProfit"));
            Assert.StartsWith("Купить", Text("btnStopLoss"));

            var before = ServerOrders().Count;
            Press(stopPanel, "btnStopLoss");
            t.Until(() => NewOrders(before).Count == 1, "the stop-loss");
            var stop = NewOrders(before).Single();
            // Action 1, a buy of the 1 lot held short, at the short's stop.
            Assert.Equal((1, 1.0), (stop.Action, stop.Amount));
            Assert.Equal(Math.Round(average + 2, 2), stop.Stop, 6);
        }

        [Fact]
        public void EasyPanel_ReplacesThePanel_ProtectionsComeFromTheRiskSettings()
        {
            Flatten("SBER");
            var pro = OpenPanel("Pro", 1);
            // Opening another type replaces the panel: the Pro form is disposed and the Easy one
            // shows no reverse button.
            var easy = OpenPanel("Easy", 1);
            Assert.IsType<CtlTradingPanelLite>(easy);
            Assert.NotSame(pro, easy);
            Assert.True(t.Ui(() => ((Form)pro).IsDisposed));
            Assert.False(t.Ui(() => Terminal.Get<Control>((Form)easy, "nButtonReverse").Visible));

            t.Ui(() => easy.OrderMarket(MyOrder.OrderAction.Buy, 1));
            t.Until(() => easy.ActiveAccount.GetOpenPos("SBER").amount == 1, "the position");
            var average = t.Ui(() => easy.ActiveAccount.GetOpenPos("SBER").averagePrice);

            // Without risk settings TakeProfit shows a box and sends nothing; Post is used because
            // the box blocks.
            Risk.SettingsCache = null;
            t.Post(() => easy.TakeProfit());
            Assert.Equal("Настройки тейк-профит для выбранной позиции не найдены!", t.CloseMessageBox());

            // The take goes out as a limit sell (Type 2, Action 2) 3 above the average and the
            // stop 2 below it, both for the 1 lot held.
            Risk.SettingsCache = new[] { new RiskSettings { Symbol = "SBER", StopLoss = 2, TakeProfit = 3 } };
            var before = ServerOrders().Count;
            Assert.True(t.Ui(() => easy.TakeProfit()));
            Assert.True(t.Ui(() => easy.StopLoss()));
            t.Until(() => NewOrders(before).Count == 2, "the protections");
            var sent = NewOrders(before);
            Assert.Equal((2, 2, 1.0), (sent[0].Type, sent[0].Action, sent[0].Amount));
            Assert.Equal(Math.Round(average + 3, 2), sent[0].Price, 6);
            Assert.Equal((2, 1.0), (sent[1].Action, sent[1].Amount));
            Assert.Equal(Math.Round(average - 2, 2), sent[1].Stop, 6);
        }

        [Fact]
        public void BestBid_StepsInsideTheBidByTheIndent_CancelLastCancelsIt()
        {
            // BestIndent 2 puts the buy two steps of 0.01 above the bid, e.g. 250.02 for a bid of
            // 250.00.
            Risk.SettingsCache = new[] { new RiskSettings { Symbol = "SBER", BestIndent = 2 } };
            var panel = OpenPanel("Pro", 1);
            var before = ServerOrders().Count;
            var expected = t.Ui(() =>
            {
                // The bid is read in the same t.Ui call as the order, so the expected price
                // matches the quote used.
                var price = Math.Round(Program.DataManager.GetLastQuote("SBER").bid + 2 * 0.01, 2);
                Assert.True(panel.OrderBestBid(MyOrder.OrderAction.Buy));
                return price;
            });
            t.Until(() => NewOrders(before).Count == 1, "the best-bid order");
            var order = NewOrders(before).Single();
            Assert.Equal((2, 1), (order.Type, order.Action));
            Assert.Equal(expected, order.Price, 6);
            if (!order.Active) return; // filled at once: nothing left to cancel
            // The order sits inside the spread, so the moving price may fill it before the account lists it.
            t.Until(() => !ServerOrders().Single(o => o.Id == order.Id).Active || panel.ActiveAccount.GetAllOrders("SBER").Any(o => o.id == order.Id), "the order at the account");
            // Rechecked because the wait may end by the fill rather than by the account listing
            // the order.
            if (!ServerOrders().Single(o => o.Id == order.Id).Active) return;
            var last = t.Ui(() => panel.ActiveAccount.GetLastOrder());
            // On failure the message gives the last order's fields and the sent order's time, for
            // the case where another order counts as last.
            Assert.True(last.id == order.Id, $"last order {last.id} {last.security} {last.dateTime:O} {last.state}, not {order.Id} of " +
                t.Ui(() => panel.ActiveAccount.GetAllOrders("SBER").Single(o => o.id == order.Id).dateTime.ToString("O")));
            // CancelLast works on the account's last order, which the check above showed to be
            // this one.
            Assert.True(t.Ui(() => panel.CancelLast(false)));
            t.Until(() => !ServerOrders().Single(o => o.Id == order.Id).Active, "the order cancelled");
        }
    }
}
