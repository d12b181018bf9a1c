/*
 * Starts the WinForms trading client and serves as a static hub that the rest of the program calls
 * into. Main pre-sizes the object pools, upgrades or migrates the per-user settings, hooks the
 * exception handlers and sets the Nevron license. It then builds frmMain and the
 * MatrixConnectorExt data manager, copies several settings into static members and runs the
 * message loop, checking for the updater once that loop ends. The public helpers forward chart,
 * panel, order, notification and dialog requests to MainForm; the chart and panel ones first
 * return quietly when MainForm or the data manager is null. MigrateUserConfig and
 * RemovingUserConfig copy the newest older settings folder beside the current user.config and log
 * each step through AddLog.
 */
using Nevron;
using Nevron.UI.WinForm.Controls;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using PelteTra;
using PelraTro.Lang;
using PelraTro.ObjectPool;
using PelraTro.Model;
using SmartX.Common;
using SmartX.Common.DataManager;
using SmartX.Common.Helpers;
using SmartX.Common.PortfolioCalculator;
using SmartX.Controls;
using SmartX.Controls.BranoRel.Analysis;
using SmartX.Controls.BranoRel.Analysis.Chart.Figures;
using SmartX.Controls.TableControl;
using SmartX.Forms;
using SmartX.Notifications;
using SmartX.Properties;

#pragma warning disable CS0168

namespace SmartX
{
    #region Класс Program

    /// <summary>
    /// 
    /// </summary>
    public static class Program
    {
        #region Объекты

        /// <summary>
        /// Backing field for MainForm. Main assigns it before the data manager exists, so the
        /// frmMain constructor runs while DataManager is still null.
        /// </summary>
        private static frmMain mainForm = null;
        /// <summary>
        /// Created in Main right after MainForm. Outside code sees it only through the
        /// IMatrixConnectorExt interface exposed as DataManager; internal code can reach the
        /// concrete type.
        /// </summary>
        internal static MatrixConnectorExt dataManagerInternal;
        /// <summary>
        /// Backing list for ConnectionInfos; the setter writes it out as XML through
        /// SaveConnectionInfo.
        /// </summary>
        private static List<SmartXConnectionInfo> connectionInfos;
        /// <summary>
        /// Built lazily on the first SaveConnectionInfo call and then reused, so the costly
        /// XmlSerializer construction happens at most once per run.
        /// </summary>
        private static XmlSerializer connectionInfoSerializer;

        /// <summary>
        /// 
        /// </summary>
        internal static bool CallUpgrade;
        

        /// <summary>
        /// 
        /// </summary>
        internal static ApplicationContext applicationContext = null;

        /// <summary>
        /// Copied from Settings.Default.QuoteInactiveTimeMin in Main just before Application.Run;
        /// it stays 0 until then, and later edits to the setting do not reach it.
        /// </summary>
        internal static int quoteInactiveTimeMin;

        /// <summary>
        /// Only assigning a new list triggers a save. Adding to or removing from the returned list
        /// in place changes nothing in the settings until SaveConnectionInfo is called or the
        /// property is assigned again.
        /// </summary>
        internal static List<SmartXConnectionInfo> ConnectionInfos
        {
            get { return connectionInfos; }
            set 
            { 
                // The field must be assigned first, because SaveConnectionInfo serializes the
                // field and not the incoming value.
                connectionInfos = value;
                SaveConnectionInfo();
            }
        }

        #endregion Объекты

        #region Методы

        /// <summary>
        /// Turns the current connectionInfos list into an XML string and stores it in
        /// Settings.Default.ConnectionInfoXml. It does not call Settings.Default.Save, so the
        /// string reaches disk only when settings are saved elsewhere.
        /// </summary>
        internal static void SaveConnectionInfo()
        {
            if (connectionInfoSerializer == null)
            {
                // The root element is "Items" instead of the default
                // "ArrayOfSmartXConnectionInfo", so any code that reads this XML back must use the
                // same root name.
                connectionInfoSerializer = new XmlSerializer(typeof(List<SmartXConnectionInfo>), new XmlRootAttribute("Items"));
            }

            var conInfXml = XmlHelper.SerializeToXmlString(connectionInfos, connectionInfoSerializer);

            Settings.Default.ConnectionInfoXml = conInfXml;
        }

        /// <summary>
        /// 
        /// </summary>
        public static IMatrixConnectorExt DataManager => dataManagerInternal;
        
        /// <summary>
        /// Plain accessor over mainForm; set once in Main.
        /// </summary>
        internal static frmMain MainForm
        {
            get { return mainForm; }
            set { mainForm = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public static SXNotificationDispatcher Notificator => MainForm.Notificator;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="buttons"></param>
        /// <param name="icon"></param>
        /// <returns></returns>
        public static DialogResult ShowMessage(string text, string caption = "Внимание", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Information)
        {
            // Passes MainForm as the owner window, so the box is tied to the main window once it
            // exists.
            return UnmanagedMethods.ShowMessage(MainForm, text, caption, buttons, icon);
        }

        /// <summary>
        /// Запуск программы
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Catches anything thrown during setup or escaping Application.Run and shows the full
            // exception text; Main then returns and the process ends.
            try
            {
                // The pools are sized first, before any form or the data manager is created that
                // could draw from them.
                InitObjectPools();
                
                // Both calls must come before any window is created;
                // SetCompatibleTextRenderingDefault throws once a window exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                #region [Обновим файл конфигурации]

                try
                {
                    // The static CallUpgrade records for the rest of the run that an upgrade was
                    // requested, even though the setting itself is cleared below.
                    if (Settings.Default.CallUpgrade)
                    {
                        CallUpgrade = true;
                        var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                        // A missing folder for the current user.config means no settings file
                        // exists for this build, so older folders are searched and copied.
                        // Otherwise the built-in Upgrade pulls values from the previous version,
                        // and clearing the flag and saving keeps the upgrade from running again on
                        // the next start.
                        if (!Directory.Exists(Path.GetDirectoryName(configuration.FilePath)))
                        {
                            MigrateUserConfig();
                        }
                        else
                        {
                            Settings.Default.Upgrade();
                            Settings.Default.CallUpgrade = false;
                            Settings.Default.Save();
                        }
                    }
                }
                catch
                {
                    // Any failure while upgrading still clears and saves the flag, so a broken
                    // upgrade is not retried on every launch.
                    Settings.Default.CallUpgrade = false;
                    Settings.Default.Save();
                }

                #endregion

                // FirstChanceException fires for every thrown exception, caught ones included,
                // which is why this verbose logging is opt-in through LogErrors.
                if (Settings.Default.LogErrors)
                {
                    AppDomain.CurrentDomain.FirstChanceException += CurrentDomainFirstChanceExceptionFull;
                }
                // UnhandledException covers exceptions that escape any thread, while
                // Application.ThreadException covers those raised inside the WinForms message
                // loop. Both are hooked before Application.Run.
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                Application.ThreadException += Application_ThreadException;

                //Устанавливаем программе данные о лицензии
                NLicense license = new NLicense(GetLicStr());
                // The license is registered and locked before MainForm is constructed below.
                NLicenseManager.Instance.SetLicense(license);
                NLicenseManager.Instance.LockLicense = true;

                // Assigned before Culture_Set and before the data manager, so the form constructor
                // runs under the original culture with DataManager still null.
                MainForm = new frmMain();


                // Changes only the current (UI) thread's culture from here on; other threads keep
                // their default number format.
                Culture_Set();

                // Buffer and vector capacities come from GlobalReadonlyProperties, not from user
                // settings.
                dataManagerInternal = new MatrixConnectorExt(GlobalReadonlyProperties.TradeCircularBufferCapacity, GlobalReadonlyProperties.DefaultVectorCapacity);
                // The following settings are copied into static members once at startup, so later
                // changes to Settings.Default do not reach them unless those members are updated
                // directly.
                ctlBidAskQueue.AllowOneClickTrading = Settings.Default.AllowOneClickTrading;
                ctlBidAskQueue.OneClickTradingTypeB = Settings.Default.OneClickTradingTypeB;
                PortfolioCalculator.PlayDealSound = Settings.Default.PlayDealSound;
                DataManager.Max_Load_Portfolios = Settings.Default.MaxLoadPortfolios;
                quoteInactiveTimeMin = Settings.Default.QuoteInactiveTimeMin;
                // Blocks until the main form closes; the lines after it run only on shutdown.
                Application.Run(MainForm);
               
               //дополнение
                if (frmMain.NeedStartUpdater())
                {
                    // The updater check and start happen only after the message loop has ended,
                    // that is, after the main window is gone.
                    frmMain.StartUpdater();
                }

            }
            catch (Exception ex)
            {
                // The whole exception text, including the stack trace, goes into the box.
                UnmanagedMethods.ShowMessage(ex.ToString(), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Clones the current culture by name and overrides only the decimal separator. For
        /// example, under ru-RU the value 1234.5 then formats as "1234.5" instead of "1234,5",
        /// while the group separator and date formats stay Russian.
        /// </summary>
        private static void Culture_Set()
        {

            // A new CultureInfo is built because Thread.CurrentThread.CurrentCulture may be
            // read-only and cannot be edited in place.
            CultureInfo inf = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            inf.NumberFormat.NumberDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = inf;
        }

        /// <summary>
        /// Each Initialize call sets up a separate static pool for one closed generic type, so
        /// every element type used elsewhere needs its own line here. The first groups size the
        /// plain ConcurrentArraySegment&lt;T&gt; types; the later ones size pools of segment
        /// objects and of their ArrayChunkWrapper chunks through the named capacity and chunk
        /// arguments.
        /// </summary>
        private static void InitObjectPools()
        {
            #region 10 000 initial capacity
            // 10000 for the float pairs and market-profile calculators.
            ConcurrentArraySegment<KeyValuePair<float, float>>.Initialize(10000);
            ConcurrentArraySegment<MarketProfileCalculator>.Initialize(10000);
            #endregion

            #region 50 000 initial capacity
            // PelteTra.Bar is written out in full because both PelteTra and PelraTro.Model are
            // imported and each has a Bar type.
            ConcurrentArraySegment<PelteTra.Bar>.Initialize(50000);
            ConcurrentArraySegment<TickCell>.Initialize(50000);
            #endregion

            #region 1000 initial capacity
            // The three smallest groups take 1000 each.
            ConcurrentArraySegment<IPortfolioListener>.Initialize(1000);
            ConcurrentArraySegment<IVector>.Initialize(1000);
            ConcurrentArraySegment<Parameter>.Initialize(1000);
            #endregion

            #region data collections
            // Pools of segment objects themselves use small capacities of 2 to 5 with chunk 10.
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<DomLevel>>.Initialize(capacity: 2, chunk: 10);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<float>>.Initialize(capacity: 5, chunk: 10);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<KeyValuePair<float, float>>>.Initialize(capacity: 2, chunk: 10);
            // This is the PelraTro.Model.Bar type, a different type from the PelteTra.Bar pooled
            // two lines below.
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<PelraTro.Model.Bar>>.Initialize(capacity: 4, chunk: 10);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<PelteTra.Bar>>.Initialize(capacity: 2, chunk: 10);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<PelteTra.Trade>>.Initialize(capacity: 2, chunk: 10);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<TickCell>>.Initialize(capacity: 2, chunk: 10);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<MarketProfileCalculator>>.Initialize(capacity: 2, chunk: 10);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<IPortfolioListener>>.Initialize(capacity: 2, chunk: 10);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<IVector>>.Initialize(capacity: 2, chunk: 10);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<Parameter>>.Initialize(capacity: 2, chunk: 10);
            #endregion

            #region 10K capacity

            // Chunk-wrapper pools use far larger numbers: for DomLevel, capacity 200 with chunk
            // 10000.
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper>.Initialize(capacity: 200, chunk: 10000);
            #endregion

            #region 40K capacity

            // The float chunk wrappers get the largest pair here, capacity 500 with chunk 40000.
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<float>.ArrayChunkWrapper>.Initialize(capacity: 500, chunk: 40000);

            #endregion

            #region 1K capacity

            // Every type in this group uses capacity 50 with chunk 1000.
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<KeyValuePair<float, float>>.ArrayChunkWrapper>.Initialize(capacity: 50, chunk: 1000);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<PelraTro.Model.Bar>.ArrayChunkWrapper>.Initialize(capacity: 50, chunk: 1000);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<PelteTra.Bar>.ArrayChunkWrapper>.Initialize(capacity: 50, chunk: 1000);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<TickCell>.ArrayChunkWrapper>.Initialize(capacity: 50, chunk: 1000);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<MarketProfileCalculator>.ArrayChunkWrapper>.Initialize(capacity: 50, chunk: 1000);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<IPortfolioListener>.ArrayChunkWrapper>.Initialize(capacity: 50, chunk: 1000);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<IVector>.ArrayChunkWrapper>.Initialize(capacity: 50, chunk: 1000);
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<Parameter>.ArrayChunkWrapper>.Initialize(capacity: 50, chunk: 1000);
            #endregion

            #region 10K capacity

            // Trades get their own chunk-wrapper sizing, capacity 150 with chunk 10000.
            ConcurrentExpandableDirtyObjectPool<ConcurrentArraySegment<PelteTra.Trade>.ArrayChunkWrapper>.Initialize(capacity: 150, chunk: 10000);
            #endregion

            #region dom snapshots

            // DomSnapshot objects are pooled directly, not through ConcurrentArraySegment, with
            // capacity 100 and chunk 10000.
            ConcurrentExpandableDirtyObjectPool<PelraTro.Model.DomSnapshot>.Initialize(capacity: 100, chunk: 10000);
            #endregion
        }

        /// <summary>
        /// 
        /// </summary>
        private static void PreparePalette()
        {
            // An empty Style setting is treated as "Office2007Silver". Any name not listed below
            // keeps the Office2007Silver scheme but sets no predefined frame.
            var style = Settings.Default.Style;
            if (style == "")
            {
                style = "Office2007Silver";
            }
            // The scheme and the frame do not share a name: Office2007Silver pairs with the
            // Office2003 frame, and WindowsVista pairs with ModernFrame.
            ColorScheme cs = ColorScheme.Office2007Silver;
            if (style == "Office2007Blue")
            {
                cs = ColorScheme.Office2007Blue;
                NUIManager.SetPredefinedFrame(PredefinedFrame.Office2007);
            }
            else if (style == "Office2007Silver")
            {
                cs = ColorScheme.Office2007Silver;
                NUIManager.SetPredefinedFrame(PredefinedFrame.Office2003);
            }
            else if (style == "WindowsVista")
            {
                cs = ColorScheme.WindowsVista;
                NUIManager.SetPredefinedFrame(PredefinedFrame.ModernFrame);
            }
            else if (style == "Longhorn")
            {
                cs = ColorScheme.Longhorn;
                NUIManager.SetPredefinedFrame(PredefinedFrame.Windows2000);
            }

            // The scheme is stored on the palette first, and ApplyPalette then pushes it to the
            // UI.
            NUIManager.Palette.Scheme = cs;
            NUIManager.ApplyPalette();                     
        }

        /// <summary>
        /// Логгирующая обработка всех исключений приложения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void CurrentDomainFirstChanceExceptionFull(object sender, FirstChanceExceptionEventArgs e)
        {
            // Fires for every thrown exception, so the handler must stay cheap and must never
            // throw.
            if (e == null || e.Exception == null)
                return;

            // Everything is wrapped and swallowed, because an exception thrown here would itself
            // raise FirstChanceException again and re-enter this handler.
            try
            {
                // Newlines become " -> " so a multi-line trace fits on one alert line; for example
                // "X\r\n   at Y" becomes "X ->    at Y".
                var ex = e.Exception.ToString().Replace(Environment.NewLine, " -> ");
                // ShowAlertMessage drops the text while MainForm is null, so exceptions thrown
                // before the form exists are not shown here. The time is formatted with the
                // invariant culture.
                ShowAlertMessage($"[FirstChanceException] : {ex}", OutputIcon.Warning, DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }
            catch { }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, and a non-Exception object makes the handler
            // return without any message.
            Exception ex = e.ExceptionObject as Exception;

            if (ex == null)
                return;

            string module = ex.TargetSite.Module.FullyQualifiedName;

            var text = $"Произошло необработанное исключение! Модуль: {module}\r\n\r\nПодробности:\r\n{ex.StackTrace}";

            // The dialog appears either way; IsTerminating only adds the closing notice.
            if (e.IsTerminating)
            {
                text += "\r\n\r\nПриложение будет закрыто!";
            }

            // The report line is appended to every message, including non-terminating ones.
            text += "\r\n\r\n" + "Отправить отчет разработчику";

            UnmanagedMethods.ShowMessage(text,
                "Ошибка!",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        //Необработанные исключения в потоках WinForms 
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (e.Exception == null)
                return;

            // Only an ExternalException whose HRESULT is E_FAIL is silently ignored. Any other
            // error code, and every other exception type, falls through to the dialog.
            var ex = e.Exception as ExternalException;
            if (ex != null)
            {
                // The unchecked cast is needed because 0x80004005 is larger than int.MaxValue; it
                // turns into -2147467259, the signed form ErrorCode reports.
                if (ex.ErrorCode == unchecked((int)0x80004005)) //E_FAIL
                    return;
            }
                
            #region обработчик неизвестных ошибок
            // Because this handler consumes the exception, the message loop keeps running after
            // the dialog is closed.
            string module = e.Exception.TargetSite.Module.FullyQualifiedName;
			UnmanagedMethods.ShowMessage("Произошло необработанное исключение! Модуль: " + module + "\r\n\r\nПодробности:\r\n" +
					e.Exception.StackTrace,
				"Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Error);

            #endregion
        }

        [SmartAssembly.Attributes.ObfuscateControlFlow]
        [SmartAssembly.Attributes.EncodeStrings]
        private static string GetLicStr()
        {
            // Its value is handed unchanged to NLicense in Main.
            var lic = "NEVRON-LICENSE-KEY-PLACEHOLDER";
            return lic;
        }

        /// <summary>
        /// Application.DoEvents pumps pending messages on the calling thread, so event handlers,
        /// user clicks included, can run before this call returns.
        /// </summary>
        internal static void LetApplicationDoAllEvents()
        {
            Application.DoEvents();
        }


        /// <summary>
        /// 
        /// </summary>
        public static void ShowSmxMEssage(string message, OutputIcon icon, string timeStr)
        {
            // When MessagesToLog is set, the message goes only to the main form's alert output.
            // Otherwise a message box is shown.
            if (Settings.Default.MessagesToLog)
            {
                ShowAlertMessage(message, icon, timeStr);
                return;
            }
            // The box runs on a thread-pool thread through Task.Run, so the caller is not blocked
            // and the box has no owner window. Only OutputIcon.Warning maps to the warning icon;
            // every other value shows Information.
            Task.Run(() =>
                   UnmanagedMethods.ShowMessage(message, "Внимание", MessageBoxButtons.OK,
                       icon == OutputIcon.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information)
               );
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="text"></param>
        /// <param name="outputIcon"></param>
        public static void ShowAlertMessage(string text, OutputIcon outputIcon, string timeStr = "")
        {
            // Messages sent before MainForm exists are dropped, not queued.
            if (MainForm == null)
                return;

            // Called directly on the caller's thread, without the TryInvoke wrapping the panel
            // helpers below use.
            MainForm.ShowAlertMessage(text, outputIcon, timeStr);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static string GetDecodingString(string message)
        {
            // Registering the code-pages provider is what makes GetEncoding("windows-1251") and
            // other legacy code pages available on .NET Core and later.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // The system default encoding; Encoding.Default rather than GetEncoding(0), which the
            // code-pages provider answers through a Windows API that Mono lacks.
            var encodingName = Encoding.Default.BodyName;
            // Under these encodings the message is returned unchanged; a UTF-8 system (Linux)
            // holds Cyrillic as it is too.
            if (encodingName == "koi8-r" || encodingName == "koi8" || encodingName == "windows-1251" || encodingName == "utf-8")
            {
                return message;
            }
            // Encodes the message in the system encoding and decodes those bytes as windows-1251.
            // For example, under iso-8859-1 the character 'à' is byte 0xE0, which windows-1251
            // reads as Cyrillic 'а'.
            var encoding = Encoding.GetEncoding(encodingName);
            return Encoding.GetEncoding("windows-1251").GetString(encoding.GetBytes(message));
        }

        #region Методы, прямо связанные с главной формой

        /// <summary>
        /// 
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="interval"></param>
        /// <param name="bars"></param>
        public static void AddChart(string symbol, PelteTra.Bar.BarsInterval interval, int bars)
        {
            AddChart(symbol, interval);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="interval"></param>
        public static void AddChart(string symbol, PelteTra.Bar.BarsInterval interval)
        {
            // Both guards return quietly, so calls made before startup finishes do nothing.
            if (MainForm == null)
                return;

            if (DataManager == null)
                return;

            // The interval enum value is stored as a long in ChartSelection.Interval.
            ChartSelection selection = new ChartSelection(){ Symbol = symbol, Interval = (long)interval};
               Action protAddChart = delegate()
            {
                MainForm.LoadRealTimeChart(selection, false);
            };
            // The chart is loaded inside a delegate passed to MainForm.TryInvoke instead of being
            // called directly.
            MainForm.TryInvoke(protAddChart);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="symbol"></param>
        public static void AddTradesPanel(string symbol)
        {
            if (MainForm == null)
                return;

            // Checks the same field that DataManager exposes.
            if (dataManagerInternal == null)
                return;

            string s = symbol;

            Action protAddT = delegate()
            {
                MainForm.AddTradesPanel(s);
            };
            // Same pattern as AddChart: the panel is created inside a delegate given to
            // MainForm.TryInvoke.
            MainForm.TryInvoke(protAddT);
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="symbol"></param>
        public static void AddBidaskPanel(string symbol)
        {
            if (MainForm == null)
                return;

            if (DataManager == null)
                return;

            
			string s = symbol;

			Action protFind = delegate()
			{
				MainForm.AddBidaskPanel(s);
			};
			// Passed through MainForm.TryInvoke like the other panel helpers.
			MainForm.TryInvoke(protFind);
		}

        /// <summary>
        /// 
        /// </summary>
        public static void InitTradingPanel()
        {
            // Unlike the Add* helpers, this has no null guard; it requires MainForm to be set.
            MainForm.InitTradingPanel();
        }

        /// <summary>
        /// 
        /// </summary>
        public static void InitTradingStopPanel()
        {
            // Also needs MainForm to be set.
            MainForm.InitTradingStopPanel();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void PrepareStopOrder(object sender, PrepareOrderEventArgs args)
        {
            // Stop orders go to TradingStopPanel; regular orders go to TradingPanel in the
            // overloads below.
            MainForm.TradingStopPanel.PrepareOrder(sender, args);
        }
        public static void PrepareOrder(object sender, PrepareOrderEventArgs args)
        {
            // Forwards the original sender unchanged.
            MainForm.TradingPanel.PrepareOrder(sender, args);
        }

        /// <summary>
        /// Подготавливаем заявку, тоесть заполняем все необходимые поля
        /// </summary>
        /// <param name="e"></param>
        public static void PrepareOrder(PrepareOrderEventArgs e)
        {
            // This overload has no sender of its own, so it passes MainForm as the sender.
            MainForm.TradingPanel.PrepareOrder(MainForm, e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="notification"></param>
        public static void SendNotification(AbstractNotification notification)
        {
            // Same dispatcher as the Notificator property, reached through MainForm.
            MainForm.Notificator.SendNotification(notification);
        }

        #endregion

        #region Методы, прямо связанные с окнами фильтров


        /// <summary>
        /// 
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public static ChartSelection GetChartSelection(string symbol)
        {
            
            // Shows a dialog owned by MainForm that lists the quote-table symbols and receives the
            // given symbol. Any result other than OK returns null, so callers must handle null.
            var frm = new frmSelectChart(DataManager.GetQuoteTableSymbols(),symbol);
            if (frm.ShowDialog(MainForm) == DialogResult.OK)
            {
                var instrumentSelection = frm.GetChartSelection();
                return instrumentSelection;
            }
            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static List<string> GetNewSymbols(IQuotesTable table)
        {
            // The dialog is built around the given table, and GetSymbols is called with null; the
            // returned list goes back unchanged.
            var frm = new frmSymbol(table);
            var symbols = frm.GetSymbols(null);
            return symbols;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="symbol"></param>
        public static void AddToQuotes(string symbol)
        {
            // Reads the mainForm field directly with no null check on the form; only a missing
            // QuoteTable is tolerated.
            ctlData qt = mainForm.QuoteTable;
            if (qt != null)
            {
                qt.AddL1Watch(symbol);
            }
        }
        #endregion



        #region  Перевод для краткого наименования

        /// <summary>
		/// Перевод в латинское краткое имя
		/// </summary>
		/// <param name="sec"></param>
		/// <returns></returns>
		public static string ShortNameToLatinName(Security sec)
        {
            // LanguageId 0 always yields the ticker. For any other language, latin_name is used
            // unless it is an empty string: with LanguageId 1 and latin_name "" the result is
            // tiker.
            if (LangLoader.LanguageId != 0 && sec.latin_name != "")
            {
                return sec.latin_name;
            }
            else
            {
                return sec.tiker;
            }
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        public static void MigrateUserConfig()
        {
            // Looks for the newest earlier settings folder and copies all of its files beside the
            // current user.config. It tries the "SmartX" folders first, then falls back to
            // "TorroDor". Every step is written to SmartX.migrate.log in LocalApplicationData.
            string str_Source = "";
            string str_Sibling = "";
            // All log entries go to SmartX.migrate.log in this folder, and the candidate settings
            // folders are also searched here.
            string str_From = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Only the directory of the current user.config path is used, as the copy target.
            string str_To = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
            //Finding the new settings
            foreach (string d in Directory.GetDirectories(str_From))
            {
                // Substring match on the full directory path. Every branch below ends in break, so
                // only the first matching folder in enumeration order is examined.
                if (d.Contains("SmartX"))
                {
                    AddLog(str_From + @"\SmartX.migrate.log", "The directory 'SmartX' is found");
                    // dd starts at DateTime.MinValue, so the first qualifying folder is always
                    // taken, and a later one replaces it only if it was created strictly later.
                    DateTime dd = DateTime.MinValue;
                    foreach (string s in Directory.GetDirectories(d))
                    {
                        if (s.Contains("SmartX_Url"))
                        {
                            if (dd < Directory.GetCreationTime(s))
                            {
                                str_Source = s;
                                dd = Directory.GetCreationTime(s);
                            }
                        }
                    }
                    if (str_Source == "")
                    {
                        AddLog(str_From + @"\SmartX.migrate.log", "A path for user.config is not found [SmartX (Net6)]");
                    }
                    else
                    {
                        AddLog(str_From + @"\SmartX.migrate.log", "Found source path for user.config [SmartX (Net6)]: " + str_Source);
                        dd = DateTime.MinValue;
                        str_Sibling = "";
                        // Inside the chosen folder, the newest subfolder of any name is taken as
                        // the one holding the settings files.
                        foreach (string s in Directory.GetDirectories(str_Source))
                        {
                            if (dd < Directory.GetCreationTime(s))
                            {
                                str_Sibling = s;
                                dd = Directory.GetCreationTime(s);
                            }
                        }
                    }
                    // A found folder ends the search here, skipping the older "SmartX.exe_Url"
                    // lookup.
                    if (str_Sibling == "")
                    {
                        AddLog(str_From + @"\SmartX.migrate.log", "Any pathes for user.config is not found [SmartX (Net6)]");
                    }
                    else
                    {
                        AddLog(str_From + @"\SmartX.migrate.log", "Found user.config [SmartX (Net6)]: " + str_Sibling);
                        break;

                    }

                    //Finding the old settings
                    dd = DateTime.MinValue;
                    // "SmartX.exe_Url" does not contain "SmartX_Url", so this looks at a different
                    // set of folders than the search above.
                    foreach (string s in Directory.GetDirectories(d))
                    {
                        if (s.Contains("SmartX.exe_Url"))
                        {
                            if (dd < Directory.GetCreationTime(s))
                            {
                                str_Source = s;
                                dd = Directory.GetCreationTime(s);
                            }
                        }
                    }
                    if (str_Source == "")
                    {
                        AddLog(str_From + @"\SmartX.migrate.log", "A path for user.config is not found [SmartX (old)]");
                    }
                    else
                    {
                        AddLog(str_From + @"\SmartX.migrate.log", "Found source path for user.config [SmartX (old)]: " + str_Source);
                        dd = DateTime.MinValue;
                        str_Sibling = "";
                        foreach (string s in Directory.GetDirectories(str_Source))
                        {
                            if (dd < Directory.GetCreationTime(s))
                            {
                                str_Sibling = s;
                                dd = Directory.GetCreationTime(s);
                            }
                        }
                    }
                    if (str_Sibling == "")
                    {
                        AddLog(str_From + @"\SmartX.migrate.log", "Any pathes for user.config is not found [SmartX (old)]");
                        break;
                    }
                    else
                    {
                        AddLog(str_From + @"\SmartX.migrate.log", "Found user.config [SmartX (old)]: " + str_Sibling);
                        break;
                    }
                }
            }
            // The "TorroDor" fallback is tried only when the SmartX search left either path empty.
            // Both are reset first so that no partial result from the SmartX search gets mixed in.
            if (str_Source == "" || str_Sibling == "")
            {
                str_Source = "";
                str_Sibling = "";
                // Here any subfolder counts, with no _Url name filter; the newest one is chosen,
                // then the newest folder inside it.
                foreach (string d in Directory.GetDirectories(str_From))
                {
                    if (d.Contains("TorroDor"))
                    {
                        AddLog(str_From + @"\SmartX.migrate.log", "The directory 'TorroDor' is found");
                        DateTime dd = DateTime.MinValue;
                        foreach (string s in Directory.GetDirectories(d))
                        {
                            if (dd < Directory.GetCreationTime(s))
                            {
                                str_Source = s;
                                dd = Directory.GetCreationTime(s);
                            }
                        }
                        if (str_Source == "")
                        {
                            AddLog(str_From + @"\SmartX.migrate.log", "A path for user.config is not found [TorroDor]");
                            // An empty TorroDor folder ends the whole migration without the final
                            // log line.
                            return;
                        }
                        else
                        {
                            dd = DateTime.MinValue;
                            foreach (string s in Directory.GetDirectories(str_Source))
                            {
                                if (dd < Directory.GetCreationTime(s))
                                {
                                    str_Sibling = s;
                                    dd = Directory.GetCreationTime(s);
                                }
                            }
                        }
                        break;
                    }
                }
            }
            if (str_Sibling == "")
            {
                AddLog(str_From + @"\SmartX.migrate.log", "Any path for migrate of user.config is not found");
                return;
            }
            else
            {
                // Upgrade, the cleared flag and Save all happen before the copy, so the flag stays
                // cleared even if the copy below fails.
                Settings.Default.Upgrade();
                Settings.Default.CallUpgrade = false;
                Settings.Default.Save();

                //Starting the migration
                try
                {
                    AddLog(str_From + @"\SmartX.migrate.log", "Found files: " + Directory.GetFiles(str_Sibling).Length.ToString());
                    // An empty folder ends the migration silently, after only the file count has
                    // been logged.
                    if (Directory.GetFiles(str_Sibling).Length < 1)
                    {
                        return;
                    }
                    // The folder is used only if it contains a user.config file; the path is
                    // joined with a Windows backslash.
                    if (!File.Exists(str_Sibling + @"\user.config"))
                    {
                        AddLog(str_From + @"\SmartX.migrate.log", "User.config file is not found");
                        return;
                    }
                    foreach (string s in Directory.GetFiles(str_Sibling))
                    {
                        AddLog(str_From + @"\SmartX.migrate.log", "Copy file: " + s);
                        // Every file in the folder is copied, overwriting existing ones. If the
                        // target path had no directory, Path.Combine gets an empty string and the
                        // file lands in the working directory.
                        File.Copy(s, Path.Combine(Path.GetDirectoryName(str_To) ?? string.Empty, Path.GetFileName(s)), true);
                    }

                }

                catch (Exception ex)
                {
                    // Any I/O error is logged and ends the migration before Reload, so the running
                    // settings stay as they were after Upgrade.
                    AddLog(str_From + @"\SmartX.migrate.log", "ERROR copy of user.config: " + ex.Message);
                    return;
                }
                // Reload re-reads the copied files. CallUpgrade is cleared again because the
                // reloaded file may still hold true; this change is not saved here.
                Settings.Default.Reload();
                Settings.Default.CallUpgrade = false;
                // Separator line marking the end of this run in the log.
                AddLog(str_From + @"\SmartX.migrate.log", "======================================");
            }

        }

        /// <summary>
        /// Same search-and-copy as MigrateUserConfig, but it looks under "TorsaTix" and then
        /// "TorroDor", writes its log next to the current config as "&lt;config path&gt;.log", and
        /// never calls Upgrade or Save.
        /// </summary>
        public static void RemovingUserConfig()
        {
            string str_Source = "";
            string str_Sibling = "";
            string str_From = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // The log file is this path plus ".log", next to the current user.config.
            string str_To = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;

            //Found newest
            foreach (string d in Directory.GetDirectories(str_From))
            {
                // Only the first folder whose path contains "TorsaTix" is examined; every branch
                // ends in break.
                if (d.Contains("TorsaTix"))
                {
                    DateTime dd = DateTime.MinValue;
                    foreach (string s in Directory.GetDirectories(d))
                    {
                        if (dd < Directory.GetCreationTime(s))
                        {
                            str_Source = s;
                            dd = Directory.GetCreationTime(s);
                        }
                    }
                    if (str_Source == "")
                    {
                        AddLog(str_To + ".log", "A path for user.config is not found [TorsaTix]");
                        break;
                    }
                    else
                    {
                        dd = DateTime.MinValue;
                        foreach (string s in Directory.GetDirectories(str_Source))
                        {
                            if (dd < Directory.GetCreationTime(s))
                            {
                                str_Sibling = s;
                                dd = Directory.GetCreationTime(s);
                            }
                        }
                    }
                    break;
                }
            }
            // If either path is still empty, both are reset and the TorroDor folder is searched in
            // the same way.
            if (str_Source == "" || str_Sibling == "")
            {
                str_Source = "";
                str_Sibling = "";
                foreach (string d in Directory.GetDirectories(str_From))
                {
                    if (d.Contains("TorroDor"))
                    {
                        DateTime dd = DateTime.MinValue;
                        foreach (string s in Directory.GetDirectories(d))
                        {
                            if (dd < Directory.GetCreationTime(s))
                            {
                                str_Source = s;
                                dd = Directory.GetCreationTime(s);
                            }
                        }
                        if (str_Source == "")
                        {
                            AddLog(str_To + ".log", "A path for user.config is not found [TorroDor]");
                            return;
                        }
                        else
                        {
                            dd = DateTime.MinValue;
                            foreach (string s in Directory.GetDirectories(str_Source))
                            {
                                if (dd < Directory.GetCreationTime(s))
                                {
                                    str_Sibling = s;
                                    dd = Directory.GetCreationTime(s);
                                }
                            }
                        }
                        break;
                    }
                }
            }
            if (str_Sibling == "")
            {
                AddLog(str_To + ".log", "A path for user.config is not found");
                return;
            }
            else
            {
                // Unlike MigrateUserConfig, nothing is upgraded or saved before copying.
                AddLog(str_To + ".log", "Found source path for user.config: " + str_Sibling);

                try
                {
                    AddLog(str_To + ".log", "Found files: " + Directory.GetFiles(str_Sibling).Length);
                    if (Directory.GetFiles(str_Sibling).Length < 1)
                    {
                        return;
                    }
                    if (!File.Exists(str_Sibling + @"\user.config"))
                    {
                        AddLog(str_To + ".log", "User.config file is not found");
                        return;
                    }
                    foreach (string s in Directory.GetFiles(str_Sibling))
                    {
                        AddLog(str_To + ".log", "Copy file: " + s);
                        File.Copy(s, Path.Combine(Path.GetDirectoryName(str_To) ?? string.Empty, Path.GetFileName(s)), true);
                    }

                }

                catch (Exception ex)
                {
                    AddLog(str_To + ".log", "ERROR copy of user.config: " + ex.Message);
                    return;
                }
                // Reload makes the copied values live, and CallUpgrade is cleared in memory only.
                Settings.Default.Reload();
                Settings.Default.CallUpgrade = false;
            }
        }

        /// <summary>
        /// Each call opens the file, appends one line and closes it, so every entry is on disk once
        /// the call returns. FileMode.Append creates a missing file but throws if its directory
        /// does not exist.
        /// </summary>
        public static void AddLog(string LogFileName, string LogString)
        {

            using (FileStream fStream = new FileStream(LogFileName, FileMode.Append))
            {
                using (StreamWriter sWriter = new StreamWriter(fStream))
                {
                    // The timestamp uses the current culture's short date and short time formats.
                    LogString = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " " + LogString;
                    sWriter.WriteLine(LogString);
                }
            }
        }



        #region [объекты]
        /// <summary>
        /// 
        /// </summary>
        internal static GuiRenderProducerConsumer renderQueue = new GuiRenderProducerConsumer();

        /// <summary>
        /// The cursors are built from embedded resource bytes during the class's static
        /// initialization; each MemoryStream is created just for its cursor.
        /// </summary>
        internal static Cursor COTrendLine_cursor = new Cursor(new MemoryStream(SmartX.Properties.Resources.COTrendLine));
        internal static Cursor COHorLine_cursor = new Cursor(new MemoryStream(SmartX.Properties.Resources.COHorLine));
        internal static Cursor COCycleLines_cursor = new Cursor(new MemoryStream(SmartX.Properties.Resources.COCycleLines));
        internal static Cursor COLabel_cursor = new Cursor(new MemoryStream(SmartX.Properties.Resources.COLabel));
        internal static Cursor COTradingRange_cursor = new Cursor(new MemoryStream(SmartX.Properties.Resources.COTradingRange));
        internal static Cursor CORectangle_cursor = new Cursor(new MemoryStream(SmartX.Properties.Resources.CORectangle));
        internal static Cursor COVerLine_cursor = new Cursor(new MemoryStream(SmartX.Properties.Resources.COVerLine));
        internal static Cursor COFiboArcs_cursor = new Cursor(new MemoryStream(SmartX.Properties.Resources.COFiboArcs));
        internal static Cursor COFiboExp_cursor = new Cursor(new MemoryStream(SmartX.Properties.Resources.COFiboExp));
        internal static Cursor COFiboFan_cursor = new Cursor(new MemoryStream(SmartX.Properties.Resources.COFiboFan));
        internal static Cursor COFibo_cursor = new Cursor(new MemoryStream(SmartX.Properties.Resources.COFibo));
        internal static Cursor cursV = new Cursor(new MemoryStream(SmartX.Properties.Resources.VCVertScale));
        internal static Cursor cursH = new Cursor(new MemoryStream(SmartX.Properties.Resources.VCHorsScale));
        internal static Cursor coHand = new Cursor(new MemoryStream(SmartX.Properties.Resources.COHand));
        internal static Cursor coFirst = new Cursor(new MemoryStream(SmartX.Properties.Resources.COFist));
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="hBitmap"></param>
        /// <param name="nWidth"></param>
        /// <param name="nHeight"></param>
        [DllImport("user32.dll")]
        public static extern void CreateCaret(
                IntPtr hWnd,   // Дескриптор окна, создающего линию  
                IntPtr hBitmap, // Дескриптор растрового рисунка для создаваемой линии  
                int nWidth,     // Ширина линии  
                int nHeight);   // Высота линии  

        /// <summary>
        /// 
        /// </summary>
        /// <param name="hWnd"></param>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern void ShowCaret(
                IntPtr hWnd    // Дескриптор окна, в котором линия станет видимой  
                );

        /// <summary>
        /// Cached HBITMAP, created by the first caret handler that runs under the Longhorn scheme
        /// and then shared by every text box. Nothing here releases it.
        /// </summary>
        private static IntPtr blackCaret;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void NTextBox_carret(NTextBox sender, EventArgs e)
        {
            // The caret calls are user32; elsewhere the toolkit draws the text box caret itself.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;

            //лучше делать в событии GotFocus, тогда будет показываться каретка только когда есть фокус
            //в противном случае не уверен, что не появится каретка, например, при перетаскивании окна в другое место...
            
            if (ColorThemeManager.CurrentColorScheme == ColorScheme.Longhorn)
            {

                // The HBITMAP is made once and shared by every caret; the bitmap it came from is released.
                if (blackCaret == IntPtr.Zero)
                    using (Bitmap bm = new Bitmap(Resources.black_carret))
                        blackCaret = bm.GetHbitmap();

                // создаем каретку с нулевой шириной, высотой по высоте текстового поля
                CreateCaret(sender.Handle, blackCaret, 0, sender.Height);
                // отображаем каретку
                ShowCaret(sender.Handle);
            }
            else
            {
                // A null bitmap gives the system's solid caret. Width 0 means the system default
                // width, and the height matches the control. In the Longhorn branch, the bitmap's
                // own size is used instead of these values.
                CreateCaret(sender.Handle, System.IntPtr.Zero, 0, sender.Height);
                // отображаем каретку
                ShowCaret(sender.Handle);
            }
        }

        /// <summary>
        /// Same logic as NTextBox_carret, for a standard TextBox, and it shares the same cached
        /// blackCaret bitmap.
        /// </summary>
        public static void TextBox_carret(TextBox sender, EventArgs e)
        {
            // The caret calls are user32; elsewhere the toolkit draws the text box caret itself.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;

            //лучше делать в событии GotFocus, тогда будет показываться каретка только когда есть фокус
            //в противном случае не уверен, что не появится каретка, например, при перетаскивании окна в другое место...

            if (ColorThemeManager.CurrentColorScheme == ColorScheme.Longhorn)
            {

                // The HBITMAP is made once and shared by every caret; the bitmap it came from is released.
                if (blackCaret == IntPtr.Zero)
                    using (Bitmap bm = new Bitmap(Resources.black_carret))
                        blackCaret = bm.GetHbitmap();

                // создаем каретку с нулевой шириной, высотой по высоте текстового поля
                CreateCaret(sender.Handle, blackCaret, 0, sender.Height);
                // отображаем каретку
                ShowCaret(sender.Handle);
            }
            else
            {
                // Solid system caret sized like the one in NTextBox_carret.
                CreateCaret(sender.Handle, System.IntPtr.Zero, 0, sender.Height);
                // отображаем каретку
                ShowCaret(sender.Handle);
            }
        }

        #endregion

        #region Структуры

        /// <summary>
        /// 
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscateControlFlow]
        [SmartAssembly.Attributes.DoNotObfuscate]
        [SmartAssembly.Attributes.DoNotPruneType]
        [Serializable]
        public struct ToolStripSettings
        {
            /// <summary>
            /// 
            /// </summary>
            public bool Visible;

            /// <summary>
            /// 
            /// </summary>
            public Point Location;

            /// <summary>
            /// 
            /// </summary>
            public string Parent;
        }

        #endregion Структуры

    }

    #endregion
}

#pragma warning restore CS0168
