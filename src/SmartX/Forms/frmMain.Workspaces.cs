#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Controls;
using SmartX.Controls.Docking;
using SmartX.Controls.BranoRel;
using SmartX.Controls.Parents;
using SmartX.Controls.TableControl;
using SmartX.Controls.TableControl.Portfolio;
using SmartX.Controls.TableControl.Portfolio.Children;
using SmartX.PlugIns;
using SmartX.Properties;
#endregion

namespace SmartX.Forms
{
    internal partial class frmMain
    {
        /// <summary>
        ///     Creates new workspace.
        /// </summary>
        public void NewWorkspace()
        {
            try
            {
                if (!AskForCloseAllContents(DockClosingCase.Workspace))
                    return;

                SuspendLayout();

                // The shared panels are detached and every tab except tab 0 is removed here,
                // before the new tab is added.
                CloseAllContents();
                ctlData.ClearAllWaches();
                // Same order as in LoadWorkspace: add a new tab first, then remove the old first
                // tab, so at least one tab always exists.
                AddNewTab(null, null);
                DockTabControl.TabPages.RemoveAt(0);
                mnuToolBarsTabDel.Enabled = false;
                string tabText = L.T("Рабочий стол") + " 1";
                DockTabControl.TabPages[0].Text = tabText;


                // Clearing LastWorkspace makes the next "save" without a name open a dialog
                // instead of overwriting the earlier file.
                Settings.Default.LastWorkspace = null;


                ShowStatus(L.T("Создано новое рабочее пространство")); //New workspace created
                Text = string.Format("{0}", ClientTitle);

                // The selected tab is used here, and it holds a single tab after the reset above,
                // so k is 0 in practice.
                var k = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);

                var pp = (DockPanel) Program.MainForm.DockTabControl.TabPages[k].Controls[0];
                // The quotes table is shared and lives on; it is docked again as a document in the
                // new empty workspace.
                ctlData.Show(pp, DockState.Document);

                ResumeLayout(true);
            }
            catch (Exception ex)
            {
                // Errors are shown only while the log window exists, because ShowAlertMessage
                // outputs through it; otherwise they are dropped quietly.
                if (logView != null && !logView.IsDisposed)
                    ShowAlertMessage(ex.ToString());
            }
        }

        /// <summary>
        ///     Saves currently opened controls on docking panel
        ///     as a workspace.
        /// </summary>
        /// <param name="rewrite">
        ///     if <b>true</b> - overwrites existing one;
        ///     otherwise asks for a new file name.
        /// </param>
        /// <param name="isSingleWS">
        ///     if <b>true</b> - save current work space;
        ///     if <b>false</b> - save all work spaces.
        /// </param>
        [DoNotObfuscate]
        [DoNotObfuscateControlFlow]
        [DoNotEncodeStrings]
        public void SaveWorkspace(bool rewrite, bool isSingleWS)
        {
            // Without the quotes table no workspace can be built, so nothing is saved, not even
            // toolbar settings.
            if (ctlData == null) return;

            ToolStripManager.SaveSettings(this);

            string filename;
            if (rewrite)
            {
                // With rewrite on, the remembered file is reused; a dialog opens only when there
                // is none.
                filename = Settings.Default.LastWorkspace;
                if (string.IsNullOrEmpty(filename))
                    filename = SaveDialog("Workspaces|*.workspace");
            }
            else
                filename = SaveDialog("Workspaces|*.workspace");

            // A cancelled dialog can return null or ""; both stop the save before any setting or
            // title changes.
            if (filename == null) return;
            if (filename == "") return;

            // The file name is remembered and settings saved before the layout is written, so it
            // is kept even if writing the XML throws.
            Settings.Default.LastWorkspace = filename;

            Text = ClientTitle + " - " + filename;
            ShowStatus("Saved workspace to " + filename);

            Settings.Default.Save();
            var k = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);

            var pp = (DockPanel) Program.MainForm.DockTabControl.TabPages[k].Controls[0];

            // Single mode writes only the selected tab's panel; otherwise every tab is written
            // into the same file.
            if (isSingleWS)
                pp.SaveAsXml(filename);
            else
                LoadAndSaveWorkspace.SaveAsXml(filename);
        }

        /// <summary>
        ///     Loads workspace and creates controls from the file.
        /// </summary>
        /// <param name="useDefault">
        ///     If <b>true</b> then default schema
        ///     will be loaded; overwise the <b>OpenFileDialog</b>
        ///     will be demonstrated to let the user select
        ///     the desired schema.
        /// </param>
        /// <param name="isSingleWS">
        ///     if <b>true</b> - load current work space;
        ///     if <b>false</b> - load all work spaces.
        /// </param>
        [DoNotObfuscate]
        [DoNotObfuscateControlFlow]
        [DoNotEncodeStrings]
        public void LoadWorkspace(bool useDefault, bool isSingleWS)
        {
            // Layout is suspended here and again in the private overload; each suspend has its own
            // ResumeLayout call.
            SuspendLayout();

            try
            {
                // ResumeLayout in the finally block below runs after this return as well.
                if (ctlData == null)
                    return;

                string filename;
                if (useDefault)
                    filename = string.IsNullOrEmpty(Settings.Default.LastWorkspace)
                        ? DefaultWorkspace
                        : Settings.Default.LastWorkspace;
                else
                    filename = OpenDialog("Workspaces|*.workspace", "");

                // A cancelled open dialog returns null and nothing is closed or changed.
                if (filename == null) return;
                LoadWorkspace(filename, isSingleWS);
            }
            catch (Exception ex)
            {
                UnmanagedMethods.ShowMessage(ex.ToString(), "Внимание", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            finally
            {
                ResumeLayout(true);
            }
        }

        /// <summary>
        ///     Loads workspace by name and creates controls from the file.
        /// </summary>
        /// <param name="fileName">name of the file to load</param>
        /// <param name="isSingleWS">
        ///     if <b>true</b> - load current work space;
        ///     if <b>false</b> - load all work spaces.
        /// </param>
        [DoNotObfuscate]
        [DoNotObfuscateControlFlow]
        [DoNotEncodeStrings]
        private void LoadWorkspace(string fileName, bool isSingleWS)
        {
            try
            {
                if (!AskForCloseAllContents(DockClosingCase.Workspace))
                    return;

                SuspendLayout();


                // A remembered workspace file that was deleted turns into "", so loading goes on
                // with an empty layout instead of failing on a missing file.
                if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
                    fileName = "";

                if (!isSingleWS)
                {
                    CloseAllContents();
                    // A fresh tab is added before tab 0 is removed, so the tab control is never
                    // left with no tab page; after RemoveAt(0) the new tab becomes index 0.
                    Program.MainForm.AddNewTab(cmd_add, null);
                    DockTabControl.TabPages.RemoveAt(0);
                    if (DockTabControl.TabPages.Count <= 1)
                        mnuToolBarsTabDel.Enabled = false;
                }

                if (!string.IsNullOrEmpty(fileName))
                    ShowStatus(L.T("Загрузка рабочего пространства: ") + fileName);

                // In the all-workspaces branch every other tab was just removed, so tab 0 is read;
                // the single branch loads into the selected tab, the one SaveWorkspace writes.
                var k = isSingleWS ? DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab) : 0;
                var pp = (DockPanel) Program.MainForm.DockTabControl.TabPages[k].Controls[0];

                if (isSingleWS)
                {
                    // Contents are closed from the last index down, because closing one removes it
                    // from pp.Contents and a forward loop would skip items.
                    for (var i = pp.Contents.Count - 1; i >= 0; i--)
                        pp.Contents[i].DockHandler.Close();

                    // With an empty file name the panel is still loaded from "", which happens
                    // when the remembered file no longer exists.
                    pp.LoadFromXml(fileName,
                        DeserializeDockContent);
                }
                else
                {
                    // A failed multi-tab load returns before LastWorkspace and the title change,
                    // so the last good workspace stays remembered.
                    if (!LoadAndSaveWorkspace.LoadFromXml(fileName, DeserializeDockContent)) return;
                }

                Settings.Default.LastWorkspace = fileName;

                Text = string.Format("{0} {1}", ClientTitle,
                    fileName != "" ? " - " + fileName : "");
                pp = (DockPanel) Program.MainForm.DockTabControl.TabPages[k].Controls[0];

                // Chart-only commands are turned on only when the active content of the loaded tab
                // is a chart; the remembered activeChart is otherwise left as it was.
                var activeChart1 = pp.ActiveContent as ctlChart;
                if (activeChart1 != null)
                {
                    activeChart = activeChart1;
                    SetControlsEnabled(true);
                }
                else
                {
                    SetControlsEnabled(false);
                }
            }
            catch (Exception e)
            {
                // Load errors are only traced, not shown; the workspace can be left partly loaded.
                Trace.TraceError($"LoadWorkspace: {e.Message} -> {e.StackTrace}");
            }
            finally
            {
                ResumeLayout(true);
            }
        }

        /// <summary>
        ///     Asks all contents (and plug-ins on exit) whether they may be closed.
        /// </summary>
        private bool AskForCloseAllContents(DockClosingCase closingCase)
        {
            // A close started by the user on one window needs no general poll, so it is always
            // allowed.
            if (closingCase == DockClosingCase.User) return true;
            var args = new List<BeforeCloseEventArgs>();
            var result = true;
            List<WindowPlugIn.BeforeApplicationExitEventArgs> window = null;
            // On application exit, plug-ins are asked first; their refusal sets result false and
            // their messages appear before those of the windows.
            if (closingCase == DockClosingCase.Exit)
                result = WindowPlugIn.AskForApplicationExit(out window);

            // Every content on every tab is asked, even after one has refused, so that all
            // objections are listed in one dialog.
            for (var index = 0; index < DockTabControl.TabPages.Count; index++)
            {
                var dc = (DockPanel) Program.MainForm.DockTabControl.TabPages[index].Controls[0];


                foreach (IDockContent content in dc.Contents)
                {
                    // Only DockContent can be asked; other IDockContent implementations are
                    // treated as consenting.
                    var control = content as DockContent;
                    if (control != null)
                    {
                        var arg = new BeforeCloseEventArgs(control, closingCase);
                        control.AskForClose(arg);

                        if (arg.Cancel)
                        {
                            args.Add(arg);
                            result = false;
                        }
                    }
                }
            }

            if (!result)
            {
                // Refusals whose content is not a Form are left out of the list, though they still
                // block closing unless the user confirms.
                var filteredResult =
                    from e in args
                    where e.Content is Form
                    select new {e, Text = (e.Content as Form).Text}
                    into item
                    select new KeyValuePair<string, string>(item.Text, item.e.Message);

                if (window != null && window.Count > 0)
                {
                    var allPows =
                        from w in window
                        select new {w, Text = w.Window.Text}
                        into item
                        select new KeyValuePair<string, string>(item.Text, item.w.Message);
                    filteredResult = allPows.Concat(filteredResult);
                }

                var messagesForm = new frmAskForClosing();

                messagesForm.SetMessages(filteredResult);
                // Any answer other than OK cancels the whole operation; OK closes everything
                // despite the objections.
                if (messagesForm.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }


            return true;
        }

        /// <summary>
        ///     Closes all contents (and forms and controls respectively).
        /// </summary>
        private void CloseAllContents()
        {
            // Shared single-instance panels are detached from their dock panel first, so closing
            // the tabs' contents below does not dispose them and they can be reused by the loader.
            if (ctlData != null)
                ctlData.DockPanel = null;

            if (TradingPanel is DockContent)
                (TradingPanel as DockContent).DockPanel = null;
            if (logView != null)
                logView.DockPanel = null;
            if (iqMessages != null)
                iqMessages.DockPanel = null;


            if (portfolioInfo != null)
                portfolioInfo.DockPanel = null;

            // Tabs are walked from the last one down so that RemoveAt does not shift the tabs not
            // yet visited; tab 0 is emptied but kept.
            for (var index = DockTabControl.TabPages.Count - 1; index >= 0; index--)
            {
                var dc = (DockPanel) Program.MainForm.DockTabControl.TabPages[index].Controls[0];


                // Backward so that closing, which removes the item from Contents, does not skip
                // the next one.
                for (var i = dc.Contents.Count - 1; i >= 0; i--)
                    dc.Contents[i].DockHandler.Close();

                if (index > 0)
                    DockTabControl.TabPages.RemoveAt(index);
            }

            mnuToolBarsTabDel.Enabled = false;
        }


        /// <summary>
        ///     Deserializes the dock content (TEMPLATE) using its
        ///     properties that are stored in the serialization manager.
        /// </summary>
        /// <param name="manager">
        ///     Serialization manager that represents
        ///     the XML element to handle.
        /// </param>
        /// <returns>
        ///     Created and loaded content instance.
        /// </returns>
        public IDockContent DeserializeDockContent(XmlNodeManager manager)
        {
            try
            {
                // Each XML element names its kind in ContentType; an empty or missing value yields
                // null, and the element is not restored.
                var contentType = manager.GetAttributeString("ContentType", "");
                if (string.IsNullOrEmpty(contentType))
                    return null;

                switch (contentType)
                {
                    case "PlugIn":
                        return LoadPlugIn(manager);
                    case "Logs and alerts":
                        return LoadLogsPanel(manager);
                    case "Chart":
                        return LoadChart(manager);
                    case "URL":
                        return LoadUrl(manager);
                    case "News":
                        return LoadNews(manager);
                    case "IQMessages":
                        return LoadIqMessages(manager);
                    case "Table":
                        return LoadTable(manager);
                    case "EDP":
                        return LoadEDP(manager);
                }
            }
            catch (Exception ex)
            {
                Program.ShowAlertMessage(ex.Message, OutputIcon.Warning, "");
            }

            // Unknown kinds and failed loads give a DummyContent rather than null, so the loader
            // gets a placeholder instead of an error.
            return new DummyContent();
        }

        private static IDockContent LoadEDP(XmlNodeManager manager) {
            return new DummyContent();
        }
        

        
        /// <summary>
        ///     Loads the window plug-in from the XML representation.
        /// </summary>
        /// <param name="manager">
        ///     Serialization manager that represents
        ///     the XML element to handle.
        /// </param>
        /// <returns></returns>
        private static IDockContent LoadPlugIn(XmlNodeManager manager)
        {
            // NativeType holds the type name passed to PlugInManager; a type that is not
            // IDockContent is dropped as null.
            var typeName = manager.GetAttributeString("NativeType", "");
            if (string.IsNullOrEmpty(typeName))
                return null;

            var ctl = PlugInManager.CreateInstanceFromName(typeName) as IDockContent;
            if (ctl == null) return null;

            // Initialize runs before LoadTemplate so the plug-in is ready before its saved
            // settings are applied.
            if (ctl is IPlugIn)
                (ctl as IPlugIn).Initialize();

            ctl.LoadTemplate(manager);

            return ctl;
        }

        private IDockContent LoadLogsPanel(XmlNodeManager manager)
        {
            // The single log panel is reused; its saved settings in the element are not read.
            return logView;
        }

        private static IDockContent LoadNews(XmlNodeManager manager)
        {
            var news = new ctlNews();
            return news;
        }

        private IDockContent LoadIqMessages(XmlNodeManager manager)
        {
            // When the white-label setting hides IQ messages, the saved panel is skipped by
            // returning null.
            if (!WhiteLabel.Show_IQMessage)
                return null;
            return iqMessages;
        }


        /// <summary>
        ///     Loads quotes chart control from the XML representation.
        /// </summary>
        /// <param name="manager">
        ///     Serialization manager that represents
        ///     the XML element to handle.
        /// </param>
        /// <returns></returns>
        private IDockContent LoadChart(XmlNodeManager manager)
        {
            string symbol = manager.GetAttributeString("Symbol", "");

            // A missing Interval reads as 0, cast straight to BarsInterval without a range check.
            var interval = (PelteTra.Bar.BarsInterval) manager.GetAttributeInt64("Interval", 0);
            var retVal = new ctlChart(symbol, interval);
            // Each loaded chart subscribes to symbol selection changes.
            Notificator.OnSymbolSelectionChanged += retVal.notify;
            retVal.State = manager.GetAttributeInt32("NotificationState", 0);
            retVal.LoadTemplate(manager);
            retVal.Text = retVal.getShortTitle();
            return retVal;
        }

        /// <summary>
        ///     Loads URL control from the XML representation.
        /// </summary>
        /// <param name="manager">
        ///     Serialization manager that represents
        ///     the XML element to handle.
        /// </param>
        /// <returns></returns>
        private static IDockContent LoadUrl(XmlNodeManager manager)
        {
            var url   = manager.GetAttributeString("URL", "");
            var title = manager.GetAttributeString("Title", "");
            var ctl   = new ctlWeb(url, title, null);
            ctl.LoadTemplate(manager);
            ctl.Text = title;
            return ctl;
        }

        /// <summary>
        ///     Loads the table control (data manager, portfolio info, etc.)
        ///     from the XML representation.
        /// </summary>
        /// <param name="manager">
        ///     Serialization manager that represents
        ///     the XML element to handle.
        /// </param>
        /// <returns>
        ///     The loaded table control.
        /// </returns>
        private IDockContent LoadTable(XmlNodeManager manager)
        {
            var typeName = manager.GetAttributeString("TableType", "");
            if (string.IsNullOrEmpty(typeName))
                return null;

            switch (typeName)
            {
                case "Data Manager":
                    return LoadDataManager(manager);
                case "Data Manager Ex":
                    return LoadDataManagerEx(manager);
                case "PortfolioInfo":
                    return LoadPortfolioInfo(manager);
                case "OpenPos":
                    return LoadOpenPos(manager);
                case "ClosePos":
                    return LoadClosePos(manager);
                case "Trades":
                    return LoadTrades(manager);
                case "Orders":
                    return LoadOrders(manager);
                case "Stakan":
                    return LoadStakan(manager);
                case "Ticks":
                    return LoadTicks(manager);
                case "Alerts":
                    return LoadAlerts(manager);
                default:
                    return null;
            }
        }

        /// <summary>
        ///     Loads the table for quotes.
        /// </summary>
        /// <param name="manager">Serialization manager.</param>
        /// <returns>
        ///     The <b>ctlData</b> instance with applied properties.
        /// </returns>
        private IDockContent LoadDataManager(XmlNodeManager manager)
        {
            ctlData.LoadTemplate(manager);
            // An empty title or the saved English "Quotes" is replaced by the localised title, so
            // older English layouts show in the current language.
            if (ctlData.Text == "" || ctlData.Text == "Quotes")
                ctlData.Text = L.T("Котировки");
            return ctlData;
        }

        /// <summary>
        ///     Loads an additional table for quotes.
        /// </summary>
        /// <param name="manager">Serialization manager.</param>
        /// <returns>
        ///     New <b>ctlData</b> instance with applied properties.
        /// </returns>
        private IDockContent LoadDataManagerEx(XmlNodeManager manager)
        {
            // Extra quote tables are new instances named "ctlDataEx", separate from the shared
            // ctlData main table.
            var ctlDataEx = new ctlData {Name = "ctlDataEx"};
            ctlDataEx.LoadTemplate(manager);
            if (ctlDataEx.Text == "" || ctlDataEx.Text == "Quotes")
                ctlDataEx.Text = L.T("Котировки");
            return ctlDataEx;
        }

        /// <summary>
        ///     Loads new table for portfolio info.
        /// </summary>
        /// <param name="manager">Serialization manager.</param>
        /// <returns>
        ///     New <b>ctlPortfolioInfo</b> instance with applied properties.
        /// </returns>
        private IDockContent LoadPortfolioInfo(XmlNodeManager manager)
        {
            // The first PortfolioInfo element fills the shared portfolioInfo field; later ones in
            // the same file become separate windows with their own grid ID.
            if (portfolioInfo == null)
            {
                portfolioInfo = new ctlPortfolioInfo();

                portfolioInfo.OrdersNeeded += CreateUserOrders;
                portfolioInfo.TradesNeeded += CreateUserTrades;
                portfolioInfo.OpenPosNeeded += CreateUserOpenPos;
                portfolioInfo.ClosePosNeeded += CreateUserClosePos;
            }
            else
            {
                var tmpInfo = new ctlPortfolioInfo
                {
                    Text       = L.T("Состояние счета"),
                    GridID     = "StateAccountNewWindow",
                    TableStyle = TableStyle.DataGridView
                };
                // Every portfolio window needs these handlers so its buttons open order, trade and
                // position tables.
                tmpInfo.OrdersNeeded += CreateUserOrders;
                tmpInfo.TradesNeeded += CreateUserTrades;
                tmpInfo.OpenPosNeeded += CreateUserOpenPos;
                tmpInfo.ClosePosNeeded += CreateUserClosePos;
                tmpInfo.LoadTemplate(manager);
                if (tmpInfo.Text == "" || tmpInfo.Text == "Portfolios")
                    tmpInfo.Text = L.T("Состояние счета");
                return tmpInfo;
            }

            portfolioInfo.LoadTemplate(manager);
            if (portfolioInfo.Text == "" || portfolioInfo.Text == "Portfolios")
                portfolioInfo.Text = L.T("Состояние счета");
            return portfolioInfo;
        }

        /// <summary>
        ///     Loaded new table for open positions.
        /// </summary>
        /// <param name="manager">Serialization manager.</param>
        /// <returns>
        ///     New <b>ctlOpenPosTable</b> instance with applied properties.
        /// </returns>
        private IDockContent LoadOpenPos(XmlNodeManager manager)
        {
            // Key holds '|'-separated keys; empty parts are dropped, so "" gives an empty list.
            var keys = manager.GetAttributeString("Key", "")
                .Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries).ToList();
            var tableType =
                (PortfolioTableType) manager.GetAttributeInt32("PortfolioTableType", (int) PortfolioTableType.None);
            var retVal = new ctlOpenPosTable(keys, tableType, true);
            retVal.LoadTemplate(manager);
            retVal.Text = retVal.GetTitle();
            return retVal;
        }

        /// <summary>
        ///     Loaded new table for close positions.
        /// </summary>
        /// <param name="manager">Serialization manager.</param>
        /// <returns>
        ///     New <b>ctlClosePosTable</b> instance with applied properties.
        /// </returns>
        private IDockContent LoadClosePos(XmlNodeManager manager)
        {
            var keys = manager.GetAttributeString("Key", "")
                .Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries).ToList();
            var tableType =
                (PortfolioTableType) manager.GetAttributeInt32("PortfolioTableType", (int) PortfolioTableType.None);

            var retVal = new ctlClosePosTable(keys, tableType, true);
            retVal.LoadTemplate(manager);
            retVal.Text = retVal.GetTitle();
            return retVal;
        }

        /// <summary>
        ///     Loaded new table for trades.
        /// </summary>
        /// <param name="manager">Serialization manager.</param>
        /// <returns>
        ///     New <b>ctlTradesTable</b> instance with applied properties.
        /// </returns>
        private IDockContent LoadTrades(XmlNodeManager manager)
        {
            var keys = manager.GetAttributeString("Key", "")
                .Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries).ToList();
            var tableType =
                (PortfolioTableType) manager.GetAttributeInt32("PortfolioTableType", (int) PortfolioTableType.None);

            var retVal = new ctlTradesTable(keys, tableType, true);
            retVal.LoadTemplate(manager);
            retVal.Text = retVal.GetTitle();
            return retVal;
        }

        /// <summary>
        ///     Loaded new table for orders.
        /// </summary>
        /// <param name="manager">Serialization manager.</param>
        /// <returns>
        ///     New <b>ctlOrdersTable</b> instance with applied properties.
        /// </returns>
        private IDockContent LoadOrders(XmlNodeManager manager)
        {
            var keys = manager.GetAttributeString("Key", "").Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries)
                .ToList();
            var tableType =
                (PortfolioTableType) manager.GetAttributeInt32("PortfolioTableType", (int) PortfolioTableType.None);

            var retVal = new ctlOrdersTable(keys, tableType, true);
            retVal.LoadTemplate(manager);
            retVal.Text = retVal.GetTitle();
            return retVal;
        }

        /// <summary>
        ///     Loaded new table for alerts.
        /// </summary>
        /// <param name="manager">Serialization manager.</param>
        /// <returns>
        ///     New <b>ctlAlert</b> instance with applied properties.
        /// </returns>
        private IDockContent LoadAlerts(XmlNodeManager manager)
        {
            ctlAlert ctlAlert1;
            ctlAlert1 = new ctlAlert();
            ctlAlert1.LoadTemplate(manager);
            return ctlAlert1;
        }
        /// <summary>
        ///     Loaded new table for stakan control.
        /// </summary>
        /// <param name="manager">Serialization manager.</param>
        /// <returns>
        ///     New <b>ctlBidAskQueue</b> instance with applied properties.
        /// </returns>
        private IDockContent LoadStakan(XmlNodeManager manager)
        {
            string symbol = manager.GetAttributeString("Symbol", "");

            // Type_DOM is read here for the constructor and set again on the property below.
            int dom_Type = manager.GetAttributeInt32("Type_DOM", 0);

            var retVal = new ctlBidAskQueue(symbol, dom_Type);
            Notificator.OnSymbolSelectionChanged += retVal.notify;
            // A missing Length gives a queue of 10 rows; the user length starts equal to it.
            retVal.QueueLength     = manager.GetAttributeInt32("Length", 10);
            retVal.UserQueueLength = retVal.QueueLength;
            retVal.Type_DOM        = manager.GetAttributeInt32("Type_DOM", 0);


            retVal.BidsColor     = manager.GetAttributeColor("BidColor", ColorThemeManager.BidColor);
            retVal.AsksColor     = manager.GetAttributeColor("AskColor", ColorThemeManager.AskColor);
            // "ExpanedColor" is the attribute name as stored in files; changing the spelling would
            // lose saved values.
            retVal.ExpandedColor = manager.GetAttributeColor("ExpanedColor", ColorThemeManager.ExpandedColor);

            retVal.ExpandedType   = manager.GetAttributeBoolean("Expanded", false);
            retVal.Inverse        = manager.GetAttributeBoolean("Inverse", true);
            retVal.ShowSpredPrice = manager.GetAttributeBoolean("ShowSpredPrice", false);



            retVal.ShowAuctionPrice = manager.GetAttributeBoolean("ShowAuctionPrice", false);


            // Saved bid and ask colours are passed through the theme manager's checks after
            // loading, so they can be replaced.
            retVal.BidsColor     = ColorThemeManager.CheckBidColor(retVal.BidsColor);
            retVal.AsksColor     = ColorThemeManager.CheckAskColor(retVal.AsksColor);
            retVal.State         = manager.GetAttributeInt32("NotificationState", 0);

            // LoadTemplate runs after the properties above, so template values take priority over
            // them.
            retVal.LoadTemplate(manager);
            retVal.Text = retVal.getShortTitle();
            return retVal;
        }

        /// <summary>
        ///     Loaded new table for trades.
        /// </summary>
        /// <param name="manager">Serialization manager.</param>
        /// <returns>
        ///     New <b>CtlTradesView</b> instance with applied properties.
        /// </returns>
        private IDockContent LoadTicks(XmlNodeManager manager)
        {
            string symbol = manager.GetAttributeString("Symbol", "");
            var retVal = new CtlTradesView(symbol);
            Notificator.OnSymbolSelectionChanged += retVal.notify;

            retVal.State = manager.GetAttributeInt32("NotificationState", 0);
            retVal.LoadTemplate(manager);
            retVal.Text = retVal.getShortTitle();
            return retVal;
        }


        private static string UpdUrl = Environment.Is64BitProcess ?  "update.xml": "update.xml";
        private static string UpdUrlDir = "";
        private static string TempDir = "";



        internal class UpdateInfo
        {
            internal string ProductName { get; set; }
            internal string UpdaterName { get; set; }
            internal System.Version ProductVersion { get; set; }
            internal System.Version CurrentVersion { get; set; }
            internal System.Version UpdaterVersion { get; set; }
            internal string UpdaterPackage { get; set; }
            internal bool NeedStartUpdater { get; set; }
        }
        

        private static readonly UpdateInfo UpdInfo = new UpdateInfo
        {
            ProductName = "",
            CurrentVersion = new System.Version(0, 0, 0, 0),
            ProductVersion = new System.Version(0, 0, 0, 0),
            UpdaterVersion = new System.Version(0, 0, 0, 0),
            UpdaterPackage = "",
        };

        /// <summary>
        /// Starts at int.MaxValue.
        /// </summary>
        public static int connectionFailedTry = int.MaxValue;

        public class UpdMenuItem : ToolStripMenuItem
        {
            /// <summary>
            ///     Raises the <see cref="E:System.Windows.Forms.ToolStripItem.Click"></see> event.
            /// </summary>
            /// <param name="e">
            ///     An <see cref="T:System.EventArgs"></see> that contains the event data.
            ///     <see cref="M:System.Windows.Forms.Control.OnClick(System.EventArgs)"></see>
            /// </param>
            /// <filterpriority>1</filterpriority>
            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                // Update checks run on a new background thread, so the UI thread does not wait.
                new Thread(InitAutoUpdate).Start();
            }
        }

        #region Menu & others

        public enum ClosedByUser
        {
            No = 0,
            Yes = 1,
            Reconnect = 2,
            Closing = 3
        }

        private struct OtherStrips
        {
            public int Top { get; set; }
            public int Width { get; set; }
            public string Name { get; set; }
        }
        #endregion



        private delegate void InvokeDelegate();


        private class NCommandComparer : IComparer<ToolStripMenuItem>
        {
            public int Compare(ToolStripMenuItem x, ToolStripMenuItem y)
            {
                // Ordinal comparison of menu texts; a null item compares as null text and sorts
                // first.
                return string.Compare(x?.Text, y?.Text, StringComparison.Ordinal);
            }
        }

        
        /// <summary>
        /// Starts at 10.
        /// </summary>
        public static int maxTabsCount = 10;
    }
}
