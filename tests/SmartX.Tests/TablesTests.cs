/*
 * End-to-end UI tests drive a running terminal connected to a test server. Each test opens a table
 * (quotes, order book, tape, account state, orders, trades, positions or alerts) through the same
 * menus and commands a user would use, waits with Until for live data, and then checks both the
 * shown cell texts and the server's own records. All four test classes share one Terminal through
 * the xUnit collection. For that reason their finally blocks close the windows they open and take
 * back the watched symbols, settings and live orders they touch. The static Tables helper does the
 * plumbing: it invokes non-public click, mouse and drag handlers by reflection, finds rows by
 * pixel position, reads shown cells by column name, and reads the server's orders and alerts under
 * its sync lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using PelteTra;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Controls.BranoRel;
using SmartX.Controls.Docking;
using SmartX.Controls.Parents;
using SmartX.Controls.TableControl;
using SmartX.Controls.TableControl.Portfolio;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Forms;
using SmartX.Properties;
using SmartX.Controls.TableControl.Portfolio.Children;
using Xunit;

namespace SmartX.Tests
{
    /// <summary>J3: the quotes table, its symbol chooser and the instrument tool bar.</summary>
    [Collection(TerminalCollection.Name)]
    public class QuotesTableTests
    {
        /// <summary>
        /// The shared terminal fixture handed in by the xUnit collection; every read or action on
        /// the UI in these tests goes through it.
        /// </summary>
        private readonly Terminal t;

        public QuotesTableTests(Terminal terminal) { t = terminal; }

        /// <summary>
        /// Looks the quotes table up by its member name on the main form, on the UI thread, and
        /// does so afresh on every access to the property.
        /// </summary>
        private ctlData Quotes => t.Ui(() => Terminal.Get<ctlData>(t.Main, "ctlData"));

        [Fact]
        public void AddSymbolThroughTheChooser_ShowsItsLiveQuote_AndTheToolbarAppliesItToTheActiveWindow()
        {
            t.Connect();
            var table = Quotes;
            // The watched symbols are recorded before anything changes, so that the finally block
            // removes only the symbols this test added.
            var start = t.Ui(() => table.GetWatchedSymbols().ToList());
            // LKOH is taken out so that the chooser has it to offer, and SBER is put in so that at
            // least one watched symbol exists for the chooser to leave out.
            t.Ui(() => { table.RemoveL1Watch("LKOH"); table.AddL1Watch("SBER"); });
            var watched = t.Ui(() => table.GetWatchedSymbols().ToList());

            // The command goes through Post rather than Ui because it opens the chooser form; the
            // test then waits for that form with WaitForm instead of blocking inside the command.
            t.Post(() => Tables.Command(Terminal.Get<NCommand>(table, "addCommand")));
            var chooser = Tables.WaitForm<frmSymbol>(t);
            t.Ui(() =>
            {
                var list = Terminal.Get<ListView>(chooser, "lvSymbols");
                // Sub-item 3 of each chooser row holds the symbol code. The offered list must
                // contain LKOH and share no code with the watched list.
                var offered = list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToList();
                Assert.Contains("LKOH", offered);
                Assert.Empty(offered.Intersect(watched));
                // Typing the search text filters the list in place. Exactly one row, LKOH, must
                // remain, and it must already be selected, so pressing OK adds it without a click
                // on the list.
                Terminal.Get<TextBox>(chooser, "txtSearch").Text = "лук";
                Assert.Equal(new[] { "LKOH" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text));
                Assert.True(list.Items[0].Selected);
                Terminal.Get<Button>(chooser, "btnOk").PerformClick();
            });
            // The chooser appends the chosen symbol, so LKOH has to turn up as the last watched
            // entry.
            t.Until(() => table.GetWatchedSymbols().Last() == "LKOH", "LKOH in the quotes table");

            // The row shows the quote the table holds, and the quote moves on.
            var first = t.Ui(() => Tables.Item(table, "LKOH").Item);
            // Waits until last or bid differs from the saved values, which shows that live data
            // reaches the row.
            t.Until(() => { var q = Tables.Item(table, "LKOH").Item; return q.last != first.last || q.bid != first.bid; }, "a new LKOH quote");
            t.Ui(() =>
            {
                // The held quote is compared with the cell texts of the same symbol's row. Shown
                // keys cells by column name, so the check does not depend on column order.
                var item = Tables.Item(table, "LKOH");
                var row = Tables.Shown(table).Single(r => r["Symbol"] == "LKOH");
                // A sensible quote: a positive bid that is no higher than the ask.
                Assert.True(item.Item.bid > 0 && item.Item.bid <= item.Item.ask);
                // Each price cell must equal FormatHelper.ToPriceString applied to the held value
                // with the row's security.
                Assert.Equal(FormatHelper.ToPriceString(item.Item.bid, item.Security), row["Bid"]);
                Assert.Equal(FormatHelper.ToPriceString(item.Item.ask, item.Security), row["Ask"]);
                Assert.Equal(FormatHelper.ToPriceString(item.Item.last, item.Security), row["Last"]);
            });

            // The instrument tool bar lists the watched symbols and switches the active order book.
            var book = Tables.Open<ctlBidAskQueue>(t, "SBER", "Стакан");
            try
            {
                // The book is made the active window, because the instrument tool bar is expected
                // to act on that window.
                t.Ui(() => book.Activate());
                t.Click("cmdInstrumentChange");
                var button = t.Ui(() => Terminal.Get<ToolStripSplitButton>(t.Main, "cmdInstrumentChange"));
                // The drop-down is filled after the click, so the test waits until it has items
                // before reading them.
                t.Until(() => button.DropDownItems.Count > 0, "the instrument list");
                t.Ui(() =>
                {
                    // Each drop-down item carries its symbol in Tag, and the items must follow the
                    // watched list in the same order.
                    Assert.Equal(table.GetWatchedSymbols(), button.DropDownItems.Cast<ToolStripItem>().Select(i => (string)i.Tag));
                    // LKOH is chosen and the drop-down hidden. The book must then switch to LKOH,
                    // and the button must take LKOH as its text.
                    button.DropDownItems.Cast<ToolStripItem>().Single(i => (string)i.Tag == "LKOH").PerformClick();
                    button.HideDropDown();
                });
                t.Until(() => book.trvSymbol == "LKOH", "the order book on LKOH");
                Assert.Equal("LKOH", t.Ui(() => button.Text));
            }
            finally
            {
                t.Ui(() => book.DockHandler.Close());
                // ToList takes the set difference before any removal starts changing the watched
                // list.
                t.Ui(() => { foreach (var s in table.GetWatchedSymbols().Except(start).ToList()) table.RemoveL1Watch(s); });
            }
        }

        [Fact]
        public void RowMenu_OpensTheOrderBookTheTapeAndTheChartOfTheRowsSymbol()
        {
            t.Connect();
            // Windows are collected here as they open, so that the finally block closes whatever
            // did open even when a later wait fails.
            var opened = new List<DockContent>();
            try
            {
                foreach (var symbol in new[] { "GAZP", "SBER" })
                {
                    // Each window type is opened from the row menu by its menu text.
                    var book = Tables.Open<ctlBidAskQueue>(t, symbol, "Стакан");
                    var tape = Tables.Open<CtlTradesView>(t, symbol, "Лента сделок");
                    // The chart is opened one level deeper, through the submenu item that names
                    // its time frame.
                    var chart = Tables.Open<ctlChart>(t, symbol, "График", "5 Min");
                    opened.AddRange(new DockContent[] { book, tape, chart });
                    // One condition covers all three windows: a level with volume in the book,
                    // more than one tape row, and at least one chart bar. While no bars exist,
                    // Bars?.Count is null and the comparison is false.
                    t.Until(() => Tables.Items(book).Any(l => l.Volume > 0) && tape.RowCount > 1 && chart.chartManager.Bars?.Count > 0,
                        symbol + " levels, trades and bars");
                    // The chart must use the time frame that was picked in the submenu.
                    Assert.Equal("5 Min", t.Ui(() => chart.chartManager.Bars.TimeFrame.Name));
                }
            }
            finally
            {
                t.Ui(() => { foreach (var window in opened) window.DockHandler.Close(); });
            }
        }

        [Fact]
        public void Export_WritesTheHeaderAndTheShownRowsToTheChosenBook()
        {
            t.Connect();
            var table = Quotes;
            var start = t.Ui(() => table.GetWatchedSymbols().ToList());
            // A unique file name under the terminal's home folder keeps a run from reading a book
            // left behind by an earlier run.
            var path = System.IO.Path.Combine(Terminal.Home, "quotes-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                // The table is rebuilt with exactly GAZP and then SBER, so that the sheet rows can
                // be checked by position.
                t.Ui(() => { table.ClearAllWaches(); table.AddL1Watch("GAZP"); table.AddL1Watch("SBER"); });
                var shown = t.Ui(() => Tables.Shown(table));
                // Header texts of the visible columns in display order; the first sheet row must
                // repeat them.
                var header = t.Ui(() => table.GetColumnInfo().Items.Where(c => c.Visible).Select(c => c.Text).ToList());
                Tables.ExportTo(t, table, path);
                // The file merely existing is not enough: the wait also needs some sheet with a
                // value in row 3, column 1, the second data row.
                t.Until(() => System.IO.File.Exists(path) && Office.BookData.Load(path).Sheets.Any(sh => sh.GetCell(3, 1) != null), "the book");
                // Sheet cells are 1-based: row 1 is the header and rows 2 and 3 hold GAZP and
                // SBER. The sheet is found by its name.
                var sheet = Office.BookData.Load(path).Sheets.Single(sh => sh.Name == "Котировки");
                Assert.Equal(header, Enumerable.Range(1, header.Count).Select(c => (string)sheet.GetCell(1, c)));
                Assert.Equal(new[] { "GAZP", "SBER" }, new[] { sheet.GetCell(2, 1), sheet.GetCell(3, 1) });
                // The Name cell of the first data row must equal the Name text the table shows for
                // GAZP.
                Assert.Equal(shown[0]["Name"], sheet.GetCell(2, 2));
                // Row 4 must be empty, because only the two shown rows are written.
                Assert.Null(sheet.GetCell(4, 1));
            }
            finally
            {
                // Puts the starting symbols back in their original order.
                t.Ui(() => { table.ClearAllWaches(); foreach (var s in start) table.AddL1Watch(s); });
            }
        }

        [Fact]
        public void AddL1Watch_KeepsOneRowPerKnownSymbol_AndTheOrderSurvivesTheWorkspace()
        {
            t.Connect();
            var table = Quotes;
            var start = t.Ui(() => table.GetWatchedSymbols().ToList());
            try
            {
                var rows = t.Ui(() =>
                {
                    table.ClearAllWaches();
                    // SiH7 is added twice, and NOSUCH is a code the terminal does not know.
                    foreach (var s in new[] { "SiH7", "SBER", "SiH7", "NOSUCH" })
                        table.AddL1Watch(s);
                    return Tables.Shown(table).Select(r => r["Symbol"]).ToList();
                });
                // The table keeps one row per known symbol, in first-seen order, and no row at all
                // for the unknown code.
                Assert.Equal(new[] { "SiH7", "SBER" }, rows);
                t.Ui(() =>
                {
                    // The unknown code waits for the next connect, so it is still saved.
                    Assert.Equal(new[] { "SiH7", "SBER", "NOSUCH" }, table.GetWatchedSymbols());
                    // NOSUCH is taken out before saving, so that the round trip compares known
                    // symbols only.
                    table.RemoveL1Watch("NOSUCH");
                    var doc = new System.Xml.XmlDocument();
                    doc.AppendChild(doc.CreateElement("Content"));
                    // An in-memory XML document with a Content root holds the saved template for
                    // the round trip.
                    var manager = new XmlNodeManager(doc.DocumentElement);
                    table.SaveTemplate(manager);
                    table.ClearAllWaches();
                    // One row is left after clearing, because RowCount counts the header row;
                    // Shown and Items skip it in the same way.
                    Assert.Equal(1, table.RowCount);
                    table.LoadTemplate(manager);
                    // Loading must bring back the watched symbols and the shown rows in their
                    // saved order.
                    Assert.Equal(new[] { "SiH7", "SBER" }, table.GetWatchedSymbols());
                    Assert.Equal(new[] { "SiH7", "SBER" }, Tables.Shown(table).Select(r => r["Symbol"]));
                });
            }
            finally
            {
                t.Ui(() => { table.ClearAllWaches(); foreach (var s in start) table.AddL1Watch(s); });
            }
        }
    }

    /// <summary>J14, J15: the order book and the time and sales tape.</summary>
    [Collection(TerminalCollection.Name)]
    public class MarketWindowTests
    {
        private readonly Terminal t;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test in this class starts by
        /// connecting and setting MessagesToLog.
        /// </summary>
        public MarketWindowTests(Terminal terminal) { t = terminal; t.Connect(); Settings.Default.MessagesToLog = true; }

        [Fact]
        public void OrderBook_ShowsLiveLevelsAndTheOwnOrder_DraggingItMovesTheOrderOnTheServer()
        {
            var book = Tables.Open<ctlBidAskQueue>(t, "GAZP", "Стакан");
            // Order confirmation is turned off, so placing and moving orders raise no message box;
            // finally turns it back on.
            Settings.Default.ConfimOrders = false;
            // Server id of the test's own order, 0 while none is known; finally cancels an order
            // only when the id is set.
            long id = 0;
            try
            {
                // At least 20 levels with volume must be present before the book is checked.
                t.Until(() => Tables.Items(book).Count(l => l.Volume > 0) >= 20, "the GAZP levels");
                t.Ui(() =>
                {
                    var levels = Tables.Items(book);
                    Assert.Contains(levels, l => l.Type == eBidAsk.Bid && l.Volume > 0);
                    Assert.Contains(levels, l => l.Type == eBidAsk.Ask && l.Volume > 0);
                    // The highest bid must lie below the lowest ask, meaning the book is not
                    // crossed.
                    Assert.True(levels.Where(l => l.Type == eBidAsk.Bid).Max(l => l.Value) < levels.Where(l => l.Type == eBidAsk.Ask).Min(l => l.Value));
                    // Bids and asks are drawn on their own colours.
                    var grid = Terminal.Get<Control>(book, "grid");
                    // FindIndex takes the first bid row in the item list and FindLastIndex the
                    // last ask row; RowY scrolls each into view and returns its y.
                    var bid = Tables.RowY(book, levels.FindIndex(l => l.Type == eBidAsk.Bid));
                    var ask = Tables.RowY(book, levels.FindLastIndex(l => l.Type == eBidAsk.Ask));
                    using (var shot = new System.Drawing.Bitmap(grid.Width, grid.Height))
                    {
                        // The grid is rendered into a bitmap. At x 3 on each chosen row, the pixel
                        // must match the book's bid or ask colour, compared by ToArgb so that
                        // colours match by value.
                        grid.DrawToBitmap(shot, new System.Drawing.Rectangle(0, 0, grid.Width, grid.Height));
                        Assert.Equal(book.BidsColor.ToArgb(), shot.GetPixel(3, bid).ToArgb());
                        Assert.Equal(book.AsksColor.ToArgb(), shot.GetPixel(3, ask).ToArgb());
                    }
                });
                // The own order, eight steps below the best bid, is drawn at its price; dropped on the row two steps lower it moves there. The
                // moving price may fill the order, or take its rows out of the book, before they are seen: then
                // it is cancelled and another is placed at the new price.
                double target = 0;
                // Up to three tries. Tries 1 and 2 give the book 6 seconds to show the order and a
                // row below it, the third gives 20, and a third failure ends the test at the
                // assert below.
                for (var attempt = 1; ; attempt++)
                {
                    // Price 0.08 below the best bid, rounded to 2 places so it equals the server
                    // price exactly. For example, a best bid of 150.37 gives 150.29.
                    var price = t.Ui(() => Math.Round(Tables.Items(book).Where(l => l.Type == eBidAsk.Bid).Max(l => l.Value) - 0.08, 2));
                    // A Day limit buy of 2 on account DEMO-10001, sent on the UI thread.
                    t.Ui(() => Program.DataManager.ExecuteOrder("DEMO-10001", "EQ", "GAZP", MyOrder.OrderAction.Buy, 2, price,
                        MyOrder.OrderType.Limit, MyOrder.OrderValidity.Day, false, 0));
                    // Picks the active GAZP order at exactly that price on the server and stores
                    // its id in the outer variable.
                    t.Until(() => (id = Tables.ServerOrders(t).FirstOrDefault(o => o.Sec == "GAZP" && o.Price == price && o.Active)?.Id ?? 0) != 0, "the order on the server");
                    var dropped = false;
                    var deadline = DateTime.Now.AddSeconds(attempt < 3 ? 6 : 20);
                    // Each poll looks for the level with own volume and the level 0.02 below the
                    // order price, matched within 1e-6. When both exist, it checks the own level
                    // sits at the order price, keeps the target price and drops the own level on
                    // the target row.
                    t.Until(() =>
                    {
                        var own = Tables.Items(book).Where(l => l.OwnVolume > 0).ToList();
                        var to = Tables.Items(book).FindIndex(l => Math.Abs(l.Value - (price - 0.02)) < 1e-6);
                        if (own.Count > 0 && to >= 0)
                        {
                            Assert.Equal(price, own.Single().Value, 6);
                            target = Tables.Items(book)[to].Value;
                            Tables.Drop(book, own.Single(), to);
                            dropped = true;
                        }
                        // True after the drop, or once the deadline has passed, so that a try
                        // without a drop ends.
                        return dropped || DateTime.Now > deadline;
                    }, "the own order and a row below it", 30);
                    // A try without a drop cancels its order and waits until it is inactive, so
                    // the next try sees only one own level, which own.Single() requires.
                    if (dropped) break;
                    Assert.True(attempt < 3, "no own order and row below it in three tries");
                    // Copied to a local so that the cancel targets this order, even after the next
                    // try reassigns id.
                    var stale = id;
                    t.Ui(() => Program.DataManager.CancelOrder("DEMO-10001", stale, "EQ", "GAZP", MyOrder.OrderType.Limit));
                    t.Until(() => !Tables.ServerOrders(t).Single(o => o.Id == stale).Active, "the stale order gone");
                }
                // The server order must now carry the drop row's price, rounded the same way as
                // the placed price.
                t.Until(() => Tables.ServerOrders(t).Single(o => o.Id == id).Price == Math.Round(target, 2), "the order moved");
            }
            finally
            {
                Settings.Default.ConfimOrders = true;
                if (id != 0)
                    t.Ui(() => Program.DataManager.CancelOrder("DEMO-10001", id, "EQ", "GAZP", MyOrder.OrderType.Limit));
                // Waits until the server has no active order left, whether or not the move
                // succeeded.
                t.Until(() => !Tables.ServerOrders(t).Any(o => o.Active), "the order cancelled");
                t.Ui(() => book.DockHandler.Close());
            }
        }

        [Fact]
        public void OrderBook_DoubleClickOnTheOwnOrderRow_CancelsIt()
        {
            var book = Tables.Open<ctlBidAskQueue>(t, "GAZP", "Стакан");
            Settings.Default.ConfimOrders = false;
            // Both order-book trading flags are saved before being turned on, and finally puts
            // back their old values.
            bool trading = Settings.Default.DoMTrading, cancel = Settings.Default.AllowDblClickCancel;
            Settings.Default.DoMTrading = Settings.Default.AllowDblClickCancel = true;
            long id = 0;
            try
            {
                t.Until(() => Tables.Items(book).Count(l => l.Volume > 0) >= 20, "the GAZP levels");
                // The moving price may fill the order, or take its level out of the book, before its row is
                // seen: then it is cancelled and another is placed at the new price.
                for (var attempt = 1; ; attempt++)
                {
                    // This order goes 0.03 below the best bid and is 1 lot.
                    var price = t.Ui(() => Math.Round(Tables.Items(book).Where(l => l.Type == eBidAsk.Bid).Max(l => l.Value) - 0.03, 2));
                    t.Ui(() => Program.DataManager.ExecuteOrder("DEMO-10001", "EQ", "GAZP", MyOrder.OrderAction.Buy, 1, price,
                        MyOrder.OrderType.Limit, MyOrder.OrderValidity.Day, false, 0));
                    t.Until(() => (id = Tables.ServerOrders(t).FirstOrDefault(o => o.Sec == "GAZP" && o.Active && o.Price == price)?.Id ?? 0) != 0, "the order on the server");
                    var clicked = false;
                    var deadline = DateTime.Now.AddSeconds(attempt < 3 ? 6 : 20);
                    t.Until(() =>
                    {
                        // The first row with own volume is double-clicked as soon as it appears.
                        var row = Tables.Items(book).FindIndex(l => l.OwnVolume > 0);
                        if (row >= 0)
                        {
                            Tables.DoubleClick(book, row);
                            clicked = true;
                        }
                        return clicked || DateTime.Now > deadline;
                    }, "the own order row", 30);
                    if (clicked) break;
                    Assert.True(attempt < 3, "no own order row in three tries");
                    var stale = id;
                    t.Ui(() => Program.DataManager.CancelOrder("DEMO-10001", stale, "EQ", "GAZP", MyOrder.OrderType.Limit));
                    t.Until(() => !Tables.ServerOrders(t).Single(o => o.Id == stale).Active, "the stale order gone");
                }
                // The double-click must have made the server order inactive.
                t.Until(() => !Tables.ServerOrders(t).Single(o => o.Id == id).Active, "the order cancelled");
            }
            finally
            {
                Settings.Default.ConfimOrders = true;
                Settings.Default.DoMTrading = trading;
                Settings.Default.AllowDblClickCancel = cancel;
                // Cancels every order still active, including one left by a try that failed.
                foreach (var o in Tables.ServerOrders(t).Where(o => o.Active).ToList())
                    t.Ui(() => Program.DataManager.CancelOrder("DEMO-10001", o.Id, "EQ", "GAZP", MyOrder.OrderType.Limit));
                t.Until(() => !Tables.ServerOrders(t).Any(o => o.Active), "the orders cancelled");
                t.Ui(() => book.DockHandler.Close());
            }
        }

        [Fact]
        public void Tape_VolumeFilter_KeepsTheTradesOfAtLeastTheEnteredVolume()
        {
            var tape = Tables.Open<CtlTradesView>(t, "SBER", "Лента сделок");
            try
            {
                t.Until(() => tape.RowCount > 20, "trades in the tape");
                // Only the digits of an Amount cell are parsed, so separators are dropped; for
                // example, "1 250" becomes 1250.
                int Amount(Dictionary<string, string> row) => int.Parse(new string(row["Amount"].Where(char.IsDigit).ToArray()));
                var amounts = t.Ui(() => Tables.Shown(tape).Select(Amount).OrderBy(a => a).ToList());
                // The filter minimum is the middle of the sorted amounts, and at least 2. For
                // example, amounts 1, 1, 3, 5 give index 4/2 = 2, so the minimum is 3.
                var min = Math.Max(2, amounts[amounts.Count / 2]);
                // Post, because the filter command opens the value dialog; the test then fills in
                // the value and presses OK.
                t.Post(() => Tables.Command(Terminal.Get<NCommand>(tape, "nCommandAmSFltr")));
                var dialog = Tables.WaitForm<frmIntValue>(t);
                t.Ui(() =>
                {
                    Terminal.Get<NumericUpDown>(dialog, "npd_value").Value = min;
                    Terminal.Get<Button>(dialog, "btnOK").PerformClick();
                });
                // Waits until the dialog is hidden before the rows are read.
                t.Until(() => !dialog.Visible, "the dialog closed");
                t.Ui(() =>
                {
                    var shown = Tables.Shown(tape).Select(Amount).ToList();
                    Assert.NotEmpty(shown);
                    // Every shown amount is at least the minimum, and fewer rows are shown than
                    // before the filter.
                    Assert.All(shown, a => Assert.True(a >= min, a + " < " + min));
                    Assert.True(shown.Count < amounts.Count);
                });
            }
            finally
            {
                t.Ui(() => tape.DockHandler.Close());
            }
        }

        [Fact]
        public void Tape_FillsWithTrades_TheDirectionFilterKeepsOnlyBuys()
        {
            var tape = Tables.Open<CtlTradesView>(t, "SBER", "Лента сделок");
            try
            {
                t.Until(() => tape.RowCount > 20, "trades in the tape");
                var directions = t.Ui(() => Tables.Shown(tape).Select(r => r["Dir"]).Distinct().OrderBy(d => d).ToList());
                // Before filtering, the tape shows exactly two distinct directions.
                Assert.Equal(2, directions.Count);
                var rows = t.Ui(() => tape.RowCount);
                // A new trade must arrive, which shows the tape is live before it is filtered.
                t.Until(() => tape.RowCount > rows, "a live trade");

                t.Ui(() => Tables.Command(Terminal.Get<NCommand>(tape, "nCommandDrSBuy")));
                t.Ui(() =>
                {
                    var shown = Tables.Shown(tape);
                    Assert.NotEmpty(shown);
                    Assert.Single(shown.Select(r => r["Dir"]).Distinct());
                    // The single direction left must be one of the two seen before.
                    Assert.Equal(directions.Single(d => shown[0]["Dir"] == d), shown[0]["Dir"]);
                    // The filtered tape's title must gain a note in parentheses.
                    Assert.Contains("(", tape.GetTitle());
                });
                t.Ui(() => Tables.Command(Terminal.Get<NCommand>(tape, "nCommandDrSAll")));
                // The All filter must bring back both directions.
                Assert.Equal(2, t.Ui(() => Tables.Shown(tape).Select(r => r["Dir"]).Distinct().Count()));
            }
            finally
            {
                t.Ui(() => tape.DockHandler.Close());
            }
        }

        [Fact]
        public void Tape_Filtered_KeepsTheNewestTradeOnTop_AndExportsItsRowsAsNumbers()
        {
            // This tape is opened through the main form's method rather than through a menu.
            var tape = t.Ui(() => t.Main.AddTradesPanel("SBER"));
            var path = System.IO.Path.Combine(Terminal.Home, "tape-" + Guid.NewGuid().ToString("N") + ".xlsx");
            // Parses the Time cell of each row.
            List<TimeSpan> Times(IEnumerable<Dictionary<string, string>> rows) => rows.Select(r => TimeSpan.Parse(r["Time"])).ToList();
            try
            {
                // Waits for buys at more than two distinct times, so that the order check has
                // several times to compare.
                t.Until(() => Times(Tables.Shown(tape).Where(r => r["Dir"] == "Buy")).Distinct().Count() > 2, "buys of three seconds in the tape");
                t.Ui(() => Tables.Command(Terminal.Get<NCommand>(tape, "nCommandDrSBuy")));
                var rows = t.Ui(() => tape.RowCount);
                // With the buy filter on, one more row must still arrive.
                t.Until(() => tape.RowCount > rows, "a live buy");
                var shown = t.Ui(() => Times(Tables.Shown(tape)));
                // The shown times must be in descending order, with the newest trade on top.
                Assert.Equal(shown.OrderByDescending(time => time), shown);

                Tables.ExportTo(t, tape, path);
                // Waits for a sheet with a value in row 2, column 1, the first data row.
                t.Until(() => System.IO.File.Exists(path) && Office.BookData.Load(path).Sheets.Any(sh => sh.GetCell(2, 1) != null), "the book");
                // Rows read after the export; trades that arrived in the meantime are among them.
                var after = t.Ui(() => Tables.Shown(tape));
                var sheet = Office.BookData.Load(path).Sheets.Single(sh => sh.GetCell(2, 1) != null);
                // Names of the visible columns; sheet column c+1 holds column c of Shown.
                var columns = t.Ui(() => tape.GetColumnInfo().Items.Where(c => c.Visible).Select(c => c.Name).ToList());
                // Sheet rows are read from row 2 on while column 1 is filled, and no more than the
                // table now shows.
                var exported = Enumerable.Range(2, after.Count).TakeWhile(r => sheet.GetCell(r, 1) != null)
                    .Select(r => Enumerable.Range(1, columns.Count).Select(c => sheet.GetCell(r, c)).ToList()).ToList();
                // Trades that came after the export stand above its rows; the rest hold the shown values, the price
                // and the lots as numbers.
                var shownRows = after.Skip(after.Count - exported.Count).ToList();
                for (var r = 0; r < exported.Count; r++)
                    for (var c = 0; c < columns.Count; c++)
                        if (columns[c] == "Price" || columns[c] == "Amount")
                            Assert.Equal(double.Parse(shownRows[r][columns[c]].Replace(" ", "").Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture), Assert.IsType<double>(exported[r][c]), 4);
                        else
                            Assert.Equal(shownRows[r][columns[c]], exported[r][c]);
            }
            finally
            {
                t.Ui(() => tape.DockHandler.Close());
            }
        }
    }

    /// <summary>J19, J20: the account state and the portfolio tables.</summary>
    [Collection(TerminalCollection.Name)]
    public class PortfolioTableTests
    {
        private readonly Terminal t;

        /// <summary>
        /// Each test in this class connects first and sets MessagesToLog.
        /// </summary>
        public PortfolioTableTests(Terminal terminal) { t = terminal; t.Connect(); Settings.Default.MessagesToLog = true; }

        [Fact]
        public void AccountState_ShowsARowPerAccount_ItsMenuOpensTheOrdersOfTheChosenAccount()
        {
            t.Click("cmdPortfInfo");
            // The window may appear after the click, so the test waits until one exists before
            // taking it.
            t.Until(() => Tables.Window<ctlPortfolioInfo>(t).Any(), "the account state");
            var info = t.Ui(() => Tables.Window<ctlPortfolioInfo>(t).Single());
            try
            {
                // A RowCount of 3 is the header plus two account rows.
                t.Until(() => info.RowCount == 3, "two accounts");
                t.Ui(() =>
                {
                    // The grid fills the window (its search tool bar is hidden).
                    Assert.Equal(info.ClientSize, Terminal.Get<Control>(info, "grid").Size);
                    var rows = Tables.Shown(info);
                    Assert.Equal(new[] { "DEMO-10001", "DEMO-10002" }, rows.Select(r => r["Portfolio"]).OrderBy(p => p));
                    // A right press on the DEMO-10002 row sets up the row menu for that account.
                    Tables.MouseDown(info, rows.FindIndex(r => r["Portfolio"] == "DEMO-10002"), MouseButtons.Right);
                    var orders = Terminal.Get<NCommand>(info, "ordersCmd");
                    // The orders command text must name the chosen account before it is run.
                    Assert.Equal("Заявки DEMO-10002", orders.Properties.Text);
                    Tables.Command(orders);
                });
                var table = t.Ui(() => Tables.Window<ctlOrdersTable>(t).Single());
                // The orders table the command opened must be bound to the chosen account.
                Assert.Equal("DEMO-10002", t.Ui(() => table.Portfolio));
                t.Ui(() => table.DockHandler.Close());
            }
            finally
            {
                t.Ui(() => info.DockHandler.Close());
            }
        }

        [Fact]
        public void OrdersTable_ShowsTheNewOrder_ItsMenuCancelsItOnTheServer()
        {
            Settings.Default.ConfimOrders = false;
            // The first item of the DEMO-10001 submenu of the account menu opens its orders table.
            t.Ui(() => ((ToolStripMenuItem)Terminal.Get<ToolStripMenuItem>(t.Main, "mnuAccount").DropDownItems.Cast<ToolStripItem>()
                .Single(i => i.Text == "DEMO-10001")).DropDownItems[0].PerformClick());
            var table = t.Ui(() => Tables.Window<ctlOrdersTable>(t).Single(o => o.Portfolio == "DEMO-10001"));
            long id = 0;
            try
            {
                // Price 10% under the current SBER bid, so that the buy rests unfilled; for
                // example, a bid of 250 gives 225.
                var price = t.Ui(() => Math.Round(Program.DataManager.GetLastQuote("SBER").bid * 0.9, 2));
                t.Ui(() => Program.DataManager.ExecuteOrder("DEMO-10001", "EQ", "SBER", MyOrder.OrderAction.Buy, 3, price,
                    MyOrder.OrderType.Limit, MyOrder.OrderValidity.Day, false, 0));
                t.Until(() => (id = Tables.ServerOrders(t).FirstOrDefault(o => o.Sec == "SBER" && o.Price == price && o.Active)?.Id ?? 0) != 0, "the order on the server");
                // Waits until the table holds a row for the server order's id.
                t.Until(() => Tables.Items(table).Any(o => o.Item.id == id), "the order in the table");
                // 3 lots of 10 papers: the quantity and the rest in lots, the value of 30 papers; the cancel question in lots.
                var row = t.Ui(() => Tables.Shown(table)[Tables.Items(table).FindIndex(o => o.Item.id == id)]);
                // The row shows 3 lots as both quantity and balance, and a value of 30 papers
                // times the price, formatted as money.
                Assert.Equal(("3", "3", (30 * price).ToMoneyString()), (row["Quantity"], row["Balance"], row["Value"]));
                // Confirmation is turned back on, so the delete command asks first.
                Settings.Default.ConfimOrders = true;
                // Post, so that CloseMessageBox can answer the question with OK and hand back its
                // text.
                t.Post(() =>
                {
                    Tables.MouseDown(table, Tables.Items(table).FindIndex(o => o.Item.id == id), MouseButtons.Right);
                    Tables.Command(Terminal.Get<NCommand>(table, "delCommand"));
                });
                // The question must name a buy of 3 lots of SBER.
                Assert.Contains("на ПОКУПКУ  3 лота инструмент SBER", t.CloseMessageBox(DialogResult.OK));
                t.Until(() => !Tables.ServerOrders(t).Single(o => o.Id == id).Active, "the order cancelled on the server");
                // Every row for the order must reach the Canceled state in the table.
                t.Until(() => Tables.Items(table).Where(o => o.Item.id == id).All(o => o.Item.state == MyOrder.OrderState.Canceled), "the cancel in the table");
                // A late copy of an older state, arriving after a newer one before the next tick, is not shown.
                MyOrder Copy(int v, MyOrder.OrderState state) => new MyOrder { portfolio = "DEMO-10001", id = id, exchange = "EQ", security = "SBER",
                    action = MyOrder.OrderAction.Buy, type = MyOrder.OrderType.Limit, price = price, amount = 3, executed = 3, version = v, state = state };
                // Two copies arrive back to back: version 1002 Canceled, then the older 1001 Open.
                // The older one must not replace the newer.
                t.Ui(() =>
                {
                    table.SetMyOrders(new[] { Copy(1002, MyOrder.OrderState.Canceled) });
                    table.SetMyOrders(new[] { Copy(1001, MyOrder.OrderState.Open) });
                });
                // Waits until the table's ordersMapDiff member is empty before its rows are
                // checked.
                t.Until(() => t.Ui(() => Terminal.Get<Dictionary<long, MyOrder>>(table, "ordersMapDiff").Count == 0), "the table's next tick");
                // Every row of the order still shows Canceled.
                Assert.All(t.Ui(() => Tables.Items(table).Where(o => o.Item.id == id).ToList()), o => Assert.Equal(MyOrder.OrderState.Canceled, o.Item.state));
            }
            finally
            {
                Settings.Default.ConfimOrders = true;
                t.Ui(() => table.DockHandler.Close());
            }
        }

        [Fact]
        public void OrdersTable_InFollowState_SwitchesToTheAccountSelectedInTheAccountState_AndHoldsItOtherwise()
        {
            t.Ui(() => ((ToolStripMenuItem)Terminal.Get<ToolStripMenuItem>(t.Main, "mnuAccount").DropDownItems.Cast<ToolStripItem>()
                .Single(i => i.Text == "DEMO-10001")).DropDownItems[0].PerformClick());
            var table = t.Ui(() => Tables.Window<ctlOrdersTable>(t).Single(o => o.Portfolio == "DEMO-10001"));
            t.Click("cmdPortfInfo");
            t.Until(() => Tables.Window<ctlPortfolioInfo>(t).Any(i => i.RowCount == 3), "the account state");
            var info = t.Ui(() => Tables.Window<ctlPortfolioInfo>(t).Single());
            // A left press on the account's row in the account state selects that account.
            void Select(string pf) => t.Ui(() => Tables.MouseDown(info, Tables.Shown(info).FindIndex(r => r["Portfolio"] == pf), MouseButtons.Left));
            try
            {
                Select("DEMO-10002");
                // Before the mode is switched, selecting DEMO-10002 leaves the table on
                // DEMO-10001.
                Assert.Equal("DEMO-10001", t.Ui(() => table.Portfolio));
                Tables.ClickTabIcon(t, table);
                // A click on the tab icon sets State to 1.
                Assert.Equal(1, t.Ui(() => table.State));
                Select("DEMO-10002");
                t.Ui(() =>
                {
                    // The selection now moves the table, and its title, to DEMO-10002.
                    Assert.Equal("DEMO-10002", table.Portfolio);
                    Assert.Contains("DEMO-10002", table.Text);
                });
                Tables.ClickTabIcon(t, table);
                // A second click sets State back to 0.
                Assert.Equal(0, t.Ui(() => table.State));
                Select("DEMO-10001");
                // Selecting DEMO-10001 then leaves the table on DEMO-10002.
                Assert.Equal("DEMO-10002", t.Ui(() => table.Portfolio));
            }
            finally
            {
                t.Ui(() => { info.DockHandler.Close(); table.DockHandler.Close(); });
            }
        }

        [Fact]
        public void AllOrdersTable_ShowsTheOrdersOfEveryAccount()
        {
            var ids = new List<long>();
            try
            {
                var sber = t.Ui(() => Math.Round(Program.DataManager.GetLastQuote("SBER").bid * 0.9, 2));
                t.Ui(() =>
                {
                    // One SBER buy on DEMO-10001 at 10% under the bid.
                    Program.DataManager.ExecuteOrder("DEMO-10001", "EQ", "SBER", MyOrder.OrderAction.Buy, 1, sber,
                        MyOrder.OrderType.Limit, MyOrder.OrderValidity.Day, false, 0);
                    // One SiH7 sell at 200000 on DEMO-10002 on RTS_FUT.
                    Program.DataManager.ExecuteOrder("DEMO-10002", "RTS_FUT", "SiH7", MyOrder.OrderAction.Sell, 1, 200000,
                        MyOrder.OrderType.Limit, MyOrder.OrderValidity.Day, false, 0);
                });
                // The wait needs exactly two active orders on the server.
                t.Until(() => Tables.ServerOrders(t).Count(o => o.Active) == 2, "the two orders on the server");
                ids = Tables.ServerOrders(t).Where(o => o.Active).Select(o => o.Id).ToList();
                t.Click("toolStripMenuItemAllMyOrders");
                // The window appears after the menu click, so the test waits for a table of the
                // AllPortfolios type.
                t.Until(() => Tables.Window<ctlOrdersTable>(t).Any(o => o.PortfolioTableType == PortfolioTableType.AllPortfolios), "the all-account orders table");
                var table = t.Ui(() => Tables.Window<ctlOrdersTable>(t).Single(o => o.PortfolioTableType == PortfolioTableType.AllPortfolios));
                try
                {
                    t.Until(() => ids.All(id => Tables.Items(table).Any(o => o.Item.id == id)), "both orders in the table");
                    // The title of the all-account table starts with this fixed text.
                    Assert.StartsWith("Все заявки #", t.Ui(() => table.Text));
                    // The two orders, found by id, must belong to the two different accounts.
                    Assert.Equal(new[] { "DEMO-10001", "DEMO-10002" }, t.Ui(() => Tables.Items(table).Where(o => ids.Contains(o.Item.id)).Select(o => o.Item.portfolio).OrderBy(p => p)));
                }
                finally
                {
                    t.Ui(() => table.DockHandler.Close());
                }
            }
            finally
            {
                // Each order is cancelled on the account and exchange it was placed on, told apart
                // by its symbol: SBER went to DEMO-10001 on EQ, and any other symbol to DEMO-10002
                // on RTS_FUT.
                foreach (var o in Tables.ServerOrders(t).Where(o => o.Active).ToList())
                    t.Ui(() => Program.DataManager.CancelOrder(o.Sec == "SBER" ? "DEMO-10001" : "DEMO-10002", o.Id, o.Sec == "SBER" ? "EQ" : "RTS_FUT", o.Sec, MyOrder.OrderType.Limit));
                t.Until(() => !Tables.ServerOrders(t).Any(o => o.Active), "the orders cancelled");
            }
        }

        [Fact]
        public void TradesAndOpenPositionTables_ShowTheFilledBuy_AndThePositionGoesWhenItIsSoldBack()
        {
            var menu = t.Ui(() => (ToolStripMenuItem)Terminal.Get<ToolStripMenuItem>(t.Main, "mnuAccount").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "DEMO-10001"));
            // Items 1 and 2 of the DEMO-10001 submenu open the trades table and the open positions
            // table.
            t.Ui(() => { menu.DropDownItems[1].PerformClick(); menu.DropDownItems[2].PerformClick(); });
            var trades = t.Ui(() => Tables.Window<ctlTradesTable>(t).Single(o => o.Portfolio == "DEMO-10001"));
            var positions = t.Ui(() => Tables.Window<ctlOpenPosTable>(t).Single(o => o.Portfolio == "DEMO-10001"));
            // A 1-lot GAZP market order, placed with price 0.
            void Market(MyOrder.OrderAction action) => t.Ui(() => Program.DataManager.ExecuteOrder("DEMO-10001", "EQ", "GAZP", action, 1, 0,
                MyOrder.OrderType.Market, MyOrder.OrderValidity.Day, false, 0));
            try
            {
                // The GAZP trade count before the buy, so that new trades are counted relative to
                // it.
                var tradesBefore = t.Ui(() => Tables.Items(trades).Count(r => r.Item.security == "GAZP"));
                Market(MyOrder.OrderAction.Buy);
                t.Until(() => Tables.Items(trades).Count(r => r.Item.security == "GAZP") == tradesBefore + 1, "the buy in the trades");
                // The trade of 1 lot of 10 papers shows 1 lot and the value of 10 papers.
                t.Ui(() =>
                {
                    var items = Tables.Items(trades);
                    // The newest GAZP trade is the one with the highest trade number.
                    var i = items.FindIndex(r => r.Item.security == "GAZP" && r.Item.tradeno == items.Where(x => x.Item.security == "GAZP").Max(x => x.Item.tradeno));
                    var row = Tables.Shown(trades)[i];
                    // One lot is shown, with a value of 10 papers times the trade price.
                    Assert.Equal(("1", (10 * items[i].Item.price).ToMoneyString()), (row["Quantity"], row["Value"]));
                });
                // The open position of one lot holds an amount of 10 papers.
                t.Until(() => Tables.Items(positions).Any(r => r.Item.security == "GAZP" && r.Item.amount == 10), "the GAZP position of one lot");
                Market(MyOrder.OrderAction.Sell);
                t.Until(() => Tables.Items(trades).Count(r => r.Item.security == "GAZP") == tradesBefore + 2, "the sale in the trades");
                // After the sale, no GAZP row with a nonzero amount may remain.
                t.Until(() => !Tables.Items(positions).Any(r => r.Item.security == "GAZP" && r.Item.amount != 0), "the position closed");

                // A short sold and bought back: its closed position shows the result in money and in percent with one sign.
                t.Ui(() => menu.DropDownItems[3].PerformClick());
                // Item 3 of the submenu has opened the closed positions table, which is found by
                // its account.
                var closed = t.Ui(() => Tables.Window<ctlClosePosTable>(t).Single(o => o.Portfolio == "DEMO-10001"));
                try
                {
                    Market(MyOrder.OrderAction.Sell);
                    t.Until(() => Tables.Items(positions).Any(r => r.Item.security == "GAZP" && r.Item.amount != 0), "the short position");
                    Market(MyOrder.OrderAction.Buy);
                    // A closed short is found by its sell order number being lower than its buy
                    // order number.
                    t.Until(() => Tables.Items(closed).Any(r => r.Item.security == "GAZP" && r.Item.sellOrder < r.Item.buyOrder), "the closed short");
                    var row = t.Ui(() => Tables.Shown(closed)[Tables.Items(closed).FindLastIndex(r => r.Item.security == "GAZP" && r.Item.sellOrder < r.Item.buyOrder)]);
                    // PL and PLP either both start with a minus sign or neither does.
                    Assert.Equal(row["PL"].StartsWith("-"), row["PLP"].StartsWith("-"));
                }
                finally
                {
                    t.Ui(() => closed.DockHandler.Close());
                }
            }
            finally
            {
                t.Ui(() => { trades.DockHandler.Close(); positions.DockHandler.Close(); });
            }
        }
    }

    /// <summary>J22: alerts.</summary>
    [Collection(TerminalCollection.Name)]
    public class AlertTests
    {
        private readonly Terminal t;

        public AlertTests(Terminal terminal) { t = terminal; t.Connect(); }

        [Fact]
        public void Alert_AddedIsListed_ChangingItReplacesItOnTheServer_ItFiresWithItsMessage_AndIsRemoved()
        {
            t.Click("mnuAlerts");
            t.Until(() => Tables.Window<ctlAlert>(t).Any(), "the alerts window");
            // The window appears after the menu click, so it is taken only once the wait sees it.
            var alerts = t.Ui(() => Tables.Window<ctlAlert>(t).Single());
            try
            {
                var before = t.Ui(() => alerts.RowCount);
                // The grid must start below the tool bar.
                Assert.True(t.Ui(() => Terminal.Get<Control>(alerts, "grid").Top >= Terminal.Get<NToolbar>(alerts, "toolBar").Bottom), "the grid below the tool bar");
                // Alert count on the server before the test, used later for comparison.
                var onServer = Tables.ServerAlerts(t);
                // Shown modeless: Отмена closes the dialog and adds nothing.
                t.Post(() => Tables.Command(Terminal.Get<NToolbar>(alerts, "toolBar").Commands.Cast<NCommand>().First()));
                var dialog = Tables.WaitForm<frmNewAlert>(t);
                t.Ui(() => Terminal.Get<Button>(dialog, "btnCancel").PerformClick());
                // After Cancel, the wait is for the dialog to be disposed, not just hidden.
                t.Until(() => dialog.IsDisposed, "the cancelled alert dialog closed");
                t.Post(() => Tables.Command(Terminal.Get<NToolbar>(alerts, "toolBar").Commands.Cast<NCommand>().First()));
                dialog = Tables.WaitForm<frmNewAlert>(t);
                t.Ui(() =>
                {
                    // GAZP, the first source and first condition, and value 1.
                    Terminal.Get<TextBox>(dialog, "txtSymbol").Text = "GAZP";
                    Terminal.Get<ComboBox>(dialog, "cbxSource").SelectedIndex = 0;
                    Terminal.Get<ComboBox>(dialog, "cbxCondition").SelectedIndex = 0;
                    Terminal.Get<NumericUpDown>(dialog, "numValue").Value = 1;
                    Terminal.Get<Button>(dialog, "btnOk").PerformClick();
                });
                // The list grows by one row, and the server holds a pending alert with value 1.
                t.Until(() => alerts.RowCount == before + 1 && Tables.ServerAlertValues(t).Contains(1.0), "the pending alert in the list and on the server");
                // Changed in the dialog the row menu opens: the old alert goes, the new one comes and its condition is met at once.
                t.Ui(() => Tables.MouseDown(alerts, Tables.Shown(alerts).FindIndex(r => r["Symbol"] == "GAZP"), MouseButtons.Right));
                // The change command is found by its ID 1021 among the row menu's commands.
                var change = t.Ui(() => Terminal.Get<System.Collections.IEnumerable>(alerts, "userCommands").Cast<NCommand>().Single(c => c.Properties.ID == 1021));
                t.Post(() => Tables.Command(change));
                dialog = Tables.WaitForm<frmNewAlert>(t);
                t.Ui(() =>
                {
                    // The dialog opens filled with the alert's symbol and value.
                    Assert.Equal("GAZP", Terminal.Get<TextBox>(dialog, "txtSymbol").Text);
                    Assert.Equal(1m, Terminal.Get<NumericUpDown>(dialog, "numValue").Value);
                    Terminal.Get<ComboBox>(dialog, "cbxCondition").SelectedIndex = 1;
                    Terminal.Get<NumericUpDown>(dialog, "numValue").Value = 2;
                    Terminal.Get<Button>(dialog, "btnOk").PerformClick();
                });
                // The new condition is met at once, so a message box with this text appears.
                Assert.Equal("Условие 'Last вырастет до 2' выполнено для инструмента 'GAZP'!", t.CloseMessageBox());
                // The server alert count is one above the start, and neither 1.0 nor 2.0 is among
                // the pending values.
                t.Until(() => Tables.ServerAlerts(t) == onServer + 1 && !Tables.ServerAlertValues(t).Intersect(new[] { 1.0, 2.0 }).Any(), "the changed alert fired on the server");
                t.Until(() => alerts.RowCount == before + 1, "the changed alert in the list");
                // Removed from the toolbar.
                t.Ui(() => Tables.MouseDown(alerts, Tables.Shown(alerts).FindIndex(r => r["Symbol"] == "GAZP"), MouseButtons.Left));
                // The second tool bar command removes the selected alert once the question is
                // answered Yes.
                t.Post(() => Tables.Command(Terminal.Get<NToolbar>(alerts, "toolBar").Commands.Cast<NCommand>().ElementAt(1)));
                Assert.Equal("Удалить выбранный Alert из системы?", t.CloseMessageBox(DialogResult.Yes));
                // Both the server count and the list return to their starting values.
                t.Until(() => Tables.ServerAlerts(t) == onServer && alerts.RowCount == before, "the alert removed");
            }
            finally
            {
                t.Ui(() => alerts.DockHandler.Close());
            }
        }
    }

    /// <summary>Helpers of the table tests.</summary>
    internal static class Tables
    {
        /// <summary>Chooses a table command as a menu click does.</summary>
        public static void Command(NCommand command) =>
            typeof(NCommand).GetMethod("PerformClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(command, null);

        /// <summary>Every control inside the parent.</summary>
        public static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>The Save button of a file dialog.</summary>
        public static Button SaveButton(Form form) =>
            All(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Save");

        /// <summary>Exports the table by its menu command: in the save dialog the path is typed and Save pressed.</summary>
        public static void ExportTo(Terminal t, Control table, string path)
        {
            // Post, because the export command shows the save dialog.
            t.Post(() => Command(Terminal.Get<NCommand>(table, "exportCommand")));
            // The save dialog is any visible form, other than the main one, that has a button
            // reading Save once & is removed.
            t.Until(() => Application.OpenForms.Cast<Form>().Any(f => f != t.Main && f.Visible && SaveButton(f) != null), "the save dialog");
            t.Ui(() =>
            {
                var dialog = Application.OpenForms.Cast<Form>().First(f => f != t.Main && f.Visible && SaveButton(f) != null);
                // The file name box is the first DropDown combo box whose exact type is ComboBox,
                // so derived combo types are skipped.
                All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox)).Text = path;
                SaveButton(dialog).PerformClick();
            });
        }

        /// <summary>Waits for an open form of the type and returns it.</summary>
        public static T WaitForm<T>(Terminal t) where T : Form
        {
            // Waits until a visible form of the type exists, then returns the first such form.
            t.Until(() => Application.OpenForms.OfType<T>().Any(f => f.Visible), typeof(T).Name);
            return t.Ui(() => Application.OpenForms.OfType<T>().First(f => f.Visible));
        }

        /// <summary>The open dock windows of the type, on every desktop.</summary>
        public static List<T> Window<T>(Terminal t) where T : class =>
            Enumerable.Range(0, t.Main.DockTabControl.TabPages.Count).SelectMany(i => ((DockPanel)((Control)t.Main.DockTabControl.TabPages[i]).Controls[0]).Contents).OfType<T>().ToList();

        /// <summary>
        /// Opens a window of the symbol from the quotes table as a user does: a right click on its row (the
        /// symbol is watched for the while if it is not) and the menu item (and submenu item) of the texts.
        /// </summary>
        public static T Open<T>(Terminal t, string symbol, params string[] menu) where T : DockContent, ISymbolNotifyableControl
        {
            var quotes = t.Ui(() => Terminal.Get<ctlData>(t.Main, "ctlData"));
            // Windows of the type already open are recorded, so that the new one is found with
            // Except.
            var before = t.Ui(() => Window<T>(t));
            t.Ui(() =>
            {
                bool watched = quotes.GetWatchedSymbols().Contains(symbol);
                // The symbol is added so that its row exists for the right press.
                quotes.AddL1Watch(symbol);
                MouseDown(quotes, Items(quotes).FindIndex(i => i.Security.code == symbol), MouseButtons.Right);
                // The row menu's commands form the first level of the menu path.
                var items = Terminal.Get<System.Collections.IEnumerable>(quotes, "userCommands").Cast<NCommand>();
                NCommand item = null;
                // Each text picks exactly one command at the current level, and that command's
                // children become the next level; the last command picked is run.
                foreach (var text in menu)
                    items = (item = items.Single(c => c.Properties.Text == text)).Commands.Cast<NCommand>();
                Command(item);
                // A symbol that was not watched before is removed again right after the command.
                if (!watched)
                    quotes.RemoveL1Watch(symbol);
            });
            // Waits for a new window of the type on the symbol; the same search then returns it.
            t.Until(() => Window<T>(t).Except(before).Any(w => w.Symbol == symbol), typeof(T).Name + " of " + symbol);
            return t.Ui(() => Window<T>(t).Except(before).Single(w => w.Symbol == symbol));
        }

        /// <summary>A click on the icon of the window's tab.</summary>
        public static void ClickTabIcon(Terminal t, DockContent window) => t.Ui(() =>
        {
            // The pane's tab strip is found by its type name.
            var strip = window.Pane.Controls.Cast<Control>().Single(c => c.GetType().Name == "PaneStrip");
            // The strip is refreshed before the mouse-up event is raised at x 10 and half the
            // strip's height.
            strip.Refresh();
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(strip, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, strip.Height / 2, 0) });
        });

        /// <summary>The texts of the shown rows, by column name.</summary>
        public static List<Dictionary<string, string>> Shown<T>(TableControl<T> table)
        {
            // Cells are read through the table's ICellcontainer view.
            var cells = (ICellcontainer<T>)table;
            var columns = table.GetColumnInfo().Items.Where(c => c.Visible).ToList();
            // RowCount counts the header, so RowCount-1 rows are read. Each row becomes a
            // dictionary from column Name to cell text, over the visible columns only.
            return Enumerable.Range(0, table.RowCount - 1)
                .Select(r => Enumerable.Range(0, columns.Count).ToDictionary(c => columns[c].Name, c => cells.GetItem(r, c).GetCellValueAsString()))
                .ToList();
        }

        /// <summary>
        /// Row items from grid row 1 to the last row; row 0 is the header.
        /// </summary>
        public static List<T> Items<T>(TableControl<T> table) =>
            Enumerable.Range(1, table.RowCount - 1).Select(table.GetRowItem).ToList();

        /// <summary>A mouse press on the shown row (0 is the first below the header).</summary>
        public static void MouseDown<T>(TableControl<T> table, int index, MouseButtons button) =>
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Terminal.Get<Control>(table, "grid"), new object[] { new MouseEventArgs(button, 1, 5, RowY(table, index), 0) });

        /// <summary>A double-click on the shown row, the mouse pointer on it.</summary>
        public static void DoubleClick<T>(TableControl<T> table, int index)
        {
            var grid = Terminal.Get<Control>(table, "grid");
            // The cursor is moved onto the row first, because OnDoubleClick is invoked with empty
            // event args.
            Cursor.Position = grid.PointToScreen(new System.Drawing.Point(5, RowY(table, index)));
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { EventArgs.Empty });
        }

        /// <summary>Drops a row item on the shown row, as a drag from the table ends.</summary>
        public static void Drop<T>(TableControl<T> table, T dragged, int index)
        {
            var grid = Terminal.Get<Control>(table, "grid");
            var point = grid.PointToScreen(new System.Drawing.Point(5, RowY(table, index)));
            // Calls the table's private Grid_DragDrop with a null sender and args that carry the
            // item and the row's screen point.
            typeof(TableControl<T>).GetMethod("Grid_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(table, new object[] { null, new DragEventArgs(new DataObject(dragged), 0, point.X, point.Y, DragDropEffects.All, DragDropEffects.Copy) });
        }

        /// <summary>The grid's y of the shown row, scrolling it into view.</summary>
        internal static int RowY<T>(TableControl<T> table, int index)
        {
            // Finds the y of grid row index+1, because row 0 is the header.
            var grid = Terminal.Get<SourceGrid2.GridVirtual>(table, "grid");
            for (int pass = 0; pass < 2; pass++)
            {
                // Rows are scanned at their middle; for example, a RowHeight of 20 gives y values
                // of 10, 30, 50 and so on, up to the visible height.
                for (int y = grid.RowHeight / 2; y < grid.DisplayRectangleNoScroll.Height; y += grid.RowHeight)
                    if (grid.PositionAtPoint(new System.Drawing.Point(5, y)).Row == index + 1)
                        return y;
                // If the row is not found, the grid scrolls so the row sits near the top and one
                // more scan runs; after that, the method throws.
                grid.VScrollValue = Math.Max(0, index - 1);
            }
            throw new InvalidOperationException("row " + index + " not shown");
        }

        /// <summary>
        /// Plain copy of the four fields read from a server order.
        /// </summary>
        public sealed class ServerOrder { public long Id; public string Sec; public double Price; public bool Active; }

        public static List<ServerOrder> ServerOrders(Terminal t)
        {
            // The server's orders list is read under its sync object, and each entry is copied
            // into a ServerOrder.
            lock (Terminal.Get<object>(t.Server, "sync"))
                return Terminal.Get<System.Collections.IList>(t.Server, "orders").Cast<object>().Select(o => new ServerOrder
                {
                    Id = Terminal.Get<long>(o, "Id"), Sec = Terminal.Get<string>(o, "Sec"),
                    Price = Terminal.Get<double>(o, "Price"), Active = Terminal.Get<bool>(o, "Active")
                }).ToList();
        }

        public static int ServerAlerts(Terminal t)
        {
            // Counts the alerts of every user on the server, under the same sync lock.
            lock (Terminal.Get<object>(t.Server, "sync"))
                return Terminal.Get<System.Collections.IDictionary>(t.Server, "users").Values.Cast<object>().Sum(u => Terminal.Get<System.Collections.IList>(u, "Alerts").Count);
        }

        /// <summary>The values of the pending alerts on the server.</summary>
        public static List<double> ServerAlertValues(Terminal t)
        {
            // Only alerts whose Status is 10 are kept, and their values are returned.
            lock (Terminal.Get<object>(t.Server, "sync"))
                return Terminal.Get<System.Collections.IDictionary>(t.Server, "users").Values.Cast<object>().SelectMany(u => Terminal.Get<System.Collections.IList>(u, "Alerts").Cast<object>())
                    .Where(a => Terminal.Get<int>(a, "Status") == 10).Select(a => Terminal.Get<double>(a, "Value")).ToList();
        }

        /// <summary>
        /// The quotes table's entry for the code; Single throws if there is none or more than one.
        /// </summary>
        public static SymbolWrapper<Quote> Item(ctlData table, string code) =>
            table.GetItems().Single(i => i.Security.code == code);
    }
}
