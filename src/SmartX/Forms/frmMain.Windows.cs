/*
 * Handles the main window's chart toolbar, menu and panel commands. Chart commands act on the
 * `chartManager` of `activeChart` and do nothing when no chart is active. Panel commands find the
 * `DockPanel` that each `DockTabControl` tab page holds as its first control. Most of them first
 * search every tab for an existing instance to reuse, activate it and switch to its tab; otherwise
 * they create the panel in the selected tab's `DockPanel`. New panels are subscribed to
 * `Notificator` events so they follow chart and symbol selection. Each lookup casts `Controls[0]`
 * of a tab page to `DockPanel` and needs a selected tab, so a tab built any other way makes these
 * methods throw.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PelraTro.Model;
using SmartX.Common;
using SmartX.Controls;
using SmartX.Controls.Docking;
using SmartX.Controls.BranoRel;
using SmartX.Controls.Parents;
using SmartX.Controls.TableControl;
using SmartX.Controls.TableControl.Portfolio;
using SmartX.Controls.TableControl.Portfolio.Children;
using SmartX.Forms.Helpers;
using SmartX.Notifications;
using SmartX.Properties;

namespace SmartX.Forms;

internal partial class frmMain : TerminalForm
{
    /// <summary>
    /// Zooms the vertical scale of the first chart box only. The guard also needs a non-empty
    /// `ChartBoxes` array, so a chart without boxes is left alone. `BeginVerticalScaleChange` is
    /// called before `ChangeRange(-4)`. Setting `PfScaleChanged` and invalidating the manager makes
    /// the new range get drawn.
    /// </summary>
    private void cmdVZoomIn_Click(object? sender, EventArgs e)
    {
        if (activeChart != null && activeChart.chartManager.ChartBoxes != null && activeChart.chartManager.ChartBoxes.Length != 0)
        {
            activeChart.chartManager.ChartBoxes[0].BeginVerticalScaleChange();
            activeChart.chartManager.ChartBoxes[0].ChangeRange(-4);
            activeChart.chartManager.ChartBoxes[0].PfScaleChanged = true;
            activeChart.chartManager.Invalidate();
        }
    }

    /// <summary>
    /// Moves the chart view back by `Settings.Default.ScrollStep`, or by 1 when Ctrl is the only
    /// modifier held (Ctrl+Shift does not match). For example, with step 10 at position 100 the
    /// target is 90, or 99 with Ctrl. No clamping happens here; `SetPosition` gets the raw value.
    /// </summary>
    private void cmdGoLeft_Click(object? sender, EventArgs e)
    {
        if (activeChart != null)
        {
            int step = Settings.Default.ScrollStep;
            if (ModifierKeys == Keys.Control)
            {
                step = 1;
            }
            activeChart.chartManager.SetPosition(activeChart.chartManager.Position - step, smoothScroll: true);
        }
    }

    /// <summary>
    /// Mirror of `cmdGoLeft_Click` going forward: with step 10 at position 100 the target is 110,
    /// or 101 with Ctrl held alone.
    /// </summary>
    private void cmdGoRight_Click(object? sender, EventArgs e)
    {
        if (activeChart != null)
        {
            int step = Settings.Default.ScrollStep;
            if (ModifierKeys == Keys.Control)
            {
                step = 1;
            }
            activeChart.chartManager.SetPosition(activeChart.chartManager.Position + step, smoothScroll: true);
        }
    }

    /// <summary>
    /// Flips the crosshair flag on the active chart's manager; a second click restores the previous
    /// state.
    /// </summary>
    private void cmdCrosshair_Click(object? sender, EventArgs e)
    {
        if (activeChart != null)
        {
            activeChart.chartManager.Crosshair = !activeChart.chartManager.Crosshair;
        }
    }

    /// <summary>
    /// Delegates entirely to the chart manager, which clones whatever figure it has selected.
    /// </summary>
    private void cmdObjectClone_Click(object? sender, EventArgs e)
    {
        if (activeChart != null)
        {
            activeChart.chartManager.CloneSelectedFigure();
        }
    }

    /// <summary>
    /// Narrows bars by one unit. Flagging the first chart box's `PfScaleChanged` and invalidating
    /// makes the chart redraw with the new width.
    /// </summary>
    private void cmdBarWidthMinus_Click(object? sender, EventArgs e)
    {
        if (activeChart != null)
        {
            activeChart.chartManager.Style.BarWidth--;
            activeChart.chartManager.ChartBoxes[0].PfScaleChanged = true;
            activeChart.chartManager.Invalidate();
        }
    }

    /// <summary>
    /// Widens bars by one unit, with the same redraw steps as `cmdBarWidthMinus_Click`.
    /// </summary>
    private void cmdBawWidthPlus_Click(object? sender, EventArgs e)
    {
        if (activeChart != null)
        {
            activeChart.chartManager.Style.BarWidth++;
            activeChart.chartManager.ChartBoxes[0].PfScaleChanged = true;
            activeChart.chartManager.Invalidate();
        }
    }

    /// <summary>
    /// Always builds a new chart and never reuses an open one, so repeated calls with the same
    /// selection open duplicate windows. The caption combines the symbol with the time-frame name.
    /// It is shown in the status bar while requesting and becomes the chart window's title.
    /// </summary>
    internal ctlChart LoadRealTimeChart(ChartSelection selection, bool suppressFailureMessage = false)
    {
        string caption = $"{selection.Symbol} {TimeFrame.GetTimeFrameName((PelteTra.Bar.BarsInterval)selection.Interval)}";
        Program.MainForm.ShowStatus("Requesting " + caption + "...");
        ctlChart chart = new ctlChart(selection.Symbol, (PelteTra.Bar.BarsInterval)selection.Interval)
        {
            Text = caption
        };
        // Both events feed the same `notify` handler, so the chart reacts to chart-selection and
        // symbol-selection changes alike. Nothing shown here unsubscribes it.
        Notificator.OnChartSelectionChanged += chart.notify;
        Notificator.OnSymbolSelectionChanged += chart.notify;
        // The new chart always lands in the currently selected tab, as a floating window.
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        chart.Show(dockPanel, DockState.Float);
        return chart;
    }

    /// <summary>
    /// Keeps one trades view per symbol across all tabs, matched by exact string equality on
    /// `trvSymbol`. When one exists, it is activated and its tab becomes the selected tab, even if
    /// that tab was not the current one.
    /// </summary>
    internal CtlTradesView AddTradesPanel(string sym)
    {
        for (int i = 0; i < DockTabControl.TabPages.Count; i++)
        {
            DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[i]).Controls[0];
            foreach (IDockContent content in dockPanel.Contents)
            {
                if (content is CtlTradesView ctlTradesView && ctlTradesView.trvSymbol == sym)
                {
                    ctlTradesView.DockHandler.Activate();
                    DockTabControl.SelectedTab = DockTabControl.TabPages[i];
                    return ctlTradesView;
                }
            }
        }
        // Reached only when no tab holds a trades view for `sym`, so the selected tab is still the
        // one the user had. The new view floats there.
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        CtlTradesView tradesView = new CtlTradesView(sym)
        {
            Text = sym
        };
        // Only symbol-selection changes are wired, unlike charts, which also take chart-selection
        // changes.
        Notificator.OnSymbolSelectionChanged += tradesView.notify;
        DockPanel selectedTabPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        tradesView.Show(selectedTabPanel, DockState.Float);
        return tradesView;
    }

    /// <summary>
    /// Same reuse-or-create pattern as `AddTradesPanel`, but for order books, matched by
    /// `trvSymbol` across every tab.
    /// </summary>
    internal ctlBidAskQueue AddBidaskPanel(string sym)
    {
        for (int i = 0; i < DockTabControl.TabPages.Count; i++)
        {
            DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[i]).Controls[0];
            foreach (IDockContent content in dockPanel.Contents)
            {
                if (content is ctlBidAskQueue ctlBidAskQueue && ctlBidAskQueue.trvSymbol == sym)
                {
                    ctlBidAskQueue.DockHandler.Activate();
                    DockTabControl.SelectedTab = DockTabControl.TabPages[i];
                    return ctlBidAskQueue;
                }
            }
        }
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        // The book type comes from the user's saved setting, so each newly opened book uses the
        // current default rather than the type of any other open book.
        ctlBidAskQueue orderBook = new ctlBidAskQueue(sym, Settings.Default.DefaultOrderbookType)
        {
            Text = sym
        };
        Notificator.OnSymbolSelectionChanged += orderBook.notify;
        DockPanel selectedTabPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        orderBook.Show(selectedTabPanel, DockState.Float);
        return orderBook;
    }

    /// <summary>
    /// Looks for a portfolio info panel only in the selected tab, so other tabs can each hold their
    /// own. An existing one is shown again on this panel before activation, which brings it back if
    /// it was hidden.
    /// </summary>
    private void CreatePortfolioInfo()
    {
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        foreach (IDockContent content in dockPanel.Contents)
        {
            if (content is ctlPortfolioInfo)
            {
                content.DockHandler.Show(dockPanel);
                content.DockHandler.Activate();
                return;
            }
        }
        ctlPortfolioInfo dockContent = new ctlPortfolioInfo
        {
            Text = L.T("Состояние счета")
        };
        // The panel raises these four events to ask for order, trade, open-position and
        // closed-position views. They are routed to the matching creator methods of this form.
        dockContent.OrdersNeeded += CreateUserOrders;
        dockContent.TradesNeeded += CreateUserTrades;
        dockContent.OpenPosNeeded += CreateUserOpenPos;
        dockContent.ClosePosNeeded += CreateUserClosePos;
        // A new portfolio info panel is docked along the top of the panel rather than floated.
        dockContent.Show(dockPanel, DockState.DockTop);
    }

    /// <summary>
    /// Always opens another quotes panel. Its number is the count of quotes panels that are not
    /// hidden, taken before this one exists. With two visible panels and one hidden, the new title
    /// ends in #2. Every such panel gets the same `Name`.
    /// </summary>
    private void mnuCotir_Click(object? sender, EventArgs e)
    {
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        ctlData ctlData = new ctlData
        {
            Text = $"{L.T("Котировки")} #{count_ctlData()}",
            Name = "ctlDataEx"
        };
        DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        ctlData.Show(dockPanel, DockState.Float);
    }

    /// <summary>
    /// Counts `ctlData` panels across every tab, skipping those whose dock state is `Hidden`.
    /// Returns 0 when there are none.
    /// </summary>
    private int count_ctlData()
    {
        int count = 0;
        for (int i = 0; i < DockTabControl.TabPages.Count; i++)
        {
            DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[i]).Controls[0];
            foreach (IDockContent content in dockPanel.Contents)
            {
                if (content is ctlData && content.DockHandler.DockState != DockState.Hidden)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Keeps a single alerts panel across all tabs. The first match wins, and its tab is selected.
    /// </summary>
    internal ctlAlert AddAlerts()
    {
        for (int i = 0; i < DockTabControl.TabPages.Count; i++)
        {
            DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[i]).Controls[0];
            foreach (IDockContent content in dockPanel.Contents)
            {
                if (content is ctlAlert ctlAlert)
                {
                    ctlAlert.DockHandler.Activate();
                    DockTabControl.SelectedTab = DockTabControl.TabPages[i];
                    return ctlAlert;
                }
            }
        }
        ctlAlert alert = new ctlAlert();
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        DockPanel selectedTabPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        // A new alerts panel is shown as a document, tabbed in the panel's document area, not as a
        // floating window.
        alert.Show(selectedTabPanel, DockState.Document);
        return alert;
    }

    /// <summary>
    /// `logView` is a single long-lived panel held by the form. The selected tab's index is
    /// captured first, because the branches below may move the panel there.
    /// </summary>
    private void ShowLogPanel()
    {
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        for (int i = 0; i < DockTabControl.TabPages.Count; i++)
        {
            DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[i]).Controls[0];
            foreach (IDockContent content in dockPanel.Contents)
            {
                if (content == logView)
                {
                    // A hidden log panel is moved to the selected tab's `DockPanel` and that tab
                    // is re-selected. A visible one stays where it is, and the view jumps to its
                    // tab.
                    if (logView.DockHandler.IsHidden)
                    {
                        logView.DockHandler.Activate();
                        dockPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
                        logView.DockPanel = dockPanel;
                        logView.Activate();
                        DockTabControl.SelectedTab = DockTabControl.TabPages[index];
                    }
                    else
                    {
                        logView.DockHandler.Activate();
                        DockTabControl.SelectedTab = DockTabControl.TabPages[i];
                    }
                    return;
                }
            }
        }
        // Reached when no tab's contents include `logView`; it is attached to the selected tab's
        // panel.
        logView.DockHandler.Activate();
        DockPanel selectedTabPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        logView.DockPanel = selectedTabPanel;
        logView.Activate();
    }

    /// <summary>
    /// Searches only the selected tab. An existing news panel is activated; otherwise a new one is
    /// shown with the dock state `Show` picks by default.
    /// </summary>
    private void mnuNews_Click(object? sender, EventArgs e)
    {
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        foreach (IDockContent content in dockPanel.Contents)
        {
            if (content is ctlNews)
            {
                content.DockHandler.Activate();
                return;
            }
        }
        ctlNews ctlNews = new ctlNews();
        ctlNews.Show(dockPanel);
    }

    /// <summary>
    /// Does nothing unless `WhiteLabel.Show_IQMessage` is set. Past that gate it follows the same
    /// steps as `ShowLogPanel`, applied to the single `iqMessages` panel.
    /// </summary>
    private void mnuIQMessages_Click(object? sender, EventArgs e)
    {
        if (!WhiteLabel.Show_IQMessage)
        {
            return;
        }
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        for (int i = 0; i < DockTabControl.TabPages.Count; i++)
        {
            DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[i]).Controls[0];
            foreach (IDockContent content in dockPanel.Contents)
            {
                if (content == iqMessages)
                {
                    // A hidden message panel is re-homed to the tab that was selected at entry. A
                    // visible one is activated where it is, and its tab is selected.
                    if (iqMessages.DockHandler.IsHidden)
                    {
                        iqMessages.DockHandler.Activate();
                        dockPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
                        iqMessages.DockPanel = dockPanel;
                        iqMessages.Activate();
                        DockTabControl.SelectedTab = DockTabControl.TabPages[index];
                    }
                    else
                    {
                        iqMessages.DockHandler.Activate();
                        DockTabControl.SelectedTab = DockTabControl.TabPages[i];
                    }
                    return;
                }
            }
        }
        // Not found in any tab, so it is attached to the selected tab's panel.
        iqMessages.DockHandler.Activate();
        DockPanel selectedTabPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        iqMessages.DockPanel = selectedTabPanel;
        iqMessages.Activate();
    }

    /// <summary>
    /// Lays out `DockTabControl` by hand to fill the space left by the menu, the top tool panel and
    /// the left tool panel. It returns early while `m_MainMenu` is still unassigned.
    /// </summary>
    private void OnToolStripContainer_PanelResize(object sender, EventArgs e)
    {
        if (m_MainMenu == null)
        {
            return;
        }
        SuspendLayout();
        Size menuSize = m_MainMenu.Size;
        Size topPanelSize = m_ToolPanelTop.Size;
        Size leftPanelSize = m_ToolPanelLeft.Size;
        // Example: with a menu 24 high, a top panel 30 high, a left panel 40 wide and a client
        // area of 1000×700, the control goes to (40, 54) with size 960×646. The right and bottom
        // edges are not inset.
        DockTabControl.Location = new Point(leftPanelSize.Width, topPanelSize.Height + menuSize.Height);
        Size clientSize = base.ClientSize;
        DockTabControl.Size = new Size(clientSize.Width - leftPanelSize.Width, clientSize.Height - menuSize.Height - topPanelSize.Height);
        Invalidate();
        ResumeLayout(performLayout: true);
    }

    /// <summary>
    /// Maps the clicked menu item to its toolbar and makes the toolbar's visibility match the
    /// item's `Checked` state. An item that matches none of the five leaves `toolStrip` null, so
    /// nothing changes. Visibility is written only when it differs.
    /// </summary>
    private void mnuToolBars_Click(object? sender, EventArgs e)
    {
        if (!(sender is ToolStripMenuItem toolStripMenuItem))
        {
            return;
        }
        ToolStrip? toolStrip = null;
        if (toolStripMenuItem == mnuToolBarsConnection)
        {
            toolStrip = m_ToolsConnection;
        }
        else if (toolStripMenuItem == mnuToolBarsChart)
        {
            toolStrip = m_ToolsChart;
        }
        else if (toolStripMenuItem == mnuToolBarsChartObjects)
        {
            toolStrip = m_ToolsChartObjects;
        }
        else if (toolStripMenuItem == mnuToolBarsInstrument)
        {
            toolStrip = m_ToolsInstrument;
        }
        else if (toolStripMenuItem == mnuCancelOrders)
        {
            toolStrip = m_ToolsCancelOrders;
        }
        if (toolStrip != null && toolStrip.Visible != toolStripMenuItem.Checked)
        {
            toolStrip.Visible = toolStripMenuItem.Checked;
        }
    }

    /// <summary>
    /// Rebuilds the instrument dropdown on every click from the data manager's quote-table symbols.
    /// A symbol that `GetSymbol` returns null for gets no entry. Layout is suspended while the
    /// items are replaced, and the dropdown opens once it is filled.
    /// </summary>
    private void cmdInstrumentChange_Click(object? sender, EventArgs e)
    {
        SuspendLayout();
        cmdInstrumentChange.DropDownItems.Clear();
        foreach (string quoteTableSymbol in Program.DataManager.GetQuoteTableSymbols())
        {
            PelteTra.Security symbol = Program.DataManager.GetSymbol(quoteTableSymbol);
            if (symbol != null)
            {
                // The item shows the ticker but carries the quote-table symbol in `Tag`.
                // `OnCmdSymbolUpdate_Click` reads `Tag` to know which symbol to apply.
                ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem
                {
                    Text = symbol.tiker,
                    Tag = quoteTableSymbol,
                    ForeColor = ColorThemeManager.ForeColor
                };
                toolStripMenuItem.Click += OnCmdSymbolUpdate_Click;
                cmdInstrumentChange.DropDownItems.Add(toolStripMenuItem);
            }
        }
        ResumeLayout(performLayout: false);
        cmdInstrumentChange.ShowDropDown();
    }

    /// <summary>
    /// Applies the chosen symbol only when the selected tab's active content takes symbol
    /// notifications; otherwise it returns without changing the button caption.
    /// </summary>
    private void OnCmdSymbolUpdate_Click(object? sender, EventArgs e)
    {
        if (sender is ToolStripItem toolStripItem && toolStripItem.Tag != null)
        {
            int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
            DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
            if (!(dockPanel.ActiveContent is ISymbolNotifyableControl symbolNotifyableControl))
            {
                return;
            }
            string usedSymbol = toolStripItem.Tag.ToString();
            // A control whose state is `Hidden` is told directly through `ForceNotification`.
            // Otherwise a `SymbolSelectionChangedNotification` is sent through the main form's
            // `Notificator`, reaching whatever is subscribed there.
            if (symbolNotifyableControl.State == ChildState.Hidden)
            {
                symbolNotifyableControl.ForceNotification(usedSymbol);
            }
            else
            {
                SymbolSelectionChangedNotification symbolSelectionChangedNotification = new SymbolSelectionChangedNotification
                {
                    Symbol = usedSymbol
                };
                Program.MainForm.Notificator.SendNotification(symbolSelectionChangedNotification);
            }
            // The button caption takes the clicked item's ticker text, not the `Tag` value.
            cmdInstrumentChange.Text = toolStripItem.Text;
        }
    }

    private void cmdTimeFrame_Click(object? sender, EventArgs e)
    {
        cmdTimeFrame.ShowDropDown();
    }

    /// <summary>
    /// Asks for a chart selection and opens a real-time chart. A null selection or an empty symbol
    /// means nothing is opened.
    /// </summary>
    private void mnuChartCreate_Click(object? sender, EventArgs e)
    {
        ChartSelection selection = Program.GetChartSelection(null);
        if (selection == null || string.IsNullOrEmpty(selection.Symbol))
        {
            return;
        }
        LoadRealTimeChart(selection);
    }

    private void mnuInstallPlugins_Click(object? sender, EventArgs e)
    {
        DialogFormHelper.ShowDialogOnMousePosition(new frmInstallPlugIns(), this);
    }

    /// <summary>
    /// Needs an open data connection. It opens another all-portfolios orders table, numbered one
    /// past the highest number found among existing ones.
    /// </summary>
    private void toolStripMenuItemAllMyOrders_Click(object? sender, EventArgs e)
    {
        if (!Program.DataManager.Connected)
        {
            return;
        }
        int maxNumber = 0;
        // The lazy pattern removes everything up to and including the first '#', leaving just the
        // number. For example, "… #3" becomes "3". Titles whose remainder does not parse as an int
        // are ignored.
        Regex prefixRegex = new Regex("^.*?#");
        for (int i = 0; i < DockTabControl.TabPages.Count; i++)
        {
            DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[i]).Controls[0];
            foreach (IDockContent content in dockPanel.Contents)
            {
                // Only tables of type `AllPortfolios` whose title contains this prefix take part.
                // Numbering does not fill gaps: with #1 and #3 open, the new table is #4, and with
                // none open it is #1.
                if (content is ctlOrdersTable ctlOrdersTable && ctlOrdersTable.PortfolioTableType == PortfolioTableType.AllPortfolios && ctlOrdersTable.Text.Contains(L.T("Все заявки #")) && int.TryParse(prefixRegex.Replace(ctlOrdersTable.Text, ""), out var number) && maxNumber < number)
                {
                    maxNumber = number;
                }
            }
        }
        maxNumber++;
        SuspendLayout();
        // The table lists the names of every portfolio except those flagged `IsEdpSlave`. It is
        // created with `interactionAllowed: false`.
        ctlOrdersTable table = new ctlOrdersTable((from calc in Program.DataManager.GetPortfolios()
                                                             where !calc.IsEdpSlave
                                                             select calc.PfName).ToList(), PortfolioTableType.AllPortfolios, interactionAllowed: false)
        {
            Text = $"{L.T("Все заявки")} #{maxNumber}"
        };
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        DockPanel selectedTabPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        // The table floats in the selected tab at a fixed 600×400 rectangle offset 60, 40. Layout
        // is resumed and the form refreshed once it is shown.
        table.Show(selectedTabPanel, new Rectangle(60, 40, 600, 400));
        ResumeLayout(performLayout: false);
        Refresh();
    }

    /// <summary>
    /// Same steps as the all-orders command, for all-portfolios trades tables: connection check,
    /// max-plus-one numbering, non-slave portfolio names, fixed floating bounds.
    /// </summary>
    private void toolStripMenuItemAllMyTrades_Click(object? sender, EventArgs e)
    {
        if (!Program.DataManager.Connected)
        {
            return;
        }
        int maxNumber = 0;
        Regex prefixRegex = new Regex("^.*?#");
        for (int i = 0; i < DockTabControl.TabPages.Count; i++)
        {
            DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[i]).Controls[0];
            foreach (IDockContent content in dockPanel.Contents)
            {
                // Matching uses this trades prefix, so numbering is independent of the order
                // tables. With trades tables #2 and #5 open, the next is #6.
                if (content is ctlTradesTable ctlTradesTable && ctlTradesTable.PortfolioTableType == PortfolioTableType.AllPortfolios && ctlTradesTable.Text.Contains(L.T("Все сделки #")) && int.TryParse(prefixRegex.Replace(ctlTradesTable.Text, ""), out var number) && maxNumber < number)
                {
                    maxNumber = number;
                }
            }
        }
        maxNumber++;
        SuspendLayout();
        ctlTradesTable table = new ctlTradesTable((from calc in Program.DataManager.GetPortfolios()
                                                             where !calc.IsEdpSlave
                                                             select calc.PfName).ToList(), PortfolioTableType.AllPortfolios, interactionAllowed: false)
        {
            Text = $"{L.T("Все сделки")} #{maxNumber}"
        };
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        DockPanel selectedTabPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        table.Show(selectedTabPanel, new Rectangle(60, 40, 600, 400));
        ResumeLayout(performLayout: false);
        Refresh();
    }

    /// <summary>
    /// Same steps again for open-position tables. Their numbers count separately from orders and
    /// trades.
    /// </summary>
    private void toolStripMenuItemAllMyOpenPos_Click(object? sender, EventArgs e)
    {
        if (!Program.DataManager.Connected)
        {
            return;
        }
        int maxNumber = 0;
        Regex prefixRegex = new Regex("^.*?#");
        for (int i = 0; i < DockTabControl.TabPages.Count; i++)
        {
            DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[i]).Controls[0];
            foreach (IDockContent content in dockPanel.Contents)
            {
                // If no open-position table has a parseable number, `maxNumber` stays 0 and the
                // new table becomes #1.
                if (content is ctlOpenPosTable ctlOpenPosTable && ctlOpenPosTable.PortfolioTableType == PortfolioTableType.AllPortfolios && ctlOpenPosTable.Text.Contains(L.T("Все откр. позиции #")) && int.TryParse(prefixRegex.Replace(ctlOpenPosTable.Text, ""), out var number) && maxNumber < number)
                {
                    maxNumber = number;
                }
            }
        }
        maxNumber++;
        SuspendLayout();
        ctlOpenPosTable table = new ctlOpenPosTable((from calc in Program.DataManager.GetPortfolios()
                                                                where !calc.IsEdpSlave
                                                                select calc.PfName).ToList(), PortfolioTableType.AllPortfolios, interactionAllowed: false)
        {
            Text = $"{L.T("Все откр. позиции")} #{maxNumber}"
        };
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        DockPanel selectedTabPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        table.Show(selectedTabPanel, new Rectangle(60, 40, 600, 400));
        ResumeLayout(performLayout: false);
        Refresh();
    }

    /// <summary>
    /// Same steps for closed-position tables. Each of the four commands keeps its own numbering
    /// sequence.
    /// </summary>
    private void toolStripMenuItemAllMyClosePos_Click(object? sender, EventArgs e)
    {
        if (!Program.DataManager.Connected)
        {
            return;
        }
        int maxNumber = 0;
        Regex prefixRegex = new Regex("^.*?#");
        for (int i = 0; i < DockTabControl.TabPages.Count; i++)
        {
            DockPanel dockPanel = (DockPanel)((Control)DockTabControl.TabPages[i]).Controls[0];
            foreach (IDockContent content in dockPanel.Contents)
            {
                // Only closed-position tables with this prefix and type `AllPortfolios` are
                // counted when picking the next number.
                if (content is ctlClosePosTable ctlClosePosTable && ctlClosePosTable.PortfolioTableType == PortfolioTableType.AllPortfolios && ctlClosePosTable.Text.Contains(L.T("Все закр. позиции #")) && int.TryParse(prefixRegex.Replace(ctlClosePosTable.Text, ""), out var number) && maxNumber < number)
                {
                    maxNumber = number;
                }
            }
        }
        maxNumber++;
        SuspendLayout();
        // Slave portfolios are excluded here too, so all four tables cover the same set of
        // portfolios.
        ctlClosePosTable table = new ctlClosePosTable((from calc in Program.DataManager.GetPortfolios()
                                                                   where !calc.IsEdpSlave
                                                                   select calc.PfName).ToList(), PortfolioTableType.AllPortfolios, interactionAllowed: false)
        {
            Text = $"{L.T("Все закр. позиции")} #{maxNumber}"
        };
        int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
        DockPanel selectedTabPanel = (DockPanel)((Control)DockTabControl.TabPages[index]).Controls[0];
        table.Show(selectedTabPanel, new Rectangle(60, 40, 600, 400));
        ResumeLayout(performLayout: false);
        Refresh();
    }
}
