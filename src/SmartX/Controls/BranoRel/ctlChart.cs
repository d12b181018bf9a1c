/*
 * Shows one instrument's bars, indicators and the client's own orders, positions and trades, with
 * a context menu and a toolbar for timeframe, scale, drawing objects, alerts, printing and
 * spreadsheet export. FillChartWithData increments version, resolves the security and then does
 * one of two things: it requests history through a ChartRequest, whose SetBars routes the reply to
 * SetBarsFirstAsync or SetBarsSecondAsync, or it builds bars from locally held ticks. The feed
 * callbacks park live trades, quotes and order book snapshots, and OnTimer applies them together
 * once requestState is back at zero. Order and position figures are tracked in two dictionaries
 * and kept in the first chart box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PelteTra;
using PelviZa;
using PelraTro.Collections;
using PelraTro.ObjectPool;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Controls.BranoRel.Analysis;
using SmartX.Controls.BranoRel.Analysis.Chart;
using SmartX.Controls.BranoRel.Analysis.Chart.Figures;
using SmartX.Controls.BranoRel.Analysis.Chart.Objects;
using SmartX.Controls.BranoRel.Analysis.Chart.Objects.Fibonacci;
using SmartX.Controls.Parents;
using SmartX.Forms;
using SmartX.Forms.Helpers;
using SmartX.Notifications;
using SmartX.Properties;
using Bar = PelteTra.Bar;
using DomSnapshot = PelraTro.Model.DomSnapshot;
using Model = PelraTro.Model;
using OrderType = PelteTra.MyOrder.OrderType;
using TimeFrame = PelraTro.Model.TimeFrame;

namespace SmartX.Controls.BranoRel
{
    internal partial class ctlChart : InfoControl, ISymbolNotifyableControl, ITicksSubscriber, IQuotesSubscriber,
        IDomSnapshoptSubscriber, INotificationListener, IPortfolioListener
    {
        // рисует все графики инструмента, отображаемые в правом дочернем окне
        private int state;
        /// <summary>
        /// Spreadsheet helper from the most recent Calc export. Each export that does not go to
        /// Excel creates a new one and assigns it here.
        /// </summary>
        private SmartX.Common.OOSheetHelperClass OObook;
        /// <summary>
        /// Sheet of OObook that the most recent Calc export wrote its rows into.
        /// </summary>
        private unoidl.com.sun.star.sheet.XSpreadsheet OOsheet;
        /// <summary>
        /// Two icons, indexed by State: entry 0 while the chart ignores symbol selection and entry
        /// 1 while it follows it.
        /// </summary>
        private static readonly Icon[] StateIcons = new Icon[] {Resources.chart_my, Resources.chart_my_green};
        /// <summary>
        /// Mouse arguments of the last right click on the chart. The Add Alert menu command reads
        /// them to turn the click height into a price.
        /// </summary>
        private MouseEventArgs pointOfclick;
        /// <summary>
        /// Resolved from trvSymbol in every FillChartWithData and null when the data manager does
        /// not know the symbol. Subscriptions, range and volume dialogs, alerts and export all
        /// return early while it is null.
        /// </summary>
        private Security security;
        /// <summary>
        /// Current bar interval. Values between Full and StandardIntervalLimit are ordinary
        /// timeframes. The range and volume dialogs cast computed numbers into the enum: large
        /// positive values for range bars and negative values for volume bars. The field can
        /// therefore hold values that are not named members.
        /// </summary>
        public Bar.BarsInterval Interval;
        /// <summary>
        /// Trades received by OnNewTicks and waiting for OnTimer. The list is cleared on every
        /// reload so trades of an old symbol or interval never reach new bars.
        /// </summary>
        private readonly List<Trade> tradeQueue;
        /// <summary>
        /// Latest bid and ask from QuoteUpdate, with a flag that OnTimer reads and clears after
        /// passing the values to chartManager.
        /// </summary>
        private readonly QuoteWrapper lastQuote;
        /// <summary>
        /// Order book snapshot waiting for the next OnTimer. UpdateSnapshot releases a snapshot
        /// that is replaced before it is drawn.
        /// </summary>
        private DomSnapshot lastSnapshot;
        /// <summary>
        /// Order figures keyed by order id, so repeated updates for one order move a single figure
        /// rather than adding new ones.
        /// </summary>
        private readonly Dictionary<long, ChartFigureOrder> orders = new Dictionary<long, ChartFigureOrder>();

        /// <summary>
        /// Open position figures keyed by "security|portfolio". An entry may hold null when no
        /// chart box existed at creation time.
        /// </summary>
        private readonly Dictionary<string, ChartFigureOpenPos> openPositions =
            new Dictionary<string, ChartFigureOpenPos>();

        /// <summary>
        /// Last values reported by chartManager's need-subscribe events. They are kept so the load
        /// handlers can subscribe quotes and order book once a security is known.
        /// </summary>
        private bool needSubscribeQuotes, needSubscribeDom;
        /// <summary>
        /// Incremented by every FillChartWithData. Each ChartRequest copies it, and a reply
        /// carrying an older number is ignored by the load handlers.
        /// </summary>
        private int version;
        // Load: Bars, Ticks, Portfolios
        private int requestState;

        private IContainer components;
        /// <summary>
        /// Draws the bars and the chart boxes. Box 0 is the main price pane, and it holds the order
        /// and position figures placed by this control.
        /// </summary>
        internal ChartManager chartManager;
        private NContextMenu nContextMenu1;
        private NCommand mnuProperties;
        private NCommand mnuManager;
        private NCommand mnuTimeframe;
        private NCommand mnuIndicators;
        private NCommand mnuObjects;
        private NCommand mnuRangeBars;
        private NCommand mnuVolBars;
        private NCommand mnuSaveTemplate;
        private NCommand mnuLoadTemplate;
        private NCommand mnuAutoScaleY;
        private NCommand mnuRefreshBars;
        private NCommand mnuShowToolbar;
        private NCommand mnuAddAlert;
        private NCommand mnuExportToExcel;
        /// <summary>
        /// Left-docked toolbar. Its Tag records which of the three layouts is currently built, so
        /// rebuilding happens only when the height class changes.
        /// </summary>
        private ToolStrip m_ToolsChart;
        /// <summary>
        /// Spinner shown over the main box while a history request is outstanding. CancelBusyWait
        /// hides it when the reply arrives.
        /// </summary>
        private ctlBusy busyWait;
        /// <summary>
        /// Overlay button that appears while the view is scrolled away from the last bar; clicking
        /// it calls GoToEnd.
        /// </summary>
        private NButton goToEndButton;

        /// <summary>
        /// Tag markers for the three toolbar layouts. They only need to differ from each other and
        /// from 0, which stands for "no layout yet".
        /// </summary>
        private const int ToolbarMinSize = 3;
        private const int ToolbarMidSize = 5;
        private const int ToolbarFullSize = 7;
        /// <summary>
        /// Upper bound, exclusive, of the interval values that IsStandard treats as server-side
        /// timeframes.
        /// </summary>
        private const long StandardIntervalLimit = 18;

        /// <summary>
        /// Holds the newest order book snapshot until the next timer tick. A snapshot replaced
        /// before it was drawn has its reference released.
        /// </summary>
        public void UpdateSnapshot(DomSnapshot snapshot)
        {
            if (lastSnapshot != null)
            {
                lastSnapshot.RemoveReference();
            }

            // OnTimer passes the held snapshot to chartManager.SetSnapshot and clears this field
            // without releasing it.
            lastSnapshot = snapshot;
        }

        /// <summary>
        /// Same text as GetTitle: the security caption or symbol followed by the timeframe name.
        /// </summary>
        public string getShortTitle()
        {
            return GetTitle();
        }

        string ISymbolNotifyableControl.Symbol
        {
            // The symbol this chart currently shows; ForceNotification changes it.
            get { return trvSymbol; }
        }

        public void SetClosePos(IEnumerable<ClosePos> closepos)
        {
        }

        // устанавливает выставленные заявки
        public void SetMyOrders(IEnumerable<MyOrder> myorders)
        {
            // Portfolio filter from the settings. "*" passes every order, otherwise CheckFilter
            // does a substring search for the account key.
            string filter = SmartX.Properties.Settings.Default.ChartOrderPortfolios;
            foreach (MyOrder v in myorders)
            {
                // Only positive ids, types from limit to limiticeberg except mitlosslimit,
                // positive actions and this chart's symbol are shown.
                if (v.id <= 0) continue;
                // Orders are compared by enum order, so the accepted types are the ones declared
                // from limit through limiticeberg.
                if (v.type < OrderType.limit || v.type > OrderType.limiticeberg) continue;
                if (v.type == OrderType.mitlosslimit) continue;
                if (v.action <= 0) continue;
                if (v.security != trvSymbol) continue;
                ChartFigureOrder order;
                // An active order that passes the filter gets its figure created or refreshed. Any
                // other order with a figure loses the figure below.
                if (MyOrder.IsActive(v) && CheckFilter(filter, v))
                {
                    if (orders.TryGetValue(v.id, out order))
                    {
                        // An existing figure is updated in place, so any state kept in the figure
                        // stays between updates.
                        order.SetOrder(v);
                    }
                    else
                    {
                        // The figure name carries the order id, for example "order #42".
                        order = new ChartFigureOrder("order #" + v.id);
                        orders[v.id] = order;
                        order.SetOrder(v);
                        // New order figures are added to the main price pane only.
                        chartManager.ChartBoxes[0].Figures.Add(order);
                    }
                }
                else if (orders.TryGetValue(v.id, out order))
                {
                    try
                    {
                        // Reaching here means the order is no longer active or no longer passes
                        // the portfolio filter.
                        chartManager.ChartBoxes[0].Figures.Remove(order);
                        // The figure is removed first, so an exception while placing the order
                        // again cannot leave it on the chart.
                        orders.Remove(v.id);

                        // A deleted order is not placed again; only an order that left the active
                        // state any other way is.
                        if (v.state == MyOrder.OrderState.DELETED) continue;
                        // The new limit order uses the executed quantity of the old one as its
                        // amount.
                        if (order.NewPrice > 0 && v.type == OrderType.limit)
                            SmartX.Program.DataManager.ExecuteOrder(v.portfolio, v.exchange, v.security,
                                                                             v.action, (int) v.executed,
                                                                             order.NewPrice, v.type,
                                                                             v.validity, false, 0);
                        // A stop order is placed again only when both a new trigger price and a
                        // new limit price were set on its figure.
                        if (order.NewStopPrice > 0 && order.NewPrice > 0 && v.type == OrderType.stop)
                            SmartX.Program.DataManager.ExecuteStopOrder(v.portfolio, v.exchange, v.security,
                                                                                 v.action, (int) v.executed,
                                                                                 order.NewPrice,
                                                                                 order.NewStopPrice, v.type,
                                                                                 v.validity, 0);
                    }
                    catch (Exception e)
                    {
                        // The exception is caught inside the loop, so the remaining orders in the
                        // batch are still processed.
                        System.Diagnostics.Trace.TraceError(e.Message);
                    }
                }
            }
        }

        public void SetMyPortfolio(Portfolio portf)
        {
        }

        // устанавливает сделки по заявкам
        public void SetMyTrades(IEnumerable<MyTrade> mytrade)
        {
            // The filter uses the same "*" or substring rule as orders, but it comes from the
            // trades setting.
            string filter = SmartX.Properties.Settings.Default.ChartTradesPortfolios;

            foreach (MyTrade a in mytrade)
            {
                // Only trades on this chart's symbol are considered.
                if (a.security != trvSymbol) continue;
                // UserAccount.GetKey turns the portfolio into the key that appears in the filter
                // string.
                string acc = UserAccount.GetKey(a.portfolio);
                // A filter of "*" passes every account; otherwise the account key must appear in
                // the filter string.
                if (filter == "*" || filter.Contains(acc))
                    chartManager.AddClientTrade(a);
            }
        }

        // устанавливает открытые позиции
        public void SetOpenPos(IEnumerable<OpenPos> openpos)
        {
            // The outer catch discards any exception, which ends the processing of the rest of
            // this batch without a trace.
            try
            {
                // A null batch leaves every existing position figure unchanged.
                if (openpos == null) return;


                // Positions have their own filter setting, with the same "*" or substring rule as
                // orders and trades.
                string filter = SmartX.Properties.Settings.Default.ChartPosPortfolios;

                foreach (OpenPos p in openpos)
                {
                    // Positions on other symbols are skipped, so they never get a figure here.
                    if (p.security != trvSymbol) continue;

                    // Account key used for the filter test below.
                    string acc = UserAccount.GetKey(p.portfolio);
                    // Positions are keyed by security and portfolio, so each portfolio gets its
                    // own figure.
                    string key = p.security + "|" + p.portfolio;

                    // TryGetValue leaves pos null when the key is absent.
                    ChartFigureOpenPos pos;
                    // pos stays null for a key never seen, and also for a key stored earlier
                    // without a figure.
                    openPositions.TryGetValue(key, out pos);
                    // If should be removed
                    if (p.amount == 0 || (filter != "*" && !filter.Contains(acc)))
                    {
                        // The figure is removed from the main box only when both the figure and
                        // the box exist. The key is still dropped even when they do not.
                        if (pos != null && chartManager != null && chartManager.ChartBoxes.Length > 0)
                            chartManager.ChartBoxes[0].Figures.Remove(pos);
                        // Removing an absent key does nothing, so a flat position that was never
                        // shown is harmless.
                        openPositions.Remove(key);
                        // A removed position is not updated with the data below.
                        continue;
                    }

                    // If should be added
                    if (pos == null)
                    {
                        // Without a chart box there is nothing to draw into, so pos stays null for
                        // this key.
                        if (chartManager != null && chartManager.ChartBoxes.Length > 0)
                        {
                            // A new figure is added to the main pane before it receives its first
                            // data in SetPos below.
                            pos = new ChartFigureOpenPos();
                            // Same pane that RestoreClientFigures uses after a template load.
                            chartManager.ChartBoxes[0].Figures.Add(pos);
                        }

                        // The indexer overwrites any existing entry for the key, so a second add
                        // for the same key does not fail.
                        try
                        {
                            // The key is stored even when no figure could be created, so later
                            // updates find an entry with a null figure and skip SetPos.
                            openPositions[key] = pos;
                        }
                        catch (Exception e)
                        {
                            // A failure is traced and the method continues with SetPos on the new
                            // figure.
                            System.Diagnostics.Trace.TraceError(e.ToString());
                        }
                    }

                    // Null means no chart box existed when the entry was made.
                    if (pos != null)
                    {
                        // Each update replaces the figure's data with the latest OpenPos.
                        pos.SetPos(p);
                    }
                }
            }
            catch
            {
            }
        }

        // устанавливает последнее обновление котировок
        public void QuoteUpdate(Quote quote)
        {
            // Only a change in bid or ask is recorded. For example, a quote that changes only the
            // last price does not set HasChanged, so OnTimer does not redraw for it.
            if (lastQuote.Quote.bid != quote.bid || lastQuote.Quote.ask != quote.ask)
            {
                // The whole quote is stored, but OnTimer passes on only bid and ask.
                lastQuote.Quote = quote;
                // OnTimer reads and clears this flag.
                lastQuote.HasChanged = true;
            }
        }

        public int SwitchState()
        {
            // State toggles between 0 and 1, and only 1 makes the chart follow symbol selection in
            // notify.
            State = (State + 1) % 2;
            // Returns the new value: 1 after switching on, 0 after switching off.
            return State;
        }

        public int State
        {
            // 0 means notify ignores symbol selection; 1 means the chart follows it.
            get { return state; }
            set
            {
                // Negative values become 0 and everything is reduced modulo 2, so StateIcons is
                // always indexed with 0 or 1.
                state = Math.Max(0, value) % 2;
                // The window icon shows the state, using StateIcons.
                Icon = StateIcons[state];
            }
        }

        /// <summary>
        /// Wrapper over pointOfclick; _chartManager_MouseUp writes it and mnuAddAlert_Click reads
        /// it.
        /// </summary>
        private MouseEventArgs PointOfClick
        {
            get { return pointOfclick; }
            set { pointOfclick = value; }
        }

        /// <summary>
        /// Set before InitializeComponent in the constructor, because the ChartManager is created
        /// with it.
        /// </summary>
        public string trvSymbol { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            // Layout is suspended while SetInternalBounds may rebuild the toolbar and move the
            // chart, so the control is laid out once.
            SuspendLayout();
            SetInternalBounds();
            ResumeLayout(true);
            // The base OnLoad runs after the bounds are set, so anything it triggers already sees
            // the final layout.
            base.OnLoad(e);
            // When no connection exists yet the chart is filled now; otherwise OnConnected does
            // it.
            if (SmartX.Program.DataManager != null && !SmartX.Program.DataManager.Connected)
            {
                // Flags: keep old subscriptions, clear client figures, start the symbol feeds and
                // request portfolios.
                FillChartWithData(false, false, true, true, true);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Every resize reruns SetInternalBounds, which can switch toolbar layouts when the
            // height crosses 500 or 860.
            SuspendLayout();
            SetInternalBounds();
            ResumeLayout(true);
        }

        /// <summary>
        /// The spinner and the go-to-end button are placed over the main box, so they are recentred
        /// whenever that box changes size.
        /// </summary>
        private void ChartManagerOnMainBoxResize(Rectangle rectangle)
        {
            // A hidden spinner is placed when ShowBusyWait shows it.
            if (busyWait.Visible)
                CalculateBusyWaitLocation(rectangle);
            // A hidden button is placed when ChartManagerPositionChanged shows it.
            if (goToEndButton.Visible)
                CalculateGoToEndButtonLocation(rectangle);
        }

        private void ChartManagerPositionChanged(int position)
        {
            // Without bars or a main box there is no end position to compare against.
            if (chartManager.Bars == null || chartManager.ChartBoxes == null || chartManager.ChartBoxes.Length == 0)
                return;

            // The button shows while the position is short of the last bar, and is laid out only
            // when it turns visible.
            bool notAtEnd = position < chartManager.Bars.Count;
            // When visibility would not change, the button is neither moved nor toggled.
            if (goToEndButton.Visible == notAtEnd)
                return;

            if (notAtEnd)
            {
                // The button is anchored to the main box, the first chart box.
                ChartBox chartBox = chartManager.ChartBoxes[0];
                CalculateGoToEndButtonLocation(chartBox.CalculateBitmapSize());
            }
            // Visibility follows the comparison; the location was set just before it is shown.
            goToEndButton.Visible = notAtEnd;
        }

        private void SetInternalBounds()
        {
            // The whole client area is shared between the toolbar on the left and the chart.
            Size size = ClientSize;
            // Stays 0 when the toolbar is hidden, so the chart takes the full width.
            int toolbarWidth = 0;
            if (m_ToolsChart.Visible)
            {
                // The toolbar layout depends on window height: above 860 every command is a
                // button, above 500 the objects are grouped, otherwise most commands sit in
                // drop-downs.
                if (size.Height > 860)
                    CollectFullSizeToolbar();
                else if (size.Height > 500)
                    CollectMidSizeToolbar();
                else
                    CollectMinSizeToolbar();
                // The menu check mark mirrors the toolbar's visibility each time the bounds are
                // recalculated.
                mnuShowToolbar.Checked = true;
                // The width is read after the layout may have been rebuilt, so it reflects the new
                // layout.
                toolbarWidth = m_ToolsChart.Width;
            }
            else
            {
                mnuShowToolbar.Checked = false;
            }
            // The chart sits right of the toolbar. For example, a 750 wide client with a 25 wide
            // toolbar gives a chart at x 25 that is 725 wide and full height.
            chartManager.Bounds = new Rectangle(toolbarWidth, 0, size.Width - toolbarWidth, size.Height);
        }

        protected override void OnSaveTemplate(XmlNodeManager manager)
        {
            // ContentType marks the saved node as a chart window.
            manager.SetAttribute("ContentType", "Chart");
            manager.SetAttribute("Symbol", trvSymbol);
            // The interval is written as a number, so range and volume values survive a save and
            // load.
            manager.SetAttribute("Interval", (long) Interval);
            // NotificationState records whether the chart follows symbol selection.
            manager.SetAttribute("NotificationState", State);
            manager.SetAttribute("ShowToolbar", mnuShowToolbar.Checked);
            // The chart manager appends its own settings, such as boxes and figures, after the
            // window attributes.
            chartManager.SaveTemplate(manager);
        }

        protected override void OnLoadTemplate(XmlNodeManager nodemanager)
        {
            SuspendLayout();
            // A template without ShowToolbar shows the toolbar, since the default is true.
            m_ToolsChart.Visible = nodemanager.GetAttributeBoolean("ShowToolbar", true);
            // Loading a template rebuilds the boxes, so the client figures are added back right
            // after it.
            chartManager.LoadTemplate(nodemanager);
            RestoreClientFigures();
            ResumeLayout(true);
        }

        public void LoadTemplate(string filaname)
        {
            // Loads a template from a given file, as opposed to the parameterless overload that
            // asks for one.
            chartManager.LoadTemplate(filaname);
            RestoreClientFigures();
        }

        /// <summary>
        /// A template replaces the panes: the client's order and position lines go back into the
        /// new main pane.
        /// </summary>
        private void RestoreClientFigures()
        {
            // Every tracked order figure returns to the main pane of the newly loaded layout.
            foreach (var order in orders.Values)
                chartManager.ChartBoxes[0].Figures.Add(order);
            // Entries stored with a null figure are added too, since the values are added without
            // a check.
            foreach (var position in openPositions.Values)
                chartManager.ChartBoxes[0].Figures.Add(position);
        }

        public string GetChartFileName()
        {
            // For example, symbol S with a timeframe named T gives a file S_T.xml in the user's
            // application data folder.
            string name = trvSymbol + "_" + chartManager.Bars.TimeFrame.Name;
            return Application.UserAppDataPath + "\\" + name + ".xml";
        }

        private static bool CheckFilter(string p, MyOrder order)
        {
            // "*" matches every portfolio.
            if (p == "*")
                return true;
            // Substring test on the filter string, the same rule used for trades and positions.
            return p.Contains(UserAccount.GetKey(order.portfolio));
        }

        internal void GoToEnd()
        {
            // With no bars loaded, nothing moves.
            IBarList bars = chartManager.Bars;
            if (bars != null)
                chartManager.SetPosition(bars.Count, true);
        }

        /// <summary>
        /// Menu and toolbar wiring happens before LoadTimeFrames, which adds the range and volume
        /// commands under the timeframe menu.
        /// </summary>
        public ctlChart(string symbol)
        {
            // The symbol must be set first, because InitializeComponent creates the ChartManager
            // with it.
            trvSymbol = symbol;
            InitializeComponent();
            // Replaces the designer texts of the menu commands with localized ones.
            InitializeComponent2();
            // Initial capacity of 500 trades, to cover bursts between timer ticks.
            tradeQueue = new List<Trade>(500);
            // Removed again in OnClosed, so a closed chart no longer repaints on palette changes.
            NUIManager.GlobalPaletteChange += NUIManager_GlobalPaletteChange;
            // The background follows the current Nevron palette from the start.
            BackColor = NUIManager.Palette.ColorTable.Control.Color;
            // Builds the timeframe submenu; the range and volume commands already exist from
            // InitializeComponent.
            LoadTimeFrames();
            // Setting State also sets the window icon to the "not following" image.
            State = 0;
            // From here on, chartManager's subscription needs are recorded in needSubscribeQuotes
            // and needSubscribeDom.
            chartManager.OnNeedSubscribeQuotesChanged += ChartManagerOnNeedSubscribeQuotesChanged;
            chartManager.OnNeedSubscribeDomChanged += ChartManagerOnNeedSubscribeDomChanged;
            // Initial size of the control, which differs from DefaultFloatSize.
            Width = 750;
            Height = 650;
            // The quote holder exists before the first load can subscribe quotes, since loads
            // start only in OnLoad or OnConnected.
            lastQuote = new QuoteWrapper();
        }

        /// <summary>
        /// The flag is kept even with no security loaded, so the subscription can be made later
        /// when the load completes.
        /// </summary>
        private void ChartManagerOnNeedSubscribeDomChanged(bool needSubscribe)
        {
            // Remembered for SetBarsFirstAsync and SetBarsFirstTicks, which subscribe after a
            // load.
            needSubscribeDom = needSubscribe;
            if (security == null) return;

            if (needSubscribe)
            {
                // With a security, the change takes effect immediately.
                SmartX.Program.DataManager.SubscribeSnapshots(security.exchange_name, security.code, this);
            }
            else
            {
                SmartX.Program.DataManager.UnsubscribeSnapshots(security.exchange_name, security.code, this);
            }
        }

        private void ChartManagerOnNeedSubscribeQuotesChanged(bool needSubscribe)
        {
            // Same pattern as the order book flag: store first, then subscribe or unsubscribe only
            // when a security exists.
            needSubscribeQuotes = needSubscribe;
            if (security == null) return;

            if (needSubscribe)
            {
                // Quote updates then arrive through QuoteUpdate and are drawn by OnTimer.
                SmartX.Program.DataManager.SubscribeQuotes(security.exchange_name, security.code, this);
            }
            else
            {
                SmartX.Program.DataManager.UnsubscribeQuotes(security.exchange_name, security.code, this);
            }
        }

        private void InitializeComponent2()
        {
            // Each menu text goes through L.T, the same lookup used for the toolbar labels.
            mnuManager.Properties.Text = L.T("Менеджер");
            mnuProperties.Properties.Text = L.T("Свойства");
            mnuTimeframe.Properties.Text = L.T("Таймфрейм");
            mnuIndicators.Properties.Text = L.T("Индикаторы");
            mnuObjects.Properties.Text = L.T("Объекты");
            mnuRangeBars.Properties.Text = L.T("Range-бары");
            mnuVolBars.Properties.Text = L.T("Volume-бары");
            mnuSaveTemplate.Properties.Text = L.T("Сохранить заготовку");
            mnuLoadTemplate.Properties.Text = L.T("Загрузить заготовку");
            mnuAutoScaleY.Properties.Text = L.T("Автомасштаб по Y");
            mnuRefreshBars.Properties.Text = L.T("Обновить данные");
            mnuShowToolbar.Properties.Text = L.T("Панель управления");
            // The export command's caption comes from FormatHelper.ExportNameApp, the same call
            // used by the toolbar export item.
            mnuExportToExcel.Properties.Text = FormatHelper.ExportNameApp();
            mnuAddAlert.Properties.Text = L.T("Добавить Alert");
        }

        public ctlChart(string symbol, Bar.BarsInterval interval) : this(symbol)
        {
            // Both values are only stored; the chart loads them later in OnLoad or OnConnected.
            trvSymbol = symbol;
            Interval = interval;
        }

        public override Size DefaultFloatSize
        {
            // Size used when the chart window floats.
            get { return new Size(800, 650); }
        }

        private void LoadTimeFrames()
        {
            // One command per enum member, so every named interval appears in the submenu.
            foreach (Bar.BarsInterval interval in Enum.GetValues(typeof (Bar.BarsInterval)))
            {
                // The interval travels in the command's Tag, and OnCmdTimeFrameClick reads it
                // back.
                NCommand c = new NCommand {Properties = {Text = TimeFrame.GetTimeFrameName(interval), Tag = interval}};
                c.Click += OnCmdTimeFrameClick;

                // Timeframe commands are added in enum order, ahead of the range and volume
                // commands added below.
                mnuTimeframe.Commands.Add(c);
            }

            // Range and volume bars are listed at the end of the timeframe submenu.
            mnuTimeframe.Commands.Add(mnuRangeBars);
            mnuTimeframe.Commands.Add(mnuVolBars);
        }

        private void OnCmdTimeFrameClick(object sender, CommandEventArgs e)
        {
            // Senders that are not NCommand are ignored.
            NCommand c = sender as NCommand;
            if (c == null) return;
            // Tag holds the interval set in LoadTimeFrames.
            Interval = (Bar.BarsInterval) c.Properties.Tag;
            // All flags are false: subscriptions, client figures and portfolio requests stay as
            // they are, and only bars and the timeframe change.
            FillChartWithData(false, false, false, false, false);
        }

        // Событие запроса новых данных с сервера
        private void _chartManager_OnNeedData(DateTime timeFrom, int count)
        {
            // Only one history request may run at a time, and paging applies only to standard
            // intervals on a chart that already has bars.
            if (requestState > 0) return;
            // Paging needs a live connection to the server.
            if (!SmartX.Program.DataManager.Connected) return;
            // Range and volume intervals have no server history, so scrolling left on them
            // requests nothing.
            if (!IsStandard(Interval)) return;
            // Paging continues existing data; an empty chart waits for a full load instead.
            if (chartManager.Symbol.Bars.Count < 1) return;
            // requestState 3 marks a paging request; an initial load raises it to 7.
            requestState = 3;
            // first is false, so the reply goes to SetBarsSecondAsync, and the current version
            // makes a later reload discard it.
            var req = new ChartRequest(this, false, count, version, timeFrom);
            // The spinner stays until ChartRequest.SetBars calls CancelBusyWait.
            ShowBusyWait();
            // Bars are requested from timeFrom; the count comes from chartManager.
            SmartX.Program.DataManager.GetHistoryOfTime(trvSymbol, req.Since, Interval, req.Count, req.SetBars);
        }

        private void NUIManager_GlobalPaletteChange(object sender, EventArgs e)
        {
            // The toolbar, chart and control are repainted and the chart style is reapplied for
            // the new palette.
            m_ToolsChart.Invalidate();
            chartManager.Refresh();
            chartManager.SetStyle();
            Invalidate();
        }

        private void mnuManager_Click(object sender, CommandEventArgs e)
        {
            // The last number selects the properties form page: 0 is the manager page here, 1
            // properties, 2 indicators and 3 objects.
            frmChartProperties.One.ShowForm(chartManager, Text, 0, this);
        }

        private void mnuProperties_Click(object sender, CommandEventArgs e)
        {
            frmChartProperties.One.ShowForm(chartManager, Text, 1, this);
        }

        [Obsolete("Obsolete")]
        private void _chartManager_MouseUp(object sender, MouseEventArgs e)
        {
            // A right click opens the menu and an Alt plus left click adds an alert; other clicks
            // are left to the chart manager.
            MouseButtons m = e.Button;
            if (m == MouseButtons.Right)
            {
                // The click is kept so the Add Alert command in the menu can price the point where
                // the menu was opened.
                PointOfClick = e;
                nContextMenu1.Show(this, PointToScreen(e.Location));
            }
            else if (m == MouseButtons.Left && ModifierKeys == Keys.Alt)
            {
                // Alt plus left click creates the alert at the click without going through the
                // menu.
                AddNewAlert(e);
            }
        }

        private void mnuIndicators_Click(object sender, CommandEventArgs e)
        {
            // Page 2 is the indicators page.
            frmChartProperties.One.ShowForm(chartManager, Text, 2, this);
        }

        private void mnuAnalysis_Click(object sender, CommandEventArgs e)
        {
            // Page 3 is the objects page.
            frmChartProperties.One.ShowForm(chartManager, Text, 3, this);
        }

        // Если задано временное окно Range Bars то возвращается RBx, иначе пустая строка
        internal string SetTimeFrameRange()
        {
            // Runs the same dialog as the menu command; a cancelled dialog, or no security, leaves
            // the timeframe unchanged.
            mnuRangeBars_Click(this, null);
            // FillChartWithData sets the timeframe synchronously, so the returned name already
            // reflects the new interval.
            return GetTimeFrameName();
        }

        // Если задано временное окно Volume Bars то возвращается VBx, иначе пустая строка
        internal string SetTimeFrameVolume()
        {
            mnuVolBars_Click(this, null);
            return GetTimeFrameName();
        }

        // Если задано временное окно интервалами то возвращается строка 1m или 1D и тд
        internal string SetTimeFrameStandart(Bar.BarsInterval interval)
        {
            // A standard interval needs no dialog and is applied directly.
            Interval = interval;
            // All flags are false, as for a timeframe menu click.
            FillChartWithData(false, false, false, false, false);
            // Returns the name of the timeframe just set on chartManager.
            return GetTimeFrameName();
        }

        internal string GetTimeFrameName()
        {
            // Any missing link in the chain returns an empty string rather than throwing.
            if (chartManager == null) return "";
            if (chartManager.Bars == null) return "";
            if (chartManager.Bars.TimeFrame == null) return "";
            if (chartManager.Bars.TimeFrame.Name == null) return "";
            return chartManager.Bars.TimeFrame.Name;
        }

        private void mnuRangeBars_Click(object sender, CommandEventArgs e)
        {
            // The dialog's limits come from the security's price step, so nothing can be offered
            // without it.
            if (security == null) return;

            // All dialog values are built from the security's step and decimals, so the range is
            // chosen in price units of that instrument.
            frmIntValue frm = new frmIntValue((Decimal) security.step, (Decimal) (security.step*1000),
                                              (Decimal) (security.step*10), (Decimal) security.step,
                                              security.decimals);
            // Closing the dialog without OK leaves the interval and the chart unchanged.
            if (DialogFormHelper.ShowDialogOnMousePosition(frm, this) != DialogResult.OK)
                return;
            
            // The range chosen in price units is scaled by 1000000 / 10 into the interval value.
            // Example: 0.05 gives 5000, which lies above StandardIntervalLimit and so is treated
            // as a range interval.
            int val = (int)(frm.Value * 1000000 /10);
            // The cast stores an arbitrary number in the enum; IsStandard later classifies it as
            // non-standard.
            Interval = (Bar.BarsInterval) val;
            // Range bars are not standard, so FillChartWithData builds them from local ticks.
            FillChartWithData(false, false, false, false, false);
        }

        private void mnuVolBars_Click(object sender, CommandEventArgs e)
        {
            // Volume bars are offered only once a security is loaded.
            if (security == null) return;

            // The volume dialog uses fixed integer values with 0 decimals, independent of the
            // security.
            frmIntValue frm = new frmIntValue(1, 100000000, 1000, 1, 0);
            if (DialogFormHelper.ShowDialogOnMousePosition(frm, this) != DialogResult.OK)
                return;

            // Volume intervals are stored as the negated bar volume, so 1000 becomes interval
            // -1000.
            Int64 val = -(int) frm.Value;
            // The negative number stays below Full's range, so IsStandard rejects it and the bars
            // come from local ticks.
            Interval = (Bar.BarsInterval) val;
            FillChartWithData(false, false, false, false, false);
        }

        public void SaveTemplate()
        {
            // A cancelled dialog returns null, which the next check treats as nothing to save.
            string file = SaveDialog();
            if (string.IsNullOrEmpty(file))
                return;
            // The test is case sensitive: "chart" becomes "chart.xml" and "chart.XML" becomes
            // "chart.XML.xml".
            if (!file.EndsWith(".xml"))
                file += ".xml";
            // chartManager writes boxes and figures; this path adds no window attributes, unlike
            // OnSaveTemplate.
            chartManager.SaveTemplate(file);
        }

        public void LoadTemplate()
        {
            // The open dialog requires an existing file and returns null when cancelled.
            string file = OpenDialog();
            if (string.IsNullOrEmpty(file))
                return;
            // Loading replaces the boxes, so the client figures are added back right after.
            chartManager.LoadTemplate(file);
            RestoreClientFigures();
        }

        private void mnuSaveTemplate_Click(object sender, CommandEventArgs e)
        {
            SaveTemplate();
        }

        private void mnuLoadTemplate_Click(object sender, CommandEventArgs e)
        {
            LoadTemplate();
        }

        private void mnuAutoScaleY_Click(object sender, CommandEventArgs e)
        {
            // Turns automatic vertical scaling back on for the boxes.
            chartManager.SetBoxesAutoScaled();
        }

        private void mnuRefreshBars_Click(object sender, CommandEventArgs e)
        {
            // Without a connection a refresh would have nothing to fetch, so the menu command does
            // nothing.
            if (SmartX.Program.DataManager.Connected)
            {
                FillChartWithData(false, false, false, false, false);
            }
        }

        private void mnuShowToolbar_Click(object sender, CommandEventArgs e)
        {
            // Toggles visibility; the following resize rebuilds the bounds and sets the menu check
            // mark.
            m_ToolsChart.Visible = !m_ToolsChart.Visible;
            // OnResize runs SetInternalBounds, which gives the chart the width the toolbar frees
            // or takes.
            OnResize(EventArgs.Empty);
        }

        private void mnuAddAlert_Click(object sender, CommandEventArgs e)
        {
            // Uses the point stored by the right click that opened the menu.
            AddNewAlert(PointOfClick);
        }

        /// <summary>
        /// Price comes from the click point when one is given, else from the last trade. The
        /// condition is set to "above" when the chosen price is higher than the last trade.
        /// </summary>
        private void AddNewAlert(MouseEventArgs e)
        {
            // Alerts need the security's ticker, so nothing happens without one.
            if (security == null) return;
            // The last quote supplies the fallback price and the reference for the above or below
            // choice.
            Quote quote = SmartX.Program.DataManager.GetLastQuote(security.code);
            double price;

            // Если меню было вызвано по Поинтеру, то получаем цену из положения указателя
            if (e != null)
            {
                // Point in chart manager coordinates before conversion to main box coordinates.
                Point p = Point.Empty;
                MouseEventArgs point = e;
                if (point != null)
                {
                    p = point.Location;
                }
                else
                {
                    Point pp = MousePosition;
                    p = PointToClient(pp);
                }
                // Prices are read from the main box, whatever pane was clicked.
                ChartBox cb = chartManager.ChartBoxes[0];
                // Converts to main box coordinates so GetPrice can map the vertical position.
                p = cb.PointToClient(p);

                // Maps the vertical pixel position to a price on the main box's scale.
                price = cb.GetPrice(p.Y);
                // A point outside the price scale gives a non-positive price, and no alert is
                // made.
                if (price <= 0) return;
            }
            else
                price = quote.last;
            // New alerts get number 1, a 30 day lifetime and the security's ticker.
            Alert alert = new Alert {alertno = 1, cond_value = price, security = security.tiker, days = 30};

            // The alert form opens prefilled at the mouse position; the user can still edit every
            // field.
            frmNewAlert frmAlert = new frmNewAlert(alert, false);
            DialogFormHelper.ShowFormOnMousePosition(frmAlert, this);
            // The first source option is selected after the form is shown.
            frmAlert.cbxSource.SelectedIndex = 0;
            // For example, with a last price of 100, a click at 105 selects condition 1 and a
            // click at 95 selects condition 0.
            if (price > quote.last)
                frmAlert.cbxCondition.SelectedIndex = 1;
            else
                frmAlert.cbxCondition.SelectedIndex = 0;
        }

        // Кнопка "Экспортировать данные в Excel"
        private void MenuExportToExcelClick(object sender, CommandEventArgs e)
        {
            // Same path as the toolbar export button.
            ExportToExcel();
        }

        /// <summary>
        /// A fresh connection starts the portfolio subscriptions; a reconnect keeps the ones
        /// already made.
        /// </summary>
        protected override void OnConnected(bool reconnect)
        {
            // Flags: client figures are cleared, symbol feeds start only on a fresh connection,
            // and portfolios are requested on both. On the tick path, SetBarsFirstTicks subscribes
            // whatever these flags say.
            FillChartWithData(false, false, true, !reconnect, true);
        }

        /// <summary>
        /// Handlers on long-lived objects are removed so the closed chart no longer receives
        /// notifications or render commands.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // notify is detached from both notificator events, so a closed chart stops following
            // selection.
            SmartX.Program.MainForm.Notificator.OnChartSelectionChanged -= notify;
            SmartX.Program.MainForm.Notificator.OnSymbolSelectionChanged -= notify;
            NUIManager.GlobalPaletteChange -= NUIManager_GlobalPaletteChange;
            // The render command registered for chartManager is removed from the shared queue.
            SmartX.Program.renderQueue.UnregisterRenderCommand(chartManager.RefreshCommandIndex);
            base.OnClosed(e);
        }

        public void PrintChart()
        {
            // Printer choice and settings come from the standard print dialog.
            PrintDialog pdlg = new PrintDialog();
            // Получение настроек печати
            if (pdlg.ShowDialog() != DialogResult.OK)
                return;

            PrintDocument pd = new PrintDocument();
            // pd_PrintPage draws a single page.
            pd.PrintPage += pd_PrintPage;
            // The chosen printer settings are applied before printing starts.
            pd.PrinterSettings = pdlg.PrinterSettings;
            pd.Print();
        }

        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The page carries the same title text as the window.
            string title = GetTitle();
            Rectangle r = ClientRectangle;
            // Margin in page units on every side.
            const int m = 25;
            // Without a graphics surface there is nothing to print.
            if (e.Graphics == null) return;
            // The title height is measured at the printable width so a wrapped title pushes the
            // image down.
            int titleHeight = (int) e.Graphics.MeasureString(title, Font, e.PageBounds.Width - m*2).Height;
            // Создание изображения
            Bitmap b = new Bitmap(r.Width, r.Height);
            // Сохранение содержимого в изображение
            DrawToBitmap(b, r);
            // Вычисление масштаба
            float sx = (e.PageBounds.Width - m*2)/(float) b.Width;
            // The 31 units, along with the margins and title, reserve vertical space below the
            // title. For example, a 1100 high page with a 14 high title and a 650 high control
            // gives sy = 1030 / 650 ≈ 1.58.
            float sy = (e.PageBounds.Height - titleHeight - m - 31)/(float) b.Height;
            // Scaling never enlarges the image and keeps its proportions within page width and the
            // height left after the title and margins.
            float scale = Math.Min(Math.Min(1, sx), sy);
            // For example, a 1000 wide capture on an 850 wide page gives sx = 800 / 1000 = 0.8, so
            // the image is printed 800 wide.
            float w = scale*b.Width;
            float h = scale*b.Height;
            // Прорисовка
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            // The title is drawn 3 units inside the margin corner.
            e.Graphics.DrawString(title, Font, Brushes.Black, m + 3, m + 3);
            // The image starts 6 units below the title and uses the same scale on both axes,
            // keeping the control's proportions.
            e.Graphics.DrawImage(b, m, titleHeight + m + 6, w, h);
        }

        public void LoadChartFile(string fileName)
        {
        }

        public void SaveChart()
        {
            // An empty name makes the overload ask for a file.
            SaveChart("");
        }

        public void SaveChart(string fileName)
        {
            // An empty name opens the save dialog.
            if (fileName.Length == 0)
            {
                fileName = SaveDialog();
            }
            // A cancelled dialog returns null, and the method returns.
            if (fileName == null)
            {
                return;
            }
        }


        // Кнопка Экспорта данных в Excel
        // Вызывает диалоговое окно frmExportExcelChart
        // Проверяется корректность параметров экспорта
        // Если все корректно, то вызывается StartExportToExcel, иначе выводится сообщение об ошибке
        public void ExportToExcel()
        {
            // Each of the four checks below shows the same "chart must be loaded" message.
            if (security == null)
            {
                UnmanagedMethods.ShowMessage(L.T("График должен быть загружен!"), L.T("Ошибка"), MessageBoxButtons.OK,
                                             MessageBoxIcon.Hand);
                return;
            }
            // A disposed chart manager has no bars to read.
            if (chartManager == null || chartManager.IsDisposed)
            {
                UnmanagedMethods.ShowMessage(L.T("График должен быть загружен!"), L.T("Ошибка"), MessageBoxButtons.OK,
                                             MessageBoxIcon.Hand);
                return;
            }
            if (chartManager.Symbol == null)
            {
                UnmanagedMethods.ShowMessage(L.T("График должен быть загружен!"), L.T("Ошибка"), MessageBoxButtons.OK,
                                             MessageBoxIcon.Hand);
                return;
            }
            // Fewer than 3 loaded bars counts as not loaded for export.
            if (chartManager.Symbol.Bars.Count < 3)
            {
                UnmanagedMethods.ShowMessage(L.T("График должен быть загружен!"), L.T("Ошибка"), MessageBoxButtons.OK,
                                             MessageBoxIcon.Hand);
                return;
            }

            // The file name is built from the security, the timeframe and today's date, and a
            // counter suffix _1, _2 and so on is added until the name is free.
            string file_path = Path.Combine(Application.UserAppDataPath, "Exported") + Path.DirectorySeparatorChar;
            // The sheet name combines the security's short name and the timeframe's short name.
            string sheetName = string.Format("{0}_{1}", security.short_name, chartManager.Bars.TimeFrame.ShortName);
            // The date uses the ddMMyyyy pattern, so one file per symbol, timeframe and day is the
            // starting name.
            string filename = string.Format("{0}{1}_{2}.xlsx", file_path, sheetName, DateTime.Today.ToString("ddMMyyyy"));
            // The first collision gives suffix _1, the next _2, and so on.
            int fileCounter = 0;
            // Если такой файл уже существует -> добавляем к имени (i)
            while (File.Exists(filename))
            {
                filename = string.Format("{0}{1}_{2}_{3}.xlsx", file_path, sheetName,
                                         DateTime.Today.ToString("ddMMyyyy"), ++fileCounter);
            }
            // The bars visible on the chart define the default range and the validation limits
            // below.
            IBarList bl = chartManager.Symbol.Bars;
            // Defaults: start at the last bar's time, export every loaded bar, write a header from
            // the first cell, and keep zero values.
            var exportForm = new frmExportExcelChart
                        {
                            SheetName = sheetName,
                            FilePath = filename,
                            StartRow = 1,
                            StartColumn = 1,
                            Header = true,
                            ClearZeroValues = false,
                            FromDate = bl.TimeTo,
                            BarsCount = bl.Count,
                            TopMost = true
                        };
            // Non-standard bars cannot be fetched from the server, so the form's period choice is
            // disabled for them.
            if (!IsStandard(Interval))
                exportForm.SetPeriodDisable();

            // Cancelling the form ends the export without a message.
            if (DialogFormHelper.ShowDialogOnMousePosition(exportForm, this) != DialogResult.OK)
                return;

            // Проверка полей на корректность
            if (exportForm.FromDate > bl.TimeTo)
            {
                // A start time later than the last bar has no data to export.
                UnmanagedMethods.ShowMessage(
                    L.T("Ошибка в параметрах экспорта: 'Время с' превышает время последней свечи"),
                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (exportForm.FromDate < bl.TimeFrom)
            {
                // Dates before the first loaded bar are refused here. Older bars are fetched only
                // by the count check in StartExportToExcel.
                UnmanagedMethods.ShowMessage(
                    L.T(
                        "Ошибка в параметрах экспорта: 'Время с' меньше времени первой свечи"),
                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (exportForm.BarsCount <= 0)
            {
                // Zero or negative counts are refused before anything is requested.
                UnmanagedMethods.ShowMessage(L.T("Ошибка в параметрах экспорта: отрицательное количество свечей"),
                                             "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // All checks passed; the export may still fetch more history first.
            StartExportToExcel(exportForm, bl);
        }

        public string FileNameToURL(string FileName)
        {
            return "file:///" + FileName;
        }

        // Запуск экспорта в excel
        // Если тайм-фрейм - стандартный, то получаем с сервера бары
        // И после получения вызываем ExportToExelInner
        // Если тайм-фрейм не стандартный, то вызываем ExportToExelInner
        // ExportToExelInner выводит данные в ячейки excel
        private void StartExportToExcel(frmExportExcelChart form, IBarList bars)
        {
            // Non-standard intervals export from the last bar back over every loaded bar.
            if (!IsStandard(Interval))
                ExportToExelInner(form, bars.Count - 1, bars.Count);
            else
            {
                // Number of older bars to fetch; it stays 0 when the loaded bars already cover the
                // range.
                int count = 0;
                // GetBarIndex may give a negative index for dates it cannot place; that is clamped
                // to the first bar.
                int indexFrom = Math.Max(bars.GetBarIndex(form.FromDate), 0);

                // Если выходим на бары, которых у нас нет - запрашиваем с сервера
                if (indexFrom - form.BarsCount < 0)
                {
                    // For example, start index 40 with 100 bars asked gives count 60.
                    count = form.BarsCount - indexFrom;
                }

                // The server limit of 1000 bars per request is checked before anything is
                // requested.
                if (count > 1000)
                {
                    // The message embeds the 1000 limit in the text passed to L.T.
                    UnmanagedMethods.ShowMessage(
                        L.T(
                            "Ошибка в параметрах экспорта: с сервера можно загрузить не более " + 1000 + " свечей за один раз"),
                        "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // With older bars missing, they are fetched first and the export runs from the
                // request's callback.
                if (count > 0)
                {
                    // New bars are inserted in front, so the start bar's index moves up by count.
                    // For example, 40 becomes 100 and the callback exports 100 bars ending at
                    // index 99.
                    indexFrom += count;
                    // Marks a paging request, so OnTimer and further paging wait until the reply.
                    requestState = 3;
                    // Not a first load, so the reply goes to SetBarsSecondAsync; SetBars runs the
                    // callback afterwards, once the bars are inserted.
                    var req = new ChartRequest(this, false, count, version,
                                               bars.TimeFrom,
                                               (() => { ExportToExelInner(form, indexFrom - 1, form.BarsCount); }));
                    // The spinner runs until SetBars calls CancelBusyWait.
                    ShowBusyWait();
                    // Requests start at the first loaded bar's time and go back by count bars.
                    SmartX.Program.DataManager.GetHistoryOfTime(trvSymbol, req.Since, Interval, req.Count,
                                                                     req.SetBars);
                }
                else
                    ExportToExelInner(form, indexFrom, form.BarsCount);
            }
        }

        /// <summary>
        /// Writes count bars up to the bar at indexFrom (oldest first) into the sheet of the book
        /// the form names, from its first cell: date, time, open, high, low, close, volume and the
        /// value of each indicator function on the chart, under a header row if asked; zero
        /// values stay empty if asked. The book goes to Excel or OpenOffice Calc as set in the
        /// preferences and is saved to its file.
        /// </summary>
        private void ExportToExelInner(frmExportExcelChart form, int indexFrom, int count)
        {
            // Bars are read again at export time, so bars inserted by a preceding request are
            // included.
            IBarList bars = chartManager.Bars;
            if (bars == null || bars.Count == 0) return;
            // Indexes past the last bar are clamped to the last bar.
            indexFrom = Math.Min(indexFrom, bars.Count - 1);
            // For example, indexFrom 99 and count 100 give first 0; a count larger than the
            // history starts at bar 0.
            int first = Math.Max(0, indexFrom - count + 1);
            var indicators = new List<ChartFigureIndicator>();
            // Indicator figures from every box are exported, not just the main pane.
            foreach (ChartBox box in chartManager.ChartBoxes)
                foreach (ChartFigure figure in box.Figures.Figures)
                    if (figure is ChartFigureIndicator indicator && indicator.Indicator != null)
                        indicators.Add(indicator);

            // The header columns are fixed first, then one column per indicator function, in the
            // same order the rows are built.
            var header = new List<string> { "Date", "Time", "Open", "High", "Low", "Close", "Volume" };
            foreach (var indicator in indicators)
                foreach (var function in indicator.Indicator.Functions)
                    header.Add(indicator.Indicator.ShortName + " " + function.ShortName);
            var rows = new List<object[]>();
            // Prices and values are written with the decimals the chart shows them with.
            int digits = chartManager.ChartBoxes[0].DecimalDigits;
            for (int i = first; i <= indexFrom; i++)
            {
                Model.Bar bar = bars[i];
                // The Date and Time columns come from the bar's close stamp after the chart's
                // display-time conversion.
                DateTime time = chartManager.GetBarDisplayTime(bar.TimeClose);
                // Math.Round with a float argument returns double, so every price column holds a
                // double and the volume is cast to match.
                var row = new List<object> { time.ToShortDateString(), time.ToLongTimeString(), Math.Round(bar.Open, digits), Math.Round(bar.High, digits), Math.Round(bar.Low, digits), Math.Round(bar.Close, digits), (double) bar.Volume };
                foreach (var indicator in indicators)
                    for (int functionIndex = 0; functionIndex < indicator.Indicator.Functions.Count; functionIndex++)
                    {
                        // Indicator values are addressed relative to chartManager.Position. For
                        // example, Position 900 and bar 880 read offset -20.
                        float value = indicator.GetVisibleValue(functionIndex, i - chartManager.Position);
                        // NaN becomes an empty cell; other values are rounded to the digits of the
                        // box that holds the indicator.
                        row.Add(float.IsNaN(value) ? null : (object) Math.Round(value, indicator.ChartBox.DecimalDigits));
                    }
                // Column 0 and column 1 are the date and time strings, so the zero test starts at
                // column 2.
                if (form.ClearZeroValues)
                    for (int c = 2; c < row.Count; c++)
                        if (row[c] is double d && d == 0)
                            row[c] = null;
                // Each row is one bar, oldest first, since i runs upward from first.
                rows.Add(row.ToArray());
            }
            if (form.Header)
                rows.Insert(0, header.ToArray());

            try
            {
                // The default folder (Exported) is made on first use.
                string folder = Path.GetDirectoryName(Path.GetFullPath(form.FilePath));
                // Path.GetDirectoryName can return an empty value for a bare root path, in which
                // case no folder is created.
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                // The preference selects Excel; every other value goes through Calc.
                if (SmartX.Properties.Settings.Default.ExportApplication == ExportArg.Excel)
                {
                    // An existing workbook at the path is reused, otherwise one is created.
                    var book = ExcelInstance.GetOrCreateWorkbook(form.FilePath);
                    if (book == null)
                    {
                        // The failing path is appended to the localized message.
                        UnmanagedMethods.ShowMessage(L.T("Не удалось открыть книгу ") + form.FilePath, L.T("Ошибка экспорта"),
                                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // The sheet with the form's name is reused or created in that book.
                    var sheet = ExcelInstance.GetOrCreateWorksheet(form.SheetName, book);
                    // Excel cell indexes start at 1, and the form's start row and column are used
                    // unchanged.
                    for (int r = 0; r < rows.Count; r++)
                        for (int c = 0; c < rows[r].Length; c++)
                            sheet.Cells[form.StartRow + r, form.StartColumn + c] = rows[r][c];
                    // The book is saved before Excel is made visible.
                    book.Save();
                    ExcelInstance.SetVisible();
                }
                else
                {
                    // An existing file is opened by its URL; for a new file null is passed.
                    OObook = new SmartX.Common.OOSheetHelperClass(File.Exists(form.FilePath) ? FileNameToURL(form.FilePath) : null, true, true);
                    // The document's sheet collection is queried to reuse or create the named
                    // sheet.
                    var sheets = OObook.Document.getSheets();
                    // A missing sheet is inserted as the first sheet.
                    if (!sheets.hasByName(form.SheetName))
                        sheets.insertNewByName(form.SheetName, 0);
                    // The named sheet is taken from the collection's value and cast to a
                    // spreadsheet.
                    OOsheet = (unoidl.com.sun.star.sheet.XSpreadsheet) sheets.getByName(form.SheetName).Value;
                    for (int r = 0; r < rows.Count; r++)
                        for (int c = 0; c < rows[r].Length; c++)
                        {
                            // Calc cell positions are zero based and take the column before the
                            // row, hence the minus one on both.
                            var cell = OOsheet.getCellByPosition(form.StartColumn - 1 + c, form.StartRow - 1 + r);
                            // Numbers go in as values; strings such as date and time are entered
                            // as cell input text, and nulls leave the cell untouched.
                            if (rows[r][c] is double d)
                                cell.setValue(d);
                            else if (rows[r][c] != null)
                                cell.setFormula(rows[r][c].ToString());
                        }
                    ((unoidl.com.sun.star.frame.XStorable) OObook.Document).storeToURL(FileNameToURL(form.FilePath),
                        new[] { new unoidl.com.sun.star.beans.PropertyValue { Name = "FilterName", Value = new uno.Any("Calc MS Excel 2007 XML") } });
                }
            }
            catch (Exception ex)
            {
                // Any failure in either spreadsheet path is shown to the user, and the export
                // stops there.
                UnmanagedMethods.ShowMessage(ex.Message, L.T("Ошибка экспорта"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public string OpenDialog()
        {
            return OpenDialog("");
        }

        public string OpenDialog(string filter)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // With no filter given, the dialog lists chart template files (*.xml).
            dlg.Filter = string.IsNullOrEmpty(filter) ? "Chart Files|*.xml" : filter;
            dlg.Title = "Open";
            // Only existing files can be chosen.
            dlg.CheckFileExists = true;
            if (dlg.ShowDialog() == DialogResult.OK)
                return dlg.FileName;
            // null means the dialog was cancelled.
            return null;
        }

        public string SaveDialog()
        {
            return SaveDialog("");
        }

        public string SaveDialog(string filter)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            // Same default filter as OpenDialog.
            dlg.Filter = string.IsNullOrEmpty(filter) ? "Chart Files|*.xml" : filter;
            dlg.Title = "Save";
            // A new file name is allowed.
            dlg.CheckFileExists = false;
            if (dlg.ShowDialog() == DialogResult.OK)
                return dlg.FileName;
            // null on cancel; callers test it before using the name.
            return null;
        }

        public void SaveChartImage()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "PNG Images|*.png";
            dlg.Title = "Save";
            dlg.CheckFileExists = false;
            // The default name is the short name (or the symbol without a security), the timeframe
            // and today's date.
            dlg.FileName = (security == null ? trvSymbol : security.short_name) + "_" +
                           chartManager.Bars.TimeFrame.Name + "_" + DateTime.Today.ToString("ddMMyyyy");
            if (dlg.ShowDialog() == DialogResult.OK)
                chartManager.SaveBitmap(dlg.FileName, ImageFormat.Png);
        }

        private void ShowBusyWait()
        {
            // The spinner is centred on the main box, so without one it is not shown.
            if (chartManager.ChartBoxes == null || chartManager.ChartBoxes.Length == 0) return;
            ChartBox chartBox = chartManager.ChartBoxes[0];
            CalculateBusyWaitLocation(chartBox.CalculateBitmapSize());
            // The spinner's background matches the chart so it blends over the plot.
            busyWait.BackColor = chartManager.Style.BackColor;
            busyWait.TickColor = ColorThemeManager.BusyWaitColor;
            busyWait.Visible = true;
            // Start begins the rotation; Stop in CancelBusyWait ends it.
            busyWait.Start();
        }

        private void CancelBusyWait()
        {
            // The spinner is stopped before it is hidden.
            busyWait.Stop();
            busyWait.Visible = false;
            // The cluster analysis figure rebuilds its calculator from the bars the chart
            // currently holds.
            chartManager.clusterAnalysisFigure.InitCalculatorFromBars();
        }

        private void CalculateBusyWaitLocation(Rectangle rectangle)
        {
            // The full spinner size is restored before shrinking, so a larger box regains it.
            busyWait.Width = 121;
            busyWait.Height = 116;

            int w = rectangle.Width;
            int h = rectangle.Height;
            // For example, a 100 wide box gives a 98 wide spinner, leaving a margin of 1 on each
            // side.
            if (w < busyWait.Width + 2)
                busyWait.Width = Math.Max(0, w - 2);
            if (h < busyWait.Height + 2)
                busyWait.Height = Math.Max(0, h - 2);
            // Centred on the main box; for example, a box at 0 with width 400 and a 121 wide
            // spinner gives x = Left + 200 - 60.
            busyWait.Location = new Point(chartManager.Left + rectangle.Left + w/2 - busyWait.Width/2,
                                          chartManager.Top + rectangle.Top + h/2 - busyWait.Height/2);
        }

        private void CalculateGoToEndButtonLocation(Rectangle rectangle)
        {
            // The button sits in the top right corner of the main box.
            int w = rectangle.Width;
            // The standard size is restored before the fit test, so a larger box shows the button
            // again.
            goToEndButton.Size = new Size(30, 22);
            // With less than 25 pixels of margin around it the button shrinks to nothing.
            if ((rectangle.Height < goToEndButton.Height + 25) || (rectangle.Width < (goToEndButton.Width + 25)))
                goToEndButton.Size = new Size(0, 0);
            // For example, a box 500 wide gives x = Left + 500 - 30 - 20 = Left + 450, and y is 20
            // below the box top.
            goToEndButton.Location = new Point(chartManager.Left + rectangle.Left + w - goToEndButton.Width - 20,
                                               chartManager.Top + rectangle.Top + 20);
        }

        private void GoToEndButtonlick(object sender, EventArgs e)
        {
            // Same action as the toolbar go-to-end command.
            GoToEnd();
        }

        public void UpdateBarTimeType()
        {
            // Bars are reloaded only with a connection, using unchanged subscriptions.
            if (SmartX.Program.DataManager.Connected)
                FillChartWithData(false, false, false, false, false);
        }

        /// <summary>
        /// Reloads the chart for the current symbol and Interval. Incrementing version first makes
        /// any reply still in flight from an earlier request be ignored when it arrives.
        /// </summary>
        private void FillChartWithData(bool killSymbol, bool killPortfolios, bool clearPortfolios, bool startSymbol,
                                       bool startPortfolios)
        {
            version++;
            // Layout is suspended while the timeframe, figures and bars change, and resumed at the
            // end.
            chartManager.SuspendLayout();
            // The old security is unsubscribed before it is replaced at the lookup below, which is
            // why ForceNotification can change trvSymbol first.
            if (killSymbol && security != null)
            {
                // Ticks, snapshots and quotes of the old security are all dropped.
                SmartX.Program.DataManager.UnsubscribeTicks(security.exchange_name, security.code, this);
                SmartX.Program.DataManager.UnsubscribeSnapshots(security.exchange_name, security.code, this);
                SmartX.Program.DataManager.UnsubscribeQuotes(security.exchange_name, security.code, this);
            }
            if (killPortfolios)
            {
                // Every account's portfolio subscription is dropped; SetBarsFirstAsync or
                // SetBarsFirstTicks requests them again.
                UserAccount[] accs = SmartX.Program.DataManager.GetAccounts().ToArray();
                foreach (UserAccount a in accs)
                {
                    SmartX.Program.DataManager.UnsubscribePortfoio(a.portfolio, this);
                }
            }

            // A symbol the data manager does not know yields null, and the later subscription
            // steps are then skipped.
            security = SmartX.Program.DataManager.GetSymbol(trvSymbol);
            // chartManager receives the new security, even when it is null.
            chartManager.Symbol.Update(security);

            TimeFrame interval = TimeFrame.CreateTimeFrame(Interval);
            // The timeframe is set now, so GetTitle and GetTimeFrameName report it before any bars
            // arrive.
            chartManager.SetTimeFrame(interval);
            // Requests at least 1000 bars, or 100 more than the longest map the main box needs.
            int barsCount = 1000;
            if (chartManager.ChartBoxes != null && chartManager.ChartBoxes.Length > 0)
            {
                // For example, a map length of 1200 gives 1300 bars; a length of 500 leaves 1000.
                barsCount = Math.Max(barsCount, chartManager.ChartBoxes[0].GetMaxMapLength() + 100);
            }
            // Boxes from index 1 hold the lower panes; volume figures are hidden for securities of
            // type IDX and every other figure is made visible.
            if (chartManager.ChartBoxes != null)
                for (int i = 1; i < chartManager.ChartBoxes.Count(); i++)
                {
                    // Figures of one lower pane.
                    ChartFigureList list = chartManager.ChartBoxes[i].Figures;
                    for (int j = 0; j < list.Count; j++)
                    {
                        ChartFigure figure = list[j];
                        // Without a security the lower panes keep their current visibility.
                        if (security != null)
                        {
                            // The two volume figures are matched by name.
                            if (figure.Name == "Volume" || figure.Name == "Volume (2 color)")
                            {
                                if (security.security_type == "IDX")
                                {
                                    // Index securities hide their volume panes, and the continue
                                    // skips the visible reset below.
                                    figure.Visible = false;
                                    continue;
                                }
                            }
                            // Every other figure, including volume on non-index securities, is
                            // shown again.
                            figure.Visible = true;
                        }
                    }
                }

            // Order and position figures are taken out of the main box; the index only advances
            // when nothing was removed, because removal shifts the later items down.
            if (killPortfolios || clearPortfolios)
            {
                // Only the main pane carries order and position figures.
                ChartFigureList list = chartManager.ChartBoxes[0].Figures;
                int j = 0;

                // Count is reread on each pass because removals shorten the list.
                while (j < list.Count)
                {
                    ChartFigure figure = list[j];
                    if (figure is ChartFigureOpenPos
                        || figure is ChartFigureOrder)
                    {
                        // The dictionaries are cleared when the load completes, if ClearClient is
                        // set.
                        list.Remove(figure);
                        continue;
                    }
                    j++;
                }
            }

            // Standard and Full intervals ask the server for history, ending a day ahead so the
            // current day is included. Other intervals are built from ticks already held locally.
            if (IsStandard(Interval) || Interval == Bar.BarsInterval.Full)
            {
                // requestState 7 is the initial load; OnTimer and _chartManager_OnNeedData do
                // nothing while it is above zero.
                requestState = 7;
                // The request carries the flags that the reply handler applies once bars arrive.
                ChartRequest request = new ChartRequest(this, true, barsCount, version)
                                           {
                                               StartSymbol = startSymbol,
                                               ClearClient = killPortfolios || clearPortfolios,
                                               StartPortfolios = startPortfolios
                                           };


                // The spinner shows until SetBars calls CancelBusyWait.
                ShowBusyWait();

                // History is requested up to a day after now, with the count computed above.
                SmartX.Program.DataManager.GetHistoryOfTime(trvSymbol, DateTime.Now.AddDays(1), Interval,
                                                                 request.Count,
                                                                 request.SetBars);
            }
            else
            {
                // The same flags go to the tick path, which runs synchronously.
                ChartRequest request = new ChartRequest(this, true, barsCount, version)
                                           {
                                               StartSymbol = startSymbol,
                                               ClearClient = killPortfolios || clearPortfolios,
                                               StartPortfolios = startPortfolios
                                           };
                // Range, volume and any other non-standard bars come from local ticks at once,
                // with no server request.
                SetBarsFirstTicks(request);
            }

            // Trades queued for the previous interval or symbol are dropped so they are not added
            // to the new bars.
            tradeQueue.Clear();
            // The window title picks up the new security caption and timeframe.
            SetTitle();
            // Vertical auto-scale is turned back on for the new data.
            chartManager.SetBoxesAutoScaled();
            chartManager.ResumeLayout(false);
            // A lazy refresh draws the result after layout resumes.
            chartManager.RefreshLazy();
        }

        /// <summary>
        /// Builds a flat bar from every locally held tick, with open, high, low and close all set
        /// to the tick price, then starts the live subscriptions.
        /// </summary>
        private void SetBarsFirstTicks(ChartRequest request)
        {
            // The spinner is stopped even though this path never showed it.
            CancelBusyWait();

            // Request finished
            requestState = 0;

            // requestState is reset before the version check, so a stale request still releases
            // the timer.
            if (version != request.Version)
                return;

            // Every tick the symbol manager holds becomes one bar. Price fills all four price
            // fields, and volume, time and open interest come from the tick.
            IEnumerable<Model.Bar> bars =
                from tick in SmartX.Program.dataManagerInternal.SymbolManager.SelectTicks(trvSymbol)
                select new {tick, price = (float) tick.price}
                into a
                select
                    new Model.Bar(a.price, a.price, a.price, a.price, (float) a.tick.volume, a.tick.datetime.Ticks,
                                  (float) a.tick.open_int);
            foreach (Model.Bar bar in bars)
            {
                // Bars are appended one at a time in the order SelectTicks returns them.
                chartManager.Symbol.Bars.Add(bar);
            }

            // Full is drawn as a line here and other tick-built intervals as bars, unlike the
            // server path, which uses candles.
            chartManager.SetBarType(
                Interval == Bar.BarsInterval.Full ? ChartFigureBarType.Line : ChartFigureBarType.Bar);
            // The view jumps to the newest bar.
            chartManager.SetPositionToEnd();
            // Listeners on the symbol learn that bars have loaded.
            chartManager.Symbol.FireBarsLoaded();

            chartManager.RefreshLazy();

            // Without a security there is nothing to subscribe.
            if (security == null) return;

            // Client trades and figure maps are cleared together. Their figures were already
            // removed from the main pane in FillChartWithData.
            if (request.ClearClient)
            {
                chartManager.ClearClientTrades();
                orders.Clear();
                openPositions.Clear();
            }

            ((IMatrixConnector) SmartX.Program.DataManager).SubscribeTicks(security.exchange_name, security.code, this);
            // Quotes and order book follow the flags reported by chartManager.
            if (needSubscribeQuotes)
            {
                SmartX.Program.DataManager.SubscribeQuotes(security.exchange_name, security.code, this);
            }
            if (needSubscribeDom)
            {
                SmartX.Program.DataManager.SubscribeSnapshots(security.exchange_name, security.code, this);
            }

            // Portfolios are requested only while fewer than the configured maximum are loaded.
            if (SmartX.Program.DataManager.GetPortfolios().Count < SmartX.Properties.Settings.Default.MaxLoadPortfolios)
            {
                UserAccount[] accs = SmartX.Program.DataManager.GetAccounts().ToArray();
                foreach (UserAccount a in accs)
                {
                    // Only accounts on this security's exchange are requested.
                    if (a.exchange == security.exchange_name)
                    {
                        // Load 
                        SmartX.Program.DataManager.RequestPortfolio(a.portfolio, this);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the reply to the initial load: inserts bars, moves to the end, then subscribes
        /// to ticks, quotes, order book and portfolios as the request flags say.
        /// </summary>
        private void SetBarsFirstAsync(ChartRequest request)
        {
            // A reply from an older version is ignored here, so requestState stays set until the
            // current reply arrives.
            if (version != request.Version)
                return;

            // Request finished
            requestState = 0;

            // Processing received bars
            if (request.Bars != null && request.Bars.Length > 0)
            {
                // Bars are converted and inserted before the bar type and position are set.
                InsertConvertedBars(request);

                // A Line type left over from the Full interval is switched to candles once
                // ordinary bars arrive.
                if (Interval != Bar.BarsInterval.Full &&
                    chartManager.BarType == ChartFigureBarType.Line)
                {
                    // Line from an earlier Full view gives way to candles for ordinary bars.
                    chartManager.SetBarType(ChartFigureBarType.CandleStick);
                }
                // Full (every trade) is drawn as a line.
                else if (Interval == Bar.BarsInterval.Full)
                    chartManager.SetBarType(ChartFigureBarType.Line);

                // The view moves to the newest bar after the insert.
                chartManager.SetPositionToEnd();
                chartManager.Symbol.FireBarsLoaded();
                // Drawing is deferred to a lazy refresh.
                chartManager.RefreshLazy();
            }

            // With an empty reply or no security, nothing below is subscribed.
            if (security == null) return;

            // The maps match the figures removed in FillChartWithData.
            if (request.ClearClient)
            {
                chartManager.ClearClientTrades();
                orders.Clear();
                openPositions.Clear();
            }
            // StartSymbol is false after a reconnect and after a plain reload, so existing feeds
            // are not subscribed again.
            if (request.StartSymbol)
            {
                // Start ticks and quotes subscribing
                SmartX.Program.DataManager.SubscribeTicks(security.exchange_name, security.code, this, false);
                // Quotes and order book are subscribed only if chartManager asked for them.
                if (needSubscribeQuotes)
                {
                    SmartX.Program.DataManager.SubscribeQuotes(security.exchange_name, security.code, this);
                }
                if (needSubscribeDom)
                {
                    SmartX.Program.DataManager.SubscribeSnapshots(security.exchange_name, security.code, this);
                }
            }

            // Portfolios are requested only while fewer than MaxLoadPortfolios are loaded, and
            // only for accounts on this security's exchange.
            if (SmartX.Program.DataManager.GetPortfolios().Count < SmartX.Properties.Settings.Default.MaxLoadPortfolios && request.StartPortfolios)
            {
                // Each account on the security's exchange gets a portfolio request.
                UserAccount[] accs = SmartX.Program.DataManager.GetAccounts().ToArray();
                foreach (UserAccount a in accs)
                {
                    if (a.exchange == security.exchange_name)
                    {
                        // Load 
                        SmartX.Program.DataManager.RequestPortfolio(a.portfolio, this);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a reply to a history page request made while scrolling or exporting.
        /// </summary>
        private void SetBarsSecondAsync(ChartRequest request)
        {
            // A reply to a request made before the latest reload is dropped unchanged.
            if (version != request.Version)
                return;

            // requestState above 3 means an initial load started after this page was requested;
            // that load takes over and this page is dropped.
            if (requestState > 3)
            {
                // requestState is left as it is, so the initial load still blocks OnTimer.
                return;
            }
            // The paging request is complete, which releases OnTimer and further paging.
            requestState = 0;
            // The page is converted the same way as a first load.
            InsertConvertedBars(request);
            // The view position is kept, unlike a first load, which jumps to the end.
            chartManager.RefreshLazy();
        }

        /// <summary>
        /// Converts server bars into chart bars. Only Minute2/3/4/6 are regrouped locally; every
        /// other interval is inserted as received.
        /// </summary>
        private void InsertConvertedBars(ChartRequest request)
        {
            // An empty reply inserts nothing.
            if (request.Bars == null || request.Bars.Length == 0)
                return;

            // 1 means bars are used as received; 2, 3, 4 and 6 trigger local regrouping.
            int timframe_minute = 1;

            switch (Interval)
            {
                case Bar.BarsInterval.Minute2:
                    timframe_minute = 2;
                    break;
                case Bar.BarsInterval.Minute3:
                    timframe_minute = 3;
                    break;
                case Bar.BarsInterval.Minute4:
                    timframe_minute = 4;
                    break;
                case Bar.BarsInterval.Minute6:
                    timframe_minute = 6;
                    break;
                default:
                    timframe_minute = 1;
                    break;
            }

            // Intervals other than the four listed are inserted as received.
            if (timframe_minute == 1)
            {
                // A pooled chunk the size of the reply holds the converted bars.
                ConcurrentArraySegment<Model.Bar>.ArrayChunkWrapper bars =
                    ConcurrentArraySegmentManager<Model.Bar>.Instance.GetArrayChunk(request.Bars.Length);

                for (int i = 0; i < request.Bars.Length; i++)
                {
                    Bar b = request.Bars[i];
                    // Model.Bar takes open, low, high, close, volume, time ticks and open
                    // interest, the same order used everywhere in this file.
                    bars[i] = new Model.Bar(
                        (float) b.open, (float) b.low, (float) b.high, (float) b.close,
                        (float) b.volume, b.datetime.Ticks, (float) b.open_int);
                }

                // InsertBars receives the whole converted chunk.
                chartManager.InsertBars(bars, true);
            }
            else
            {
                // The regrouped bars are inserted by InsertNotStandartBars itself.
                InsertNotStandartBars(request, timframe_minute);
            }
        }

        /// <summary>
        /// Regroups one-minute bars into 2, 3, 4 or 6 minute bars; each source bar is stamped with
        /// the end of the bucket it falls in, rounding its minute up to the next multiple of the
        /// frame. Example with a 3 minute frame: a bar at 10:07 has 7 % 3 = 1, so it moves forward
        /// 2 minutes to 10:09, while 10:09 itself stays at 10:09.
        /// </summary>
        private void InsertNotStandartBars(ChartRequest request, int timframe_minute)
        {
            // Each output bucket uses at least one source bar, so the source count bounds the
            // output.
            var barsconv = ConcurrentArraySegmentManager<Model.Bar>.Instance.GetArrayChunk(request.Bars.Length);
            // An all-zero bar marks consBar as not yet filled, which the zero-price test below
            // relies on.
            Model.Bar consBar = new Model.Bar(0, 0, 0, 0, 0, 0, 0);
            Model.Bar bar = new Model.Bar(0, 0, 0, 0, 0, 0, 0);
            Model.Bar first = new Model.Bar(0, 0, 0, 0, 0, 0, 0);
            Model.Bar firstChartBar = new Model.Bar(0, 0, 0, 0, 0, 0, 0);
 
            // Bar is copied by value here, so assigning to lastChartBar's fields below leaves
            // request.Bars[0] untouched.
            Bar theBar = request.Bars[0];
            Bar lastChartBar = request.Bars[0];
            // The chart's current bars decide whether incoming data must stop at an existing
            // boundary.
            IBarList bars = chartManager.Symbol.Bars;
            // With more than one bar already on the chart, the bar at index 1 is taken as the
            // boundary of existing data; incoming buckets closing after it are skipped further
            // down.
            if (bars.Count > 1)
            {
                // The boundary bar is copied field by field into lastChartBar.
                lastChartBar.close = chartManager.Bars[1].Close;
                lastChartBar.open = chartManager.Bars[1].Open;
                lastChartBar.high = chartManager.Bars[1].High;
                lastChartBar.low = chartManager.Bars[1].Low;
                lastChartBar.volume = chartManager.Bars[1].Volume;
                lastChartBar.open_int = chartManager.Bars[1].OpenInt;
                lastChartBar.datetime = chartManager.Bars[1].TimeClose;
                // firstChartBar keeps the boundary bar in chart form for the final merge.
                firstChartBar = new Model.Bar((float)lastChartBar.open, (float)lastChartBar.low, (float)lastChartBar.high, (float)lastChartBar.close, (float)lastChartBar.volume,
                lastChartBar.datetime.Ticks, (float)lastChartBar.open_int);
            }

            // Holds the bucket end of the previous source bar, recomputed in every iteration.
            DateTime firstTimeClose = theBar.datetime;
            int barsCounter = 0;
            // Becomes true at the first bucket change; writing starts from the second.
            bool firstBar = false;
            // Running open, low, high and volume of the bucket being accumulated.
            float openVol = 0;
            float lowVol = 0;
            float highVol = 0;
            float volVol = 0;

            // The loop starts at 1 because theBar always holds the previous source bar, seeded
            // with element 0.
            for (int i = 1; i < request.Bars.Length; i++)
            {
                // The current source bar, compared with the previous one held in theBar.
                Bar newBar = request.Bars[i];

                // Remainder of the minute, for example 7 % 3 = 1 for 10:07 in a 3 minute frame.
                int timeToLoadCleared = newBar.datetime.Minute % timframe_minute;
                int firstTimeClearedAdd = theBar.datetime.Minute % timframe_minute;
                DateTime timeToLoad = newBar.datetime.AddMinutes(timeToLoadCleared == 0 ? 0 : timframe_minute - timeToLoadCleared);
                // For example, theBar at 10:08 ends at 10:09 and newBar at 10:10 ends at 10:12, so
                // they differ and the bucket closes.
                firstTimeClose = theBar.datetime.AddMinutes(firstTimeClearedAdd == 0 ? 0 : timframe_minute - firstTimeClearedAdd);
                // bar carries the current source values stamped with its bucket end.
                bar = new Model.Bar((float)newBar.open, (float)newBar.low, (float)newBar.high, (float)newBar.close,
                    (float)newBar.volume, timeToLoad.Ticks, (float)newBar.open_int);
                // first is the previous source bar with its own unrounded time.
                first = new Model.Bar((float)theBar.open, (float)theBar.low, (float)theBar.high, (float)theBar.close,
                    (float)theBar.volume, theBar.datetime.Ticks, (float)theBar.open_int); 

                // A changed bucket end closes the bucket being accumulated and starts a new one
                // from the current bar.
                if (timeToLoad != firstTimeClose)
                {
                    // Buckets ending after the boundary bar are skipped when the chart already has
                    // bars. The continue also skips the theBar update at the loop end, so theBar
                    // keeps the last bar before the skipped run.
                    if (firstTimeClose > lastChartBar.datetime)
                    {
                        if (bars.Count > 1)
                            continue;
                    }
                    // A zero in any price field marks consBar as never filled, so the previous
                    // source bar stands in for it.
                    if (consBar.Low == 0 || consBar.High == 0 || consBar.Close == 0 || consBar.Open == 0)
                        consBar = first;
                    // The first bucket change only arms firstBar; nothing is written until the
                    // second change, so the first accumulated bucket is dropped.
                    if (firstBar != false)
                    {
                        // The finished bucket is written with firstTimeClose, the bucket end of
                        // the previous source bar.
                        barsconv[barsCounter] = new Model.Bar(consBar.Open, consBar.Low, consBar.High, consBar.Close, consBar.Volume,
                            firstTimeClose.Ticks, consBar.OpenInt);
                        barsCounter++;
                    }
                    else
                        firstBar = true;

                    // The new bucket starts from the current bar, and all running values restart
                    // from it.
                    consBar = bar;
                    openVol = bar.Open;
                    lowVol = bar.Low;
                    highVol = bar.High;
                    volVol = bar.Volume;
                }

                else
                {
                    // Same bucket: widen low and high, sum volume, keep the bucket's opening price
                    // and take the newest close.
                    lowVol = lowVol < bar.Low ? lowVol : bar.Low;
                    // For example, highs 10.2 and 10.5 give 10.5, and volumes 100 and 50 give 150.
                    highVol = highVol > bar.High ? highVol : bar.High;
                    volVol = volVol + bar.Volume;
                    // consBar takes the previous source bar's raw time. The flush writes
                    // firstTimeClose instead, and this time matters only in the end-of-loop test.
                    consBar = new Model.Bar(openVol, lowVol, highVol, bar.Close, volVol, first.TimeClose.Ticks,
                                                bar.OpenInt);
                }
                // The current bar becomes the previous one for the next iteration.
                theBar = newBar;
            }

            // The last bucket is still open when the loop ends and is flushed here, merged with
            // the chart's existing boundary bar when both close at the same time.
            if (consBar.TimeClose != bar.TimeClose)
            {
                // Reaching here means the last iteration added to a bucket. When the final source
                // bar started a new bucket, consBar equals bar with the same time, and nothing is
                // flushed.
                if (firstTimeClose == lastChartBar.datetime && bars.Count > 1)
                {
                    // Merged open comes from the last source bar, low and high span both bars,
                    // close stays the chart's, and volumes add up.
                    float open = first.Open;
                    float low = first.Low < firstChartBar.Low
                                    ? first.Low
                                    : firstChartBar.Low;
                    float high = first.High < firstChartBar.High
                                     ? firstChartBar.High
                                     : first.High;
                    // The chart's close is kept, since the boundary bar is the newer part of the
                    // merged bucket.
                    float close = firstChartBar.Close;
                    // For example, 120 from the source bar and 80 from the chart bar give 200.
                    float vol = first.Volume + firstChartBar.Volume; 
                    consBar = new Model.Bar(open, low, high, close, vol,
                                        first.TimeClose.Ticks, firstChartBar.OpenInt);
                }
                // The flushed bucket takes firstTimeClose as its time, the same stamping used for
                // every other written bucket.
                barsconv[barsCounter] = new Model.Bar(consBar.Open, consBar.Low, consBar.High, consBar.Close, consBar.Volume,
                        firstTimeClose.Ticks, consBar.OpenInt);
                barsCounter++;
            }
            // barsconv was sized for the source count; only the filled prefix is copied so
            // InsertBars gets exactly barsCounter bars.
            var filledBars = ConcurrentArraySegmentManager<Model.Bar>.Instance.GetArrayChunk(barsCounter);
            for (int i = 0; i < barsCounter; i ++)
            {
                // Only indexes below barsCounter were written, so only those are copied.
                filledBars[i] = barsconv[i];
            }
            // Inserted the same way as the one-minute path in InsertConvertedBars.
            chartManager.InsertBars(filledBars, true);
        }

        /// <summary>
        /// Standard intervals lie strictly between Full and StandardIntervalLimit. Range bars use
        /// large positive values and volume bars negative ones, so both fall outside this range.
        /// </summary>
        private static bool IsStandard(Bar.BarsInterval interval)
        {
            // For example, a range value of 5000 is not below 18, so range bars never count as
            // standard.
            return interval > Bar.BarsInterval.Full && (long) interval < StandardIntervalLimit;
        }

        internal void AddObject(Type t)
        {
            // Adds a new drawing object of the given figure type.
            chartManager.AddObject(t);
        }

        internal void LetShowProperties(int page = -1)
        {
            // -1 leaves the page choice to the form; the toolbar passes 1 or 2.
            frmChartProperties.One.ShowForm(chartManager, Text, page, this);
        }

        /// <summary>
        /// Called with trades from the feed; only this symbol's trades are queued and the chunk's
        /// reference is released afterwards.
        /// </summary>
        public void OnNewTicks(ConcurrentArraySegment<Trade>.ArrayChunkWrapper ticks)
        {
            // Trades of other symbols in the shared chunk are ignored.
            foreach (Trade t in ticks)
            {
                if (t.security_name.Equals(trvSymbol))
                    tradeQueue.Add(t);
            }
            // The chunk's reference is released once its trades are copied into the queue.
            ticks.RemoveReference();
        }

        /// <summary>
        /// Applies queued trades, the latest quote and snapshot in one layout pass. Nothing is
        /// applied while a history request runs, so trades stay queued until the bars are in place.
        /// </summary>
        protected override void OnTimer()
        {
            // During a history request, trades, quotes and snapshots stay parked until it
            // finishes.
            if (requestState > 0) return;
            // Layout is suspended so trades, quote and snapshot are applied as one update.
            chartManager.SuspendLayout();

            bool needToRefresh = false;
            foreach (Trade t in tradeQueue)
            {
                // The symbol is checked again, since the queue could hold trades queued before a
                // symbol change.
                if (t.security_name.Equals(trvSymbol))
                {
                    needToRefresh = true;
                    // Symbol.Add folds the trade into the current bars.
                    chartManager.Symbol.Add(t);
                }
            }
            // Applied trades are removed so the next tick starts empty.
            tradeQueue.Clear();

            if (lastQuote.HasChanged)
            {
                // Only bid and ask reach the chart; the flag is cleared afterwards.
                chartManager.SetBidAsk((float)lastQuote.Quote.bid, (float)lastQuote.Quote.ask);
                needToRefresh = true;
                lastQuote.HasChanged = false;
            }
            if (lastSnapshot != null)
            {
                // The held snapshot goes to the chart and the field is emptied.
                chartManager.SetSnapshot(lastSnapshot);
                needToRefresh = true;
                lastSnapshot = null;
            }

            chartManager.ResumeLayout(false);

            // The chart is redrawn only when something was applied.
            if (needToRefresh)
                chartManager.Invalidate();
        }

        /// <summary>
        /// Follows symbol selection only while State is 1.
        /// </summary>
        public void notify(object sender, AbstractNotification notification)
        {
            // A disposed chart ignores notifications that arrive late.
            if (IsDisposed) return;
            if (State == 0) return;
            // Only symbol selection changes are acted on; other notification types are ignored.
            var selectionChanged = notification as SymbolSelectionChangedNotification;
            if (selectionChanged != null)
                ForceNotification(selectionChanged.Symbol);
        }

        public void ForceNotification(string symbol)
        {
            // Reselecting the same symbol does not reload.
            if (symbol == trvSymbol) return;
            trvSymbol = symbol;
            // Every flag is true: the old security's feeds and portfolios are dropped, client
            // figures cleared, and everything is started again for the new symbol.
            FillChartWithData(true, true, true, true, true);
        }

        public void SetTitle()
        {
            // The window caption is refreshed from GetTitle.
            Text = GetTitle();
        }

        public override string GetTitle()
        {
            // Before a security is known the raw symbol stands in for the caption.
            return string.Format("{0} {1}", (security == null) ? trvSymbol : SecurityHelper.GetFormCaption(security),
                                 chartManager.Bars.TimeFrame.Name);
        }

        public int PrefferedWidth
        {
            // Width of the chart area, excluding the toolbar.
            get { return chartManager.Width; }
        }

        // Вызов Свойств мышью
        private void _chartManager_DoubleClick(object sender, EventArgs e)
        {
            // A double click on a figure opens properties; a double click on empty chart prepares
            // an order.
            ChartFigure figure = (sender as ChartManager)?.SelectedFigure;
            if (figure != null)
            {
                // Figures marked non-browsable open nothing.
                if (figure.Browsable == false) return;
                // Unique figures open page 1 and others page 0 of the properties form.
                if (figure.Unique)
                    frmChartProperties.One.ShowForm(chartManager, Text, 1, null);
                else
                    frmChartProperties.One.ShowForm(chartManager, Text, 0, null);
            }
            else
            {
                Point p = Point.Empty;

                // Event arguments without a location fall back to the current mouse position.
                MouseEventArgs point = e as MouseEventArgs;
                if (point != null)
                {
                    p = point.Location;
                }
                else
                {
                    Point pp = MousePosition;
                    p = PointToClient(pp);
                }
                // Prices are read from the main pane.
                ChartBox cb = chartManager.ChartBoxes[0];
                p = cb.PointToClient(p);

                // The order price comes from the click height on the main scale.
                double price = cb.GetPrice(p.Y);

                // The order panel opens with the price filled in and the amount at 0, with focus
                // on the amount.
                var parg = new PrepareOrderEventArgs
                               {
                                   Symbol = trvSymbol,
                                   Price = (decimal) price,
                                   Focus = PrepareOrderEventArgs.PrepareOrderFocus.Amount,
                                   Amount = 0
                               };

                // The last trade price decides which side Enter defaults to.
                Quote quote = SmartX.Program.DataManager.GetLastQuote(trvSymbol);
                // With no last trade the order panel is opened without Enter actions; otherwise
                // clicks at or below the last price default to buy and clicks above it to sell.
                if (quote.last == 0)
                {
                    parg.DoOnEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing;
                    parg.DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing;
                }
                else if (price <= quote.last)
                {
                    // For example, with last 100, a double click at 99.5 makes Enter buy and
                    // Ctrl+Enter sell, with direction 1.
                    parg.DoOnEnter = PrepareOrderEventArgs.PrepareOrderAction.Buy;
                    parg.DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Sell;
                    parg.Direction = 1;
                }
                else if (price > quote.last)
                {
                    // Above the last price the sides swap: Enter sells, Ctrl+Enter buys, direction
                    // 2.
                    parg.DoOnEnter = PrepareOrderEventArgs.PrepareOrderAction.Sell;
                    parg.DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Buy;
                    parg.Direction = 2;
                }
                // The trading panel is initialized before PrepareOrder is called on it.
                SmartX.Program.MainForm.InitTradingPanel();
                SmartX.Program.MainForm.TradingPanel.PrepareOrder(this, parg);
            }
        }

        private void cmdZoomIn_Click(object sender, EventArgs e)
        {
            // Horizontal zoom in through chartManager.
            chartManager.SetZoomIn(true);
        }

        private void cmdZoomOut_Click(object sender, EventArgs e)
        {
            // Horizontal zoom out through chartManager.
            chartManager.SetZoomOut(true);
        }

        private void cmdChartProperties_Click(object sender, EventArgs e)
        {
            // Page 1 of the properties form.
            LetShowProperties(1);
        }

        private void cmdIndicator_Click(object sender, EventArgs e)
        {
            // Page 2, the indicators page.
            LetShowProperties(2);
        }

        private void cmdChartObject_Click(object sender, EventArgs e)
        {
            // Objects need bars to anchor to, so nothing is added on an empty chart.
            if (chartManager.Bars == null || chartManager.Bars.Count == 0) return;
            ToolStripItem button = sender as ToolStripItem;
            if (button != null)
            {
                // The Tag is the figure type set by CreateObjectItem.
                Type t = button.Tag as Type;
                if (t != null)
                    AddObject(t);
            }
        }

        private void cmdGoToEnd_Click(object sender, EventArgs e)
        {
            GoToEnd();
        }

        private void cmdChartStyleCandles_Click(object sender, EventArgs e)
        {
            // Switches the main series to candles.
            chartManager.SetBarType(ChartFigureBarType.CandleStick);
        }

        private void cmdChartStyleBars_Click(object sender, EventArgs e)
        {
            chartManager.SetBarType(ChartFigureBarType.Bar);
        }

        private void cmdChartStyleLine_Click(object sender, EventArgs e)
        {
            chartManager.SetBarType(ChartFigureBarType.Line);
        }

        private void cmdVAutoScale_Click(object sender, EventArgs e)
        {
            // Same action as the Y auto-scale menu command.
            chartManager.SetBoxesAutoScaled();
        }

        private void cmdVZoomOut_Click(object sender, EventArgs e)
        {
            // Vertical zoom works on the main pane only.
            if (chartManager.ChartBoxes == null || chartManager.ChartBoxes.Length == 0) return;
            chartManager.ChartBoxes[0].BeginVerticalScaleChange();
            // A positive step widens the price range, zooming out; cmdVZoomIn passes -4.
            chartManager.ChartBoxes[0].ChangeRange(4);
            // The flag and the invalidate make the main box redraw with the changed scale.
            chartManager.ChartBoxes[0].PfScaleChanged = true;
            chartManager.Invalidate();
        }

        private void cmdVZoomIn_Click(object sender, EventArgs e)
        {
            if (chartManager.ChartBoxes == null || chartManager.ChartBoxes.Length == 0) return;
            chartManager.ChartBoxes[0].BeginVerticalScaleChange();
            chartManager.ChartBoxes[0].ChangeRange(-4);
            chartManager.ChartBoxes[0].PfScaleChanged = true;
            chartManager.Invalidate();
        }

        // сдвиг влево
        private void cmdGoLeft_Click(object sender, EventArgs e)
        {
            // Step in bars comes from settings.
            int step = SmartX.Properties.Settings.Default.ScrollStep;
            // Holding Control scrolls one bar instead of the configured step.
            if (ModifierKeys == Keys.Control) step = 1;
            // A lower position shows older bars.
            chartManager.SetPosition(chartManager.Position - step, true);
        }

        // Сдвиг вправо
        private void cmdGoRight_Click(object sender, EventArgs e)
        {
            int step = SmartX.Properties.Settings.Default.ScrollStep;
            if (ModifierKeys == Keys.Control) step = 1;
            // A higher position shows newer bars.
            chartManager.SetPosition(chartManager.Position + step, true);
        }

        private void cmdCrosshair_Click(object sender, EventArgs e)
        {
            // Toggles the crosshair on and off.
            chartManager.Crosshair = !chartManager.Crosshair;
        }

        private void cmdObjectClone_Click(object sender, EventArgs e)
        {
            // Copies the currently selected figure.
            chartManager.CloneSelectedFigure();
        }

        // Уменьшить толщину бара
        private void cmdBarWidthMinus_Click(object sender, EventArgs e)
        {
            // The width changes by one, and the main box is flagged so it redraws with it.
            chartManager.Style.BarWidth--;
            chartManager.ChartBoxes[0].PfScaleChanged = true;
            chartManager.Invalidate();
        }

        // Увеличить толщину бара
        private void cmdBawWidthPlus_Click(object sender, EventArgs e)
        {
            // Same as the minus command, one step wider.
            chartManager.Style.BarWidth++;
            chartManager.ChartBoxes[0].PfScaleChanged = true;
            chartManager.Invalidate();
        }

        // Печать
        private void cmdPrintChart_Click(object sender, EventArgs e)
        {
            PrintChart();
        }

        private void mnuExcel_Click(object sender, EventArgs e)
        {
            // Same export path as the context menu.
            ExportToExcel();
        }

        protected override void OnDispose()
        {
            // The base disposal runs first, then the designer components.
            base.OnDispose();
            if (components != null)
                components.Dispose();
        }

        /// <summary>
        /// Creates the chart manager with trvSymbol, wires its data, resize, position, double click
        /// and mouse events, fills the context menu, and sets the initial toolbar, spinner and
        /// button. InitializeComponent2 later replaces the menu texts.
        /// </summary>
        private void InitializeComponent()
        {
            chartManager = new ChartManager(trvSymbol);
            nContextMenu1 = new NContextMenu();
            mnuManager = new NCommand();
            mnuProperties = new NCommand();
            mnuTimeframe = new NCommand();
            mnuIndicators = new NCommand();
            mnuObjects = new NCommand();
            mnuRangeBars = new NCommand();
            mnuVolBars = new NCommand();
            mnuSaveTemplate = new NCommand();
            mnuLoadTemplate = new NCommand();
            mnuAutoScaleY = new NCommand();
            mnuRefreshBars = new NCommand();
            mnuAddAlert = new NCommand();
            mnuShowToolbar = new NCommand();
            mnuExportToExcel = new NCommand();
            busyWait = new ctlBusy();
            goToEndButton = new NButton();
            m_ToolsChart = new ToolStrip();
            m_ToolsChart.SuspendLayout();
            SuspendLayout();
            // 
            // chartManager
            // 
            chartManager.AutoDeleteEmptyChartBox = true;
            chartManager.IsHoldPosition = false;
            chartManager.Name = "chartManager";
            chartManager.SelectedFigure = null;
            chartManager.Shift = 0;
            chartManager.Size = new Size(753, 402);
            chartManager.TabIndex = 0;
            chartManager.Text = "chartManager1";
            chartManager.OnNeedData += _chartManager_OnNeedData;
            chartManager.MainChartBoxResize += ChartManagerOnMainBoxResize;
            chartManager.PositionChanged += ChartManagerPositionChanged;
            chartManager.DoubleClick += _chartManager_DoubleClick;
            chartManager.MouseUp += _chartManager_MouseUp;
            // 
            // nContextMenu1
            // 
            nContextMenu1.Commands.AddRange(new NCommand[]
                                                {
                                                    mnuTimeframe, mnuAutoScaleY, mnuAddAlert, mnuShowToolbar, mnuManager,
                                                    mnuProperties, mnuIndicators, mnuObjects, mnuExportToExcel,
                                                    mnuSaveTemplate, mnuLoadTemplate, mnuRefreshBars
                                                });
            // 
            // mnuManager
            // 
            mnuManager.Properties.BeginGroup = true;
            mnuManager.Properties.Text = "Менеджер";
            mnuManager.Click += mnuManager_Click;
            // 
            // mnuProperties
            // 
            mnuProperties.Properties.Text = "Свойства";
            mnuProperties.Click += mnuProperties_Click;
            // 
            // mnuTimeframe
            // 
            mnuTimeframe.Properties.Text = "Таймфрейм";
            // 
            // mnuIndicators
            // 
            mnuIndicators.Properties.Text = "Индикаторы";
            mnuIndicators.Click += mnuIndicators_Click;
            // 
            // mnuObjects
            // 
            mnuObjects.Properties.Text = "Объекты";
            mnuObjects.Click += mnuAnalysis_Click;
            // 
            // mnuRangeBars
            // 
            mnuRangeBars.Properties.BeginGroup = true;
            mnuRangeBars.Properties.Text = "Range-бары";
            mnuRangeBars.Click += mnuRangeBars_Click;
            // 
            // mnuVolBars
            // 
            mnuVolBars.Properties.Text = "Volume-бары";
            mnuVolBars.Click += mnuVolBars_Click;
            // 
            // mnuSaveTemplate
            // 
            mnuSaveTemplate.Properties.BeginGroup = true;
            mnuSaveTemplate.Properties.Text = "Сохранить заготовку";
            mnuSaveTemplate.Click += mnuSaveTemplate_Click;
            // 
            // mnuLoadTemplate
            // 
            mnuLoadTemplate.Properties.Text = "Загрузить заготовку";
            mnuLoadTemplate.Click += mnuLoadTemplate_Click;
            // 
            // mnuAutoScaleY
            // 
            mnuAutoScaleY.Properties.Text = "Автомасштаб по Y";
            mnuAutoScaleY.Click += mnuAutoScaleY_Click;
            // 
            // mnuShowToolbar
            // 
            mnuShowToolbar.Properties.Text = "Панель управления";
            mnuShowToolbar.Properties.BeginGroup = true;
            mnuShowToolbar.Click += mnuShowToolbar_Click;
            // 
            // mnuAddAlert
            // 
            mnuAddAlert.Properties.Text = "Добавить Alert";
            mnuAddAlert.Properties.BeginGroup = true;
            mnuAddAlert.Click += mnuAddAlert_Click;
            // 
            // mnuExportToExcel
            // 
            mnuExportToExcel.Properties.Text = "Экспорт в Excel";
            mnuExportToExcel.Properties.BeginGroup = false;
            mnuExportToExcel.Click += MenuExportToExcelClick;
            // 
            // mnuRefreshBars
            // 
            mnuRefreshBars.Properties.Text = "Обновить данные";
            mnuRefreshBars.Properties.BeginGroup = true;
            mnuRefreshBars.Click += mnuRefreshBars_Click;
            // 
            // m_ToolsChart
            // 
            m_ToolsChart.Dock = DockStyle.Left;
            m_ToolsChart.Renderer = new NStyleRenderer {RoundedEdges = false, DrawBorderLine = true};
            m_ToolsChart.GripStyle = ToolStripGripStyle.Hidden;
            m_ToolsChart.Location = new Point(0, 0);
            m_ToolsChart.Name = "m_ToolsChart";
            m_ToolsChart.Size = new Size(25, 529);
            m_ToolsChart.TabIndex = 3;
            // 
            // busyWait
            // 
            busyWait.Interval = 100;
            busyWait.BackColor = Color.Transparent;
            busyWait.Location = new Point(109, 33);
            busyWait.MinimumSize = new Size(0, 0);
            busyWait.Name = "busyWait";
            busyWait.Rotation = ctlBusy.Direction.Clockwise;
            busyWait.Size = new Size(121, 116);
            busyWait.StartAngle = 270F;
            busyWait.TabIndex = 0;
            busyWait.TickColor = ColorThemeManager.BusyWaitColor;
            busyWait.Visible = false;
            // 
            // goToEndButton
            // 
            goToEndButton.Location = new Point(0, 0);
            goToEndButton.MinimumSize = new Size(0, 0);
            goToEndButton.Name = "goToEndButton";
            goToEndButton.Size = new Size(30, 22);
            goToEndButton.TabIndex = 0;
            goToEndButton.Image = Resources.m_co_gotoend;
            goToEndButton.Visible = false;
            goToEndButton.Click += GoToEndButtonlick;
            // 
            // ctlChart
            // 
            Controls.Add(m_ToolsChart);
            Controls.Add(busyWait);
            Controls.Add(goToEndButton);
            Controls.Add(chartManager);
            Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            FormBorderStyle = FormBorderStyle.None;
            Name = "ctlChart";
            m_ToolsChart.ResumeLayout(false);
            ResumeLayout(false);
        }

        private static T CreateToolItem<T>(string name, Image image, string text, ToolStripItemDisplayStyle style,
                                           EventHandler click, int height = 22) where T : ToolStripItem, new()
        {
            // Every item is 23 wide and as tall as the height argument, and magenta in its image
            // counts as transparent.
            T item = new T
                         {
                             DisplayStyle = style,
                             Image = image,
                             ImageTransparentColor = Color.Magenta,
                             Name = name,
                             Size = new Size(23, height),
                             Text = text
                         };
            // Passing null creates an item with no click handler.
            if (click != null)
                item.Click += click;
            return item;
        }

        private T CreateObjectItem<T>(string name, Image image, string text, ToolStripItemDisplayStyle style,
                                      Type figureType, int height = 22) where T : ToolStripItem, new()
        {
            // Every object item shares cmdChartObject_Click, which reads the type back from Tag.
            T item = CreateToolItem<T>(name, image, text, style, cmdChartObject_Click, height);
            // The figure type added when the item is clicked.
            item.Tag = figureType;
            return item;
        }

        private static ToolStripDropDownButton CreateDropDown(string text, Image image, params ToolStripItem[] items)
        {
            // Drop-downs show only their image; the text serves as the name.
            ToolStripDropDownButton button = new ToolStripDropDownButton
                                                 {
                                                     Text = text,
                                                     DisplayStyle = ToolStripItemDisplayStyle.Image,
                                                     Image = image,
                                                     ImageTransparentColor = Color.Magenta
                                                 };
            // The given items become the drop-down entries in the given order.
            button.DropDownItems.AddRange(items);
            return button;
        }

        // Панель инструментов для малой высоты окна: команды сгруппированы в выпадающие меню
        private void CollectMinSizeToolbar()
        {
            // The Tag remembers the current layout, so a resize that keeps the same size class
            // does not rebuild the toolbar.
            if ((m_ToolsChart.Tag == null ? 0 : (int) m_ToolsChart.Tag) == ToolbarMinSize)
                return;
            // The old items are removed before the new layout is built.
            m_ToolsChart.Items.Clear();

            const ToolStripItemDisplayStyle withText = ToolStripItemDisplayStyle.ImageAndText;
            const ToolStripItemDisplayStyle imageOnly = ToolStripItemDisplayStyle.Image;

            // Items are created fresh on each rebuild, so no item is shared between layouts.
            ToolStripButton cmdIndicator = CreateToolItem<ToolStripButton>("cmdIndicator", Resources.m_co_indicator, L.T("Индикатор"), imageOnly, cmdIndicator_Click);
            ToolStripMenuItem cmdTrendLine = CreateObjectItem<ToolStripMenuItem>("cmdTrendLine", Resources.m_co_trendline, L.T("Линия тренда"), withText, typeof (ChartObjectTrendLine));
            ToolStripMenuItem cmdTradingRange = CreateObjectItem<ToolStripMenuItem>("cmdTradingRange", Resources.m_co_tradingRange, L.T("Канал"), withText, typeof (ChartObjectPriceChannel));
            ToolStripMenuItem cmdHorLine = CreateObjectItem<ToolStripMenuItem>("cmdHorLine", Resources.m_co_horline, L.T("Горизонтальная линия"), withText, typeof (ChartObjectHorizontalLine));
            ToolStripMenuItem cmdVertLine = CreateObjectItem<ToolStripMenuItem>("cmdVertLine", Resources.m_co_vertline, L.T("Вертикальная линия"), withText, typeof (ChartObjectVerticalLine));
            ToolStripMenuItem cmdFibo = CreateObjectItem<ToolStripMenuItem>("cmdFibo", Resources.m_co_fibo, L.T("Коррекция Фибоначчи"), withText, typeof (ChartObjectFiboRetracement));
            ToolStripMenuItem cmdFiboFan = CreateObjectItem<ToolStripMenuItem>("cmdFiboFan", Resources.m_co_fibo_fan, L.T("Веер Фибоначчи"), withText, typeof (ChartObjectFiboFan));
            ToolStripMenuItem cmdFiboArcs = CreateObjectItem<ToolStripMenuItem>("cmdFiboArcs", Resources.m_co_fibo_arcs, L.T("Дуги Фибоначчи"), withText, typeof (ChartObjectFiboArcs));
            ToolStripMenuItem cmdFiboExpansion = CreateObjectItem<ToolStripMenuItem>("cmdFiboExpansion", Resources.m_co_fibo_expansion, L.T("Расширение Фибоначчи"), withText, typeof (ChartObjectFiboExpansion));
            ToolStripMenuItem cmdFiboTimeZones = CreateObjectItem<ToolStripMenuItem>("cmdFiboTimeZones", Resources.m_co_fibo_timezone, L.T("Временные зоны Фибоначчи"), withText, typeof (ChartObjectFiboTimeZones));
            ToolStripMenuItem cmdRectangle = CreateObjectItem<ToolStripMenuItem>("cmdRectangle", Resources.m_co_rectangle, L.T("Прямоугольник"), withText, typeof (ChartObjectRectagle));
            ToolStripMenuItem cmdText = CreateObjectItem<ToolStripMenuItem>("cmdText", Resources.m_co_label, L.T("Текст"), withText, typeof (ChartObjectLabel));
            ToolStripMenuItem cmdCycleLines = CreateObjectItem<ToolStripMenuItem>("cmdCycleLines", Resources.m_co_cycle_lines, L.T("Серия вертикальных линий"), withText, typeof (ChartObjectCycleLines), 20);
            ToolStripButton cmdObjectClone = CreateToolItem<ToolStripButton>("cmdObjectClone", Resources.m_co_clone, L.T("Скопировать выделенный объект"), imageOnly, cmdObjectClone_Click, 20);
            ToolStripMenuItem cmdGoToEnd = CreateToolItem<ToolStripMenuItem>("cmdGoToEnd", Resources.m_co_gotoend, L.T("В конец графика"), withText, cmdGoToEnd_Click);
            // Menu items with text are used because these entries sit inside drop-downs.
            ToolStripMenuItem cmdChartProperties = CreateToolItem<ToolStripMenuItem>("cmdChartProperties", Resources.Properties, L.T("Свойства графика"), withText, cmdChartProperties_Click);
            ToolStripMenuItem cmdChartToExcel = CreateToolItem<ToolStripMenuItem>("cmdChartToExcel", Resources.excel, FormatHelper.ExportNameApp(), withText, mnuExcel_Click);
            ToolStripMenuItem cmdChartPrint = CreateToolItem<ToolStripMenuItem>("cmdChartPrint", Resources.Print, L.T("Распечатать"), withText, cmdPrintChart_Click);
            ToolStripMenuItem cmdChartStyleCandles = CreateToolItem<ToolStripMenuItem>("cmdChartStyleCandles", Resources.Candles, L.T("Тип графика - свечи"), withText, cmdChartStyleCandles_Click);
            ToolStripMenuItem cmdChartStyleBars = CreateToolItem<ToolStripMenuItem>("cmdChartStyleBars", Resources.Bars_menu, L.T("Тип графика - бары"), withText, cmdChartStyleBars_Click);
            ToolStripMenuItem cmdChartStyleLine = CreateToolItem<ToolStripMenuItem>("cmdChartStyleLine", Resources.Bands, L.T("Тип графика - линия"), withText, cmdChartStyleLine_Click);
            ToolStripButton cmdCrosshair = CreateToolItem<ToolStripButton>("cmdCrosshair", Resources.m_col_verhorline, L.T("Показать/скрыть перекрестье"), imageOnly, cmdCrosshair_Click);
            ToolStripMenuItem cmdBarWidthMinus = CreateToolItem<ToolStripMenuItem>("cmdBarWidthMinus", Resources.BarsWM_menu, L.T("Уменьшить толщину бара"), withText, cmdBarWidthMinus_Click);
            ToolStripMenuItem cmdBawWidthPlus = CreateToolItem<ToolStripMenuItem>("cmdBawWidthPlus", Resources.BarsWP_menu, L.T("Увеличить толщину бара"), withText, cmdBawWidthPlus_Click);
            ToolStripMenuItem cmdZoomIn = CreateToolItem<ToolStripMenuItem>("cmdZoomIn", Resources.m_co_h_zoom_in, L.T("Увеличить масштаб по горизонтали"), withText, cmdZoomIn_Click);
            ToolStripMenuItem cmdZoomOut = CreateToolItem<ToolStripMenuItem>("cmdZoomOut", Resources.m_co_h_zoom_out, L.T("Уменьшить масштаб по горизонтали"), withText, cmdZoomOut_Click);
            ToolStripMenuItem cmdVZoomIn = CreateToolItem<ToolStripMenuItem>("cmdVZoomIn", Resources.m_co_v_zoom_in, L.T("Увеличить масштаб по вертикали"), withText, cmdVZoomIn_Click);
            ToolStripMenuItem cmdVZoomOut = CreateToolItem<ToolStripMenuItem>("cmdVZoomOut", Resources.m_co_v_zoom_out, L.T("Уменьшить масштаб по вертикали"), withText, cmdVZoomOut_Click);
            ToolStripMenuItem cmdVAutoScale = CreateToolItem<ToolStripMenuItem>("cmdVAutoScale", Resources.m_co_v_autoscale, L.T("Автомасштаб по вертикали"), withText, cmdVAutoScale_Click);
            ToolStripMenuItem cmdGoLeft = CreateToolItem<ToolStripMenuItem>("cmdGoLeft", Resources.m_co_left, L.T("Сдвинуть график влево"), withText, cmdGoLeft_Click);
            ToolStripMenuItem cmdGoRight = CreateToolItem<ToolStripMenuItem>("cmdGoRight", Resources.m_co_right, L.T("Сдвинуть график вправо"), withText, cmdGoRight_Click);

            // Chart commands, styles, widths, zoom, shifts and objects each get a drop-down to fit
            // a short window.
            ToolStripDropDownButton chartGroup = CreateDropDown(L.T("График"), Resources.Properties, cmdChartProperties, cmdChartToExcel, cmdChartPrint);
            ToolStripDropDownButton styleGroup = CreateDropDown(L.T("Стиль графика"), Resources.Candles, cmdChartStyleCandles, cmdChartStyleBars, cmdChartStyleLine);
            ToolStripDropDownButton barWidthGroup = CreateDropDown(L.T("Толщина баров"), Resources.BarsWP_menu, cmdBarWidthMinus, cmdBawWidthPlus);
            ToolStripDropDownButton zoomGroup = CreateDropDown(L.T("Масштаб"), Resources.m_co_h_zoom_in, cmdZoomIn, cmdZoomOut, cmdVZoomIn, cmdVZoomOut, cmdVAutoScale);
            ToolStripDropDownButton shiftGroup = CreateDropDown(L.T("Сдвиг графика"), Resources.m_co_gotoend, cmdGoLeft, cmdGoRight, cmdGoToEnd);
            ToolStripDropDownButton objectsGroup = CreateDropDown(L.T("Объекты"), Resources.m_co_trendline, cmdTrendLine, cmdHorLine, cmdVertLine, cmdRectangle, cmdText, cmdCycleLines, cmdTradingRange);
            ToolStripDropDownButton fiboGroup = CreateDropDown(L.T("Линии Фибоначчи"), Resources.m_co_fibo, cmdFibo, cmdFiboFan, cmdFiboArcs, cmdFiboExpansion, cmdFiboTimeZones);

            // The timeframe buttons come first in every layout.
            m_ToolsChart.Items.AddRange(CollectTimeFrameButtons());
            m_ToolsChart.Items.AddRange(new ToolStripItem[]
                                            {
                                                chartGroup, styleGroup, cmdCrosshair, barWidthGroup, zoomGroup, shiftGroup,
                                                cmdIndicator, objectsGroup, fiboGroup, cmdObjectClone
                                            });
            // The Tag is set after the build so a later call with the same class returns early.
            m_ToolsChart.Tag = ToolbarMinSize;
            // Drop-down entries are recoloured for the current theme.
            SetToolsForeColor();
        }

        // Панель инструментов для средней высоты окна: объекты сгруппированы в выпадающие меню
        private void CollectMidSizeToolbar()
        {
            // Same early return as the small layout, keyed on the middle marker.
            if ((m_ToolsChart.Tag == null ? 0 : (int) m_ToolsChart.Tag) == ToolbarMidSize)
                return;
            m_ToolsChart.Items.Clear();

            const ToolStripItemDisplayStyle withText = ToolStripItemDisplayStyle.ImageAndText;
            const ToolStripItemDisplayStyle imageOnly = ToolStripItemDisplayStyle.Image;

            // Most commands are image buttons here; only objects and Fibonacci tools sit in
            // drop-downs.
            ToolStripButton cmdIndicator = CreateToolItem<ToolStripButton>("cmdIndicator", Resources.m_co_indicator, L.T("Индикатор"), imageOnly, cmdIndicator_Click);
            ToolStripMenuItem cmdTrendLine = CreateObjectItem<ToolStripMenuItem>("cmdTrendLine", Resources.m_co_trendline, L.T("Линия тренда"), withText, typeof (ChartObjectTrendLine));
            ToolStripMenuItem cmdTradingRange = CreateObjectItem<ToolStripMenuItem>("cmdTradingRange", Resources.m_co_tradingRange, L.T("Канал"), withText, typeof (ChartObjectPriceChannel));
            ToolStripMenuItem cmdHorLine = CreateObjectItem<ToolStripMenuItem>("cmdHorLine", Resources.m_co_horline, L.T("Горизонтальная линия"), withText, typeof (ChartObjectHorizontalLine));
            ToolStripMenuItem cmdVertLine = CreateObjectItem<ToolStripMenuItem>("cmdVertLine", Resources.m_co_vertline, L.T("Вертикальная линия"), withText, typeof (ChartObjectVerticalLine));
            ToolStripMenuItem cmdFibo = CreateObjectItem<ToolStripMenuItem>("cmdFibo", Resources.m_co_fibo, L.T("Коррекция Фибоначчи"), withText, typeof (ChartObjectFiboRetracement));
            ToolStripMenuItem cmdFiboFan = CreateObjectItem<ToolStripMenuItem>("cmdFiboFan", Resources.m_co_fibo_fan, L.T("Веер Фибоначчи"), withText, typeof (ChartObjectFiboFan));
            ToolStripMenuItem cmdFiboArcs = CreateObjectItem<ToolStripMenuItem>("cmdFiboArcs", Resources.m_co_fibo_arcs, L.T("Дуги Фибоначчи"), withText, typeof (ChartObjectFiboArcs));
            ToolStripMenuItem cmdFiboExpansion = CreateObjectItem<ToolStripMenuItem>("cmdFiboExpansion", Resources.m_co_fibo_expansion, L.T("Расширение Фибоначчи"), withText, typeof (ChartObjectFiboExpansion));
            ToolStripMenuItem cmdFiboTimeZones = CreateObjectItem<ToolStripMenuItem>("cmdFiboTimeZones", Resources.m_co_fibo_timezone, L.T("Временные зоны Фибоначчи"), withText, typeof (ChartObjectFiboTimeZones));
            ToolStripMenuItem cmdRectangle = CreateObjectItem<ToolStripMenuItem>("cmdRectangle", Resources.m_co_rectangle, L.T("Прямоугольник"), withText, typeof (ChartObjectRectagle));
            ToolStripMenuItem cmdText = CreateObjectItem<ToolStripMenuItem>("cmdText", Resources.m_co_label, L.T("Текст"), withText, typeof (ChartObjectLabel));
            ToolStripMenuItem cmdCycleLines = CreateObjectItem<ToolStripMenuItem>("cmdCycleLines", Resources.m_co_cycle_lines, L.T("Серия вертикальных линий"), withText, typeof (ChartObjectCycleLines), 20);
            ToolStripButton cmdObjectClone = CreateToolItem<ToolStripButton>("cmdObjectClone", Resources.m_co_clone, L.T("Скопировать выделенный объект"), imageOnly, cmdObjectClone_Click, 20);
            ToolStripButton cmdGoToEnd = CreateToolItem<ToolStripButton>("cmdGoToEnd", Resources.m_co_gotoend, L.T("В конец графика"), imageOnly, cmdGoToEnd_Click);
            ToolStripButton cmdChartProperties = CreateToolItem<ToolStripButton>("cmdChartProperties", Resources.Properties, L.T("Свойства графика"), imageOnly, cmdChartProperties_Click);
            ToolStripButton cmdChartToExcel = CreateToolItem<ToolStripButton>("cmdChartToExcel", Resources.excel, FormatHelper.ExportNameApp(), imageOnly, mnuExcel_Click);
            ToolStripButton cmdChartPrint = CreateToolItem<ToolStripButton>("cmdChartPrint", Resources.Print, L.T("Распечатать"), imageOnly, cmdPrintChart_Click);
            ToolStripButton cmdChartStyleCandles = CreateToolItem<ToolStripButton>("cmdChartStyleCandles", Resources.Candles, L.T("Тип графика - свечи"), imageOnly, cmdChartStyleCandles_Click);
            ToolStripButton cmdChartStyleBars = CreateToolItem<ToolStripButton>("cmdChartStyleBars", Resources.Bars_menu, L.T("Тип графика - бары"), imageOnly, cmdChartStyleBars_Click);
            ToolStripButton cmdChartStyleLine = CreateToolItem<ToolStripButton>("cmdChartStyleLine", Resources.Bands, L.T("Тип графика - линия"), imageOnly, cmdChartStyleLine_Click);
            ToolStripButton cmdCrosshair = CreateToolItem<ToolStripButton>("cmdCrosshair", Resources.m_col_verhorline, L.T("Показать/скрыть перекрестье"), imageOnly, cmdCrosshair_Click);
            ToolStripButton cmdBarWidthMinus = CreateToolItem<ToolStripButton>("cmdBarWidthMinus", Resources.BarsWM_menu, L.T("Уменьшить толщину бара"), imageOnly, cmdBarWidthMinus_Click);
            ToolStripButton cmdBawWidthPlus = CreateToolItem<ToolStripButton>("cmdBawWidthPlus", Resources.BarsWP_menu, L.T("Увеличить толщину бара"), imageOnly, cmdBawWidthPlus_Click);
            ToolStripButton cmdZoomIn = CreateToolItem<ToolStripButton>("cmdZoomIn", Resources.m_co_h_zoom_in, L.T("Увеличить масштаб по горизонтали"), imageOnly, cmdZoomIn_Click);
            ToolStripButton cmdZoomOut = CreateToolItem<ToolStripButton>("cmdZoomOut", Resources.m_co_h_zoom_out, L.T("Уменьшить масштаб по горизонтали"), imageOnly, cmdZoomOut_Click);
            ToolStripButton cmdVZoomIn = CreateToolItem<ToolStripButton>("cmdVZoomIn", Resources.m_co_v_zoom_in, L.T("Увеличить масштаб по вертикали"), imageOnly, cmdVZoomIn_Click);
            ToolStripButton cmdVZoomOut = CreateToolItem<ToolStripButton>("cmdVZoomOut", Resources.m_co_v_zoom_out, L.T("Уменьшить масштаб по вертикали"), imageOnly, cmdVZoomOut_Click);
            ToolStripButton cmdVAutoScale = CreateToolItem<ToolStripButton>("cmdVAutoScale", Resources.m_co_v_autoscale, L.T("Автомасштаб по вертикали"), imageOnly, cmdVAutoScale_Click);
            ToolStripButton cmdGoLeft = CreateToolItem<ToolStripButton>("cmdGoLeft", Resources.m_co_left, L.T("Сдвинуть график влево"), imageOnly, cmdGoLeft_Click);
            ToolStripButton cmdGoRight = CreateToolItem<ToolStripButton>("cmdGoRight", Resources.m_co_right, L.T("Сдвинуть график вправо"), imageOnly, cmdGoRight_Click);

            // Drawing objects share one drop-down and Fibonacci tools another.
            ToolStripDropDownButton objectsGroup = CreateDropDown(L.T("Объекты"), Resources.m_co_trendline, cmdTrendLine, cmdHorLine, cmdVertLine, cmdRectangle, cmdText, cmdCycleLines, cmdTradingRange);
            ToolStripDropDownButton fiboGroup = CreateDropDown(L.T("Линии Фибоначчи"), Resources.m_co_fibo, cmdFibo, cmdFiboFan, cmdFiboArcs, cmdFiboExpansion, cmdFiboTimeZones);

            m_ToolsChart.Items.AddRange(CollectTimeFrameButtons());
            // Separators split the properties, style, width, zoom, shift and object groups.
            m_ToolsChart.Items.AddRange(new ToolStripItem[]
                                            {
                                                cmdChartProperties, cmdChartToExcel, cmdChartPrint, new ToolStripSeparator(),
                                                cmdChartStyleCandles, cmdChartStyleBars, cmdChartStyleLine, cmdCrosshair,
                                                new ToolStripSeparator(),
                                                cmdBarWidthMinus, cmdBawWidthPlus, new ToolStripSeparator(),
                                                cmdZoomIn, cmdZoomOut, cmdVZoomIn, cmdVZoomOut, cmdVAutoScale,
                                                new ToolStripSeparator(),
                                                cmdGoLeft, cmdGoRight, cmdGoToEnd, new ToolStripSeparator(),
                                                cmdIndicator, objectsGroup, fiboGroup, cmdObjectClone
                                            });
            // Marks the middle layout as built.
            m_ToolsChart.Tag = ToolbarMidSize;
            SetToolsForeColor();
        }

        // Панель инструментов для большой высоты окна: все команды отдельными кнопками
        private void CollectFullSizeToolbar()
        {
            // Same early return, keyed on the full marker.
            if ((m_ToolsChart.Tag == null ? 0 : (int) m_ToolsChart.Tag) == ToolbarFullSize)
                return;
            m_ToolsChart.Items.Clear();

            const ToolStripItemDisplayStyle imageOnly = ToolStripItemDisplayStyle.Image;

            // Every command, drawing objects included, becomes its own image button.
            ToolStripButton cmdIndicator = CreateToolItem<ToolStripButton>("cmdIndicator", Resources.m_co_indicator, L.T("Индикатор"), imageOnly, cmdIndicator_Click);
            ToolStripButton cmdTrendLine = CreateObjectItem<ToolStripButton>("cmdTrendLine", Resources.m_co_trendline, L.T("Линия тренда"), imageOnly, typeof (ChartObjectTrendLine));
            ToolStripButton cmdTradingRange = CreateObjectItem<ToolStripButton>("cmdTradingRange", Resources.m_co_tradingRange, L.T("Ценовой канал"), imageOnly, typeof (ChartObjectPriceChannel));
            ToolStripButton cmdHorLine = CreateObjectItem<ToolStripButton>("cmdHorLine", Resources.m_co_horline, L.T("Горизонтальная линия"), imageOnly, typeof (ChartObjectHorizontalLine));
            ToolStripButton cmdVertLine = CreateObjectItem<ToolStripButton>("cmdVertLine", Resources.m_co_vertline, L.T("Вертикальная линия"), imageOnly, typeof (ChartObjectVerticalLine));
            ToolStripButton cmdFibo = CreateObjectItem<ToolStripButton>("cmdFibo", Resources.m_co_fibo, L.T("Коррекция Фибоначчи"), imageOnly, typeof (ChartObjectFiboRetracement));
            ToolStripButton cmdFiboFan = CreateObjectItem<ToolStripButton>("cmdFiboFan", Resources.m_co_fibo_fan, L.T("Веер Фибоначчи"), imageOnly, typeof (ChartObjectFiboFan));
            ToolStripButton cmdFiboArcs = CreateObjectItem<ToolStripButton>("cmdFiboArcs", Resources.m_co_fibo_arcs, L.T("Дуги Фибоначчи"), imageOnly, typeof (ChartObjectFiboArcs));
            ToolStripButton cmdFiboExpansion = CreateObjectItem<ToolStripButton>("cmdFiboExpansion", Resources.m_co_fibo_expansion, L.T("Расширение Фибоначчи"), imageOnly, typeof (ChartObjectFiboExpansion));
            ToolStripButton cmdFiboTimeZones = CreateObjectItem<ToolStripButton>("cmdFiboTimeZones", Resources.m_co_fibo_timezone, L.T("Временные зоны Фибоначчи"), imageOnly, typeof (ChartObjectFiboTimeZones));
            ToolStripButton cmdRectangle = CreateObjectItem<ToolStripButton>("cmdRectangle", Resources.m_co_rectangle, L.T("Прямоугольник"), imageOnly, typeof (ChartObjectRectagle));
            ToolStripButton cmdText = CreateObjectItem<ToolStripButton>("cmdText", Resources.m_co_label, L.T("Текст"), imageOnly, typeof (ChartObjectLabel));
            ToolStripButton cmdCycleLines = CreateObjectItem<ToolStripButton>("cmdCycleLines", Resources.m_co_cycle_lines, L.T("Серия вертикальных линий"), imageOnly, typeof (ChartObjectCycleLines), 20);
            ToolStripButton cmdObjectClone = CreateToolItem<ToolStripButton>("cmdObjectClone", Resources.m_co_clone, L.T("Скопировать выделенный объект"), imageOnly, cmdObjectClone_Click, 20);
            ToolStripButton cmdGoToEnd = CreateToolItem<ToolStripButton>("cmdGoToEnd", Resources.m_co_gotoend, L.T("В конец графика"), imageOnly, cmdGoToEnd_Click);
            ToolStripButton cmdChartProperties = CreateToolItem<ToolStripButton>("cmdChartProperties", Resources.Properties, L.T("Свойства графика"), imageOnly, cmdChartProperties_Click);
            ToolStripButton cmdChartToExcel = CreateToolItem<ToolStripButton>("cmdChartToExcel", Resources.excel, FormatHelper.ExportNameApp(), imageOnly, mnuExcel_Click);
            ToolStripButton cmdChartPrint = CreateToolItem<ToolStripButton>("cmdChartPrint", Resources.Print, L.T("Распечатать"), imageOnly, cmdPrintChart_Click);
            ToolStripButton cmdChartStyleCandles = CreateToolItem<ToolStripButton>("cmdChartStyleCandles", Resources.Candles, L.T("Тип графика - свечи"), imageOnly, cmdChartStyleCandles_Click);
            ToolStripButton cmdChartStyleBars = CreateToolItem<ToolStripButton>("cmdChartStyleBars", Resources.Bars_menu, L.T("Тип графика - бары"), imageOnly, cmdChartStyleBars_Click);
            ToolStripButton cmdChartStyleLine = CreateToolItem<ToolStripButton>("cmdChartStyleLine", Resources.Bands, L.T("Тип графика - линия"), imageOnly, cmdChartStyleLine_Click);
            ToolStripButton cmdCrosshair = CreateToolItem<ToolStripButton>("cmdCrosshair", Resources.m_col_verhorline, L.T("Показать/скрыть перекрестье"), imageOnly, cmdCrosshair_Click);
            ToolStripButton cmdBarWidthMinus = CreateToolItem<ToolStripButton>("cmdBarWidthMinus", Resources.BarsWM_menu, L.T("Уменьшить толщину бара"), imageOnly, cmdBarWidthMinus_Click);
            ToolStripButton cmdBawWidthPlus = CreateToolItem<ToolStripButton>("cmdBawWidthPlus", Resources.BarsWP_menu, L.T("Увеличить толщину бара"), imageOnly, cmdBawWidthPlus_Click);
            ToolStripButton cmdZoomIn = CreateToolItem<ToolStripButton>("cmdZoomIn", Resources.m_co_h_zoom_in, L.T("Увеличить масштаб по горизонтали"), imageOnly, cmdZoomIn_Click);
            ToolStripButton cmdZoomOut = CreateToolItem<ToolStripButton>("cmdZoomOut", Resources.m_co_h_zoom_out, L.T("Уменьшить масштаб по горизонтали"), imageOnly, cmdZoomOut_Click);
            ToolStripButton cmdVZoomIn = CreateToolItem<ToolStripButton>("cmdVZoomIn", Resources.m_co_v_zoom_in, L.T("Увеличить масштаб по вертикали"), imageOnly, cmdVZoomIn_Click);
            ToolStripButton cmdVZoomOut = CreateToolItem<ToolStripButton>("cmdVZoomOut", Resources.m_co_v_zoom_out, L.T("Уменьшить масштаб по вертикали"), imageOnly, cmdVZoomOut_Click);
            ToolStripButton cmdVAutoScale = CreateToolItem<ToolStripButton>("cmdVAutoScale", Resources.m_co_v_autoscale, L.T("Автомасштаб по вертикали"), imageOnly, cmdVAutoScale_Click);
            ToolStripButton cmdGoLeft = CreateToolItem<ToolStripButton>("cmdGoLeft", Resources.m_co_left, L.T("Сдвинуть график влево"), imageOnly, cmdGoLeft_Click);
            ToolStripButton cmdGoRight = CreateToolItem<ToolStripButton>("cmdGoRight", Resources.m_co_right, L.T("Сдвинуть график вправо"), imageOnly, cmdGoRight_Click);

            // Timeframe buttons first, then the flat command list.
            m_ToolsChart.Items.AddRange(CollectTimeFrameButtons());
            m_ToolsChart.Items.AddRange(new ToolStripItem[]
                                            {
                                                cmdChartProperties, cmdChartToExcel, cmdChartPrint, new ToolStripSeparator(),
                                                cmdChartStyleCandles, cmdChartStyleBars, cmdChartStyleLine, cmdCrosshair,
                                                new ToolStripSeparator(),
                                                cmdBarWidthMinus, cmdBawWidthPlus, new ToolStripSeparator(),
                                                cmdZoomIn, cmdZoomOut, cmdVZoomIn, cmdVZoomOut, cmdVAutoScale,
                                                new ToolStripSeparator(),
                                                cmdGoLeft, cmdGoRight, cmdGoToEnd, new ToolStripSeparator(),
                                                cmdIndicator, cmdTrendLine, cmdTradingRange, cmdHorLine, cmdVertLine,
                                                cmdFibo, cmdFiboFan, cmdFiboArcs, cmdFiboExpansion, cmdFiboTimeZones,
                                                cmdRectangle, cmdText, cmdCycleLines, new ToolStripSeparator(),
                                                cmdObjectClone
                                            });
            // Marks the full layout as built.
            m_ToolsChart.Tag = ToolbarFullSize;
            SetToolsForeColor();
        }

        private ToolStripItem[] CollectTimeFrameButtons()
        {
            // Six fixed timeframes plus a separator, created anew for each layout.
            return new ToolStripItem[]
                       {
                           CreateTimeFrameButton("cmdTimeFrame1Min", L.T("1m"), Bar.BarsInterval.Minute1),
                           CreateTimeFrameButton("cmdTimeFrame5Min", L.T("5m"), Bar.BarsInterval.Minute5),
                           CreateTimeFrameButton("cmdTimeFrame15Min", L.T("15m"), Bar.BarsInterval.Minute15),
                           CreateTimeFrameButton("cmdTimeFrame1Hour", L.T("1H"), Bar.BarsInterval.Hour1),
                           CreateTimeFrameButton("cmdTimeFrame1Day", L.T("1D"), Bar.BarsInterval.Day),
                           CreateTimeFrameButton("cmdTimeFrame1Week", L.T("1W"), Bar.BarsInterval.Week),
                           new ToolStripSeparator()
                       };
        }

        private ToolStripButton CreateTimeFrameButton(string name, string text, Bar.BarsInterval interval)
        {
            // Text-only buttons whose Tag holds the interval.
            ToolStripButton button = new ToolStripButton
                                         {
                                             DisplayStyle = ToolStripItemDisplayStyle.Text,
                                             Name = name,
                                             Size = new Size(23, 22),
                                             Text = text,
                                             Tag = interval
                                         };
            // Bold 8 point type in the button's own font family.
            button.Font = new Font(button.Font.FontFamily, 8f, FontStyle.Bold);
            // Every timeframe button shares CmdTimeFrameButtonOnClick.
            button.Click += CmdTimeFrameButtonOnClick;
            return button;
        }

        private void SetToolsForeColor()
        {
            // The color comes from the current theme.
            Color color = ColorThemeManager.ForeColor;
            m_ToolsChart.ForeColor = color;
            // Only drop-down items are coloured here; top-level buttons use the toolbar's own fore
            // colour.
            foreach (object item in m_ToolsChart.Items)
            {
                ToolStripDropDownButton dropDown = item as ToolStripDropDownButton;
                if (dropDown == null) continue;
                // The typed loop relies on every drop-down entry being a ToolStripMenuItem, as all
                // three layouts build them.
                foreach (ToolStripMenuItem menuItem in dropDown.DropDownItems)
                {
                    menuItem.ForeColor = color;
                }
            }
        }

        private void CmdTimeFrameButtonOnClick(object sender, EventArgs eventArgs)
        {
            // Senders that are not toolbar items are ignored.
            ToolStripItem item = sender as ToolStripItem;
            if (item == null) return;
            // The Tag set in CreateTimeFrameButton is applied with a reload that keeps
            // subscriptions.
            Interval = (Bar.BarsInterval) item.Tag;
            FillChartWithData(false, false, false, false, false);
        }

        /// <summary>
        /// One pending history request. The GCHandle keeps the instance alive while only the data
        /// manager holds its callback, and it is freed once the reply has been handled.
        /// </summary>
        private sealed class ChartRequest
        {
            /// <summary>
            /// Optional action run after the reply has been handled; export uses it to write the
            /// sheet.
            /// </summary>
            private readonly Action callback;
            /// <summary>
            /// Number of bars asked for.
            /// </summary>
            public readonly int Count;
            /// <summary>
            /// True routes the reply to SetBarsFirstAsync, false to SetBarsSecondAsync.
            /// </summary>
            private readonly bool first;
            private readonly ctlChart owner;
            /// <summary>
            /// Start time passed to GetHistoryOfTime for paging and export requests.
            /// </summary>
            public readonly DateTime Since;
            /// <summary>
            /// The reload version at creation time, compared with the owner's current version.
            /// </summary>
            public readonly int Version;
            /// <summary>
            /// The reply chunk; it is only valid while SetBars runs.
            /// </summary>
            public ConcurrentArraySegment<Bar>.ArrayChunkWrapper Bars;
            public bool ClearClient;
            /// <summary>
            /// Pins this instance until the reply arrives.
            /// </summary>
            private GCHandle handle;
            public bool StartPortfolios;
            public bool StartSymbol;

            public ChartRequest(ctlChart owner, bool first, int cnt, int ver, DateTime time, Action callback = null)
            {
                this.owner = owner;
                this.first = first;
                Count = cnt;
                Version = ver;
                Since = time;
                this.callback = callback;
                // The handle is taken at construction, so every request is pinned until SetBars
                // frees it.
                handle = GCHandle.Alloc(this);
            }

            /// <summary>
            /// First loads pass MinValue here; FillChartWithData supplies its own start time to
            /// GetHistoryOfTime.
            /// </summary>
            public ChartRequest(ctlChart owner, bool first, int cnt, int ver)
                : this(owner, first, cnt, ver, DateTime.MinValue)
            {
            }

            /// <summary>
            /// Runs when the data arrives. The bars are reversed before they are handed on, then
            /// the optional callback runs, and the chunk is disposed afterwards, so neither handler
            /// may keep request.Bars.
            /// </summary>
            public void SetBars(ConcurrentArraySegment<Bar>.ArrayChunkWrapper barsLoaded)
            {
                // A reply that arrives after the control is closed is dropped, and the handle then
                // stays allocated.
                if (owner.IsDisposed || owner.Disposing)
                    return;

                // The spinner is stopped before the bars are processed.
                owner.CancelBusyWait();
                Bars = barsLoaded;
                // The chunk is reversed in place before either handler reads it.
                Bars.Reverse();
                if (first)
                    owner.SetBarsFirstAsync(this);
                else
                    owner.SetBarsSecondAsync(this);

                // The handle is freed once the handler has run, whether or not the reply was used.
                if (handle.IsAllocated)
                    handle.Free();

                // The callback runs after the bars are inserted, so the export sees them.
                if (callback != null)
                    callback();

                // The chunk is disposed and the field cleared, so nothing can read it afterwards.
                Bars.Dispose();
                Bars = null;
            }
        }

        /// <summary>
        /// Latest quote and whether it changed since OnTimer last applied it.
        /// </summary>
        private class QuoteWrapper
        {
            public Quote Quote { get; set; }
            public bool HasChanged { get; set; }
        }
    }
}
