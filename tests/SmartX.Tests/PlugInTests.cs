using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using SmartX.Controls;
using SmartX.Forms;
using SmartX.PlugIns;
using Xunit;

namespace SmartX.Tests
{
    /// <summary>
    /// J28 and J29: plug-ins installed from the plug-in index, and the update, against the update and plug-in
    /// host stand-in, which every web request of the test process reaches as its proxy (as http_proxy gives
    /// it to a run of the program).
    /// </summary>
    [Collection(TerminalCollection.Name)]
    public class PlugInAndUpdateTests
    {
        private static UpdateHost.Host host;

        /// <summary>Before the program starts, so that its update check at start goes through the host too.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void StartUpdateHost()
        {
            host = new UpdateHost.Host();
            host.Start(0);
            WebRequest.DefaultWebProxy = host.Proxy;
        }

        private readonly Terminal t;

        public PlugInAndUpdateTests(Terminal terminal) { t = terminal; }

        [Fact]
        public void PlugIn_InstalledFromIndex_IsListedInPlugInsMenuAndOpens()
        {
            t.Click("mnuInstallPlugins");
            t.Until(() => Application.OpenForms.OfType<frmInstallPlugIns>().Any(f => f.Visible), "the plug-in manager");
            var manager = t.Ui(() => Application.OpenForms.OfType<frmInstallPlugIns>().Single());
            var card = t.Ui(() => manager.Controls.Find("ctlPlugInView", true).Cast<CtlPlugInView>().Single());
            t.Post(() => Terminal.Find<Button>(card, "btnAction").PerformClick());
            Assert.Contains("'Hello' успешно установлено", t.CloseMessageBox());
            t.Ui(() => manager.Close());
            Assert.True(File.Exists(PlugInManager.PlugInUserPath + "HelloPlugIn.dll"));

            var menu = Terminal.Get<ToolStripMenuItem>(t.Main, "mnuPlugIns");
            t.Until(() => menu.DropDownItems.Cast<ToolStripItem>().Any(i => i.Text == "Hello"), "Hello in the Plug-ins menu");
            t.Post(() => menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Hello").PerformClick());
            t.Until(() => Application.OpenForms.OfType<WindowPlugIn>().Any(f => f.Visible && f.Text == "Hello"), "the Hello window");
            t.Ui(() => Application.OpenForms.OfType<WindowPlugIn>().Single().Close());
        }

        [Fact]
        public void Update_CheckFindsNewerVersion_InstallFetchesTheUpdater_WhichStartsOnClose()
        {
            t.Until(() => t.Main.m_MainMenu.Items.OfType<frmMain.UpdMenuItem>().Any(), "the update item in the menu bar");
            Assert.True(frmMain.NeedUpdate());

            t.Post(() => t.Main.m_MainMenu.Items.OfType<frmMain.UpdMenuItem>().Single().PerformClick());
            Assert.Contains("необходимо закрыть SmartX", t.CloseMessageBox(DialogResult.No));
            Assert.False(frmMain.NeedStartUpdater());

            // What the program does once its window has closed after a Yes.
            frmMain.StartUpdater();
            var log = Path.Combine(Application.UserAppDataPath, "Temp", "SmxUpdateService.log");
            t.Until(() => File.Exists(log), "the updater's log");
            Assert.Contains("-update3 http://smartxupdate.broker.example/sx6/" + (System.Environment.Is64BitProcess ? "x64/ " : "") + Application.StartupPath,
                File.ReadAllText(log));
        }
    }
}
