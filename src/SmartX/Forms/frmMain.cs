/*
 * Main terminal window: it holds the tabbed dock panels, menus and toolbars, and routes chart,
 * workspace, log and connection commands to the active chart, the data manager and helper windows.
 * A periodic timer tick is collapsed into one pending call on the UI thread. That call processes
 * the data manager on every tick, and on every guiTimerMultiplier-th tick it raises the GUI update
 * event, throttles the connection check or tries to reconnect. The static update helpers use the
 * shared UpdInfo object both as a lock and as a store. NeedUpdate reads the remote update
 * manifest, InitAutoUpdate fetches the updater and sets a flag that NeedStartUpdater reads, and
 * StartUpdater runs the extracted updater. Chart commands do nothing while no chart is active.
 */
namespace SmartX.Forms
{
    using SmartX.Common;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using log4net;
    using PelraTro.Lang;
    using SmartX.Controls;
    using SmartX.Controls.Docking;
    using SmartX.Controls.BranoRel;
    using SmartX.Controls.TableControl;
    using SmartX.Controls.Trading;
    using SmartX.Notifications;
    using SmartX.PlugIns;
    using SmartX.Properties;

    /// <summary>Главное окно прилоежния</summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    [SmartAssembly.Attributes.DoNotObfuscateControlFlow]
    internal partial class frmMain : TerminalForm
    {
        private const string DefaultWorkspace = "default.workspace";
        /// <summary>
        /// Minimum number of seconds between two connection checks while connected;
        /// OnMainTimerWorkInternal moves nextConnectionCheck forward by this amount.
        /// </summary>
        private readonly int connectionCheckPeriodSec;
        private readonly int globalTimerCommandIndex;
        /// <summary>
        /// Number of main timer ticks per GUI tick: with a value of 5, the data manager is
        /// processed on every tick, but update events and connection handling run only on every
        /// fifth tick.
        /// </summary>
        private readonly int guiTimerMultiplier;
        private readonly ctlData ctlData;
        /// <summary>
        /// Window that receives messages; ShowAlertMessage uses the null-conditional operator, so
        /// messages are dropped while this is still null.
        /// </summary>
        private readonly ctlIQMessages iqMessages;
        private readonly ctlLogView logView;
        /// <summary>
        /// Set when a timer tick has posted work to the UI thread and cleared when that work
        /// starts, so at most one pending work item is queued however fast the timer fires.
        /// </summary>
        private bool formBusy;
        /// <summary>
        /// Target of every chart toolbar and menu command; each handler returns at once when it is
        /// null.
        /// </summary>
        private ctlChart activeChart;
        /// <summary>
        /// Created on first use in mnuPreferences_Click and reused for later openings, so the
        /// dialog keeps its state between calls.
        /// </summary>
        private FrmPreferences frmPreferences;
        private ctlPortfolioInfo portfolioInfo;
        public string style;
        public ClosedByUser mClosedByUser;
        /// <summary>
        /// Earliest time at which the next connection check may run; ticks before it return early.
        /// </summary>
        private DateTime nextConnectionCheck;
        /// <summary>
        /// Counts ticks since the last GUI tick; it is reset to zero each time it reaches
        /// guiTimerMultiplier.
        /// </summary>
        private int timerTickCounterShort;
        private readonly ToolStripMenuItem cmd_add;
        private ToolStripMenuItem cmd_ren;
        private ToolStripMenuItem cmd_del;
        public bool connectCancelClick;
        public int mainMenuServerTime;
        public static string VersionString;
        private string ClientTitle;
        private int _currentHeight;

        private ToolStrip loc_pos;
        internal BackgroundWorker BackgroundWorker1;
        private ToolStrip m_ToolsConnection;
        public MenuStrip m_MainMenu;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuNewWorkspace;
        private ToolStripMenuItem mnuFileSave;
        private ToolStripMenuItem mnuFileSaveAs;
        private ToolStripMenuItem mnuView;
        private ToolStripMenuItem mnuFileLoad;
        private ToolStripMenuItem mnuFileWorkspaces;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mnuFileClose;
        private ToolStripMenuItem mnuStyle;
        private ToolStripMenuItem mnuOfficeBlue;
        private ToolStripMenuItem mnuOfficeSilver;
        private ToolStripMenuItem mnuWindowsVista;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem mnuQuotes;
        private ToolStripMenuItem mnuAlerts;
        private ToolStripMenuItem mnu_Logs;
        private ToolStripMenuItem mnuNews;
        private ToolStripMenuItem mnuIQMessages;
        private ToolStripMenuItem mnuAccount;
        private ToolStripMenuItem mnuOrder;
        private ToolStripMenuItem mnuPortfInfo;
        private ToolStripMenuItem mnuChart;
        private ToolStripMenuItem mnuSaveChartImage;
        private ToolStripMenuItem mnuSaveChartTemplate;
        private ToolStripMenuItem mnuChartLoadTemplate;
        private ToolStripMenuItem mnuChartExportExcel;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem mnuChartPrint;
        private ToolStripMenuItem mnuPreferences;
        /// <summary>
        /// UpdatePlugInButtons keeps the first two drop-down items of this menu and rebuilds
        /// everything after them.
        /// </summary>
        private ToolStripMenuItem mnuPlugIns;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuSettingsCommon;
        private ToolStripMenuItem mnuSettingsConnection;
        private ToolStripMenuItem mnuSettingsDesign;
        private ToolStripMenuItem mnuSettingsChart;
        private ToolStripMenuItem mnuSettingsTrade;
        private ToolStripMenuItem mnuSettingsRisks;
        private ToolStripMenuItem mnuSettingsStopMarket;
        private ToolStripMenuItem mnuSettingsStakanTrade;
        private ToolStripMenuItem mnuSettingsHotKey;
        private ToolStripMenuItem mnuHelpHelp;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem mnuHelpAbout;
        private ToolStripButton cmdConnect;
        private ToolStripButton cmdDisconnect;
        private ToolStripSeparator toolStripSeparator25;
        private ToolStripButton cmdSaveWorkspace;
        private ToolStripButton cmdLoadWorkspace;
        private ToolStripSeparator toolStripSeparator35;
        private ToolStripButton cmdQuotes;
        private ToolStripButton cmdAlerts;
        private ToolStripButton cmdLogs;
        private ToolStripButton cmdNews;
        private ToolStripButton cmdIQMessages;
        private ToolStripButton cmdPortfInfo;
        private ToolStripButton cmdAddOrder;
        private ToolStrip m_ToolsChart;
        private ToolStripButton cmdChartProperties;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton cmdZoomIn;
        private ToolStripButton cmdZoomOut;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton cmdChartToExcel;
        private ToolStripButton cmdChartPrint;
        private ToolStrip m_ToolsChartObjects;
        private ToolStripButton cmdIndicator;
        private ToolStripButton cmdTrendLine;
        private ToolStripButton cmdChannel;
        private ToolStripButton cmdHorLine;
        private ToolStripButton cmdVertLine;
        private ToolStripButton cmdFibo;
        private ToolStripButton cmdFiboFan;
        private ToolStripButton cmdFiboArcs;
        private ToolStripButton cmdFiboExpansion;
        private ToolStripButton cmdFiboTimeZones;
        private ToolStripButton cmdRectangle;
        private ToolStripButton cmdText;
        private ToolStripButton cmdCycleLines;
        private ToolStripButton cmdGoToEnd;
        private ToolStripPanel m_ToolPanelTop;
        private ToolStripMenuItem mnuToolBars;
        private ToolStripMenuItem mnuToolBarsConnection;
        private ToolStripMenuItem mnuToolBarsWorkspace;
        private ToolStripMenuItem mnuToolBarsWindows;
        public ToolStripMenuItem mnuToolBarsChart;
        private ToolStripMenuItem mnuToolBarsChartObjects;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton cmdChartStyleLine;
        private ToolStripButton cmdChartStyleBars;
        private ToolStripButton cmdChartStyleCandles;
        private ToolStrip m_ToolsInstrument;
        private ToolStripSplitButton cmdInstrumentChange;
        private ToolStripSplitButton cmdTabChange;
        private ToolStripSplitButton cmdTimeFrame;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem mnuToolBarsInstrument;
        private ToolStripMenuItem mnuToolBarsPortfolio;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripButton cmdGoRight;
        private ToolStripButton cmdGoLeft;
        private ToolStripButton cmdVZoomIn;
        private ToolStripButton cmdVZoomOut;
        private ToolStripButton cmdVAutoScale;
        private ToolStripButton cmdCrosshair;
        private ToolStripMenuItem mnuChartCreate;
        private ToolStripMenuItem mnuChartProperties;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem MnuChartCandles;
        private ToolStripMenuItem mnuChartBars;
        private ToolStripMenuItem mnuChartLine;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem mnuChartHZoomIn;
        private ToolStripMenuItem mnuChartHZoomOut;
        private ToolStripMenuItem mnuChartVZoomIn;
        private ToolStripMenuItem mnuChartVZoomOut;
        private ToolStripMenuItem mnuChartVAutoScale;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem mnuChartGoLeft;
        private ToolStripMenuItem mnuChartGoRight;
        private ToolStripMenuItem mnuChartGoToEnd;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripButton cmdObjectClone;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem mnuObjectClone;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripButton cmdBarWidthMinus;
        private ToolStripButton cmdBawWidthPlus;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripMenuItem mnuSwithCulture;
        private ToolStripMenuItem mnuLonghornBlack;
        private ToolStripMenuItem toolStripMenuItemAllMyOrders;
        private ToolStripMenuItem toolStripMenuItemAllMyTrades;
        private ToolStripMenuItem toolStripMenuItemAllMyOpenPos;
        private ToolStripMenuItem toolStripMenuItemAllMyClosePos;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripMenuItem mnuSettingsSounds;
        private ToolStripMenuItem mnuTabs;
        private ToolStripMenuItem mnuToolBarsTabAdd;
        private ToolStripMenuItem mnuToolBarsTabRename;
        private ToolStripMenuItem mnuToolBarsTabDel;
        private Nevron.UI.WinForm.Controls.NTabPage m_TabTrPanel;
        public Nevron.UI.WinForm.Controls.NTabControl DockTabControl;
        private ToolStripMenuItem mnuCancelOrders;
        private ToolStrip m_ToolsCancelOrders;
        private ToolStripButton mnuCancelAll;
        private ToolStripButton mnuCancelBuy;
        private ToolStripButton mnuCancelSell;
        private ToolStripMenuItem mnuInstallPlugins;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripPanel m_ToolPanelLeft;

        #region STATIC METHODS

        /// <summary>
        /// Chooses one of four update locations: the debug setting selects the debug pair, and
        /// process bitness picks the 64-bit or 32-bit entry within the pair.
        /// </summary>
        private static string GetUpdateUrl()
        {
            if (Settings.Default.UseDebugUpdateUrl)
            {
                return Environment.Is64BitProcess 
                    ? WhiteLabel.DebugUpdate64_URL 
                    : WhiteLabel.DebugUpdate_URL;
            }

            return Environment.Is64BitProcess
                ? WhiteLabel.Update64_URL
                : WhiteLabel.Update_URL;
        }

        /// <summary>
        /// Определить больше ли версия для обновления
        /// </summary>
        /// <returns>True/False</returns>
        internal static bool NeedUpdate()
        {
            // UpdInfo serves as the lock for all the update helpers; C# locks are re-entrant, so
            // InitAutoUpdate can call this method while it already holds the same lock.
            lock (UpdInfo)
            {
                try
                {
                    // The running assembly's file version is published through VersionString,
                    // which the static Version property returns.
                    var version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                    VersionString = version.FileVersion;
                    UpdInfo.CurrentVersion = new Version(version.FileMajorPart, version.FileMinorPart, version.FileBuildPart, 0);

                    var doc = new XmlDocument();
                    UpdUrlDir = GetUpdateUrl();
                    // The manifest is loaded from the update directory plus the manifest file
                    // name; any load or parse error goes to the catch below and yields false.
                    doc.Load(UpdUrlDir + UpdUrl);

                    // Iterating the document walks its top-level nodes, and only the node named
                    // SmxUpdate is read.
                    foreach (XmlNode xmlNode in doc)
                    {
                        if (xmlNode.Name != "SmxUpdate") continue;
                        foreach (XmlNode node in xmlNode.ChildNodes)
                        {
                            if (node.Name == "Product")
                            {
                                foreach (XmlAttribute attribute in node.Attributes)
                                {
                                    if (attribute.Name == "name")
                                    {
                                        // A product entry whose name does not match the current
                                        // process bitness ends the check with false, so a 64-bit
                                        // process never takes the 32-bit package and the reverse.
                                        if (!Environment.Is64BitProcess && attribute.Value != "SmartX") return false;
                                        if (Environment.Is64BitProcess && attribute.Value != "SmartX_x64") return false;
                                        UpdInfo.ProductName = attribute.Value;
                                    }
                                    else if (attribute.Name == "version") UpdInfo.ProductVersion = new Version(attribute.Value);
                                }
                            }
                            else if (node.Name == "UpdateService")
                            {
                                // The updater's name, version and package file name are stored
                                // here; InitAutoUpdate uses them to decide whether to download and
                                // which archive to fetch.
                                foreach (XmlAttribute attribute in node.Attributes)
                                {
                                    if (attribute.Name == "name") UpdInfo.UpdaterName = attribute.Value;
                                    else if (attribute.Name == "version") UpdInfo.UpdaterVersion = new Version(attribute.Value);
                                    else if (attribute.Name == "package") UpdInfo.UpdaterPackage = attribute.Value;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are reported as a warning in the log window and treated as "no
                    // update", so a failed check never starts an update.
                    Program.ShowAlertMessage(ex.Message, OutputIcon.Warning, "");
                    return false;
                }

                return UpdInfo.ProductVersion > UpdInfo.CurrentVersion;
            }
        }

        /// <summary>Загрузить файлы обновления</summary>
        internal static void InitAutoUpdate()
        {
            // The message box captions are set between Unregister and Register, so the
            // re-registered hook uses the translated Yes/OK/Cancel/No texts.
            MessageBoxManager.Unregister();
            MessageBoxManager.Yes = L.T("Да");
            MessageBoxManager.OK = L.T("ОК");
            MessageBoxManager.Cancel = L.T("Отмена");
            MessageBoxManager.No = L.T("Нет");
            MessageBoxManager.Register();

            lock (UpdInfo)
            {
                // The updater name is set before the manifest is read, so the executable path
                // below has a name even if the manifest gives none.
                UpdInfo.UpdaterName = "SmxUpdateService";

                if (!Environment.Is64BitProcess) UpdInfo.ProductName = "SmartX";
                if (Environment.Is64BitProcess) UpdInfo.ProductName = "SmartX_x64";
                
                // The update location and the temp folder under the user's application data are
                // static and shared with StartUpdater, which later uses both.
                UpdUrlDir = GetUpdateUrl();
                TempDir = Path.Combine(Application.UserAppDataPath, "Temp");

                // When the product name is not the 32-bit one, NeedUpdate is called; it refreshes
                // the updater version and package from the manifest, and a false result ends the
                // method.
                if (UpdInfo.ProductName != "SmartX" && !NeedUpdate()) return;

                try
                {
                    if (!Directory.Exists(TempDir)) Directory.CreateDirectory(TempDir);
                }
                catch (Exception ex)
                {
                    UnmanagedMethods.ShowMessage(
                        L.T("Невозможно запустить установку обновления!\r\n") + ex.Message, L.T("Ошибка обновления"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return;
                }

                // The updater executable is expected directly in the temp folder, named after
                // UpdaterName, which is where the archive below is extracted.
                string updateExe = Path.Combine(TempDir, UpdInfo.UpdaterName + ".exe");

                bool downloadUpdate = true;

                if (File.Exists(updateExe))
                {
                    var ver = new Version(FileVersionInfo.GetVersionInfo(updateExe).FileVersion);
                    if (ver >= UpdInfo.UpdaterVersion) downloadUpdate = false;
                }

                if (downloadUpdate)
                {
                    try
                    {
                        var zip = Path.Combine(TempDir, UpdInfo.UpdaterPackage);
                        using (var wc = new System.Net.WebClient()) 
                            wc.DownloadFile(UpdUrlDir + UpdInfo.UpdaterPackage, zip);

                        if (File.Exists(zip))
                        {
                            // Registering the code pages provider makes legacy code-page encodings
                            // available before the zip library reads entry names.
                            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                            var z = new Ionic.Zip.ZipFile(zip);
                            // Extraction overwrites existing files without asking, so an older
                            // updater in the temp folder is replaced; the archive is then deleted.
                            z.ExtractAll(TempDir, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                            z.Dispose();
                            File.Delete(zip);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed download or extraction is shown in a blocking message box and
                        // ends the update attempt; the flag that starts the updater is not set.
                        UnmanagedMethods.ShowMessage(
                            L.T("Невозможно запустить установку обновления!\r\n") + ex.Message, L.T("Ошибка обновления"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }

                // The user must agree to close the application; any answer other than Yes leaves
                // the flag unset and the window open.
                if (UnmanagedMethods.ShowMessage(String.Format(L.T("Для запуска обновления необходимо закрыть {0}.\r\nЗакрыть {0} сейчас?")
                                                               , WhiteLabel.ProductName)
                                                 , L.T("Обновление")
                                                 , MessageBoxButtons.YesNo
                                                 , MessageBoxIcon.Information) != DialogResult.Yes) return;

                // The flag is set before the close request, so code that runs during or after
                // closing can read it through NeedStartUpdater.
                UpdInfo.NeedStartUpdater = true;
                Program.MainForm.TryInvoke(Program.MainForm.Close);
            }
        }

        /// <summary>
        /// Определить, запускался ли модуль обновления
        /// </summary>
        /// <returns>True/False</returns>
        internal static bool NeedStartUpdater()
        {
            lock (UpdInfo) return UpdInfo.NeedStartUpdater;
        }

        /// <summary>Запустить установку обновления</summary>
        internal static void StartUpdater()
        {
            // The current language id is read before taking the lock and is passed to the updater
            // as its last argument.
            int localId = LangLoader.LanguageId;

            lock (UpdInfo)
            {
                try
                {
                    string updateExe = Path.Combine(TempDir, UpdInfo.UpdaterName + ".exe");

                    if (File.Exists(updateExe))
                    {
                        ProcessStartInfo info = new ProcessStartInfo();
                        info.WorkingDirectory = TempDir;
                        info.FileName = updateExe;
                        // The arguments are "-update3", the update location, the application's
                        // startup folder in quotes (so paths with spaces stay one argument) and
                        // the language id.
                        info.Arguments = "-update3 " + UpdUrlDir + " \"" + Application.StartupPath + "\" " + localId.ToString();
                        info.UseShellExecute = true;
                        System.Diagnostics.Process.Start(info);
                    }
                }
                catch
                {
                }
            }
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Returns null until NeedUpdate has read the assembly's file version.
        /// </summary>
        public static string Version
        {
            get { return VersionString; }
        }


        public SXNotificationDispatcher Notificator
        {
            get { return notificationDispatcher; }
        }

        internal ctlData QuoteTable
        {
            get { return ctlData; }
        }

        public ITradingPanel TradingPanel { get; private set; }

        public ITradingStopPanel TradingStopPanel { get; private set; }

        #endregion

        #region EVENTS

        /// <summary>
        /// Raised by FireOnTimerUpdate, which the timer work calls only on GUI ticks while
        /// connected.
        /// </summary>
        public event EventHandler OnUpdTimerTick;

        #endregion

        #region STATE_UPDATING

        /// <summary>
        /// Вызывает диалоговое окно "Настройки"
        /// </summary>
        /// <param name="sender">MenuItem mnuPreferences</param>
        /// <param name="e">EventArgs</param>
        private void mnuPreferences_Click(object sender, EventArgs e)
        {
            // The menu item's Tag carries a page number, and the remainder after division by 100
            // selects the page, so a Tag of 105 opens page 5; a sender that is not a menu item
            // opens page 0.
            if (frmPreferences == null) frmPreferences = new FrmPreferences();

            int line = 0;
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            if (menu != null) int.TryParse(menu.Tag.ToString(), out line);

            if (frmPreferences.showDialog(line % 100, this) != DialogResult.OK) return;

            // Перерисовка открытых таблиц и графиков
            SuspendLayout();
            // Tables are redrawn only when the dialog returns OK, because cancelled changes need
            // no refresh.
            UpdateTables();
            ResumeLayout(true);
        }

        /// <summary>
        /// Перерисовка СОДЕРЖИМОГО открытых таблиц
        /// </summary>
        private void UpdateTables()
        {
            this.SuspendLayout();
            // Each tab page is expected to hold a DockPanel as its first control; any other
            // control makes the cast throw.
            for (int i = 0; i < DockTabControl.TabPages.Count; i++)
                foreach (IDockContent content in ((DockPanel)DockTabControl.TabPages[i].Controls[0]).Contents)
                {
                    var ctl = content as SmartX.Controls.TableControl.TableControl.Common.ITableControl;
                    // Only contents that implement the table interface are refreshed; charts and
                    // other windows are skipped.
                    if (ctl != null) ctl.RefreshItems(true);
                }

            this.ResumeLayout(true);
        }

        #endregion

        #region CONTROLLER

        /// <summary>Присоединиться к серверу</summary>
        /// <param name="sender">Объект</param>
        /// <param name="e">Аргументы</param>
        private void cmdConnect_Click(object sender, EventArgs e)
        {
            Program.dataManagerInternal.Connect(true);
        }

        /// <summary>Обработка события при установке фокуса формы</summary>
        /// <param name="e">Аргументы</param>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Invalidate();
        }

        /// <summary>Обработка нажатия на кнопку Отключиться</summary>
        /// <param name="sender">Кнопка</param>
        /// <param name="e">Аргументы</param>
        private void cmdDisconnect_Click(object sender, EventArgs e)
        {
            // The user-close flag is set before Disconnect, so it is already in place while the
            // disconnect is handled.
            mClosedByUser = ClosedByUser.Yes;
            Program.dataManagerInternal.Disconnect();
        }

        /// <summary>Добавляет сообщение на сигнальную доску</summary>
        /// <param name="message">Текст сообщения</param>
        public void ShowAlertMessage(string message)
        {
            ShowAlertMessage(message, OutputIcon.Report, "");
        }

        /// <summary>Добавляет сообщение в окно логов</summary>
        /// <param name="message">Текст сообщения</param>
        /// <param name="icon">Вид сообщения</param>
        /// <param name="timeStr">Время для показа; пустое - текущее</param>
        public void ShowAlertMessage(string message, OutputIcon icon, string timeStr = "")
        {
            // Messages that come while the constructor has not yet made the log window are dropped.
            logView?.OutputWindow1.AddMessage(message, icon, timeStr);
        }

        /// <summary>
        /// Connection messages share the log window with other messages and use the Report icon.
        /// </summary>
        internal void ShowConnectionLogMessage(string message)
        {
            ShowAlertMessage(message, OutputIcon.Report, "");
        }

        /// <summary>
        /// Срабатывает при инициализации дескриптора окна
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The window handle is kept in a field so other code can use it without touching the
            // Handle property; it is reset to zero when the handle is destroyed.
            handle = Handle;
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Срабатывает при уничтожении дескриптора окна
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            handle = IntPtr.Zero;
            base.OnHandleDestroyed(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // Every resize of the form is forwarded to the tool strip container's panel resize
            // handler.
            OnToolStripContainer_PanelResize(this, e);
        }

        /// <summary>Закрывает все окна, содержащие плагины указанного типа</summary>
        /// <param name="pluginType">Тип родительского плагина</param>
        internal bool CloseContents(Type pluginType)
        {
            // Exceptions while closing are shown as a warning in the log; the method returns true
            // in either case.
            try
            {
                for (int i = 0; i < DockTabControl.TabPages.Count; i++)
                {
                    var dockPanel = (DockPanel)DockTabControl.TabPages[i].Controls[0];

                    // Each pass closes the first content whose type equals pluginType exactly, so
                    // subclasses are not matched. The loop ends only when no such content remains,
                    // which requires that closing removes the content from Contents.
                    while (true)
                    {
                        IDockContent content =
                            dockPanel.Contents.FirstOrDefault(w => w.GetType() == pluginType);

                        if (content == null) break;

                        content.DockHandler.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Program.ShowAlertMessage(ex.Message, OutputIcon.Warning, "");
            }
            return true;
        }

        private void FormGlobalMouseAction()
        {
            Program.renderQueue.SuspendOnce();
        }

        internal void FireOnTimerUpdate()
        {
            if (OnUpdTimerTick != null)
                OnUpdTimerTick(this, EventArgs.Empty);
        }

        internal void OnMainTimerTick(object sender, EventArgs e)
        {
            // While a work item is still queued, further ticks are ignored rather than piling up
            // on the UI thread.
            if (formBusy)
                return;

            formBusy = true;
            Program.MainForm.BeginInvoke(new Action(OnMainTimerWorkInternal));
        }

        private void OnMainTimerWorkInternal()
        {
            // The busy flag is cleared first, so a tick arriving while this work runs can queue
            // the next item.
            formBusy = false;
            if (Program.DataManager == null)
                return;

            // The data manager is processed on every queued tick, even when the GUI part below is
            // skipped.
            Program.dataManagerInternal.Process();

            if (++timerTickCounterShort < guiTimerMultiplier)
                return;

            timerTickCounterShort = 0;

            if (Program.DataManager.Connected)  
            {
                // A connected GUI tick resets the reconnect counter, so a later disconnect gets a
                // fresh series of attempts.
                connectionFailedTry = 1;

                FireOnTimerUpdate();

                DateTime time = DateTime.Now;

                // The check is throttled: with a period of 30 s, ticks in the 30 s after a check
                // return here, and the next tick after that moves the mark forward again.
                if (time < nextConnectionCheck)
                    return;

                nextConnectionCheck = time.AddSeconds(connectionCheckPeriodSec);
            }
            else
            {
                // Automatic reconnect needs all of these: the setting on, the data manager able to
                // connect, a disconnect that happened today, at least AutoReconnectInterval
                // seconds since that disconnect, and the attempt counter not above
                // AutoReconnectTry.
                if ((Settings.Default.AutoReconnect))
                    if (Program.dataManagerInternal.CanConnect() && lastDisconnect > DateTime.Today)
                        if ((lastDisconnect < DateTime.Now.AddSeconds(Settings.Default.AutoReconnectInterval * -1)) &&
                            Settings.Default.AutoReconnectTry >= connectionFailedTry)
                        {
                            // Each attempt goes through the login window's OK path, is logged with
                            // its number, and raises the counter. With a limit of 3, attempts 1 to
                            // 3 run before attempts stop until a connected tick resets the
                            // counter.
                            frmDataLogin.ClickOk();
                            ShowConnectionLogMessage(String.Format(L.T("Попытка соединения {0}..."), connectionFailedTry.ToString()));
                            connectionFailedTry++;
                        }
            }
        }

        #endregion

        #region MISC

        /// <summary>
        /// Вызывает окно "Информация о клиенте"
        /// </summary>
        /// <param name="sender">объект</param>
        /// <param name="e">параметры</param>
        private void cmdPortfolioInfo_Click(object sender, EventArgs e)
        {
            CreatePortfolioInfo();
        }

        /// <summary>Обработка нажатий клавиш</summary>
        /// <param name="msg">Сообщение</param>
        /// <param name="keyData">Комбинация клавиш</param>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+Q connects only while disconnected, and the key is still passed to the base
            // class so normal shortcut handling goes on.
            if (keyData == (Keys.Control | Keys.Q) && !Program.DataManager.Connected)
            {
                cmdConnect_Click(null, null);
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>Сохранить текущий Workspace как новый</summary>
        private void mnuFileSaveAsWorkspace_Click(object sender, EventArgs e)
        {
            // Both false arguments are what make SaveWorkspace behave as "save as" here.
            SaveWorkspace(false, false);
        }

        private void mnuNewWorkspace_Click(object sender, EventArgs e)
        {
            NewWorkspace();
        }

        /// <summary>Вызывает окно "Журал Событий" и "Сигнальная доска"</summary>
        /// <param name="sender">clsAlert/clsLogs</param>
        /// <param name="e">параметры</param>
        private void mnuLogsAlerts_Click(object sender, EventArgs e)
        {
            ShowLogPanel();
        }

        #region CHART
        private void cmdZoomIn_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;
            activeChart.chartManager.SetZoomIn(true);
        }
        private void cmdZoomOut_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;
            activeChart.chartManager.SetZoomOut(true);
        }

        private void cmdChartProperties_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;
            activeChart.LetShowProperties(1);// активные свойств первой вкладки
        }

        private void mnuFileSaveTemplate_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;
            activeChart.SaveTemplate();
        }

        private void mnuApplyTemplate_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;
            activeChart.LoadTemplate();
        }
        #endregion

        #region PluginButtonUpdate
        internal void UpdatePlugInButtons(bool suspend)
        {
            if (suspend)
                SuspendLayout();
            // Everything after the first two items is removed before the plug-in commands are
            // fetched again, so repeated calls do not duplicate entries.
            while (mnuPlugIns.DropDownItems.Count > 2)
                mnuPlugIns.DropDownItems.RemoveAt(2);
            PlugInManager.UpdateLoads();
            foreach (ToolStripMenuItem item in PlugInManager.GetCommands())
            {
                // Plug-in items are recoloured with the current palette's menu text colour, so
                // they match the active style.
                item.ForeColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.MenuText;
                mnuPlugIns.DropDownItems.Add(item);
            }
            // The item at index 1 is shown only when at least one plug-in command follows it.
            mnuPlugIns.DropDownItems[1].Visible = mnuPlugIns.DropDownItems.Count > 2;
            if (suspend)
                ResumeLayout(true);
        }
        #endregion

        private void mnuAlerts_Click(object sender, EventArgs e)
        {
            AddAlerts();
        }

        #region CHART_INDICATORS

        private void cmdIndicator_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;
            activeChart.LetShowProperties(2);// активные свойств третьей вкладки - индикаторов
        }

        private void cmdChartObject_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;
            var button = sender as ToolStripItem;
            if (button == null)
                return;
            // Drawing tool buttons carry the chart object type in their Tag; a button without a
            // Type tag does nothing.
            var type = button.Tag as Type;
            if (type == null)
                return;
            activeChart.AddObject(type);
        }
        #endregion

        private void cmdGoToEnd_Click(object sender, System.EventArgs e)
        {
            if (activeChart == null)
                return;
            activeChart.GoToEnd();
        }

        #region CHART_STYLES
        private void cmdChartStyleCandles_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;
            activeChart.chartManager.SetBarType(SmartX.Controls.BranoRel.Analysis.Chart.Figures.ChartFigureBarType.CandleStick);
        }
        private void cmdChartStyleBars_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;
            activeChart.chartManager.SetBarType(SmartX.Controls.BranoRel.Analysis.Chart.Figures.ChartFigureBarType.Bar);
        }
        private void cmdChartStyleLine_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;
            activeChart.chartManager.SetBarType(SmartX.Controls.BranoRel.Analysis.Chart.Figures.ChartFigureBarType.Line);
        }
        #endregion

        private void cmdVAutoScale_Click(object sender, System.EventArgs e)
        {
            if (activeChart == null)
                return;
            activeChart.chartManager.SetBoxesAutoScaled();
        }

        private void cmdVZoomOut_Click(object sender, System.EventArgs e)
        {
            if (activeChart == null)
                return;
            // With no chart boxes there is nothing to scale; otherwise only the first box is
            // changed.
            if (activeChart.chartManager.ChartBoxes == null || activeChart.chartManager.ChartBoxes.Length == 0)
                return;
            activeChart.chartManager.ChartBoxes[0].BeginVerticalScaleChange();//для первой видимой панели!
            activeChart.chartManager.ChartBoxes[0].ChangeRange(4);//подогнали в общем
            // The box is marked as changed and the chart manager is invalidated, so the new range
            // shows on the next repaint.
            activeChart.chartManager.ChartBoxes[0].PfScaleChanged = true;
            activeChart.chartManager.Invalidate();
        }
        #endregion
    }
}
