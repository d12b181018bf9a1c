/*
 * Runs the main terminal window's startup, connection handling and shutdown. OnLoad reads saved
 * connection entries from settings XML and restores toolbars, menus and window bounds. It then
 * loads the workspace, starts an update check on a separate thread and asks the data manager to
 * connect. ConnectionState sends a successful connect to OnConnected, which rebuilds the
 * per-portfolio account menu, and some disconnects to OnDisconnect, depending on the shared
 * mClosedByUser flag. Account menu items carry the portfolio name in Tag, and the Create* handlers
 * use it to focus or open a table in the selected tab's dock panel. OnClosing warns about open
 * positions and orders, handles the workspace, saves settings and disconnects.
 */
using PelteTra;
using PelraTro;
using PelraTro.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Threading;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using Ionic.Zip;

using SmartX.Common;
using SmartX.Common.DataManager;
using SmartX.Common.PortfolioCalculator;
using SmartX.Controls;
using SmartX.Controls.Docking;
using SmartX.Controls.TableControl;
using SmartX.Controls.TableControl.Portfolio;
using SmartX.Controls.TableControl.Portfolio.Children;
using SmartX.Controls.TableControl.TableControl.Common.VisualModels;
using SmartX.Notifications;
using SmartX.Controls.BranoRel;
using SmartX.Controls.Parents;
using Nevron.UI.WinForm.Controls;

namespace SmartX.Forms
{
    /// <summary>
    /// Главная форма терминала
    /// </summary>
    partial class frmMain : TerminalForm
    {
        #region C O M M O N  M E T H O D S****************************************************

        #region On Load logic

        /// <summary>
        /// Keeps the toolbars in step with whatever content is active in the selected tab's dock
        /// panel: the chart commands, the time frame label and the instrument button.
        /// </summary>
        private void m_DockManager_ActiveContentChanged(object sender, EventArgs e)
        {
            // Layout is suspended around all the toolbar changes, and the finally block resumes it
            // even if a cast or lookup below throws.
            SuspendLayout();
            try
            {
                // The selected tab's first control is taken to be its DockPanel; the cast throws
                // if another control sits at index 0.
                int idx = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
                var content = ((DockPanel)DockTabControl.TabPages[idx].Controls[0]).ActiveContent;

                var chartCtl = content as ctlChart;
                var chartChanged = chartCtl != null;
                if (chartChanged)
                {
                    // activeChart is updated even for a floating chart, so the time frame commands
                    // still act on it, but the chart controls are then enabled only for a docked
                    // chart.
                    activeChart = chartCtl;
                    cmdTimeFrame.Text = activeChart.GetTimeFrameName();
                    if (chartCtl.IsFloat) chartChanged = false;
                }

                // For any non-chart content, chartChanged stays false, so the chart-dependent
                // controls are disabled.
                SetControlsEnabled(chartChanged);

                var instrumentCtl = content as ISymbolNotifyableControl;
                if (instrumentCtl != null)
                {
                    // An empty symbol leaves the button text and enabled state as they were; only
                    // content that is not ISymbolNotifyableControl disables the button.
                    var symbolallCode = instrumentCtl.Symbol;
                    if (!string.IsNullOrEmpty(symbolallCode))
                    {
                        var symbol = Program.DataManager.GetSymbol(symbolallCode);
                        // Falls back to the raw symbol code when the data manager does not return
                        // a symbol for it.
                        cmdInstrumentChange.Text = symbol != null ? symbol.tiker : symbolallCode;

                        // The Enabled checks avoid setting the property when it already has the
                        // wanted value.
                        if (!cmdInstrumentChange.Enabled)
                            cmdInstrumentChange.Enabled = true;
                    }
                }
                else
                {
                    if (cmdInstrumentChange.Enabled)
                        cmdInstrumentChange.Enabled = false;
                }
            }
            finally
            {
                ResumeLayout(true);
            }

        }

        /// <summary>
        /// Returns the list it is given, so the upgrade branch in OnLoad leaves ConnectionInfos
        /// pointing at the same list.
        /// </summary>
        private static List<SmartXConnectionInfo> ConnectionListUpdate(List<SmartXConnectionInfo> listConnections)
        {
            return listConnections;
        }

        /// <summary>
        /// The startup order matters: connection entries are loaded first, then toolbars, menus and
        /// window bounds. The workspace is loaded inside the try, and the data manager connects
        /// only after base.OnLoad and after the ApplicationContext exists.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SuspendLayout();

            // Brings the first tab's first control to the front before any workspace content is
            // loaded.
            DockTabControl.TabPages[0].Controls[0].BringToFront();

            try
            {
                var connList = new List<SmartXConnectionInfo>();

                // The saved connection list is XML with root element "Items" holding
                // SmartXConnectionInfo entries.
                var info = Properties.Settings.Default.ConnectionInfoXml;
                if (!string.IsNullOrWhiteSpace(info))
                {
                    using (var stringReader = new StringReader(info))
                    using (var reader = XmlReader.Create(stringReader))
                    {
                        // A deserialization error is swallowed, and connList keeps the empty list
                        // created above, because the assignment runs only after Deserialize
                        // returns.
                        try
                        {
                            var serializer = new XmlSerializer(typeof(List<SmartXConnectionInfo>), new XmlRootAttribute("Items"));
                            var deserialized = serializer.Deserialize(reader) as List<SmartXConnectionInfo>;
                            connList = deserialized;
                        }
                        catch { }
                    }
                }

                Program.ConnectionInfos = connList;
                // The upgrade flag is cleared first, so this conversion step runs once per flagged
                // start, and its result replaces the loaded list only if it is non-empty.
                if (Program.CallUpgrade)
                {
                    Program.CallUpgrade = false;
                    var upConnections = ConnectionListUpdate(connList);
                    if (upConnections.Count > 0)
                        Program.ConnectionInfos = upConnections;
                }
                // With no saved entries, a checked placeholder entry on port 8443 is added, so the
                // connection list always has a selected item when the list exists.
                if (Program.ConnectionInfos == null || Program.ConnectionInfos.Count == 0)
                {
                    var conn = new SmartXConnectionInfo
                    {
                        Name    = "NewConnection",
                        Server  = "Server",
                        Port    = "8443",
                        Checked = true
                    };

                    if (Program.ConnectionInfos != null) Program.ConnectionInfos.Add(conn);
                }

                SetTradingPanel();

                SetTradingStopPanel();

                // Restores the tool strip layout from user settings, and the View menu check marks
                // below are then taken from the restored visibility.
                ToolStripManager.LoadSettings(this);

                mnuToolBarsConnection.Checked = m_ToolsConnection.Visible;
                mnuToolBarsChart.Checked = m_ToolsChart.Visible;
                mnuToolBarsChartObjects.Checked = m_ToolsChartObjects.Visible;
                mnuToolBarsInstrument.Checked = m_ToolsInstrument.Visible;
                mnuCancelOrders.Checked = m_ToolsCancelOrders.Visible;

                // Everything except loading a workspace stays disabled until a chart becomes
                // active.
                SetControlsEnabled(false);
                cmdLoadWorkspace.Enabled = true;

                // Items.Add returns the item's index, which is kept in mainMenuServerTime and used
                // on the next line to set the grey status image.
                mainMenuServerTime = m_MainMenu.Items.Add(new ServerTimeMenuItem());
                
                ((Program.MainForm.m_MainMenu).Items[Program.MainForm.mainMenuServerTime]).Image = Properties.Resources.circle_grey;

                
                // Right-aligned and bold, this item later shows the server address in upper case
                // once the connection is up.
                mainMenuServerInfo.Alignment = ToolStripItemAlignment.Right;
                mainMenuServerInfo.Font = new Font(Font, FontStyle.Bold);
                mainMenuServerInfo.Image = new Bitmap(1, 1);// для расширения пространства меню
                m_MainMenu.Items.Add(mainMenuServerInfo);


                // The saved position and size are applied only when both deserialize to non-empty
                // values, and the size is raised to at least 800 by 550.
                var loc = PointExt.Deserialize(Properties.Settings.Default.LastPos);
                var size = SizeExt.Deserialize(Properties.Settings.Default.LastSize);
                if (!loc.IsEmpty && !size.IsEmpty)
                {
                    WindowState = FormWindowState.Normal;
                    StartPosition = FormStartPosition.Manual;
                    Location = GetFormPrefferedLocation(loc);
                    Size = size;
                    if (Width < 800) Width = 800;
                    if (Height < 550) Height = 550;
                }
                // The saved window state is applied last, so a maximized window still gets the
                // restored normal bounds to return to.
                WindowState = Properties.Settings.Default.WindowState;

                // The title is the white-label product name, the executable's file version, and "
                // (x64)" when running as a 64-bit process.
                VersionString = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
                string isX64 = Environment.Is64BitProcess ? " (x64)" : "";
                ClientTitle = Properties.WhiteLabel.ProductName + " " + VersionString + isX64;
                Text = ClientTitle;
                Refresh();

                // Any exception from the steps above, including the workspace load, is logged and
                // shown in an "Initialization Failed" box, and startup then goes on.
                LoadWorkspace(true, false);

            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.StackTrace);
                UnmanagedMethods.ShowMessage(ex.Message, @"Initialization Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Layout is resumed outside the try, so it also runs after an initialization error.
            ResumeLayout(true);

            base.OnLoad(e);

            // The update check runs on its own thread so it does not block the window from
            // appearing.
            new Thread(CheckAutoUpdate).Start();

            Program.applicationContext = new ApplicationContext(this);

            try
            {
                // A failure to start the connection goes to the connection log rather than a
                // message box.
                Program.dataManagerInternal.Connect(true);

            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.StackTrace);
                ShowConnectionLogMessage(ex.Message);
            }

        }
        /// <summary>
        /// Runs on a worker thread, so the menu change is passed to the UI thread through
        /// TryInvoke.
        /// </summary>
        private void CheckAutoUpdate()
        {
            if (NeedUpdate())
            {
                TryInvoke(new Action(AddAutoUpdateCommand));
            }
        }

        private void AddAutoUpdateCommand()
        {
            // Each call appends a new "install update" item to the right of the existing main menu
            // items.
            var updItem = new UpdMenuItem { Text = L.T("Установить обновление") };
            m_MainMenu.Items.Add(updItem);
            Refresh();
        }

        /// <summary>
        /// Adds one item per BarsInterval value in declaration order, with a separator after
        /// Year, before Tick. Only these items carry the interval in Tag. The range and volume items have
        /// no Tag and use their own handlers.
        /// </summary>
        private void LoadTimeFrames()
        {
            // Clearing first lets this method run again without duplicating items.
            cmdTimeFrame.DropDownItems.Clear();

            foreach (PelteTra.Bar.BarsInterval interval in Enum.GetValues(typeof(PelteTra.Bar.BarsInterval)))
            {
                var item = new ToolStripMenuItem
                {
                    Text = TimeFrame.GetTimeFrameName(interval),
                    Tag = interval,
                    ForeColor = ColorThemeManager.ForeColor
                };

                item.Click += OnCmdTimeFrameClick;
                cmdTimeFrame.DropDownItems.Add(item);

                if (interval == PelteTra.Bar.BarsInterval.Year)
                    cmdTimeFrame.DropDownItems.Add(new ToolStripSeparator());

            }
            // A separator after the last interval item sets the range and volume bar items apart.
            cmdTimeFrame.DropDownItems.Add(new ToolStripSeparator());
            var rangeBarsItem = new ToolStripMenuItem
            {
                Text = L.T("Range-бары"),
                ForeColor = ColorThemeManager.ForeColor
            };
            rangeBarsItem.Click += OnCmdTimeFrameRangeClick;
            cmdTimeFrame.DropDownItems.Add(rangeBarsItem);

            var volumeBarsItem = new ToolStripMenuItem
            {
                Text = L.T("Volume-бары"),
                ForeColor = ColorThemeManager.ForeColor
            };

            volumeBarsItem.Click += OnCmdTimeFrameVolumeClick;
            cmdTimeFrame.DropDownItems.Add(volumeBarsItem);
        }

        /// <summary>
        /// The chart applies the range bar setting itself and returns the label that is shown on
        /// the time frame button.
        /// </summary>
        private void OnCmdTimeFrameRangeClick(object sender, EventArgs e)
        {
            if (activeChart != null)
            {
                cmdTimeFrame.Text = activeChart.SetTimeFrameRange();
            }
        }

        private void OnCmdTimeFrameVolumeClick(object sender, EventArgs e)
        {
            if (activeChart != null)
            {
                // Same pattern as the range item: the chart returns the label text for the button.
                cmdTimeFrame.Text = activeChart.SetTimeFrameVolume();
            }
        }


        // ReSharper disable once UnusedParameter.Local
        private void OnCmdTimeFrameClick(object sender, EventArgs e)
        {
            // Ignores the click when no chart has been active yet, or when the sender is not a
            // tool strip item.
            if (activeChart == null) return;
            var sndr = sender as ToolStripItem;
            if (sndr == null) return;
            // Only the per-interval items carry a BarsInterval in Tag, and this handler is
            // attached only to them, so the unboxing cast matches.
            var interval = ((PelteTra.Bar.BarsInterval)(sndr).Tag);
            cmdTimeFrame.Text = activeChart.SetTimeFrameStandart(interval);
        }

        #endregion

        #region connection handling


        /// <summary>
        /// Called with the new connection state. On connect it logs the loaded symbol count,
        /// rebuilds the menus and closes the login dialog. On disconnect it acts on mClosedByUser.
        /// </summary>
        internal void ConnectionState(bool isConnected)
        {
            InfoControl.ConnectionState(isConnected);

            if (isConnected)
            {
                ShowConnectionLogMessage(string.Format(L.T("Соединение установлено. Загружено {0} инструментов"), Program.dataManagerInternal.GetSymbolsCount()));
                OnConnected();
                frmDataLogin.CloseDlg();
            }

            else // disconnected
            {
                ShowConnectionLogMessage(L.T("Соединение разорвано"));

                // Reconnect only resets the flag and skips OnDisconnect. Yes and No both run
                // OnDisconnect, and No also stamps lastDisconnect. Any other value, such as
                // Closing set during shutdown, falls to default and only the log message is
                // written.
                switch (mClosedByUser)
                {
                    case ClosedByUser.Reconnect:
                        mClosedByUser = ClosedByUser.No;
                        break;
                    case ClosedByUser.Yes:
                        OnDisconnect();
                        break;
                    case ClosedByUser.No: //(!mClosedByUser) не исполняем кусок выше, переподключаемся
                        lastDisconnect = DateTime.Now; //для расчета времени в табл с прайсом        
                        OnDisconnect();  // на случай отключения сервера.
                        break;
                    default:
                        break;
                }
            }


        }

        /// <summary>
        /// Runs after a successful connect: swaps the connect and disconnect buttons and saves
        /// settings. It rebuilds the account menu from the current portfolios and shows the server
        /// address.
        /// </summary>
        private void OnConnected()
        {
            SuspendLayout();

            cmdDisconnect.Enabled = true;
            cmdConnect.Enabled = false;

            // The checked entry is the active connection. First throws if no entry is checked.
            var active = Program.ConnectionInfos.First(c => c.Checked);
            var serverAddress = active.Server;
            Properties.Settings.Default.Save();

            var cmds = new List<ToolStripMenuItem>();
            // The first eight items of the account menu are kept, and everything after them, such
            // as the portfolio items added on an earlier connect, is removed before the new list
            // is added.
            while (mnuAccount.DropDownItems.Count > 8)
            {
                mnuAccount.DropDownItems.RemoveAt(8);
            }

            var pflist = Program.DataManager.GetPortfolios();
            if (pflist != null)
            {
                foreach (PortfolioCalculator port in pflist)
                {
                    // Skips portfolios that are slaves without also being masters, so a slave's
                    // positions are reached through its master rather than listed on their own.
                    if (port.IsEdpMaster || !port.IsEdpSlave)
                    {
                        cmds.Add(AddUserAccountCommand(port));

                        var tsi = new ToolStripMenuItem();
                        tsi.Text = port.PfName;
                        tsi.Tag = port.PfName;
                        tsi.ForeColor = ColorThemeManager.ForeColor;
                        tsi.Click += OnCmdSelectPortfolio_Click;

                    }
                }

                // The commands are sorted with NCommandComparer and added in one AddRange call
                // after the static items.
                cmds.Sort(new NCommandComparer());
                mnuAccount.DropDownItems.AddRange(cmds.ToArray());
            }


            mainMenuServerInfo.Text = serverAddress.ToUpper();


            ResumeLayout(true);
        }

        /// <summary>
        /// Sends the chosen portfolio, from the item's Tag, to the active content in the selected
        /// tab, if that content accepts portfolio notifications.
        /// </summary>
        private void OnCmdSelectPortfolio_Click(object sender, EventArgs e)
        {
            var cmd = sender as ToolStripItem;

            if (cmd == null) return;
            if (cmd.Tag == null) return;
            var idx = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
            var ntrChart = ((DockPanel)DockTabControl.TabPages[idx].Controls[0]).ActiveContent as IPortfolioNotifyableControl;
            if (ntrChart != null)
            {
                var notifyer = ntrChart;
                var portfolio = cmd.Tag.ToString();
                // A control still under construction gets the portfolio directly through
                // ForceNotification. Otherwise a PortfolioSelectionChangedNotification is sent
                // through the main form's notificator.
                if (notifyer.State == ControlStateType.Construction)
                {
                    notifyer.ForceNotification(portfolio);
                }
                else
                {
                    var pscn = new PortfolioSelectionChangedNotification { Portfolio = cmd.Tag.ToString() };
                    Program.MainForm.Notificator.SendNotification(pscn);
                }
            }
        }

        /// <summary>
        /// Resets mClosedByUser to No before anything else, so the next disconnect that is not
        /// flagged counts as unexpected.
        /// </summary>
        private void OnDisconnect()
        {
            mClosedByUser = ClosedByUser.No;

            SuspendLayout();

            cmdDisconnect.Enabled = false;
            cmdConnect.Enabled = true;

            mainMenuServerInfo.Text = "";

            try
            {
                // Errors from Connect(false) are logged and written to the connection log, and
                // layout is still resumed afterwards.
                Program.dataManagerInternal.Connect(false);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.StackTrace);
                ShowConnectionLogMessage(ex.Message);
            }

            ResumeLayout(true);
        }

        /// <summary>
        /// Builds one account menu entry for a portfolio with four children: orders, trades, open
        /// positions and closed positions. Every item stores the portfolio name in Tag, which the
        /// Create* handlers read back.
        /// </summary>
        private ToolStripMenuItem AddUserAccountCommand(PortfolioCalculator acct)
        {
            var cmd = new ToolStripMenuItem
            {
                Text = acct.PfName,
                Tag = acct.PfName,
                ForeColor = ColorThemeManager.ForeColor
            };
            var ordersCmd = new ToolStripMenuItem
            {
                Text = L.T("Заявки"),
                Tag = acct.PfName,
                ForeColor = ColorThemeManager.ForeColor,
                Image = Properties.Resources.zayvki_png,
            };
            ordersCmd.Click += CreateUserOrders;

            var tradesCmd = new ToolStripMenuItem
            {
                Text = L.T("Сделки"),
                Tag = acct.PfName,
                Image = Properties.Resources.sdelki_clienta_png,
                ForeColor = ColorThemeManager.ForeColor
            };

            tradesCmd.Click += CreateUserTrades;

            var openPos = new ToolStripMenuItem
            {
                Text = L.T("Открытые позиции"),
                Tag = acct.PfName,
                Image = Properties.Resources.open_position_png,
                ForeColor = ColorThemeManager.ForeColor
            };
            openPos.Click += CreateUserOpenPos;

            var closePos = new ToolStripMenuItem
            {
                Text = L.T("Закрытые позиции"),
                Tag = acct.PfName,
                Image = Properties.Resources.close_position_png,
                ForeColor = ColorThemeManager.ForeColor
            };
            closePos.Click += CreateUserClosePos;

            cmd.DropDownItems.Add(ordersCmd);
            cmd.DropDownItems.Add(tradesCmd);
            cmd.DropDownItems.Add(openPos);
            cmd.DropDownItems.Add(closePos);

            return cmd;
        }

        /// <summary>
        /// Accepts either a tool strip item or an NCommand as sender and reads the portfolio name
        /// from the matching Tag. Any other sender is ignored.
        /// </summary>
        internal void CreateUserOrders(object sender, EventArgs e)
        {
            string portfolio;
            if (sender is ToolStripItem)
            {
                // Direct cast: the Tag must be a string or null, as AddUserAccountCommand sets it.
                portfolio = (string)((ToolStripItem)(sender)).Tag;
            }
            else if (sender is NCommand)
            {
                portfolio = (string)((NCommand)(sender)).Properties.Tag;
            }
            else return;

            CreateUserOrders(portfolio);
        }

        /// <summary>
        /// Same sender handling as CreateUserOrders, leading to the trades table.
        /// </summary>
        internal void CreateUserTrades(object sender, EventArgs e)
        {
            string portfolio;
            if (sender is ToolStripItem)
            {
                portfolio = (string)((ToolStripItem)(sender)).Tag;
            }
            else if (sender is NCommand)
            {
                portfolio = (string)((NCommand)(sender)).Properties.Tag;
            }
            else return;

            CreateUserTrades(portfolio);
        }

        /// <summary>
        /// Same sender handling, leading to the open positions table.
        /// </summary>
        internal void CreateUserOpenPos(object sender, EventArgs e)
        {
            string portfolio;
            if (sender is ToolStripItem)
            {
                portfolio = (string)((ToolStripItem)(sender)).Tag;
            }
            else if (sender is NCommand)
            {
                portfolio = (string)((NCommand)(sender)).Properties.Tag;
            }
            else return;

            CreateUserOpenPos(portfolio);
        }
        /// <summary>
        /// Same sender handling, leading to the closed positions table.
        /// </summary>
        internal void CreateUserClosePos(object sender, EventArgs e)
        {
            string portfolio;
            if (sender is ToolStripItem)
            {
                portfolio = (string)((ToolStripItem)(sender)).Tag;
            }
            else if (sender is NCommand)
            {
                portfolio = (string)((NCommand)(sender)).Properties.Tag;
            }
            else return;

            CreateUserClosePos(portfolio);
        }

        /// <summary>
        /// Shows one orders table per portfolio in the selected tab. An existing table for the same
        /// portfolio in that tab's dock panel is activated; tables in other tabs are not searched.
        /// </summary>
        private void CreateUserOrders(string portfolio)
        {
            var idx = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
            var m_DockManager = (DockPanel)DockTabControl.TabPages[idx].Controls[0];

            foreach (IDockContent existingDockContent in m_DockManager.Contents)
            {
                var existingPort = existingDockContent as ctlOrdersTable;
                if (existingPort != null)
                {
                    // Orders tables for other portfolios are passed over, so the search goes on
                    // through the rest of the contents.
                    if (existingPort.Portfolio != portfolio) continue;
                    existingDockContent.DockHandler.Activate();
                    return;
                }
            }

            SuspendLayout();
            // The table is built for this single portfolio only, with the portfolio name in its
            // caption.
            var content = new ctlOrdersTable(new List<string> { portfolio }, PortfolioTableType.OnePortfolio, false)
            {
                Text = string.Format(L.T("Заявки: {0}"), portfolio)
            };

            // New tables are shown in the selected tab's dock panel with bounds at 60,40 and a
            // size of 600 by 400.
            content.Show(m_DockManager,
                new Rectangle(60, 40, 600, 400));

            // Layout is resumed without an immediate layout pass, and Refresh then repaints the
            // form.
            ResumeLayout(false);
            Refresh();
        }

        /// <summary>
        /// Same find-or-create logic as CreateUserOrders, for the trades table of one portfolio.
        /// </summary>
        private void CreateUserTrades(string portfolio)
        {
            var idx = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
            var m_DockManager = (DockPanel)DockTabControl.TabPages[idx].Controls[0];

            foreach (IDockContent existingDockContent in m_DockManager.Contents)
            {
                var existingPort = existingDockContent as ctlTradesTable;
                if (existingPort != null)
                {
                    if (existingPort.Portfolio != portfolio) continue;
                    existingDockContent.DockHandler.Activate();
                    return;
                }
            }

            SuspendLayout();
            var content = new ctlTradesTable(new List<string> { portfolio }, PortfolioTableType.OnePortfolio, false)
            {
                Text = string.Format(L.T("Сделки: {0}"), portfolio)
            };

            content.Show(m_DockManager,
                new Rectangle(60, 40, 600, 400));

            ResumeLayout(false);
            Refresh();
        }
        /// <summary>
        /// Same find-or-create logic, for the open positions table; a matching table in the
        /// selected tab is only activated.
        /// </summary>
        private void CreateUserOpenPos(string portfolio)
        {
            var idx = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
            var m_DockManager = (DockPanel)DockTabControl.TabPages[idx].Controls[0];

            foreach (IDockContent existingDockContent in m_DockManager.Contents)
            {
                var existingPort = existingDockContent as ctlOpenPosTable;
                if (existingPort != null)
                {
                    if (existingPort.Portfolio != portfolio) continue;
                    existingDockContent.DockHandler.Activate();
                    return;
                }
            }

            SuspendLayout();
            var content = new ctlOpenPosTable(new List<string> { portfolio }, PortfolioTableType.OnePortfolio, false)
            {
                Text = string.Format(L.T("Откр. позиции: {0}"), portfolio)
            };

            content.Show(m_DockManager,
                new Rectangle(60, 40, 600, 400));

            ResumeLayout(false);
            Refresh();
        }
        /// <summary>
        /// Same find-or-create logic, for the closed positions table.
        /// </summary>
        private void CreateUserClosePos(string portfolio)
        {
            var idx = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
            var m_DockManager = (DockPanel)DockTabControl.TabPages[idx].Controls[0];

            foreach (IDockContent existingDockContent in m_DockManager.Contents)
            {
                var existingPort = existingDockContent as ctlClosePosTable;
                if (existingPort != null)
                {
                    if (existingPort.Portfolio != portfolio) continue;
                    existingDockContent.DockHandler.Activate();
                    return;
                }
            }

            SuspendLayout();
            var content = new ctlClosePosTable(new List<string> { portfolio }, PortfolioTableType.OnePortfolio, false)
            {
                Text = string.Format(L.T("Закр. позиции: {0}"), portfolio)
            };

            content.Show(m_DockManager,
                new Rectangle(60, 40, 600, 400));

            ResumeLayout(false);
            Refresh();
        }

        #endregion

        #region close Handling
        
        /// <summary>
        /// base.OnClosing runs first, and the checks below can still cancel the close. Tool strip
        /// settings are saved before any prompt, so they are kept even if the user cancels.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            
            base.OnClosing(e);

            try
            {
                ToolStripManager.SaveSettings(this);

                // A non-empty message means some visible portfolio has open positions or active
                // orders, and the user must confirm with OK.
                var closeMessage = GetActiveTradeStateMessage();
                if (!string.IsNullOrWhiteSpace(closeMessage))
                {
                    if (UnmanagedMethods.ShowMessage(string.Format(L.T("{0}Подтвердите закрытие терминала"), closeMessage), L.T("Внимание"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
              
                // The GUI timer is stopped before the dock contents are asked to close; a cancelled
                // close starts it again.
                Program.applicationContext.guiTimer.Stop();

                // If any dock content refuses to close, the close is cancelled and the timer
                // stopped above is restarted.
                if (!AskForCloseAllContents(DockClosingCase.Exit))
                {
                    Program.applicationContext.guiTimer.Start();
                    e.Cancel = true;
                    return;
                }

                // With auto-save on, the workspace is saved without asking. Otherwise Yes saves,
                // No closes without saving, and Cancel restarts the timer and keeps the window
                // open.
                if (Properties.Settings.Default.SaveWorkspaceOnClose)
                {
                    SaveWorkspace(true, false);
                }
                else
                {
                    switch (UnmanagedMethods.ShowMessage(L.T("Сохранить рабочее пространство?"), "",
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.Cancel:
                            Program.applicationContext.guiTimer.Start();
                            e.Cancel = true;
                            return;
                        case DialogResult.Yes:
                            SaveWorkspace(true, false);
                            break;
                    }
                }

                // Location and Size are read as they are at this moment, so a maximized window
                // stores its maximized bounds together with the state.
                Properties.Settings.Default.LastPos = PointExt.Serialize(Location);
                Properties.Settings.Default.LastSize = SizeExt.Serialize(Size);
                Properties.Settings.Default.WindowState = WindowState;

                if (ctlData != null)
                {
                    // mClosedByUser is set to Closing before disconnecting. A disconnect reported
                    // through ConnectionState then takes the default branch, so OnDisconnect is
                    // not run during shutdown.
                    mClosedByUser = ClosedByUser.Closing;
                    Program.dataManagerInternal.Disconnect();
                }
                // Settings are saved after the window bounds and state are written into them.
                Properties.Settings.Default.Save();
                PelraTro.ObjectPool.DirtyObjectPoolContainer.Disabled = true;
            }
            catch (Exception ex)
            {
                // An error here is reported only while the log view is still open, and the close
                // is not cancelled because of it.
                if (logView != null && !logView.IsDisposed)
                    ShowAlertMessage(ex.ToString(), OutputIcon.Warning, "");
            }
        }

        /// <summary>
        /// Builds the warning text for OnClosing: a heading for open positions and one for active
        /// orders, each followed by "name : count" lines such as "A : 2" for a portfolio named A
        /// with two positions.
        /// </summary>
        private static string GetActiveTradeStateMessage()
        {
            var listOpenPositions = new List<string>();
            var listActiveOrders = new List<string>();
            foreach (var port in Program.DataManager.GetPortfolios())
            {
                // Portfolios that Extender.IsToBeHidden reports are left out of both lists.
                if (Extender.IsToBeHidden(port)) continue;

                var position = port.PositionCount;
                if (position > 0)
                {
                    listOpenPositions.Add(string.Format("{0} : {1}", port.PfName, position));
                }
                var orders = port.OrderCount;
                if (orders > 0)
                {
                    listActiveOrders.Add(string.Format("{0} : {1}", port.PfName, orders));
                }
            }
            var result = new StringBuilder(200);
            // Once the portfolio count reaches MaxLoadPortfolios, only the headings are written
            // and the per-portfolio lines are left out. For example, with a limit of 50 and 50
            // portfolios, no names are listed.
            var portcnt = Program.DataManager.GetPortfolios().Count;

            if (listOpenPositions.Count > 0)
            {
                result.AppendLine(L.T("У Вас есть открытые позиции в портфелях!"));
                if (portcnt < Properties.Settings.Default.MaxLoadPortfolios)
                    foreach (var str in listOpenPositions) result.AppendLine(str);
                result.AppendLine();
            }
            if (listActiveOrders.Count > 0)
            {
                result.AppendLine(L.T("У Вас есть активные заявки в портфелях!"));
                if (portcnt < Properties.Settings.Default.MaxLoadPortfolios)
                    foreach (var str in listActiveOrders) result.AppendLine(str);
                result.AppendLine();
            }
            
            // Returns an empty string when nothing is open, which OnClosing treats as no warning.
            return result.ToString();
        }

        #endregion

        #endregion
    }
}
