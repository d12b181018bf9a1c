/*
 * Drives the running terminal through a shared Terminal to check its first window and the life of
 * a connection. StartAndConnectTests reads a snapshot taken when the program came up (AtStart,
 * keyed by "login", "menu", "toolbars" and "desktop ..." entries), then logs in and out.
 * ConnectionRuleTests checks the login dialog's servers, refused logins, the remembered password,
 * auto-reconnect and the server-time tooltip. Log checks count the lines first and skip that
 * count, since the log keeps lines from earlier tests. Both classes share one Terminal through the
 * xUnit collection, so each test opens the dialog or connects itself instead of assuming a state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Properties;
using Xunit;

namespace SmartX.Tests
{
    /// <summary>J1 and J2: the program's start, and connecting to the trading-server stand-in and disconnecting.</summary>
    [Collection(TerminalCollection.Name)]
    public class StartAndConnectTests
    {
        /// <summary>
        /// The Terminal of the collection, injected by xUnit; every test here works on the same
        /// running program, so a connection or setting left by one test is still there in the next.
        /// </summary>
        private readonly Terminal t;

        public StartAndConnectTests(Terminal terminal) { t = terminal; }

        [Fact]
        public void Start_OpensMainWindowWithMenuToolbarsTradingDesktopAndLoginDialog()
        {
            // AtStart maps a name to a '|'-joined list captured at start, so this test sees the
            // first window even when other tests have already run.
            var start = t.AtStart;
            Assert.Equal("Соединение", start["login"]);
            Assert.StartsWith("Файл|Вид|Счет|График|Настройки|Расширения|Помощь|", start["menu"]);
            // The toolbar names are sorted before the comparison, so only the set of toolbars
            // matters, not the order they were captured in.
            Assert.Equal(new[] { "m_ToolsCancelOrders", "m_ToolsChart", "m_ToolsChartObjects", "m_ToolsConnection", "m_ToolsInstrument" },
                start["toolbars"].Split('|').OrderBy(n => n));
            // Exactly one key may carry the "desktop " prefix, so an extra desktop would fail
            // here.
            Assert.Equal(new[] { "desktop Торговля" }, start.Keys.Where(k => k.StartsWith("desktop ")));
            Assert.Equal(new[] { "ctlData", "ctlLogView" }, start["desktop Торговля"].Split('|').OrderBy(n => n));
            Assert.StartsWith("SmartX ", t.Ui(() => t.Main.Text));
        }

        [Fact]
        public void Login_ConnectsShowsServerAndAccounts_DisconnectTakesItBack()
        {
            t.OpenLoginDialog();
            // WaitLog and Skip are given this count so they look only at lines this login wrote.
            var before = t.LogLines().Count;
            t.Login();
            t.WaitLog("Соединение установлено. Загружено 8 инструментов", before);
            // A dropped-connection line after the established one would mean the connection did
            // not hold.
            Assert.DoesNotContain("Соединение разорвано", t.LogLines().Skip(before));
            t.Until(() => t.LoginDialog == null, "the login dialog to close");
            t.Ui(() =>
            {
                Assert.Equal("127.0.0.1", Terminal.Get<ToolStripItem>(t.Main, "mainMenuServerInfo").Text);
                var account = Terminal.Get<ToolStripMenuItem>(t.Main, "mnuAccount").DropDownItems.Cast<ToolStripItem>().ToList();
                // The accounts start at index 8 of the account menu; item 8, the first account,
                // carries the four table entries checked next.
                Assert.Equal(new[] { "DEMO-10001", "DEMO-10002" }, account.Skip(8).Select(i => i.Text));
                Assert.Equal(new[] { "Заявки", "Сделки", "Открытые позиции", "Закрытые позиции" },
                    ((ToolStripMenuItem)account[8]).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            });
            // The server time runs in the menu bar from the timer.
            t.Until(() => DateTime.TryParseExact(t.Main.m_MainMenu.Items[t.Main.mainMenuServerTime].Text, "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)
                && Math.Abs((time - DateTime.Now).TotalSeconds) < 5, "the server time");

            // Recounted before disconnecting so the wait below can't be met by the line of an
            // earlier disconnect.
            before = t.LogLines().Count;
            t.Click("cmdDisconnect");
            t.WaitLog("Соединение разорвано", before);
            // After the disconnect the program brings the login dialog back by itself; the test
            // only waits for it.
            t.Until(() => t.LoginDialog != null, "the login dialog");
            Assert.False(t.Connected);
            Assert.Equal("", t.Ui(() => Terminal.Get<ToolStripItem>(t.Main, "mainMenuServerInfo").Text));
        }
    }

    /// <summary>The rules the start and the connection rest on.</summary>
    [Collection(TerminalCollection.Name)]
    public class ConnectionRuleTests
    {
        private readonly Terminal t;

        public ConnectionRuleTests(Terminal terminal) { t = terminal; }

        /// <summary>
        /// Callers must have the login dialog open, since it is the owner Find searches.
        /// </summary>
        private string DialogMessage() => t.Ui(() => Terminal.Find<Label>(t.LoginDialog, "lblMessage").Text);

        [Fact]
        public void LoginDialog_ListsTheCustomServersOfTheSettings_WithTheCheckedOneSelected()
        {
            t.OpenLoginDialog();
            t.Ui(() =>
            {
                var servers = Terminal.Find<NComboBox>(t.LoginDialog, "txtServer");
                Assert.True(servers.Visible);
                Assert.Equal(new[] { "Брокерский", "127.0.0.1 (Test)" }, Enumerable.Range(0, servers.Items.Count).Select(i => servers.Items[i].Text));
                // Index 1, the test server entry, is the one checked in the settings.
                Assert.Equal(1, servers.SelectedIndex);
            });
        }

        [Fact]
        public void WrongPassword_IsRefusedWithItsMessage()
        {
            t.OpenLoginDialog();
            var before = t.LogLines().Count;
            t.Login(password: "wrong");
            // The log line carries the server's error code, while the dialog shows the readable
            // message checked below.
            t.WaitLog("Ошибка соединения: -1002", before);
            t.Until(() => t.LoginDialog != null, "the login dialog");
            Assert.Equal("Неверное имя пользователя или пароль", DialogMessage());
            Assert.False(t.Connected);
        }

        [Fact]
        public void EmptyUserOrPassword_IsRefusedBeforeConnecting()
        {
            t.OpenLoginDialog();
            var before = t.LogLines().Count;
            // Each empty field is refused with a message box; CloseMessageBox closes it and
            // returns its text for the comparison.
            t.Login(user: "");
            Assert.Equal("Имя пользователя не может быть пустым!", t.CloseMessageBox());
            t.Login(password: "");
            Assert.Equal("Пароль не может быть пустым!", t.CloseMessageBox());
            Assert.NotNull(t.LoginDialog);
            // No connect attempt since the count taken above proves both refusals happened before
            // the network side.
            Assert.DoesNotContain(t.LogLines().Skip(before), l => l.StartsWith("Try connecting"));
        }

        [Fact]
        public void RememberPassword_KeepsItEncryptedAndFillsTheDialogWithIt()
        {
            t.OpenLoginDialog();
            t.Login(savePassword: true);
            t.Until(() => t.Connected, "the connection");
            // The stored value must differ from the plain password yet decrypt back to it with the
            // user name as the key.
            var stored = Settings.Default.Password;
            Assert.NotEqual(Terminal.Password, stored);
            Assert.Equal(Terminal.Password, Cryptography.Decrypt(stored, Terminal.User));
            var file = Directory.GetFiles(Terminal.Home, "user.config", SearchOption.AllDirectories).Single();
            Assert.Contains(stored, File.ReadAllText(file));
            // The user name's own value element is removed first, so a user name equal to the
            // password cannot trip the check.
            Assert.DoesNotContain("<value>" + Terminal.Password + "</value>", File.ReadAllText(file).Replace("<value>" + Terminal.User + "</value>", ""));

            t.OpenLoginDialog();
            Assert.Equal(Terminal.Password, t.Ui(() => Terminal.Find<TextBox>(t.LoginDialog, "txtPassword").Text));
            // Logging in again with the box unchecked must clear the stored password to an empty
            // string.
            t.Login(savePassword: false);
            t.Until(() => t.Connected, "the connection");
            Assert.Equal("", Settings.Default.Password);
        }

        [Fact]
        public void AutoReconnect_ConnectsAgainAfterTheServerDropsTheConnection()
        {
            t.OpenLoginDialog();
            t.Login(savePassword: true);
            t.Until(() => t.Connected, "the connection");
            // A small interval so the reconnect comes within the waits below; it is set after the
            // first login.
            Settings.Default.AutoReconnectInterval = 1;
            var before = t.LogLines().Count;
            // The three waits follow the log through the drop, the first reconnect attempt and the
            // new connection, all counted from the same start.
            t.RestartServer();
            t.WaitLog("Соединение разорвано", before);
            t.WaitLog("Попытка соединения 1...", before);
            t.WaitLog("Соединение установлено", before);
            t.Until(() => t.Connected && t.LoginDialog == null, "the connection");
        }

        [Fact]
        public void ServerTimeItem_ShowsTheConnectionInfoOnHover()
        {
            t.Connect();
            var tip = t.Ui(() =>
            {
                var item = t.Main.m_MainMenu.Items[t.Main.mainMenuServerTime];
                // OnMouseHover is protected on ToolStripItem, so it is invoked by reflection to
                // make the item fill its tooltip as a real hover would.
                typeof(ToolStripItem).GetMethod("OnMouseHover", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { EventArgs.Empty });
                return item.ToolTipText;
            });
            // Sizes may be whole or decimal with their unit; the received part also allows the
            // largest unit.
            Assert.Matches(@"^Передано: \d+(\.\d+)? (б|Кб)\r\nПринято: \d+(\.\d+)? (б|Кб|Мб)\r\nPING: ", tip);
            Assert.DoesNotContain("Не подключено", tip);
        }
    }
}
