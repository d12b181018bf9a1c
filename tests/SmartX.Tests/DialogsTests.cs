/*
 * Drives the running terminal's windows through the Terminal given to each class by the
 * TerminalCollection. The tests cover the broker-message and news panels, the small value dialogs,
 * the exit question, the column chooser and symbol sort of the quotes table, the futures changer,
 * the property grid and the web panel. Controls are reached by their field names with Terminal.Get
 * or Terminal.Find. Modal dialogs are shown through t.Post, since ShowDialog does not return until
 * the dialog closes, and are then awaited with t.Until. The terminal is shared, so tests that
 * change watched symbols, tabs, tab text or open panels undo it in finally blocks or at their end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Controls;
using SmartX.Controls.Docking;
using SmartX.Controls.TableControl;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Forms;
using Xunit;

namespace SmartX.Tests
{
    /// <summary>J23: the broker's messages ("*PERSONAL") and the news channel ("*NEWS").</summary>
    [Collection(TerminalCollection.Name)]
    public class MessagesAndNewsTests
    {
        private readonly Terminal t;

        public MessagesAndNewsTests(Terminal terminal) { t = terminal; }

        /// <summary>
        /// Must appear exactly once, both after the first connect and after a reconnect.
        /// </summary>
        private const string Welcome = "Соединение с торговым сервером установлено.";
        /// <summary>
        /// Each message is followed by this rule, so the number of rules is the number of messages.
        /// </summary>
        private const string Rule = "------------------------------------------------------------";

        /// <summary>
        /// Counts non-overlapping occurrences from how much removing them shortens the text. For
        /// example, 130 characters holding the 60-character rule twice shrink to 10, and (130 - 10)
        /// / 60 = 2. part must not be empty, or the division is by zero.
        /// </summary>
        private static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

        /// <summary>A market order of one lot; its fill makes the server post a personal message.</summary>
        private void Fill(PelteTra.MyOrder.OrderAction action, int messages, TextBoxBase text)
        {
            // One market lot on SiH7 in account DEMO-10002, so each call gets exactly one fill
            // message.
            t.Ui(() => Program.DataManager.ExecuteOrder("DEMO-10002", "RTS_FUT", "SiH7", action, 1, 0, PelteTra.MyOrder.OrderType.Market, PelteTra.MyOrder.OrderValidity.Day, false, 0));
            // Waits for the total count, not for any change, so the message of this particular
            // fill is the one awaited.
            t.Until(() => Count(text.Text, Rule) == messages, "the message of the fill");
        }

        [Fact]
        public void BrokerMessages_ShowTodaysHistoryAndNewMessagesOnceNewestOnTop()
        {
            t.Connect();
            var panel = t.Ui(() => Terminal.Get<ctlIQMessages>(t.Main, "iqMessages"));
            var text = t.Ui(() => Terminal.Get<RichTextBox>(panel, "nTextBox1"));
            t.Click("mnuIQMessages");
            t.Until(() => text.Text.Contains(Welcome), "the welcome message");

            // A buy and the sell back, each filled: two new messages, the sell's on top.
            var before = t.Ui(() => Count(text.Text, Rule));
            // The buy is followed by the sell back, which leaves the account without a new
            // position for the tests that follow.
            Fill(PelteTra.MyOrder.OrderAction.Buy, before + 1, text);
            Fill(PelteTra.MyOrder.OrderAction.Sell, before + 2, text);
            var top = t.Ui(() =>
            {
                Assert.Equal(1, Count(text.Text, Welcome));
                // The sell's message comes first, then the rule, then the buy's message: the
                // newest message is on top.
                Assert.Matches(@"^Техническая служба \(\d\d:\d\d:\d\d\): Продажа \d+ SiH7 по [\d.]+, счет DEMO-10002\r?\n\r?\n" + Rule + @"\r?\n\r?\n\r?\nТехническая служба \(\d\d:\d\d:\d\d\): Покупка \d+ SiH7", text.Text);
                Assert.False(panel.IsHidden);
                // The newest message, that is everything above the first rule; after the reconnect
                // the text must still start with it.
                return text.Text.Substring(0, text.Text.IndexOf(Rule));
            });

            // A reconnect reloads today's messages: each once, the newest still on top.
            t.OpenLoginDialog();
            t.Connect();
            // Both conditions are needed: the newest message on top, and the welcome message
            // present again.
            t.Until(() => text.Text.StartsWith(top) && text.Text.Contains(Welcome), "the messages of today");
            t.Ui(() =>
            {
                // Still two more than before, and the welcome message once: the reload added
                // nothing twice.
                Assert.Equal(before + 2, Count(text.Text, Rule));
                Assert.Equal(1, Count(text.Text, Welcome));
                // Hidden again so that later tests find the panel as it was.
                panel.Hide();
            });
        }

        [Fact]
        public void News_ListsEachPriceCrossingOnceNewestFirst_WithItsText()
        {
            t.Connect();
            t.Click("mnuNews");
            // The menu opens the news panel in the selected tab's DockPanel, and exactly one
            // ctlNews is expected there.
            var news = t.Ui(() => ((DockPanel)t.Main.DockTabControl.SelectedTab.Controls[0]).Contents.OfType<ctlNews>().Single());
            var list = t.Ui(() => Terminal.Get<ListView>(news, "listNews"));
            try
            {
                // Reads the server's SBER entry by the member name secs, to learn its open and
                // last prices.
                var sber = Terminal.Get<System.Collections.IDictionary>(t.Server, "secs")["SBER"];
                var open = Terminal.Get<double>(sber, "Open");
                // The price jumps 1.5% above the session open and comes back: up through +1%, then below it
                // (back where it was, so the tests after this one trade at the usual price).
                var last = Terminal.Get<double>(sber, "Last");
                bool Listed(string title) => list.Items.Cast<ListViewItem>().Any(i => i.SubItems[1].Text == title);
                // 1.5% above the open crosses the +1% level. For example, an open of 250 gives
                // 253.75, above the 252.5 level.
                t.Server.SetPrice("SBER", open * 1.015);
                t.Until(() => Listed("Сбербанк: выше +1% от открытия"), "the news of the rise", 10);
                // Returning to the saved last price crosses the level downward and also restores
                // the price other tests expect.
                t.Server.SetPrice("SBER", last);
                t.Until(() => Listed("Сбербанк: ниже +1% от открытия"), "the news of the return", 10);
                t.Ui(() =>
                {
                    var titles = list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).Where(s => s.StartsWith("Сбербанк")).ToList();
                    // The two newest SBER titles are the return and then the rise: the list is
                    // newest first.
                    Assert.Equal(new[] { "Сбербанк: ниже +1% от открытия", "Сбербанк: выше +1% от открытия" }, titles.Take(2));
                    // The total equals the number of distinct titles plus the extra copies of the
                    // two crossing titles, so only those two may repeat and every other title
                    // appears once. For example, down, up, down, up, x gives 3 + 1 + 1 = 5.
                    Assert.Equal(titles.Count, titles.Distinct().Count() + titles.Count(s => s == titles[0]) - 1 + titles.Count(s => s == titles[1]) - 1);
                    // Selecting the rise item is what fills textBody with its text.
                    list.Items[list.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text.StartsWith("Сбербанк: выше")).Index].Selected = true;
                    // The body repeats the title, then names the security, the price, the open and
                    // a change of +1.xx%.
                    Assert.Matches(@"^Сбербанк: выше \+1% от открытия\r?\n\r?\nСбербанк \(SBER\): цена [\d.]+ поднялась выше уровня \+1% от цены открытия [\d.]+ \(изменение \+1\.\d\d%\)\.$",
                        Terminal.Get<RichTextBox>(news, "textBody").Text);
                });

                // A reconnect reloads today's news from the server's history: the same items, once each.
                var count = t.Ui(() => list.Items.Count);
                t.OpenLoginDialog();
                t.Connect();
                // After the reconnect the list must come back to the same length, not grow by the
                // reloaded items.
                t.Until(() => list.Items.Count == count, "the news history");
                // Tags hold the news ids as longs; as many distinct ids as items means none is
                // listed twice.
                Assert.Equal(count, t.Ui(() => list.Items.Cast<ListViewItem>().Select(i => (long)i.Tag).Distinct().Count()));
            }
            finally
            {
                // Closed even when an assertion fails, so the next test does not find a second
                // news panel.
                t.Ui(() => news.DockHandler.Close());
            }
        }
    }

    /// <summary>J25: the small dialogs.</summary>
    [Collection(TerminalCollection.Name)]
    public class SmallDialogTests
    {
        private readonly Terminal t;

        public SmallDialogTests(Terminal terminal) { t = terminal; }

        /// <summary>
        /// Waits for a visible form of type T and returns the first one; hidden instances left by
        /// earlier tests are skipped.
        /// </summary>
        private T OpenDialog<T>() where T : Form
        {
            t.Until(() => Application.OpenForms.OfType<T>().Any(f => f.Visible), typeof(T).Name);
            return t.Ui(() => Application.OpenForms.OfType<T>().First(f => f.Visible));
        }

        [Fact]
        public void About_ShowsTheVersionLine()
        {
            t.Click("mnuHelpAbout");
            var about = OpenDialog<FrmHelp>();
            // The expected line is built from the main assembly's version and the last write date
            // of its file.
            var v = typeof(frmMain).Assembly.GetName().Version;
            var date = new FileInfo(typeof(frmMain).Assembly.Location).LastWriteTime;
            t.Ui(() =>
            {
                // Expects version parts Major.Minor.Build and the date as dd.MM.yyyy inside the
                // label's fixed wording.
                Assert.Equal($"версия {v.Major}.{v.Minor}.{v.Build} от {date:dd.MM.yyyy} года", Terminal.Get<Label>(about, "label_version").Text);
                about.Close();
            });
        }

        [Fact]
        public void IntValue_UnchangedIsCancel_OutOfRangeShowsTheRange_InsideIsOk()
        {
            // The user types a value over the selected one and clicks OK: the box is validated as the focus leaves it.
            // The keyboard follows the pointer here, so the pointer rests on the dialog before the keys and the click.
            void Enter(frmIntValue dialog, string text)
            {
                // A screen point 8 pixels into the named control, computed again for each control
                // so the pointer lands inside it.
                System.Drawing.Point At(string name) => t.Ui(() => Terminal.Find<Control>(dialog, name).PointToScreen(new System.Drawing.Point(8, 8)));
                // Moves the pointer onto the value box, waits 0.3 s, then types with 50 ms between
                // keys.
                Terminal.Xdotool($"mousemove --sync {At("npd_value").X} {At("npd_value").Y} sleep 0.3 type --delay 50 {text}");
                // The OK click has to follow the typing, so the box must show exactly the typed
                // text first.
                t.Until(() => t.Ui(() => Terminal.Find<Control>(dialog, "npd_value").Text) == text, "the typed text");
                Terminal.Xdotool($"mousemove --sync {At("btnOK").X} {At("btnOK").Y}");
                // The click leaves the box, which triggers its validation, and then presses OK.
                Terminal.Xdotool("sleep 0.3 click 1");
            }

            frmIntValue Show(decimal value)
            {
                frmIntValue dialog = null;
                t.Ui(() => dialog = new frmIntValue(1, 60, value, 1, 0));
                // Shown through Post because ShowDialog blocks until the dialog closes.
                t.Post(() => dialog.ShowDialog(t.Main));
                t.Until(() => dialog.Visible, "the number dialog");
                return dialog;
            }

            var same = Show(10);
            // Entering the value the dialog already holds ends it as Cancel, not OK.
            Enter(same, "10");
            t.Until(() => !same.Visible, "the dialog to close");
            Assert.Equal(DialogResult.Cancel, same.DialogResult);

            var outside = Show(10);
            Enter(outside, "60");
            // 60 is refused with a message box naming the allowed range; closing it returns its
            // text for comparison.
            Assert.Equal("Не изменено. Введенное значение вне диапазона\r\n(2-59)", t.CloseMessageBox());
            t.Until(() => !outside.Visible, "the dialog to close");
            Assert.Equal(DialogResult.Cancel, outside.DialogResult);
            // After a refused value, the dialog still reports the value it opened with.
            Assert.Equal(10, t.Ui(() => outside.Value));

            var inside = Show(10);
            Enter(inside, "25");
            t.Until(() => !inside.Visible, "the dialog to close");
            // A value inside the range closes with OK and becomes Value.
            Assert.Equal(DialogResult.OK, inside.DialogResult);
            Assert.Equal(25, t.Ui(() => inside.Value));
        }

        [Fact]
        public void StringValue_RenamesTheTab_EmptyTextKeepsItOpen()
        {
            var old = t.Ui(() => t.Main.DockTabControl.SelectedTab.Text);
            // Posted because RenameTab opens a modal dialog and would otherwise not return.
            t.Post(() => t.Main.RenameTab(null, EventArgs.Empty));
            var dialog = OpenDialog<frmStringValue>();
            t.Ui(() =>
            {
                // The dialog opens holding the tab's current name.
                Assert.Equal(old, dialog.Value);
                dialog.Value = "";
                // Empty text with OK must be refused rather than renaming the tab.
                dialog.DialogResult = DialogResult.OK;
            });
            // The close is refused: the dialog stays, its answer back to none.
            t.Until(() => dialog.DialogResult == DialogResult.None, "the refused close", 5);
            Assert.True(t.Ui(() => dialog.Visible));
            t.Ui(() =>
            {
                dialog.Value = "Мой стол";
                dialog.DialogResult = DialogResult.OK;
            });
            t.Until(() => !dialog.Visible, "the dialog to close");
            Assert.Equal("Мой стол", t.Ui(() => t.Main.DockTabControl.SelectedTab.Text));
            // Restores the tab's name for later tests.
            t.Ui(() => t.Main.DockTabControl.SelectedTab.Text = old);
        }

        [Fact]
        public void CancelledExit_LeavesTheTerminalRunning_QuotesKeepMoving()
        {
            t.Connect();
            var quotes = t.Ui(() => Terminal.Get<ctlData>(t.Main, "ctlData"));
            // Saved so that the finally block removes SBER only when this test added it.
            var watched = t.Ui(() => quotes.GetWatchedSymbols().Contains("SBER"));
            var window = new WindowTests.Objecting { Text = "График SBER", Reason = "" };
            t.Ui(() =>
            {
                if (!watched)
                    quotes.AddL1Watch("SBER");
                window.Show((DockPanel)t.Main.DockTabControl.SelectedTab.Controls[0]);
            });
            try
            {
                // Posted, since closing can raise modal questions that the test must answer
                // itself.
                t.Post(t.Main.Close);
                // Positions or orders that other tests left are confirmed first.
                t.Until(() => t.MessageBoxes().Count > 0 || Application.OpenForms.OfType<frmAskForClosing>().Any(f => f.Visible), "the exit question");
                // Any message box about positions or orders comes before the exit question and is
                // accepted with OK.
                if (t.MessageBoxes().Count > 0)
                    t.CloseMessageBox(DialogResult.OK);
                var dialog = OpenDialog<frmAskForClosing>();
                // Cancel on the exit question is the path under test.
                t.Ui(() => Terminal.Get<NButton>(dialog, "btnCancel").PerformClick());
                t.Until(() => !dialog.Visible, "the exit question to close");
                var quote = t.Ui(() => Tables.Item(quotes, "SBER").Item);
                // A change in last or bid after the cancel shows the quote feed still updates the
                // table.
                t.Until(() => { var q = Tables.Item(quotes, "SBER").Item; return q.last != quote.last || q.bid != quote.bid; }, "a new SBER quote after the cancelled exit");
                Assert.True(t.Ui(() => t.Main.Visible));
            }
            finally
            {
                t.Ui(() =>
                {
                    // Runs even on failure, so the shared terminal loses the extra window and any
                    // watch this test added.
                    window.Close();
                    if (!watched)
                        quotes.RemoveL1Watch("SBER");
                });
            }
        }
    }

    /// <summary>J25: the column chooser and the symbol sort of the quotes table, the futures changer and the property grid.</summary>
    [Collection(TerminalCollection.Name)]
    public class TableDialogTests
    {
        private readonly Terminal t;

        public TableDialogTests(Terminal terminal) { t = terminal; }

        /// <summary>
        /// PerformClick on NCommand is non-public, so it is called through reflection to act as a
        /// menu choice.
        /// </summary>
        private static void Choose(NCommand command) =>
            typeof(NCommand).GetMethod("PerformClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(command, null);

        private T OpenDialog<T>() where T : Form
        {
            t.Until(() => Application.OpenForms.OfType<T>().Any(f => f.Visible), typeof(T).Name);
            return t.Ui(() => Application.OpenForms.OfType<T>().First(f => f.Visible));
        }

        /// <summary>The user selects an item and presses Space on it, as on a checked list.</summary>
        private static void Toggle(NListBox list, int index)
        {
            list.SelectedIndex = index;
            // OnKeyDown is protected, so Space is delivered through reflection to toggle the
            // selected item's check.
            typeof(NListBox).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { new KeyEventArgs(Keys.Space) });
        }

        /// <summary>
        /// Reads the quotes table from the main form on each access.
        /// </summary>
        private ctlData Quotes => t.Ui(() => Terminal.Get<ctlData>(t.Main, "ctlData"));

        [Fact]
        public void ColumnChooser_HidesAndShowsAColumnOfTheTableAtOnce()
        {
            var table = Quotes;
            // Names of the columns the table shows now, read afresh on each call.
            List<string> Visible() => t.Ui(() => table.GetColumnInfo().Items.Where(c => c.Visible).Select(c => c.Name).ToList());
            var before = Visible();
            t.Post(() => Choose(Terminal.Get<NCommand>(table, "columnsCommand")));
            var dialog = OpenDialog<frmSelectColumns>();
            var list = t.Ui(() => Terminal.Get<NListBox>(dialog, "nListBox1"));
            // The first checked item is a visible column, so toggling it hides that column.
            var index = t.Ui(() => Enumerable.Range(0, list.Items.Count).First(i => list.Items[i].Checked));
            var name = t.Ui(() => ((ColumnInfo.ColumnInfoItem)list.Items[index].Tag).Name);
            t.Ui(() => Toggle(list, index));
            // The column is hidden while the dialog is still open, without needing OK.
            Assert.Equal(before.Where(c => c != name), Visible());
            t.Ui(() => Toggle(list, index));
            // A second toggle restores exactly the original visible columns and their order.
            Assert.Equal(before, Visible());
            t.Ui(() => dialog.Close());
        }

        [Fact]
        public void SortSymbols_MovesASymbolUp_TheTableTakesTheOrderOnClose()
        {
            t.Connect();
            var table = Quotes;
            var original = t.Ui(() => table.GetItems().ToArray());
            // Only the symbols that are missing are added, so the cleanup removes nothing the
            // table already had.
            var added = new[] { "SBER", "GAZP" }.Where(c => !original.Any(i => i.Security.code == c)).ToList();
            t.Ui(() => added.ForEach(table.AddL1Watch));
            var items = t.Ui(() => table.GetItems().ToArray());
            try
            {
                t.Post(() => Choose(Terminal.Get<NCommand>(table, "sortCommand")));
                var dialog = OpenDialog<frmSortSymbols<PelteTra.Quote>>();
                t.Ui(() =>
                {
                    var list = Terminal.Get<NListBox>(dialog, "nListBox1");
                    // The dialog lists the tickers in the table's current order.
                    Assert.Equal(items.Select(i => i.Security.tiker), Enumerable.Range(0, list.Items.Count).Select(i => list.Items[i].Text));
                    list.SelectedIndex = 1;
                    // Moves the second symbol, selected above, to the first place.
                    Terminal.Get<ToolStripMenuItem>(dialog, "mnuUp").PerformClick();
                    // The table keeps its order while the dialog is open; it changes only on
                    // close.
                    Assert.Equal(items.Select(i => i.Security.code), table.GetWatchedSymbols());
                    dialog.Close();
                });
                t.Until(() => !dialog.Visible, "the sort dialog to close");
                // The expected order after closing: the first two swapped, the rest unchanged.
                var moved = new[] { items[1], items[0] }.Concat(items.Skip(2)).Select(i => i.Security.code);
                Assert.Equal(moved, t.Ui(() => table.GetWatchedSymbols()));
            }
            finally
            {
                t.Ui(() =>
                {
                    added.ForEach(table.RemoveL1Watch);
                    // Puts back the original items after removing the added symbols, which also
                    // restores their order.
                    table.SetItems(original);
                });
            }
        }

        [Fact]
        public void FuturesChangerReturnsTheChoice_PropertyGridShowsItsObject()
        {
            frmFutChanger changer = null;
            t.Ui(() => changer = new frmFutChanger());
            t.Post(() => changer.ShowDialog(t.Main));
            t.Until(() => changer.Visible, "the futures changer");
            t.Ui(() =>
            {
                // By default: add the new one and delete the old, for expired futures only.
                Assert.False(changer.rbxOnlyAdd.Checked);
                Assert.False(changer.rbxAllFutures.Checked);
                changer.rbxOnlyAdd.PerformClick();
                changer.rbxAllFutures.PerformClick();
                Terminal.Get<NButton>(changer, "btnOk").PerformClick();
            });
            t.Until(() => !changer.Visible, "the futures changer to close");
            Assert.Equal(DialogResult.OK, changer.DialogResult);
            // The clicks must survive the close, since the caller reads the choice from the radio
            // buttons.
            Assert.True(changer.rbxOnlyAdd.Checked && changer.rbxAllFutures.Checked);

            var risk = new SmartX.Common.RiskManager.RiskSettings { Symbol = "SBER", Ticker = "SBER" };
            frmPropertyGrid editor = null;
            t.Ui(() => editor = new frmPropertyGrid { SelectedObject = risk });
            t.Post(() => editor.ShowDialog(t.Main));
            t.Until(() => editor.Visible, "the property grid");
            t.Ui(() =>
            {
                var grid = Terminal.Get<PropertyGrid>(editor, "propertyGrid1");
                Assert.Same(risk, grid.SelectedObject);
                // The grid's rows are searched from the root down, since the selected row may be
                // anywhere in the tree.
                var item = Items(grid.SelectedGridItem).First(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name == "Ticker");
                Assert.Equal("SBER", item.Value);
                editor.Close();
            });
        }

        /// <summary>
        /// Climbs to the root, then collects every item depth-first, each parent before its
        /// children.
        /// </summary>
        private static IEnumerable<GridItem> Items(GridItem item)
        {
            while (item.Parent != null) item = item.Parent;
            var all = new List<GridItem>();
            void Walk(GridItem i) { all.Add(i); foreach (GridItem c in i.GridItems) Walk(c); }
            Walk(item);
            return all;
        }
    }

    /// <summary>J27: the web panel.</summary>
    [Collection(TerminalCollection.Name)]
    public class WebPanelTests
    {
        private readonly Terminal t;

        public WebPanelTests(Terminal terminal) { t = terminal; }

        [Fact]
        public void WebPanel_OpensAsADocumentNavigates_AndItsAddressAndTitleSurviveAWorkspaceRoundTrip()
        {
            t.Connect();
            const string url = "http://127.0.0.1:9/market.html", title = "Обзор рынка";
            // The workspace file used for the save and load round trip.
            var file = Path.Combine(Terminal.Home, "web.workspace");
            // The current tab count is also the index the new tab will get.
            var tabs = t.Ui(() => t.Main.DockTabControl.TabPages.Count);
            t.Ui(() =>
            {
                t.Main.AddNewTab(null, EventArgs.Empty);
                t.Main.DockTabControl.SelectedIndex = tabs;
                t.Main.OpenUrl(url, title);
            });
            try
            {
                var panel = t.Ui(() => (DockPanel)t.Main.DockTabControl.TabPages[tabs].Controls[0]);
                t.Ui(() =>
                {
                    var web = panel.Contents.OfType<ctlWeb>().Single();
                    Assert.Equal(DockState.Document, web.DockState);
                    Assert.Equal(title, web.Text);
                    // Mono's browser is a null engine that keeps no address, so what shows is that the
                    // panel, made while connected, had its first connect (the one that navigates).
                    Assert.True(Terminal.Get<bool>(web, "wasConnected"));

                    // Opening a page of the same title again brings that panel forward, with its own address.
                    t.Main.OpenUrl("http://127.0.0.1:9/other.html", title);
                    // Opening the same title again brings forward the same panel, which keeps its
                    // first address.
                    Assert.Same(web, panel.Contents.OfType<ctlWeb>().Single());
                    Assert.Equal(url, web.Url);

                    // Saves, closes the panel, then loads it back: the loaded panel must keep the
                    // address, the title and the tab text.
                    panel.SaveAsXml(file);
                    web.DockHandler.Close();
                    Assert.Empty(panel.Contents.OfType<ctlWeb>());
                    panel.LoadFromXml(file, t.Main.DeserializeDockContent);
                    var loaded = panel.Contents.OfType<ctlWeb>().Single();
                    Assert.Equal(url, loaded.Url);
                    Assert.Equal(title, loaded.Title);
                    Assert.Equal(title, loaded.Text);
                });
            }
            finally
            {
                // Posted, because deleting a tab asks for confirmation in a message box, which the
                // next line closes before waiting for the tab count to go back.
                t.Post(() => t.Main.DeleteTab(null, EventArgs.Empty));
                t.CloseMessageBox();
                t.Until(() => t.Main.DockTabControl.TabPages.Count == tabs, "the tab to go");
            }
        }
    }
}
