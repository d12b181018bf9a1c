using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Controls;
using SmartX.Controls.Docking;
using SmartX.Forms;
using SmartX.Properties;
using Xunit;

[assembly: SmartX.Tests.ResetTerminal]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace SmartX.Tests
{
    /// <summary>
    /// The tests that run the whole program share one terminal and run one at a time.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class TerminalCollection : ICollectionFixture<Terminal>
    {
        public const string Name = "Terminal";
    }

    /// <summary>Before each test of the terminal's collection: <see cref="Terminal.Reset"/>.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResetTerminalAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo methodUnderTest)
        {
            if (Terminal.Current != null && methodUnderTest.DeclaringType.GetCustomAttributesData().Any(a =>
                a.AttributeType == typeof(CollectionAttribute) && (string)a.ConstructorArguments[0].Value == TerminalCollection.Name))
                Terminal.Current.Reset();
        }
    }

    /// <summary>
    /// The program as a user starts it: Program.Main on its own STA thread (under the test's X
    /// display), with a trading-server stand-in on a free loopback port and the user settings of
    /// someone who has set that server up in Preferences (custom server 127.0.0.1 and the port,
    /// checked; no saved login). The login dialog is open when the constructor returns.
    /// The settings, workspaces and caches of this test process live in a folder of their own.
    /// </summary>
    public sealed class Terminal : IDisposable
    {
        public const string User = "demo", Password = "demo", ServerName = "Test";
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "smartx-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);

        public TradeServer.Server Server { get; private set; } = new TradeServer.Server(null, 50);
        public readonly int Port;
        private readonly Thread ui;

        /// <summary>Before any test code runs: the per-user folders of Settings, Application.UserAppDataPath and caches.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void IsolateUserFolders()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, "data"));
            // Folders of earlier runs whose process is gone.
            foreach (var dir in Directory.GetDirectories(Path.GetTempPath(), "smartx-tests-*"))
            {
                try { System.Diagnostics.Process.GetProcessById(int.Parse(dir.Substring(dir.LastIndexOf('-') + 1))); }
                catch (ArgumentException) { try { Directory.Delete(dir, true); } catch (IOException) { } }
            }
        }

        public Terminal()
        {
            Port = Server.Start(0);
            var settings = Settings.Default;
            settings.ConnectionInfoXml = $"<Items><SmartXConnectionInfo><Name>{ServerName}</Name><Checked>true</Checked>" +
                $"<Server>127.0.0.1</Server><Port>{Port}</Port><IsCustom>true</IsCustom></SmartXConnectionInfo></Items>";
            settings.Username = "";
            settings.Password = "";
            settings.Save();

            var main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            ui = new Thread(() => main.Invoke(null, null)) { IsBackground = true, Name = "SmartX UI" };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            var deadline = DateTime.Now.AddSeconds(60);
            while (Program.MainForm == null || !Program.MainForm.IsHandleCreated)
            {
                Assert.True(DateTime.Now < deadline && ui.IsAlive, "the main window did not open");
                Thread.Sleep(20);
            }
            Until(() => LoginDialog != null, "the login dialog");
            AtStart = View();
            Current = this;
        }

        /// <summary>The running terminal, once started.</summary>
        public static Terminal Current { get; private set; }

        /// <summary>
        /// What the start showed, before any test changed it, as a user reads it: "login" the login
        /// dialog's title, "menu" the menu bar, "toolbars" the names of the visible toolbars and
        /// "desktop NAME" the windows of each desktop (type names, joined by '|').
        /// </summary>
        public readonly Dictionary<string, string> AtStart;

        public Dictionary<string, string> View() => Ui(() =>
        {
            var view = new Dictionary<string, string>
            {
                ["login"] = LoginDialog?.Text,
                ["menu"] = string.Join("|", Main.m_MainMenu.Items.Cast<ToolStripItem>().Select(i => i.Text)),
                ["toolbars"] = string.Join("|", Main.Controls.OfType<ToolStripPanel>().SelectMany(p => p.Controls.OfType<ToolStrip>()).Where(s => s.Visible).Select(s => s.Name)),
            };
            for (var i = 0; i < Main.DockTabControl.TabPages.Count; i++)
                view["desktop " + Main.DockTabControl.TabPages[i].Text] = string.Join("|", ((DockPanel)Main.DockTabControl.TabPages[i].Controls[0]).Contents.Select(c => c.GetType().Name));
            return view;
        });

        internal frmMain Main => Program.MainForm;

        /// <summary>The server drops every connection and listens again on the same port.</summary>
        public void RestartServer()
        {
            Server.Stop();
            Server = new TradeServer.Server(null, 50);
            Server.Start(Port);
        }

        /// <summary>Runs on the UI thread without waiting: for clicks that open a modal dialog.</summary>
        public void Post(Action action) => Main.BeginInvoke(action);

        /// <summary>Clicks a toolbar button or menu item of the main window, by its field name.</summary>
        public void Click(string item) => Post(() => Get<ToolStripItem>(Main, item).PerformClick());

        /// <summary>The X server's mouse and keyboard, as the user drives them (xdotool's commands).</summary>
        public static void Xdotool(string args)
        {
            using (var x = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                x.WaitForExit();
        }

        /// <summary>Runs on the UI thread and waits for it.</summary>
        public T Ui<T>(Func<T> func)
        {
            if (!Main.InvokeRequired) return func();
            var call = System.Threading.Tasks.Task.Run(() => (T)Main.Invoke(func));
            if (!call.Wait(TimeSpan.FromSeconds(30)))
                Assert.Fail("the UI thread is blocked (a modal dialog opened by Ui instead of Post?)");
            return call.Result;
        }

        public void Ui(Action action) => Ui(() => { action(); return true; });

        /// <summary>Waits, with the UI running, until the condition (checked on the UI thread) holds.</summary>
        public void Until(Func<bool> condition, string what, int seconds = 20)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (!Ui(condition))
            {
                if (DateTime.Now > deadline)
                    Assert.Fail("timed out waiting for " + what + "; open boxes: " + string.Join(" / ", MessageBoxes()) + "; log: " + string.Join(" / ", LogLines()));
                Thread.Sleep(20);
            }
        }

        /// <summary>A private or internal member of an object (or of a type, for a static one).</summary>
        public static T Get<T>(object owner, string name)
        {
            var type = owner as Type ?? owner.GetType();
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            for (; type != null; type = type.BaseType)
            {
                var field = type.GetField(name, all);
                if (field != null) return (T)field.GetValue(owner is Type ? null : owner);
                var property = type.GetProperty(name, all);
                if (property != null) return (T)property.GetValue(owner is Type ? null : owner);
            }
            throw new MissingMemberException(name);
        }

        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>The open login dialog (not its wait view), or null.</summary>
        internal frmDataLogin LoginDialog => Ui(() =>
        {
            var form = Get<frmDataLogin>(typeof(frmDataLogin), "form");
            return form != null && form.Visible && form.cmdOK.Visible ? form : null;
        });

        /// <summary>Fills the open login dialog as a user does, picks the custom server and presses OK.</summary>
        public void Login(string user = User, string password = Password, bool savePassword = true)
        {
            var dialog = LoginDialog ?? throw new InvalidOperationException("no login dialog");
            Ui(() =>
            {
                Find<TextBox>(dialog, "txtUsername").Text = user;
                Find<TextBox>(dialog, "txtPassword").Text = password;
                Find<CheckBox>(dialog, "cbxSavePswd").Checked = savePassword;
                var servers = Find<NComboBox>(dialog, "txtServer");
                servers.SelectedIndex = Enumerable.Range(0, servers.Items.Count).First(i => servers.Items[i].Text.StartsWith("127.0.0.1"));
            });
            Post(() => dialog.cmdOK.PerformClick());
        }

        public bool Connected => Ui(() => Program.DataManager.Connected);

        /// <summary>Connected as demo/demo, from whatever state the last test left.</summary>
        public void Connect()
        {
            if (Connected) return;
            OpenLoginDialog();
            Login();
            Until(() => Program.DataManager.Connected && LoginDialog == null, "the connection");
        }

        /// <summary>Disconnected with the login dialog open, as the toolbar's Disconnect or Connect button leaves it.</summary>
        public void OpenLoginDialog()
        {
            if (LoginDialog != null) return;
            if (Connected)
            {
                Click("cmdDisconnect");
                Until(() => !Program.DataManager.Connected, "the disconnect");
            }
            else
                Click("cmdConnect");
            Until(() => LoginDialog != null, "the login dialog");
        }

        /// <summary>The log window's lines, oldest first.</summary>
        public List<string> LogLines() => Ui(() => Get<ctlLogView>(Main, "logView").OutputWindow1.m_ListAlerts.Items.Cast<ListViewItem>()
            .OrderBy(i => (DateTime)i.Tag).Select(i => i.SubItems[1].Text).ToList());

        /// <summary>Waits for a log line, written after the given count of lines, that contains the text.</summary>
        public string WaitLog(string text, int after = 0, int seconds = 20)
        {
            Until(() => LogLines().Skip(after).Any(l => l.Contains(text)), "log line '" + text + "'", seconds);
            return LogLines().Skip(after).First(l => l.Contains(text));
        }

        /// <summary>The texts of the message boxes now open.</summary>
        public List<string> MessageBoxes() => Main.IsHandleCreated ? Ui(() => Application.OpenForms.Cast<Form>()
            .Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).Select(f => Get<string>(f, "msgbox_text")).ToList()) : new List<string>();

        /// <summary>Waits for a message box, closes it with the given answer and returns its text.</summary>
        public string CloseMessageBox(DialogResult answer = DialogResult.OK)
        {
            Until(() => MessageBoxes().Count > 0, "a message box");
            return Ui(() =>
            {
                var box = Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                var text = Get<string>(box, "msgbox_text");
                box.DialogResult = answer;
                return text;
            });
        }

        /// <summary>
        /// Before each test of the collection (ResetTerminal): cancels the message boxes and other modal
        /// dialogs an earlier test left open, innermost first (the login dialog stays), so that one
        /// failed test does not take the next ones with it.
        /// </summary>
        public Terminal Reset()
        {
            for (var i = 0; i < 10; i++)
            {
                var open = Ui(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !(f is frmDataLogin)));
                if (open == null) break;
                Ui(() => open.DialogResult = DialogResult.Cancel);
                Until(() => !open.Visible, "the dialog " + open.Text + " to close", 5);
            }
            return this;
        }

        public void Dispose()
        {
            Settings.Default.SaveWorkspaceOnClose = true;
            Post(Main.Close);
            var deadline = DateTime.Now.AddSeconds(20);
            while (ui.IsAlive && DateTime.Now < deadline)
            {
                // Closing asks about the open positions and orders that tests left: OK.
                try { if (MessageBoxes().Count > 0) CloseMessageBox(DialogResult.OK); }
                catch (Exception) { }
                ui.Join(100);
            }
            Server.Stop();
        }
    }
}
