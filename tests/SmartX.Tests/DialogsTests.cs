using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Controls;
using SmartX.Controls.Docking;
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

        /// <summary>The server posts a personal message to the demo user, as it does for a welcome or a fill.</summary>
        private void PostPersonal(string body)
        {
            var users = Terminal.Get<System.Collections.IDictionary>(t.Server, "users");
            typeof(TradeServer.Server).GetMethod("PostMessage", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(t.Server, new[] { users[Terminal.User], "ADMIN_EMAIL", "Проверка", body });
        }

        private static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

        [Fact]
        public void BrokerMessages_ShowTodaysHistoryAndANewMessageOnceNewestOnTop()
        {
            t.Connect();
            var panel = t.Ui(() => Terminal.Get<ctlIQMessages>(t.Main, "iqMessages"));
            var text = t.Ui(() => Terminal.Get<RichTextBox>(panel, "nTextBox1"));
            t.Click("mnuIQMessages");
            t.Until(() => text.Text.Contains("Соединение с торговым сервером установлено."), "the welcome message");

            var body = "Плановые работы " + Guid.NewGuid().ToString("N");
            PostPersonal(body);
            t.Until(() => text.Text.Contains(body), "the new message");
            t.Ui(() =>
            {
                Assert.Equal(1, Count(text.Text, body));
                Assert.Equal(1, Count(text.Text, "Соединение с торговым сервером установлено."));
                Assert.True(text.Text.IndexOf(body) < text.Text.IndexOf("Соединение с торговым сервером установлено."));
                Assert.StartsWith("Техническая служба (", text.Text);
                Assert.False(panel.IsHidden);
                panel.Hide();
            });
        }

        [Fact]
        public void News_ListsEachPriceCrossingOnceNewestFirst_WithItsText()
        {
            t.Connect();
            t.Click("mnuNews");
            var news = t.Ui(() => ((DockPanel)t.Main.DockTabControl.SelectedTab.Controls[0]).Contents.OfType<ctlNews>().Single());
            var list = t.Ui(() => Terminal.Get<ListView>(news, "listNews"));
            try
            {
                var sber = Terminal.Get<System.Collections.IDictionary>(t.Server, "secs")["SBER"];
                var open = Terminal.Get<double>(sber, "Open");
                // The price jumps 1.5% above the session open and reverts: up through +1%, then back below it.
                t.Server.SetPrice("SBER", open * 1.015);
                t.Until(() => list.Items.Cast<ListViewItem>().Any(i => i.SubItems[1].Text == "Сбербанк: ниже +1% от открытия"), "the news of the return", 10);
                t.Ui(() =>
                {
                    var titles = list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).Where(s => s.StartsWith("Сбербанк")).ToList();
                    Assert.Equal(new[] { "Сбербанк: ниже +1% от открытия", "Сбербанк: выше +1% от открытия" }, titles.Take(2));
                    Assert.Equal(titles.Count, titles.Distinct().Count() + titles.Count(s => s == titles[0]) - 1 + titles.Count(s => s == titles[1]) - 1);
                    list.Items[list.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text.StartsWith("Сбербанк: выше")).Index].Selected = true;
                    Assert.Matches(@"^Сбербанк: выше \+1% от открытия\r?\n\r?\nСбербанк \(SBER\): цена [\d.]+ поднялась выше уровня \+1% от цены открытия [\d.]+ \(изменение \+1\.\d\d%\)\.$",
                        Terminal.Get<RichTextBox>(news, "textBody").Text);
                });

                // A reconnect reloads today's news from the server's history: the same items, once each.
                var count = t.Ui(() => list.Items.Count);
                t.OpenLoginDialog();
                t.Connect();
                t.Until(() => list.Items.Count == count, "the news history");
                Assert.Equal(count, t.Ui(() => list.Items.Cast<ListViewItem>().Select(i => (long)i.Tag).Distinct().Count()));
            }
            finally
            {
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
            var v = typeof(frmMain).Assembly.GetName().Version;
            var date = new FileInfo(typeof(frmMain).Assembly.Location).LastWriteTime;
            t.Ui(() =>
            {
                Assert.Equal($"версия {v.Major}.{v.Minor}.{v.Build} от {date:dd.MM.yyyy} года", Terminal.Get<Label>(about, "label_version").Text);
                about.Close();
            });
        }

        [Fact]
        public void IntValue_UnchangedIsCancel_OutOfRangeShowsTheRange_InsideIsOk()
        {
            // The user types a value and presses OK: the box is validated as the focus leaves it.
            void Enter(frmIntValue dialog, string text) => t.Post(() =>
            {
                var box = Terminal.Get<NumericUpDown>(dialog, "npd_value");
                box.Text = text;
                typeof(frmIntValue).GetMethod("npd_value_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { box, new KeyEventArgs(Keys.D0) });
                dialog.ValidateChildren();
                if (dialog.Visible && dialog.DialogResult == DialogResult.None)
                    Terminal.Get<NButton>(dialog, "btnOK").PerformClick();
            });

            frmIntValue Show(decimal value)
            {
                frmIntValue dialog = null;
                t.Ui(() => dialog = new frmIntValue(1, 60, value, 1, 0));
                t.Post(() => dialog.ShowDialog(t.Main));
                t.Until(() => dialog.Visible, "the number dialog");
                return dialog;
            }

            var same = Show(10);
            Enter(same, "10");
            t.Until(() => !same.Visible, "the dialog to close");
            Assert.Equal(DialogResult.Cancel, same.DialogResult);

            var outside = Show(10);
            Enter(outside, "60");
            Assert.Equal("Не изменено. Введенное значение вне диапазона\r\n(2-59)", t.CloseMessageBox());
            t.Until(() => !outside.Visible, "the dialog to close");
            Assert.Equal(DialogResult.Cancel, outside.DialogResult);
            Assert.Equal(10, t.Ui(() => outside.Value));

            var inside = Show(10);
            Enter(inside, "25");
            t.Until(() => !inside.Visible, "the dialog to close");
            Assert.Equal(DialogResult.OK, inside.DialogResult);
            Assert.Equal(25, t.Ui(() => inside.Value));
        }

        [Fact]
        public void StringValue_RenamesTheTab_EmptyTextKeepsItOpen()
        {
            var old = t.Ui(() => t.Main.DockTabControl.SelectedTab.Text);
            t.Post(() => t.Main.RenameTab(null, EventArgs.Empty));
            var dialog = OpenDialog<frmStringValue>();
            t.Ui(() =>
            {
                Assert.Equal(old, dialog.Value);
                dialog.Value = "";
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
            t.Ui(() => t.Main.DockTabControl.SelectedTab.Text = old);
        }

        [Fact]
        public void AskForClosing_ShowsOneGroupPerReason_AnEmptyReasonAsNoDescription()
        {
            t.Ui(() =>
            {
                using (var dialog = new frmAskForClosing())
                {
                    dialog.SetMessages(new[]
                    {
                        new KeyValuePair<string, string>("График SBER", "Есть несохраненные линии"),
                        new KeyValuePair<string, string>("График SBER", ""),
                    });
                    var list = Terminal.Get<ListView>(dialog, "nListView1");
                    Assert.Equal(new[] { "График SBER", "График SBER" }, list.Groups.Cast<ListViewGroup>().Select(g => g.Header));
                    Assert.Equal(new[] { "Есть несохраненные линии", "Описание отсутствует" },
                        list.Groups.Cast<ListViewGroup>().Select(g => g.Items.Cast<ListViewItem>().Single().Text));
                }
            });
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
            var file = Path.Combine(Terminal.Home, "web.workspace");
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
                t.Post(() => t.Main.DeleteTab(null, EventArgs.Empty));
                t.CloseMessageBox();
                t.Until(() => t.Main.DockTabControl.TabPages.Count == tabs, "the tab to go");
            }
        }
    }
}
