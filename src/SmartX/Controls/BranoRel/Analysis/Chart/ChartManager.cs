/*
 * Manages a stack of chart boxes for one symbol's bar list. Scrolling, zoom, box layout, mouse and
 * keyboard gestures, drawing tools and template save and load all pass through this control. Box 0
 * holds the bars and the single-instance figures made by SetUniqueFigures; lower boxes hold
 * separate-window indicators. Most state changes mark boxes with PfScaleChanged and call
 * RefreshLazy to queue a repaint. OnPaint then lays out the boxes from their percentage shares,
 * keeps a pinned view on the newest bar, and has PaintBitmap draw each box in order. When the view
 * can show more bars than are loaded, OnNeedData asks for older ones, and InsertBars prepends them
 * while shifting the position and object anchors so the picture stays still.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using SmartX.Controls.BranoRel.Analysis.Chart.Figures;
using SmartX.Controls.BranoRel.Analysis.Chart.Objects;
using SmartX.Controls.BranoRel.Symbol;
using SmartX.Common;
using SmartX.Common.Helpers;
using PelteTra;
using PelraTro.Collections;
using PelraTro.Model;
using PelraTro.ObjectPool;
using Bar = PelraTro.Model.Bar;

namespace SmartX.Controls.BranoRel.Analysis.Chart
{
    /// <summary>
    /// Control that manages the other components.
    /// </summary>
    internal class ChartManager : Control
    {
        /// <summary>
        /// Delegate for the event that allows the need to request new data.
        /// </summary>
        /// <param name="timeFrom">The position from which you want to receive data.</param>
        /// <param name="count">The number of bars to receive.</param>
        internal delegate void NeedDataHandler(DateTime timeFrom, int count);

        // Cache
        static Font font = new Font("Microsoft Sans Serif", 7);
        /// <summary>
        /// Field initializers run before the static constructor, and that constructor replaces both
        /// fonts through UpdateFontHeight. These first values are therefore only seen until the
        /// type is fully initialized.
        /// </summary>
        static Font measureFont = new Font("Microsoft Sans Serif", 6);

        /// <summary>
        /// Get font size for measure text (Additional words above the columns).
        /// </summary>
        public static float GetMeasureFontSize(int fontSize)
        {
            // Returns a size just below the given one, with fixed values for sizes 8 to 10; above
            // that it is one point smaller.
            if (fontSize <= 7) return fontSize - 0.25f;
            if (fontSize == 8) return 7.75f;
            if (fontSize == 9) return 8.85f;
            if (fontSize == 10) return 9.25f;
            // Sizes of 11 and above fall through to here, so 12 gives 11 and 16 gives 15, while 8,
            // 9 and 10 take the fixed values above.
            return fontSize - 1;
        }

        /// <summary>
        /// Both accessors return whatever UpdateFontHeight last assigned. A Font read earlier stays
        /// the old instance after FontHeightChanged fires, so figures that hold one must read it
        /// again to follow a size change.
        /// </summary>
        public static Font TextFont => font;
        public static Font MeasureFont => measureFont;

        /// <summary>
        /// Runs once, before the type is first used, so both shared fonts follow the saved
        /// GraphFont setting from the start rather than the field defaults.
        /// </summary>
        static ChartManager()
        {
            UpdateFontHeight();
        }
        /// <summary>
        /// Rebuilds both shared fonts from the saved setting and then raises the static
        /// FontHeightChanged with null sender and arguments. Calling it after the setting changes
        /// is what lets every open chart manager pick up the new size. ChartFigureHighLow is
        /// updated first, before the fonts here are replaced.
        /// </summary>
        internal static void UpdateFontHeight()
        {
            ChartFigureHighLow.UpdateFontHeight();
            float fontSize = Properties.Settings.Default.GraphFont;
            // For example, a setting of 8.5 is used as is for the text font, while the measure
            // font gets GetMeasureFontSize(16), which is 15, because the cast drops the fraction
            // before doubling.
            font = new Font("MS Sans Serif", fontSize);
            // The measure font is sized from twice the chart font size, after truncating to an
            // integer.
            measureFont = new Font("MS Sans Serif", GetMeasureFontSize((int)fontSize * 2));

            // Invalidate cache from happens FontHeightChanged 
            if (FontHeightChanged != null)
            {
                // The event is static, so handlers attached through any chart manager receive it.
                // With no subscribers the null check skips the call.
                FontHeightChanged(null, null);
            }
        }
        /// <summary>
        /// Builds a Graphics for the screen from the zero window handle only to measure text, and
        /// the using declaration disposes it when the method returns, whichever branch is taken.
        /// </summary>
        internal static SizeF MeasureTextSize(Font font, int decimals)
        {
            using Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
            // Measures a fixed sample string of about seven or eight digits with the given number
            // of decimals, so the price-scale width depends only on precision. It always uses the
            // shared font rather than the argument.
            switch (decimals)
            {
                case 0: return graphics.MeasureString("0000000", ChartManager.font);
                case 1: return graphics.MeasureString("000000.0", ChartManager.font);
                case 2: return graphics.MeasureString("00000.00", ChartManager.font);
                case 3: return graphics.MeasureString("0000.000", ChartManager.font);
                case 4: return graphics.MeasureString("000.0000", ChartManager.font);
                case 5: return graphics.MeasureString("00.00000", ChartManager.font);
                case 6: return graphics.MeasureString("0.000000", ChartManager.font);
                case 7: return graphics.MeasureString("0.0000000", ChartManager.font);
                case 8: return graphics.MeasureString("0.00000000", ChartManager.font);
                // Precisions outside 0 to 8, negative ones included, fall back to the same integer
                // sample as zero decimals.
                default: return graphics.MeasureString("0000000", ChartManager.font);
            }
        }

        /// <summary>
        /// Raised only by UpdateFontHeight, after both shared fonts have been replaced.
        /// </summary>
        internal static event EventHandler FontHeightChanged;

        /// <summary>
        /// Base point for drags measured step by step. OnMouseDown sets it, and the move handlers
        /// reset it after each applied step, so each new delta is counted from the last step rather
        /// than from the press.
        /// </summary>
        Point prevmousepoint = new Point(0, 0);
        /// <summary>
        /// Pointer position at the last left press. Vertical-scale and free-move drags measure
        /// their Y offset from here, the whole distance since the press, not from the previous
        /// move.
        /// </summary>
        Point mousedownpoint = new Point(0, 0);
        /// <summary>
        /// Boxes from top to bottom; index 0 is the main box with the bars. Adding or removing a
        /// box builds a new array rather than changing this one, so a reference to the old array
        /// does not see the change.
        /// </summary>
        ChartBox[] boxes;
        /// <summary>
        /// Index of the first visible bar, as finally accepted by the boxes in
        /// SetPositionNotRefresh.
        /// </summary>
        private int position;
        /// <summary>
        /// One past the last visible bar. Each position update compares it with the new value to
        /// decide whether PositionChanged fires.
        /// </summary>
        private int barPosition;
        private bool autodeletechartbox = true;
        public ChartStyle style;
        /// <summary>
        /// Index into zoomValues. SetZoom keeps it within 0 to zoomValues.Length - 1, and
        /// LoadTemplate assigns it directly from the template value.
        /// </summary>
        private int zoom;
        private Symbol.Symbol symbol;
        private Analyzer analyzer;
        internal event EventHandler SelectedFigureChanged;
        internal event EventHandler SelectedFigureMouseChanged;
        internal event EventHandler MouseTypeChanged;
        internal event Action<int> PositionChanged;
        internal event EventHandler ZoomChanged;
        internal event EventHandler BarTypeChanged;
        internal event EventHandler PeriodSeparatorsChanged;
        internal event EventHandler FigureCountChanged;
        /// <summary>
        /// True while the view is pinned to the newest bar. SetPositionToEnd sets it, and every
        /// SetPositionNotRefresh call recomputes it from whether the first box had to clamp the
        /// requested position.
        /// </summary>
        private bool isHoldPosition = true;
        public bool IsHoldPosition
        {
            get { return this.isHoldPosition; }
            set { this.isHoldPosition = value; }
        }
        // mouse
        ChartFigure selectedfigure;
        /// <summary>
        /// Figure under the pointer during hovering. It is separate from selectedfigure, which
        /// changes only on a click or through the SelectedFigure setter.
        /// </summary>
        ChartFigure selectedFigureMouse;
        /// <summary>
        /// Current mouse gesture. It is chosen on the first left-button move, or on mouse down when
        /// the press hits the selected figure. It returns to None on mouse up after an object move
        /// or placement, or when a move arrives without the left button.
        /// </summary>
        SmartX.Controls.BranoRel.Analysis.Chart.ChartManagerStatus status;
        /// <summary>
        /// The four cursors are taken from shared application instances, and Dispose here does not
        /// release them.
        /// </summary>
        readonly System.Windows.Forms.Cursor cursVcHorsScale;
        readonly System.Windows.Forms.Cursor cursVcVertScale;
        readonly System.Windows.Forms.Cursor cursHand;
        readonly System.Windows.Forms.Cursor cursFist;
        /// <summary>
        /// Raised with the close time of the earliest loaded bar and a bar count, always at least
        /// 100, when the view needs more history. InsertBars is the entry point that prepends such
        /// bars.
        /// </summary>
        public event NeedDataHandler OnNeedData;
        internal event EventHandler ChartBoxAdding;
        internal event Action<Rectangle> MainChartBoxResize;
        internal event EventHandler ChartBoxRemoving;
        /// <summary>
        /// Both are raised with false when Clear drops the bid/ask or depth figure, and with the
        /// figure's new visibility when FigureOnVisibleChanged sees it change.
        /// </summary>
        internal event Action<bool> OnNeedSubscribeQuotesChanged;
        internal event Action<bool> OnNeedSubscribeDomChanged;

        /// <summary>
        /// Last bar-list version seen by PaintBitmap. A different version forces every box to
        /// rescale on the next paint.
        /// </summary>
        private int savedVersion = 0;
        /// <summary>
        /// Index of the lower box of the boundary being dragged, set from PointInHeighChangeLine.
        /// It is -1 when the drag did not start on a boundary, and ChangeHeightBox uses it with
        /// index - 1 for the upper box.
        /// </summary>
        private int chartBoxHeightChanged = -1;
        /// <summary>
        /// Width, height and box count at the last layout in OnPaint; any difference triggers a new
        /// layout. They start at zero, so the first paint with at least one box always lays out.
        /// </summary>
        private int savedWidht;
        private int savedHeight;
        private int savedChartBoxCount;
        /// <summary>
        /// Set by OnMouseEnter and cleared by OnMouseLeave, so it tells whether the pointer is
        /// currently over the control.
        /// </summary>
        private bool mouseOn = false;
        internal bool MouseOn => mouseOn;
        private Analysis.Chart.Figures.ChartFigureBarType bartype;
        private bool periodSeparators;
        private int shift = 0;
        /// <summary>
        /// Bar list shared with the symbol and the analyzer. SetTimeFrame creates it on the first
        /// call and reuses it for later timeframe changes; Dispose releases it and sets it to null.
        /// </summary>
        private IBarList bars;
        /// <summary>
        /// References to the single-instance figures that live in box 0. SetUniqueFigures creates
        /// any that are null, LoadTemplate binds them to loaded copies, and Clear sets most of them
        /// to null before a template load.
        /// </summary>
        private ChartFigureHighLow highlowFigure;
        private ChartFigureBidAsk bidaskFigure;
        private ChartFigureBar barFigure;
        internal ChartObjectCrosshair CrosshairFigure;
        private ChartFigureSessions sessionsFigure;
        private ChartFigureLastPrice lastpriceFigure;
        private ChartFigureTrades tradesFigure;
        private ChartFigureDOM marketDepthFigure;
        public ChartFigureClusterAnalysis clusterAnalysisFigure;
        /// <summary>
        /// Shared 10 px threshold. It sets how far the pointer must move before the crosshair
        /// repaints, how far a horizontal-scale drag must go per zoom step, and how far a cloned
        /// object is shifted.
        /// </summary>
        private const int CrosshairDeltaPixels = 10;
        /// <summary>
        /// Pointer location at the last repaint caused only by crosshair movement.
        /// </summary>
        private Point lastCrosshairPoint;
        /// <summary>
        /// Copied from settings on each SetTimeFrame call. It is read by GetBarDisplayTime and
        /// exposed through UseOpenBarTime.
        /// </summary>
        private bool useOpenBarTime = false;

        /// <summary>
        /// Zoom table indexed by zoom; boxes reach it through ZoomValues.
        /// </summary>
        private readonly ZoomValue[] zoomValues;
        /// <summary>
        /// Drawing tool being placed, or null. While it is set, status is AddObjectFromMouse and
        /// mouse events are passed to the tool.
        /// </summary>
        private ChartObject mouseType;
        /// <summary>
        /// Handle returned by the render queue for this control's Refresh; RefreshLazy passes it
        /// back to schedule a repaint.
        /// </summary>
        internal readonly int RefreshCommandIndex;
        public double priceMoveFigure = 0;

        public ChartManagerStatus Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        /// <summary>
        /// Reads and writes CrosshairFigure directly, so it needs that figure to exist. Between
        /// Clear and SetUniqueFigures during a template load it is null.
        /// </summary>
        internal bool Crosshair
        {
            get => CrosshairFigure.Visible;
            set => CrosshairFigure.Visible = value;
        }

        /// <summary>
        /// Registers with the render queue first, so RefreshLazy calls made during setup already
        /// have a command index. The main box must exist before InitChart, because indicator
        /// placement and the unique figures index boxes[0].
        /// </summary>
        public ChartManager(string Symbol)
        {
            this.RefreshCommandIndex = Program.renderQueue.RegisterRenderCommand(Refresh);

            this.cursVcHorsScale = Program.cursH;
            this.cursVcVertScale = Program.cursV;
            this.cursHand = Program.coHand;
            this.cursFist = Program.coFirst;

            // Double buffering, user painting and repaint on resize let OnPaint draw the whole
            // chart on every paint without drawing through to the screen step by step.
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.TabStop = true;
            base.TabIndex = 0;

            // The first value rises with the index. SetZoomIn adds one, SetZoomOut subtracts one,
            // and SetZoom clamps the index to 0 to 28 for these 29 entries.
            this.zoomValues = new ZoomValue[]
            {   new ZoomValue(0.25f, 128, 1),   //  0
                new ZoomValue(0.5f, 64, 1),     //  1
                new ZoomValue(0.75f, 42, 1),    //  2
                new ZoomValue(1, 32, 1),        //  3
                new ZoomValue(1.25f, 26, 1),    //  4
                new ZoomValue(1.5f, 22, 1),     //  5
                new ZoomValue(2, 18, 1),        //  6
                new ZoomValue(3, 12, 1),        //  7
                new ZoomValue(4, 9, 2),         //  8
                new ZoomValue(6, 6, 4),         //  9
                new ZoomValue(8, 5, 6),         //  10
                new ZoomValue(10, 4, 8),        //  11
                new ZoomValue(12, 3, 10),       //  12
                new ZoomValue(14, 2, 12),       //  13
                new ZoomValue(16, 2, 14),       //  14
                new ZoomValue(18, 2, 16),       //  15
                new ZoomValue(20, 2, 18),       //  16
                new ZoomValue(22, 2, 20),       //  17
                new ZoomValue(24, 1, 22),       //  18
                new ZoomValue(26, 1, 24),       //  19
                new ZoomValue(28, 1, 26),       //  20
                new ZoomValue(30, 1, 28),       //  21
                new ZoomValue(32, 1, 30),       //  22
                new ZoomValue(34, 1, 32),       //  23
                new ZoomValue(36, 1, 34),       //  24
                new ZoomValue(38, 1, 36),       //  25
                new ZoomValue(40, 1, 38),       //  26
                new ZoomValue(42, 1, 40),       //  27
                new ZoomValue(44, 1, 42)        //  28
            };

            // The box array starts empty so that CreateChartBox treats the first box it makes as
            // the main bars box.
            this.style = new ChartStyle();
            this.zoom = 8;
            this.boxes = new ChartBox[0];

            CreateChartBox();
            InitChart(Symbol);
            base.Focus();
        }

        internal ZoomValue[] ZoomValues => zoomValues;

        public int Shift
        {
            get => shift;
            set => shift = value;
        }
        internal Symbol.Symbol Symbol => symbol;
        public int Position => position;
        internal int Zoom => zoom;
        internal Figures.ChartFigureBarType BarType => bartype;
        internal IBarList Bars => bars;
        /// <summary>
        /// Falls back to one minute before any bar list exists, so GetBarDisplayTime can still
        /// compute an open time during setup.
        /// </summary>
        internal TimeFrame TimeFrame => bars == null ? TimeFrame.TimeFrame1Min : bars.TimeFrame;

        internal DateTime GetBarDisplayTime(DateTime barCloseTime)
        {
            // Bars are keyed by close time; subtracting one timeframe length gives the open time
            // when that setting is on.
            DateTime time = useOpenBarTime
                ? new DateTime(barCloseTime.Ticks - TimeFrame.Second * TimeSpan.TicksPerSecond)
                : barCloseTime;
            try
            {
                // A time at exactly midnight is shown as the previous day; the catch keeps the
                // earliest DateTime from throwing.
                if (time.TimeOfDay == TimeSpan.Zero)
                    time = time.AddDays(-1);
            }
            catch { }
            // For example, with open time on and a 300-second timeframe, a bar closing at 10:05
            // returns 10:00; with the setting off, 10:05 is returned unchanged.
            return time;
        }
        internal Analyzer Analyzer => analyzer;
        /// <summary>
        /// The setter does nothing when the same figure is set again, so no event and no repaint
        /// happen then.
        /// </summary>
        public ChartFigure SelectedFigure
        {
            get { return this.selectedfigure; }
            set
            {
                if (selectedfigure != value)
                {
                    // Figures without property editing cannot be selected, but the changed event
                    // and repaint still run.
                    if (value == null || value.PropertyEnable)
                        selectedfigure = value;
                    OnSelectedFigureChanged(this, EventArgs.Empty);
                    RefreshLazy();
                }
            }
        }
        internal ChartFigure SelectedFigureMouse => this.selectedFigureMouse;
        /// <summary>
        /// Sets the hover figure without raising any event. OnMouseMove raises
        /// SelectedFigureMouseChanged itself after calling this.
        /// </summary>
        internal void SelectFigureMouse(ChartFigure figure)
        {
            this.selectedFigureMouse = figure;
        }
        public bool AutoDeleteEmptyChartBox
        {
            get { return this.autodeletechartbox; }
            set { this.autodeletechartbox = value; }
        }

        internal ChartStyle Style => this.style;

        internal ChartObject MouseType => mouseType;
        internal ChartBox[] ChartBoxes => this.boxes;
        public bool UseOpenBarTime => this.useOpenBarTime;

        /// <summary>
        /// Disposes the bar list, the market-depth and cluster figures and the analyzer, then the
        /// base control. Only bars is set to null afterwards; the other fields still point to their
        /// disposed instances.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (bars != null) bars.Dispose();
            bars = null;

            if (marketDepthFigure != null)
            {
                marketDepthFigure.Dispose();
            }
            if (clusterAnalysisFigure != null)
            {
                clusterAnalysisFigure.Dispose();
            }
            if (analyzer != null)
            {
                analyzer.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Every box gets a new bitmap at the new size and is marked for rescaling before the main
        /// box works out how many bars fit in the new width.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (boxes != null)
            {

                foreach (ChartBox box in boxes)
                {
                    box.PfScaleChanged = true;
                    box.CreateBitmap();
                    box.CalculateBitmap();
                }

                // boxes is dereferenced at index 0 and bars is used without a check, so this path
                // assumes at least one box and a bar list.
                int visibleLength = this.boxes[0].GetPrefferedMapLength(base.Width);
                // For example, if 300 bars fit and 120 are loaded, OnNeedData asks for
                // Math.Max(180, 100) = 180 bars older than bars[0]. An empty list makes no
                // request.
                if (bars.Count > 0 && bars.Count < visibleLength)
                {
                    if (OnNeedData != null)
                    {
                        // Same rule as on zoom: a resize that makes room for more bars than are
                        // loaded asks for at least 100 older bars.
                        int minVisibleBars = Math.Max(visibleLength - bars.Count, 100);
                        OnNeedData(bars[0].TimeClose, minVisibleBars);
                    }
                }
            }
            base.OnResize(e);
            RefreshLazy();
        }

        protected virtual void OnSelectedFigureChanged(object sender, EventArgs e)
        {
            if (SelectedFigureChanged != null)
                SelectedFigureChanged(sender, e);
        }
        /// <summary>
        /// Raises SelectedFigureMouseChanged with this control as sender, whatever sender it is
        /// given.
        /// </summary>
        protected virtual void OnMouseMoveOnFigure(object sender, EventArgs e)
        {
            if (SelectedFigureMouseChanged != null)
                SelectedFigureMouseChanged(this, e);
        }

        /// <summary>
        /// Binds the symbol, builds its analyzer, then applies the timeframe. The analyzer must
        /// exist first, because SetTimeFrame hands it the bar list or tells it of the timeframe
        /// change.
        /// </summary>
        internal void SetTraderComponent(Symbol.Symbol symbol, TimeFrame initTimeFrame)
        {
            base.SuspendLayout();

            this.symbol = symbol;

            this.analyzer = IndicatorManager.CreateChartAnalyzer(symbol);

            SetTimeFrame(initTimeFrame);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The first call creates the bar list and shares it with the symbol and analyzer; later
        /// calls change the timeframe on the same list and notify the analyzer. After either, the
        /// view moves to the end, drawn objects reset their points, and every box is rescaled and
        /// repainted.
        /// </summary>
        internal void SetTimeFrame(TimeFrame newTimeFrame)
        {
            // A null timeframe is ignored before the open-bar setting is even read.
            if (newTimeFrame == null) return;
            this.useOpenBarTime = Properties.Settings.Default.UseOpenBarTime;

            base.SuspendLayout();
            if (bars == null)
            {
                // symbol must already be set here, since the new list is assigned to symbol.Bars.
                bars = new BarCollection(newTimeFrame, GlobalReadonlyProperties.DefaultVectorCapacity);
                symbol.Bars = bars;
                analyzer.SetBarList(bars);
            }
            else
            {
                bars.TimeFrame = newTimeFrame;
                analyzer.TimeFrameChanged(newTimeFrame);
            }

            // With an empty list this returns without moving, so position and the pin flag keep
            // their values until bars arrive.
            SetPositionToEnd();

            foreach (ChartBox item2 in boxes)
            {
                // Every drawn object in every box gets ResetPoints, because the bar list beneath
                // it now uses a different timeframe.
                foreach (ChartFigure item3 in item2.Figures.Figures)
                {
                    if (item3 is ChartObject)
                        (item3 as ChartObject).ResetPoints();
                }
                item2.PfScaleChanged = true;
            }
            base.ResumeLayout(false);
            RefreshLazy();
        }

        /// <summary>
        /// Creates the chart's Symbol and connects its security, bars-loaded and new-bar events
        /// before SetTraderComponent and SetUniqueFigures create the figures those handlers feed.
        /// The handlers use null-conditional calls, so events that arrive earlier are dropped. A
        /// volume indicator is added only when the data manager is connected and the security's
        /// type is not "IDX".
        /// </summary>
        private void InitChart(string symbol)
        {
            Symbol.Symbol chartSymbol = new Symbol.Symbol();
            chartSymbol.SecurityChanged += OnSymbolSecurityChanged;
            chartSymbol.BarsLoaded += OnSymbolBarsLoaded;
            chartSymbol.OnNewBar += OnSymbolNewBar;

            // The figures do not exist yet, so the null-conditional UpdateStyle calls inside
            // SetStyle do nothing on this first call.
            SetStyle();
            SetTraderComponent(chartSymbol, TimeFrame.TimeFrame1Min);
            SetUniqueFigures();
            if (Program.DataManager.Connected)
            {
                Security security = Program.DataManager.GetSymbol(symbol);
                if (security != null)
                {
                    if (security.security_type != "IDX")
                    {
                        // SingleOrDefault throws if more than one indicator has this name; when
                        // none matches, the chart simply starts without it.
                        Indicator indicator =
                            IndicatorManager.Indicators.SingleOrDefault(i => i.Name == "Volume (2 color)");
                        if (indicator != null)
                        {
                            AddIndicator(indicator);
                        }
                    }
                }
            }


            SetZoom(8, true);
        }

        /// <summary>
        /// Forwards a security change to every unique figure that depends on it. Figures not
        /// created yet are skipped by the null-conditional calls.
        /// </summary>
        private void OnSymbolSecurityChanged(Security security)
        {
            marketDepthFigure?.SetSecurity(security);
            clusterAnalysisFigure?.SetSecurity(security);
            bidaskFigure?.SetSecurity(security);
            lastpriceFigure?.SetSecurity(security);
            highlowFigure?.SetSecurity(security);
        }

        private void OnSymbolBarsLoaded(Security security)
        {
            marketDepthFigure?.BarsLoaded(security);
            clusterAnalysisFigure?.BarsLoaded(security);
            bidaskFigure?.BarsLoaded(security);
            lastpriceFigure?.BarsLoaded(security);
            highlowFigure?.BarsLoaded(security);
        }

        /// <summary>
        /// Only the cluster figure follows new and closed bars; closedBar may be null.
        /// </summary>
        private void OnSymbolNewBar(Bar newBar, Bar? closedBar)
        {
            clusterAnalysisFigure?.SetNewBar(newBar, closedBar);
        }

        /// <summary>
        /// These pass-throughs feed the unique figures and do nothing while the matching figure has
        /// not been created.
        /// </summary>
        internal void SetBidAsk(float bid, float ask)
        {
            if (bidaskFigure != null)
                bidaskFigure.SetBidAsk(bid, ask);
        }

        internal void SetSnapshot(DomSnapshot snapshot)
        {
            if (marketDepthFigure != null)
                marketDepthFigure.SetSnapshot(snapshot);
        }

        internal void ClearClientTrades()
        {
            if (tradesFigure != null)
                tradesFigure.Clear();
        }
        internal void AddClientTrade(MyTrade trade)
        {
            if (tradesFigure != null)
                tradesFigure.AddTrade(trade);
        }

        /// <summary>
        /// Creates an instance of an indicator.
        /// </summary>
        internal ChartFigureIndicator CreateIndicator(Indicator indicator)
        {
            if (indicator == null)
                return null;

            Parameter[] parms = indicator.GetParameters();
            // The figure is returned without being placed in any box;
            // AddIndicator(ChartFigureIndicator) does the placing.
            return new ChartFigureIndicator(indicator.Name, indicator, parms);
        }

        /// <summary>
        /// Adds an instance of an indicator figure to the chart.
        /// </summary>
        internal void AddIndicator(ChartFigureIndicator chartFigureIndicator)
        {
            if (chartFigureIndicator == null)
                return;

            if (bars == null)
            {
                // Indicators need a bar list, so before a symbol is opened the user gets a message
                // and nothing is added.
                UnmanagedMethods.ShowMessage(
                    "It is necessary to open the symbol",
                "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Overlay indicators go to the main box at index 0. A separate-window indicator reuses
            // the first box that already shows an indicator with the same name, or gets a new box
            // appended at the bottom.
            int index = 0;
            if (chartFigureIndicator.Indicator.IsSeparateWindow)
            {
                int i = GetIndChartBox(chartFigureIndicator.Indicator.Name);
                index = i == -1 ? CreateChartBox() : i;
            }
            boxes[index].Figures.Add(chartFigureIndicator);
        }

        /// <summary>
        /// Adds an instance of an indicator figure to the chart.
        /// </summary>
        internal void AddIndicator(Indicator indicator)
        {
            if (indicator == null)
                return;

            if (bars == null)
            {
                UnmanagedMethods.ShowMessage(
                    "It is necessary to open the symbol",
                "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Builds the figure from the indicator's current parameters and then places it by the
            // same rules as the other overload.
            Parameter[] parms = indicator.GetParameters();
            ChartFigureIndicator newIndFigure = new ChartFigureIndicator(indicator.Name, indicator, parms);

            int index = 0;
            if (indicator.IsSeparateWindow)
            {
                int i = this.GetIndChartBox(indicator.Name);
                index = i == -1 ? CreateChartBox() : i;
            }
            boxes[index].Figures.Add(newIndFigure);
        }
        /// <summary>
        /// Searches the boxes from top to bottom and returns the first one holding an indicator
        /// with the given name, or -1. Box 0 is searched too, so an overlay of the same name in the
        /// main box also draws a separate-window indicator into the main box.
        /// </summary>
        private int GetIndChartBox(string name)
        {
            // With indicator grouping off, each separate-window indicator always gets its own new
            // box.
            if (!this.style.IndicatorGrouping) return -1;

            for (int i = 0; i < boxes.Length; i++)
            {
                ChartBox box = boxes[i];
                for (int j = 0; j < box.Figures.Count; j++)
                {
                    ChartFigureIndicator ind = box.Figures[j] as ChartFigureIndicator;
                    if (ind != null && ind.Indicator.Name == name)
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Turns AutoScaleY back on for every box; OnDoubleClick does the same for a single box
        /// when its vertical scale is double-clicked.
        /// </summary>
        internal void SetBoxesAutoScaled()
        {
            if (boxes == null) return;
            foreach (ChartBox box in boxes)
            {
                box.AutoScaleY = true;
                box.PfScaleChanged = true;
            }
            RefreshLazy();
        }

        /// <summary>
        /// Starts placement of a new drawing object of the given type. Nothing changes if the
        /// object manager returns null.
        /// </summary>
        internal void AddObject(Type type)
        {
            ChartObject chartObject = ChartObjectManager.Create(type);
            if (chartObject != null)
                this.SetMouseType(chartObject);
        }
        /// <summary>
        /// Figures not attached to a box are ignored. Unlike the Delete key, this does not check
        /// Unique, so it also removes unique figures.
        /// </summary>
        internal void RemoveFigure(ChartFigure figure)
        {
            if (figure == null || figure.ChartBox == null) return;
            figure.ChartBox.Figures.Remove(figure);
        }
        /// <summary>
        /// Raises FigureCountChanged with this control as sender and null event arguments.
        /// </summary>
        internal void OnfigureCountChanged()
        {
            if (FigureCountChanged != null)
                FigureCountChanged(this, null);
        }

        /// <summary>
        /// Replaces the whole style object, so changes made to the previous instance are not
        /// carried over. The style-aware unique figures are then told to refresh.
        /// </summary>
        internal void SetStyle()
        {
            style = Style.CSGordagoStyle;
            this.clusterAnalysisFigure?.UpdateStyle();
            this.bidaskFigure?.UpdateStyle();
            this.marketDepthFigure?.UpdateStyle();

            RefreshLazy();
        }

        /// <summary>
        /// Moves the view; with smoothScroll the chart is repainted through the render queue.
        /// </summary>
        internal void SetPosition(int position, bool smoothScroll)
        {
            this.SetPositionNotRefresh(position);
            if (smoothScroll)
                this.RefreshLazy();
        }
        private void SetPositionNotRefresh(int position)
        {
            if (Bars == null || this.Analyzer == null || boxes == null || boxes.Length == 0)
                return;
            // Negative positions are clamped to zero here; requesting older data on a negative
            // scroll is handled by ChangePositionByUser.
            position = Math.Max(position, 0);

            // Holds the requested, non-negative position so that clamping by the first box can be
            // detected below.
            int oldPosition = position;
            bool first = true;
            foreach (ChartBox chartBox in boxes)
            {
                // Each box may clamp the position, and the clamped value is passed to the next
                // box, so all boxes end up sharing the same final position.
                position = chartBox.SetPosition(position);
                if (first)
                {
                    // Records whether the first box clamped the requested position downward, which
                    // means the request was past the last bar; the chart then stays pinned to the
                    // right edge on later paints and zooms.
                    isHoldPosition = oldPosition > position;
                    first = false;
                }
            }
            // For example, if the boxes settle on position 400 and the main map holds 120 bars,
            // barPosition becomes 520, and PositionChanged fires only if it was not already 520.
            ChartBox box = boxes[0];
            // barPosition is the index just past the last visible bar; PositionChanged fires only
            // when it changes, not on every call.
            int newBarPosition = position + box.Map.Length;
            bool changed = newBarPosition != this.barPosition;
            this.barPosition = newBarPosition;
            this.position = position;
            if (changed)
                OnPositionChanged();
        }

        /// <summary>
        /// Passes barPosition, the index after the last visible bar, rather than the first visible
        /// bar.
        /// </summary>
        protected virtual void OnPositionChanged()
        {
            if (PositionChanged != null)
                PositionChanged(this.barPosition);
        }

        /// <summary>
        /// Requests bars.Count as the start, which the boxes clamp to the furthest position they
        /// allow, and then pins the view so later paints keep following new bars. An empty list
        /// leaves everything unchanged.
        /// </summary>
        internal void SetPositionToEnd()
        {
            if (bars == null || bars.Count < 1) return;
            SetPositionNotRefresh(bars.Count);
            this.isHoldPosition = true;
        }


        internal void SetZoom(int zoom, bool refresh)
        {
            // zoomchanged compares the raw argument, not the clamped value, so an out-of-range
            // request at a limit still counts as a change and runs the recalculation.
            bool zoomchanged = this.zoom != zoom;

            if (zoom < 0)
                this.zoom = 0;
            else if (zoom > this.zoomValues.Length - 1)
                this.zoom = zoomValues.Length - 1;
            else
                this.zoom = zoom;

            if (!zoomchanged) return;
            // The zoom index is stored even when there are no boxes, but then nothing else runs
            // and no event fires.
            if (boxes == null || boxes.Length < 1) return;
            // The index just past the last visible bar before the zoom changes, kept so the right
            // edge can be held in place when not pinned to the end.
            int oldVisibleBars = this.position + this.boxes[0].GetMaxMapLength();
            // Bumping the version makes the next paint mark every box's scale as changed.
            bars.IncreaseVersion();
            foreach (ChartBox item in this.boxes)
            {
                item.PfScaleChanged = true;
                item.CalculateBitmap();
            }
            int visibleLength = this.boxes[0].GetMaxMapLength();
            // When fewer bars are loaded than the widened view can show, asks for at least 100
            // more bars, older than the first loaded bar.
            if (bars.Count > 0 && bars.Count < visibleLength)
            {
                if (OnNeedData != null)
                {
                    int minVisibleBars = Math.Max(visibleLength - bars.Count, 100);
                    OnNeedData(bars[0].TimeClose, minVisibleBars);
                }
            }

            if (isHoldPosition)
            {
                // A pinned view simply returns to the end of the bars after the zoom.
                this.SetPositionNotRefresh(bars.Count);
            }
            else
            {
                // Keeps the same right-edge bar after zooming. For example, position 200 with 100
                // visible bars gives 300; if 150 bars fit after zoom, the new position is 150. A
                // negative result is clamped to zero.
                int pos = oldVisibleBars - visibleLength;
                this.SetPositionNotRefresh(pos);
            }

            // ZoomChanged fires only when the requested index differed from the stored one and at
            // least one box exists.
            this.OnZoomChanged(EventArgs.Empty);
            if (refresh)
                RefreshLazy();
        }

        protected virtual void OnZoomChanged(EventArgs e)
        {
            if (ZoomChanged != null)
                ZoomChanged(this, e);
        }

        /// <summary>
        /// SetZoom clamps the result, so zooming in at the top level 28 requests 29 and the index
        /// stays 28.
        /// </summary>
        internal void SetZoomIn(bool refresh)
        {
            int newzoom = Zoom + 1;
            SetZoom(newzoom, refresh);
        }
        internal void SetZoomOut(bool refresh)
        {
            int newzoom = Zoom - 1;
            SetZoom(newzoom, refresh);
        }

        /// <summary>
        /// Assumes the main box's first figure is the bar figure, which SetUniqueFigures arranges
        /// when it creates it. The main box is rescaled and repainted even when the type is
        /// unchanged; only the BarTypeChanged event depends on a change.
        /// </summary>
        internal void SetBarType(ChartFigureBarType bartype)
        {
            bool different = this.bartype != bartype;
            this.bartype = bartype;
            ((ChartFigureBar)boxes[0].Figures[0]).BarType = bartype;
            boxes[0].PfScaleChanged = true;
            if (different)
                OnBarTypeChanged(EventArgs.Empty);
            RefreshLazy();
        }

        protected virtual void OnBarTypeChanged(EventArgs e)
        {
            if (BarTypeChanged != null)
                BarTypeChanged(this, e);
        }
        /// <summary>
        /// Stores the flag, raises PeriodSeparatorsChanged only when the value changes, and queues
        /// a repaint either way.
        /// </summary>
        internal void SetPeriodSeparators(bool value)
        {
            bool different = this.periodSeparators != value;
            this.periodSeparators = value;
            if (different)
                OnPeriodSeparatorsChanged(EventArgs.Empty);

            RefreshLazy();
        }
        protected virtual void OnPeriodSeparatorsChanged(EventArgs e)
        {
            if (PeriodSeparatorsChanged != null)
                PeriodSeparatorsChanged(this, e);
        }

        /// <summary>
        /// The empty override means neither the base repaint nor the BackgroundImageChanged event
        /// happens when the background image changes.
        /// </summary>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
        }

        internal void RefreshLazy()
        {
            // Painting is queued through the shared render queue; a hidden chart skips it, and
            // later requests override pending ones.
            if (this.Visible)
                Program.renderQueue.DoOrOverrideWork(this.RefreshCommandIndex);
        }

        /// <summary>
        /// Layout runs only when the size or the box count changed since the last recorded layout.
        /// The pinned-position update and the drawing run on every paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.savedWidht != base.Width ||
                this.savedHeight != base.Height ||
                this.savedChartBoxCount != boxes.Length)
            {
                // When boxes were removed, the removed space goes to the main box and the other
                // boxes keep their pixel heights.
                if (this.savedChartBoxCount > boxes.Length)
                {
                    //  Object for the previous Height
                    int prevChartBoxHeight = 0;
                    for (int i = 1; i < boxes.Length; i++)
                    {
                        var box = boxes[i];
                        prevChartBoxHeight += box.BoxHeight;
                    }
                    // Set a new coordinate
                    int top = 0;
                    // For example, with a 600 px control and remaining lower boxes of 100 and 80
                    // px, the main box gets 600 - 180 = 420 px.
                    for (int i = 0; i < boxes.Length; i++)
                    {
                        var box = boxes[i];
                        int boxheight = 0;
                        if (i == 0)
                            boxheight = Height - prevChartBoxHeight;
                        else
                            boxheight = box.BoxHeight;
                        box.PfScaleChanged = true;
                        // Only the bottom box shows the time scale.
                        box.HorizontalScaleVisible = (i == boxes.Length - 1);
                        box.SetBounds(0, top, base.Width, boxheight);
                        top += boxheight;
                    }
                }
                else
                {
                    // For example, shares of 60, 30 and 30 sum to 120, which is over 100, so the
                    // shares are reset below.
                    float percentTotal = 0;
                    for (int i = 0; i < boxes.Length; i++)
                    {
                        ChartBox box = boxes[i];
                        // Stops at the first box with a zero share, so boxes after a fresh box are
                        // not counted.
                        if (box.PercentHeight == 0)
                            break;
                        percentTotal += box.PercentHeight;
                    }
                    // Rounds the sum so float drift, such as 100.0001, does not trigger a reset of
                    // the proportions.
                    percentTotal = Convert.ToInt32(percentTotal);
                    if (percentTotal > 100)
                    {
                        // Integer division: with 3 boxes each part is 100 / 4 = 25, the main box
                        // gets 50 and the others 25, summing to 100. With one box its share is
                        // left unchanged.
                        float newValue = 100 / (boxes.Length + 1);
                        if (boxes.Length > 1)
                            boxes[0].PercentHeight = 2 * newValue;

                        for (int i = 1; i < boxes.Length; i++)
                            boxes[i].PercentHeight = newValue;
                    }
                    int top = 0;
                    for (int i = 0; i < boxes.Length; i++)
                    {
                        ChartBox box = boxes[i];
                        // Each box is rounded separately, so the boxes can add up to a pixel more
                        // or less than Height. For example, 600 px and a share of 25 give 150 px.
                        int boxheight = Convert.ToInt32((Height / 100.0f) * box.PercentHeight);

                        box.PfScaleChanged = true;
                        box.HorizontalScaleVisible = (i == boxes.Length - 1);
                        box.SetBounds(0, top, base.Width, boxheight);
                        top += boxheight;
                    }
                }
                // An unpinned view applies its current start again, since the new widths can
                // change how many bars fit and the boxes clamp anew.
                if (!this.isHoldPosition)
                {
                    this.SetPositionNotRefresh(this.Position);
                }

                // Recorded after layout, so later paints skip the layout until the size or box
                // count changes again.
                this.savedWidht = base.Width;
                this.savedHeight = base.Height;
                this.savedChartBoxCount = this.boxes.Length;
            }
            // While pinned, every paint moves the view to the newest bar; int.MaxValue is clamped
            // by the boxes when there are no bars.
            if (this.isHoldPosition)
            {
                SetPositionNotRefresh(bars == null ? int.MaxValue : bars.Count);
            }

            PaintBitmap(e.Graphics);
        }

        /// <summary>
        /// Uses speed-oriented drawing settings for the whole chart, clears to the style's
        /// background, then lets each box draw onto the same Graphics in array order. Any exception
        /// is swallowed, leaving whatever had been drawn so far.
        /// </summary>
        private void PaintBitmap(Graphics g)
        {
            try
            {
                g.InterpolationMode = InterpolationMode.Low;
                g.SmoothingMode = SmoothingMode.None;
                g.CompositingMode = CompositingMode.SourceOver;
                g.CompositingQuality = CompositingQuality.HighSpeed;
                g.PixelOffsetMode = PixelOffsetMode.HighSpeed;
                g.Clear(style.BackColor);
                int newVersion = this.Symbol == null ? 0 : this.Symbol.Bars.Version;
                bool versionIsNew = false;
                // A new bar-list version forces every box to recalculate its scale on this paint.
                if (newVersion != this.savedVersion)
                {
                    versionIsNew = true;
                    this.savedVersion = newVersion;
                }
                for (int i = 0; i < boxes.Length; i++)
                {
                    if (versionIsNew)
                        boxes[i].PfScaleChanged = true;
                    boxes[i].PaintMethod(g);
                }
            }
            catch { }
        }

        public override bool PreProcessMessage(ref Message msg)
        {
            // 0x0100 is the key-down window message; returning false stops the keys below from
            // reaching other handlers.
            if (msg.Msg == 0x0100)
            {
                int step;
                ChartFigure figure;
                int key = (int)msg.WParam;
                switch (key)
                {
                    case (int)Keys.PageUp:
                        // Page keys move by one screen width of the main box. PageUp past the
                        // first bar asks for older data through ChangePositionByUser.
                        ChangePositionByUser(Position - boxes[0].Map.Length, true);
                        return false;
                    case (int)Keys.PageDown:
                        ChangePositionByUser(Position + boxes[0].Map.Length, true);
                        return false;
                    case (int)Keys.End:
                        // End and Home go straight to SetPosition, so Home never asks for older
                        // data and stops at the first loaded bar.
                        SetPosition(bars.Count, true);
                        return false;
                    case (int)Keys.Home:
                        SetPosition(0, true);
                        return false;
                    case (int)Keys.Left:
                        // Only Control alone, not Control with another modifier, gives the
                        // single-bar step; otherwise the ScrollStep setting is used.
                        if (Control.ModifierKeys == Keys.Control)
                            step = 1;
                        else
                            step = Properties.Settings.Default.ScrollStep;
                        ChangePositionByUser(Position - step, true);
                        return false;
                    // Up, Down, Control, Tab and E are swallowed with no action, so they neither
                    // move focus nor reach other handlers.
                    case (int)Keys.Up:
                        return false;
                    case (int)Keys.Right:
                        if (Control.ModifierKeys == Keys.Control)
                            step = 1;
                        else
                            step = Properties.Settings.Default.ScrollStep;
                        ChangePositionByUser(Position + step, true);
                        return false;
                    case (int)Keys.Down:
                        return false;
                    case (int)Keys.ControlKey:
                        return false;
                    case (int)Keys.Tab:
                        return false;
                    case (int)Keys.Add:
                        SetZoomIn(true);
                        return false;
                    case (int)Keys.Subtract:
                        SetZoomOut(true);
                        return false;
                    case (int)Keys.Delete:
                        figure = this.SelectedFigure;
                        if (figure != null)
                        {
                            // Unique figures cannot be deleted; an order figure cancels its order
                            // instead.
                            if (figure.Unique == false)
                            {
                                SelectedFigure.ChartBox.Figures.Remove(figure);
                                this.RefreshLazy();
                            }
                            else if (figure is ChartFigureOrder)
                                (figure as ChartFigureOrder).CancelOrder();
                        }
                        return false;
                    case (int)Keys.E:
                        return false;
                    case (int)Keys.L:
                        SetBarType(Figures.ChartFigureBarType.Line);
                        return false;
                    case (int)Keys.B:
                        SetBarType(Figures.ChartFigureBarType.Bar);
                        return false;
                    case (int)Keys.C:
                        // Control+C leaves the switch so the message goes on to base processing,
                        // which calls ProcessCmdKey and clones the selected figure.
                        if (Control.ModifierKeys == Keys.Control)
                            break;
                        SetBarType(Figures.ChartFigureBarType.CandleStick);
                        return false;
                }
            }
            return base.PreProcessMessage(ref msg);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.C))
                return CloneSelectedFigure();

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Copies a fully placed drawing object into the same box, shifted slightly in price. The
        /// selection is left as it was, so the original stays selected.
        /// </summary>
        internal bool CloneSelectedFigure()
        {
            try
            {
                if (bars == null) return false;
                var figure = this.SelectedFigure as ChartObject;
                if (figure == null)
                    return false;
                if (!figure.CoPoints.IsCreate)
                    return false;

                var newFigure = figure.Clone() as ChartObject;
                if (newFigure == null)
                    return false;

                //  The first of points
                CoPoint firstPoint = figure.CoPoints[0];

                //  Find the offset
                int firstX = figure.ChartBox.GetY(firstPoint.Price);
                // The copy is shifted by the price difference of 10 px at the first point, so it
                // appears just above or below the original and stays visible.
                float offset = figure.ChartBox.GetPrice(firstX + CrosshairDeltaPixels) - firstPoint.Price;

                // firstX holds the pixel row of the first point's price, despite its name. For
                // example, if that row is 200, row 210 maps to 1.2040 and the first price is
                // 1.2050, the offset is -0.0010 and every copied point moves by it.
                for (int i = 0; i < figure.CoPoints.Count; i++)
                {
                    firstPoint = figure.CoPoints[i];
                    // Bar indexes are kept, so the copy spans the same bars as the original.
                    newFigure.CoPoints.Create(firstPoint.BarIndex, firstPoint.Price + offset);
                }
                newFigure.Symbol = (this.SelectedFigure as ChartObject).Symbol;
                figure.ChartBox.Figures.Add(newFigure);
                newFigure.FinishPoints();
                
                this.RefreshLazy();
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.TraceError(exc.ToString());
            }
            // Returns true even after an error, so Ctrl+C counts as handled and is not passed on.
            return true; //determine so that this key was processed
        }

        /// <summary>
        /// Appends a box at the bottom and returns its index. The array is rebuilt with the new box
        /// last, and ChartBoxAdding fires with the box as sender.
        /// </summary>
        internal int CreateChartBox()
        {
            var chartBox = new ChartBox(this);
            // Extra boxes copy the main box's vertical lines by name so those lines appear in
            // every box.
            if (this.boxes.Length != 0)
            {
                // A new lower box starts at the chart's current position so it lines up with the
                // boxes already shown.
                chartBox.SetPosition(this.position);
                var box = this.boxes[0];
                for (int i = 0; i < box.Figures.Count; i++)
                {
                    var figure = box.Figures[i];
                    if (figure is ChartObjectVerticalLine)
                    {
                        var newFigure = new ChartObjectVerticalLine((figure as ChartObjectVerticalLine).Name);
                        chartBox.Figures.Add(newFigure);
                    }
                }
            }
            else
            {
                // Only the first box holds bars, and only its size changes are forwarded to
                // MainChartBoxResize.
                chartBox.IsBarsBox = true;
                chartBox.BoxSizeChanged += ChartboxOnBoxSizeChanged;
            }
            List<ChartBox> list = new List<ChartBox>(this.boxes) { chartBox };
            this.boxes = list.ToArray();
            this.ChartBoxAdding?.Invoke(chartBox, EventArgs.Empty);
            return this.boxes.Length - 1;
        }

        /// <summary>
        /// Only the main box subscribes, so the rectangle forwarded here always belongs to box 0.
        /// </summary>
        private void ChartboxOnBoxSizeChanged(Rectangle rectangle)
        {
            MainChartBoxResize?.Invoke(rectangle);
        }

        /// <summary>
        /// Removes one lower box and gives every remaining box an equal share, so heights set by
        /// dragging are lost. ChartBoxRemoving fires after the array is rebuilt, with the removed
        /// box as sender.
        /// </summary>
        internal void DeleteChartBox(int indexChartBox)
        {
            // Box 0 holds the bars and the unique figures, so it can never be removed.
            if (indexChartBox == 0) throw new Exception("It is impossible to remove the main ChartBox.");
            if (indexChartBox >= boxes.Length) throw new Exception("The index of ChartBox out of range.");

            var deleteChartBox = this.boxes[indexChartBox];
            ArrayList list = new ArrayList(this.boxes);
            list.RemoveAt(indexChartBox);
            this.boxes = (ChartBox[])list.ToArray(typeof(ChartBox));

            // Integer division before conversion: 3 boxes get 33 each, leaving the remainder
            // unused.
            float newValue = 100 / this.boxes.Length;
            for (int i = 0; i < this.boxes.Length; i++)
                this.boxes[i].PercentHeight = newValue;

            this.ChartBoxRemoving?.Invoke(deleteChartBox, EventArgs.Empty);
        }

        /// <summary>
        /// Empties the box array and drops most unique figure references before a template is
        /// loaded. When bid/ask or depth figures existed, their subscriptions are switched off
        /// first. The figures are not disposed here.
        /// </summary>
        private void Clear()
        {
            boxes = new ChartBox[0];
            if (bidaskFigure != null)
            {
                if (OnNeedSubscribeQuotesChanged != null)
                    OnNeedSubscribeQuotesChanged(false);
                bidaskFigure = null;
            }
            if (marketDepthFigure != null)
            {
                if (OnNeedSubscribeDomChanged != null)
                    OnNeedSubscribeDomChanged(false);
                marketDepthFigure = null;
            }
            barFigure = null;
            CrosshairFigure = null;
            lastpriceFigure = null;
            sessionsFigure = null;
            clusterAnalysisFigure = null;
        }

        /// <summary>
        /// A lower box counts as empty when it holds no indicator, even if it still has drawn
        /// objects or copied vertical lines; those figures go with the box.
        /// </summary>
        internal void DeleteEmptyChartBox()
        {
            if (boxes.Length == 1) return;
            // Walks backward because DeleteChartBox shrinks the array; box 0 is never removed.
            for (int i = boxes.Length - 1; i > 0; i--)
            {
                int ind = 0;
                for (int j = 0; j < boxes[i].Figures.Count; j++)
                {
                    if (boxes[i].Figures[j] is Analysis.Chart.Figures.ChartFigureIndicator)
                        ind++;
                }
                if (ind == 0)
                {
                    DeleteChartBox(i);
                }
            }
        }

        /// <summary>
        /// The test includes both the top and bottom edges, so a point on a shared edge belongs to
        /// the upper box, which is found first.
        /// </summary>
        internal int GetIndexChartBox(Point p)
        {
            for (int i = 0; i < boxes.Length; i++)
            {
                ChartBox box = boxes[i];
                if (p.Y >= box.Top && p.Y <= box.Top + box.BoxHeight)
                    return i;
            }
            // Points below every box map to the main box, so callers always get a valid index.
            return 0;
        }

        /// <summary>
        /// Null cancels placement: every drawn object in any box that has not finished its points
        /// is removed, the cursor resets and status returns to None. A tool object starts
        /// placement; it is named after the symbol and joins a box only on the next mouse move.
        /// </summary>
        internal void SetMouseType(ChartObject chartObject)
        {
            if (chartObject == null)
            {
                for (int i = 0; i < boxes.Length; i++)
                {
                    for (int j = 0; j < boxes[i].Figures.Count; j++)
                    {
                        ChartFigure f = boxes[i].Figures[j];
                        if (f is ChartObject)
                        {
                            if (!(f as ChartObject).CoPoints.IsCreate)
                            {
                                boxes[i].Figures.Remove(f);
                                // Steps the index back after a removal, so the figure that moved
                                // into this slot is checked too.
                                j--;
                            }
                        }

                    }
                }
            }
            this.Cursor = Cursors.Default;

            bool different = this.mouseType != chartObject;
            mouseType = chartObject;
            if (mouseType != null && symbol != null)
            {
                mouseType.Name = symbol.Name;
            }

            this.status = chartObject != null ? ChartManagerStatus.AddObjectFromMouse : ChartManagerStatus.None;

            if (different)
                OnMouseTypeChanged(EventArgs.Empty);
            RefreshLazy();
        }
        protected virtual void OnMouseTypeChanged(EventArgs args)
        {
            if (MouseTypeChanged != null)
                MouseTypeChanged(this, args);
        }
        /// <summary>
        /// Keeps the pending drawing tool in the box under the pointer, sets the cursor for the
        /// tool type and passes the move on in box coordinates. It reports a repaint whenever a
        /// tool is active, and no repaint when none is.
        /// </summary>
        private bool ObjectFromMouseMove(MouseEventArgs e)
        {
            try
            {
                bool invalidate = false;
                // New objects are placed 6 px down and right of the pointer, matching the offset
                // used in OnMouseDown and OnMouseUp for AddObjectFromMouse.
                Point p = new Point(e.X + 6, e.Y + 6);
                int index = GetIndexChartBox(p);
                ChartBox box = boxes[index];
                p = box.PointToClient(p);

                CoPoint move = box.GetChartPoint(box.PointToClient(p));
                // Points far outside any plausible price range come from an unscaled or degenerate
                // box and are ignored.
                if (move.Price < -1e7f || move.Price > 1e7f)
                    return false;

                if (mouseType != null)
                {
                    // GetFigure returning null means the tool is not in this box, either because
                    // it sits in another box or in none yet.
                    if (box.Figures.GetFigure(mouseType) == null)
                    {
                        if (mouseType.ChartBox != null)
                        {
                            // An object that has not received any point yet is rebuilt in the box
                            // under the cursor, so a pending tool follows the pointer between
                            // boxes.
                            if (mouseType.MouseDownCoPoint == null && mouseType.CoPoints.CountCoPointCreated <= 0)
                            {
                                mouseType.ChartBox.Figures.Remove(mouseType);
                                mouseType = ChartObjectManager.Create(mouseType.GetType(), mouseType.Name);
                                box.Figures.Add(mouseType);
                                if (symbol != null) mouseType.Symbol = symbol.Name;
                            }
                        }
                        else
                        {
                            box.Figures.Add(mouseType);
                            if (symbol != null) mouseType.Symbol = symbol.Name;
                        }
                    }
                    // Known cursor type names map to shared cursors. Other names, and a null type,
                    // fall back to the tool's own Cursor when it has one.
                    if (mouseType.Cursor_type != null)
                    {
                        switch (mouseType.Cursor_type)
                        {
                            case "COHorLine":
                                this.Cursor = Program.COHorLine_cursor;
                                break;
                            case "COTrendLine":
                                this.Cursor = Program.COTrendLine_cursor;
                                break;
                            case "COCycleLines":
                                this.Cursor = Program.COCycleLines_cursor;
                                break;
                            case "COLabel":
                                this.Cursor = Program.COLabel_cursor;
                                break;
                            case "COTradingRange":
                                this.Cursor = Program.COTradingRange_cursor;
                                break;
                            case "CORectangle":
                                this.Cursor = Program.CORectangle_cursor;
                                break;
                            case "COVerLine":
                                this.Cursor = Program.COVerLine_cursor;
                                break;
                            case "COFiboArcs":
                                this.Cursor = Program.COFiboArcs_cursor;
                                break;
                            case "COFiboExp":
                                this.Cursor = Program.COFiboExp_cursor;
                                break;
                            case "COFiboFan":
                                this.Cursor = Program.COFiboFan_cursor;
                                break;
                            case "COFibo":
                                this.Cursor = Program.COFibo_cursor;
                                break;
                            default:
                                if (mouseType.Cursor != null) this.Cursor = mouseType.Cursor;
                                break;
                        }
                    }
                    else if (mouseType.Cursor != null) this.Cursor = mouseType.Cursor;

                    // The move is passed to the tool only once the tool sits in a box.
                    if (mouseType.ChartBox != null)
                        mouseType.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
                    invalidate = true;
                }
                return invalidate;
            }
            catch
            {
                // Any failure still requests a repaint, so the screen does not keep a half-updated
                // state.
                return true;
            }
        }
        /// <summary>
        /// Works in two stages. With the left button held and no gesture active, it picks a gesture
        /// from what lies under the pointer; then it handles the current gesture. Plain hovering
        /// updates the cursor and the figure under the pointer. Errors are swallowed.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Moves within 5 px of the control edge are ignored, so no drag or hover starts at the
            // border.
            if (e.X < 5 || e.Y < 5 || e.X > base.Width - 5 || e.Y > base.Height - 5)
                return;

            try
            {
                bool leftMouseButton = e.Button == MouseButtons.Left;
                bool invalidate = false;
                Point p = e.Location;

                int index = GetIndexChartBox(p);
                ChartBox box = boxes[index];
                Point figp = box.PointToClient(p);

                // A gesture is chosen only on the first move with the left button down; later
                // moves keep it until a move arrives without the button or the mouse is released.
                if (status == ChartManagerStatus.None && leftMouseButton)
                {
                    bool objectMove = false;
                    if (this.SelectedFigure != null)
                    {
                        if (this.SelectedFigure is ChartObject)
                        {
                            ChartObject chartobject = (ChartObject)this.SelectedFigure;
                            // A hit on an anchor gives that anchor's index; a miss gives a
                            // negative value and the body is tested next.
                            int anchorIndex = chartobject.CoPoints.GetAnchorIndex(figp);
                            if (anchorIndex < 0)
                            {
                                bool result = chartobject.CheckFigure(figp);
                                // Any value at or above zero means the object is being dragged;
                                // 65536 marks a hit on the body rather than on a specific anchor.
                                if (result)
                                    anchorIndex = 65536;
                            }
                            if (anchorIndex > -1)
                            {
                                chartobject.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, figp.X, figp.Y, e.Delta));
                                this.status = ChartManagerStatus.ObjectMove;
                                objectMove = true;
                            }
                        }
                        else if (this.SelectedFigure is ChartFigureIndicator)
                        {
                            bool result = this.SelectedFigure.CheckFigure(figp);
                            if (result)
                            {
                                this.status = ChartManagerStatus.ObjectMove;
                                this.Cursor = this.cursHand;
                                objectMove = true;
                            }
                        }
                    }
                    if (!objectMove)
                    {
                        // Uses the mouse-down point, not the current point, so the gesture kind is
                        // decided by where the drag started.
                        this.chartBoxHeightChanged = this.PointInHeighChangeLine(prevmousepoint);
                        if (this.chartBoxHeightChanged > 0)
                        {
                            this.status = ChartManagerStatus.ChangeHeightBox;
                            this.Cursor = Cursors.HSplit;
                        }
                        else if (box.PointIsHorizontalScale(figp))
                        {
                            this.status = ChartManagerStatus.ChangeHorzScale;
                            this.Cursor = cursVcHorsScale;
                        }
                        else if (box.PointIsVerticalScale(figp))
                        {
                            this.status = ChartManagerStatus.ChangeVertScale;
                            this.Cursor = this.cursVcVertScale;
                            box.BeginVerticalScaleChange();
                        }
                        else if (!Properties.Settings.Default.FreeVertScroll && Control.ModifierKeys == Keys.Control ||
                            Properties.Settings.Default.FreeVertScroll)
                        {
                            // Free moving starts when FreeVertScroll is on, or when it is off and
                            // only Control is held.
                            this.status = ChartManagerStatus.FreeMove;
                            this.Cursor = this.cursFist;
                            box.BeginVerticalScaleChange();
                        }
                        else
                        {
                            // A plain left drag elsewhere scrolls the bars horizontally.
                            this.status = ChartManagerStatus.ChangePosition;
                            this.Cursor = Cursors.SizeWE;
                        }
                    }
                }

                switch (status)
                {
                    case ChartManagerStatus.ObjectMove:
                        ChartObject item = this.SelectedFigure as ChartObject;
                        if (item != null && item.ChartBox != null)
                        {
                            var point = item.ChartBox.PointToClient(p);
                            var move = item.ChartBox.GetChartPoint(point);
                            // An implausible price leaves the object where it is and returns
                            // before the crosshair check, so no repaint is queued.
                            if (move.Price < -1e7f || move.Price > 1e7f)
                                return;
                            item.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
                            invalidate = true;
                        }
                        else
                        {
                            // A dragged indicator shows the closed-hand cursor here; OnMouseUp
                            // moves it when it is dropped on another box.
                            if (this.SelectedFigure is ChartFigureIndicator)
                                if (this.Cursor != this.cursFist)
                                    this.Cursor = this.cursFist;
                        }
                        break;
                    case ChartManagerStatus.AddObjectFromMouse:
                        invalidate = ObjectFromMouseMove(e);
                        break;
                    case ChartManagerStatus.None:
                        // Hover uses the current point for the boundary test, while gesture
                        // selection above uses the press point.
                        if (this.PointInHeighChangeLine(p) > 0)
                        {
                            this.Cursor = Cursors.HSplit;
                        }
                        else if (box.PointIsHorizontalScale(figp))
                        {
                            this.Cursor = this.cursVcHorsScale;
                        }
                        else if (box.PointIsVerticalScale(figp))
                        {
                            this.Cursor = this.cursVcVertScale;
                        }
                        else
                        {
                            this.Cursor = Control.ModifierKeys == Keys.Control ? cursHand : Cursors.Default;

                            ChartFigure figureSel = this.SelectedFigureMouse;
                            ChartFigure figureMouse = null;
                            // Figures are tested only when CheckPointInRect accepts the point with
                            // margins of 6. Every figure gets the move, and the last one in list
                            // order that reports a hit becomes the hover figure.
                            if (box.CheckPointInRect(figp, 6, 6))
                                for (int i = 0; i < box.Figures.Count; i++)
                                {
                                    ChartFigure fig = box.Figures[i];
                                    fig.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, figp.X, figp.Y,
                                        e.Delta));
                                    if (fig.CheckFigure(figp))
                                        figureMouse = fig;
                                    if (fig.IsInvalidate)
                                        invalidate = true;
                                }
                            // The hover event and repaint happen only when the figure under the
                            // pointer changes.
                            if (figureSel != figureMouse)
                            {
                                SelectFigureMouse(figureMouse);
                                OnMouseMoveOnFigure(this, e);
                                invalidate = true;
                            }
                        }
                        break;
                    case ChartManagerStatus.ChangeHeightBox:
                        if (e.Button != MouseButtons.Left)
                            status = ChartManagerStatus.None;
                        else
                        {
                            // dy is measured from the last applied step. For example, moving from
                            // row 300 to 310 makes the top box 10 px taller and moves the bottom
                            // box down by 10 px, making it 10 px shorter.
                            int oldY = prevmousepoint.Y;
                            int newY = e.Y;
                            if (oldY != newY)
                            {
                                int dy = (newY - oldY);
                                // chartBoxHeightChanged is the index of the lower box of the pair;
                                // PointInHeighChangeLine never returns 0, so index - 1 is valid.
                                ChartBox topbox = boxes[this.chartBoxHeightChanged - 1];
                                ChartBox bottombox = boxes[this.chartBoxHeightChanged];
                                // Allows the top box to shrink only while it is at least 50 px
                                // high; below that only growth is accepted. The bottom box is
                                // checked the same way below.
                                if (!(topbox.Height < 50 && dy > 0 || topbox.Height >= 50))
                                    break;
                                // When the bottom box refuses, prevmousepoint is not updated, so
                                // the pending dy keeps growing until a step is allowed.
                                if (bottombox.Height < 50 && dy < 0 || bottombox.Height >= 50)
                                {
                                    topbox.SetBounds(topbox.Left, topbox.Top, topbox.BoxWidth, topbox.BoxHeight + dy);
                                    bottombox.SetBounds(bottombox.Left, bottombox.Top + dy, bottombox.BoxWidth,
                                        bottombox.BoxHeight - dy);
                                    for (int i = 0; i < boxes.Length; i++)
                                    {
                                        ChartBox cb = boxes[i];
                                        // Heights are turned back into percentages so the layout
                                        // survives the next resize in OnPaint. For example, a 150
                                        // px box in a 600 px control gets 25.
                                        cb.PercentHeight = (100.0f / Height) * cb.BoxHeight;
                                    }
                                    invalidate = true;
                                    prevmousepoint = new Point(e.X, e.Y);
                                }
                            }
                        }
                        break;
                    case ChartManagerStatus.ChangePosition:
                    case ChartManagerStatus.ChangeHorzScale:
                        if (e.Button != MouseButtons.Left)
                            status = ChartManagerStatus.None;
                        else
                        {
                            int oldX = prevmousepoint.X;
                            int newX = e.X;
                            if (oldX != newX)
                            {
                                // The main box's Deltax turns the pixel distance into a bar count
                                // below.
                                float deltaX = boxes[0].Deltax;
                                // ChangeScale
                                if (this.status == ChartManagerStatus.ChangeHorzScale)
                                {
                                    // Horizontal-scale drags change zoom only once the mouse has
                                    // moved more than the threshold, then prevmousepoint resets,
                                    // so each step of about 10 px changes the zoom by one level.
                                    if (Math.Abs(oldX - newX) < CrosshairDeltaPixels)
                                        break;
                                    if (oldX < newX)
                                        SetZoomIn(false);
                                    else
                                        SetZoomOut(false);
                                }
                                else
                                {
                                    // The +1 makes even a 1 px drag move at least one bar. For
                                    // example, with a Deltax of 4 and a 10 px drag to the left,
                                    // round(2.5 + 1) = 4, which is not under 4, so the position
                                    // rises by 8.
                                    int delta = 0;
                                    if (oldX > newX)
                                        delta = (int)Math.Round(((oldX - newX) / deltaX + 1));
                                    else if (oldX < newX)
                                        delta = -(int)Math.Round(((newX - oldX) / deltaX + 1));
                                    // Small drags of up to 3 bars move one-for-one; larger drags
                                    // move twice as far to make long scrolls faster.
                                    int value = this.Position + delta * (Math.Abs(delta) < 4 ? 1 : 2);
                                    ChangePositionByUser(value, false);
                                }
                                prevmousepoint = new Point(e.X, e.Y);
                                invalidate = true;
                            }
                        }
                        break;
                    case ChartManagerStatus.ChangeVertScale:
                        if (e.Button != MouseButtons.Left)
                            status = ChartManagerStatus.None;
                        else
                        {
                            // Without Control the offset goes to ChangeRange, with Control to
                            // ChangeMidPoint; both get the total vertical offset since the press,
                            // not the last step.
                            if (Control.ModifierKeys != Keys.Control)
                                box.ChangeRange(e.Y - mousedownpoint.Y);
                            else
                                box.ChangeMidPoint(e.Y - mousedownpoint.Y);
                            box.PfScaleChanged = true;
                            invalidate = true;
                        }
                        break;
                    case ChartManagerStatus.FreeMove:
                        if (e.Button != MouseButtons.Left)
                            this.status = ChartManagerStatus.None;
                        else
                        {
                            int oldX = prevmousepoint.X;
                            int newX = e.X;
                            if (oldX != newX)
                            {
                                float deltaX = boxes[0].Deltax;

                                // Unlike the ChangePosition branch there is no +1 or doubling, so
                                // a horizontal move of under half a bar leaves the position
                                // unchanged.
                                int delta = 0;
                                if (oldX > newX)
                                    delta = (int)Math.Round((oldX - newX) / deltaX);
                                else if (oldX < newX)
                                    delta = -(int)Math.Round(((newX - oldX) / deltaX));
                                int value = this.Position + delta;
                                ChangePositionByUser(value, false);

                                // Vertical shift is measured from the mouse-down point, not the
                                // previous move, because BeginVerticalScaleChange saved the scale
                                // at drag start.
                                box.ChangeMidPoint(e.Y - mousedownpoint.Y);
                                box.PfScaleChanged = true;
                                prevmousepoint = new Point(e.X, e.Y);
                                invalidate = true;
                            }
                        }
                        break;
                }

                // Pointer movement alone with the crosshair on repaints only after the pointer has
                // moved more than 10 px on either axis.
                if (invalidate || IsUpdateCrosshairPosition(e.Location))
                    RefreshLazy();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the new point only when it returns true, so the 10 px distance is measured from
        /// the last crosshair repaint, not from the previous event.
        /// </summary>
        private bool IsUpdateCrosshairPosition(Point mouseLocation)
        {
            if (!Crosshair) return false;
            if (Math.Abs(lastCrosshairPoint.X - mouseLocation.X) > CrosshairDeltaPixels ||
                Math.Abs(lastCrosshairPoint.Y - mouseLocation.Y) > CrosshairDeltaPixels)
            {
                lastCrosshairPoint = mouseLocation;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A left press records the drag origin and either feeds the pending tool or tries to grab
        /// the selected figure. Other buttons cancel a pending tool, or with the middle button show
        /// the crosshair until OnMouseUp hides it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                if (mouseType != null)
                {
                    // Any non-left click while a drawing tool is active cancels the tool and
                    // removes its uncompleted objects.
                    SetMouseType(null);
                }
                else if (e.Button == MouseButtons.Middle)
                {
                    CrosshairFigure.Visible = true;
                    ObjectFromMouseMove(e);
                    RefreshLazy();
                }
                return;
            }

            prevmousepoint = new Point(e.X, e.Y);
            mousedownpoint = new Point(e.X, e.Y);
            int index = GetIndexChartBox(prevmousepoint);
            ChartBox box = boxes[index];
            Point figp = box.PointToClient(prevmousepoint);
            switch (status)
            {
                case ChartManagerStatus.AddObjectFromMouse:
                    Point p = new Point(figp.X + 6, figp.Y + 6);
                    CoPoint point = box.GetChartPoint(p);
                    if (point.Price < -1e7f || point.Price > 1e7f)
                        return;
                    if (mouseType != null)
                    {
                        mouseType.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
                        RefreshLazy();
                    }
                    break;
                case ChartManagerStatus.None:
                    // A press on the selected object's anchor or body starts the move at once, so
                    // OnMouseMove skips gesture selection while the button stays down.
                    ChartFigure figure = this.SelectedFigure;
                    if (figure != null)
                    {
                        if (figure is ChartObject)
                        {
                            ChartObject chartobject = (ChartObject)figure;
                            if (chartobject.CoPoints.GetAnchorIndex(figp) > -1 || chartobject.CheckFigure(figp))
                            {
                                chartobject.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, figp.X, figp.Y,
                                    e.Delta));
                                status = ChartManagerStatus.ObjectMove;
                                RefreshLazy();
                                return;
                            }
                        }
                        else if (figure is ChartFigureIndicator)
                        {
                            if (SelectedFigure.CheckFigure(figp))
                            {
                                status = ChartManagerStatus.ObjectMove;
                                this.Cursor = this.cursHand;
                                RefreshLazy();
                                return;
                            }
                        }
                        else if (this.SelectedFigure is ChartFigureClusterAnalysis)
                        {
                            // A cluster-analysis hit passes the press to the figure but still
                            // falls through to the reselection below.
                            if (SelectedFigure.CheckFigure(figp))
                            {
                                SelectedFigure.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, figp.X, figp.Y, e.Delta));
                            }
                        }
                    }
                    // A click that hits no draggable part selects the figure under the mouse, or
                    // clears the selection if none is selectable.
                    SelectedFigure = this.SelectedFigureMouse != null && this.SelectedFigureMouse.PropertyEnable
                        ? this.SelectedFigureMouse
                        : null;
                    break;
            }
        }

        /// <summary>
        /// Ends the gesture in progress. Afterwards a middle release hides the crosshair, and the
        /// cursor returns to the default on every release, even after a swallowed error.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            try
            {
                Point p = new Point(e.X, e.Y);
                int index = GetIndexChartBox(p);
                ChartBox box = boxes[index];
                Point b = box.PointToClient(p);

                switch (status)
                {
                    case ChartManagerStatus.AddObjectFromMouse:
                        Point figp = new Point(b.X + 6, b.Y + 6);
                        if (mouseType != null)
                        {
                            mouseType.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, figp.X, figp.Y, e.Delta));
                            // Despite its name, exists is true when the object is no longer in the
                            // box; either a completed object or a removed one ends the add mode.
                            bool exists = (box.Figures.GetFigure(mouseType) == null);
                            // The non-short-circuit | evaluates both operands; both are plain bool
                            // reads here.
                            if (mouseType.CoPoints.IsCreate | exists)
                            {
                                this.SetMouseType(null);
                                status = ChartManagerStatus.None;
                            }
                        }
                        break;
                    case ChartManagerStatus.ChangePosition:
                        // Finishing a horizontal drag also clears the selection; status stays
                        // ChangePosition until a move arrives without the left button.
                        this.SelectedFigure = null;
                        break;
                    case ChartManagerStatus.ObjectMove:
                        ChartObject item = this.SelectedFigure as ChartObject;
                        if (item != null && item.ChartBox != null)
                        {
                            var point = item.ChartBox.PointToClient(new Point(e.X, e.Y));
                            item.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
                        }
                        else if (this.SelectedFigure is ChartFigureIndicator)
                        {
                            // An indicator dropped on another box is moved there by saving its
                            // settings, removing it, and loading them into a fresh instance in the
                            // target box.
                            if (box != selectedfigure.ChartBox)
                            {
                                XmlDocument doc = new XmlDocument();
                                XmlNodeManager manager = new XmlNodeManager(doc.CreateElement("idctr"), this.bars);
                                selectedfigure.SaveTemplate(manager);

                                var indicator = (selectedfigure as ChartFigureIndicator).Indicator;
                                var parms = indicator.GetParameters();
                                var newEIndFigure = new ChartFigureIndicator(indicator.Name, indicator, parms);
                                // The old figure is removed from its box before the new instance
                                // loads the saved settings and joins the target box.
                                selectedfigure.ChartBox.Figures.Remove(selectedfigure);

                                newEIndFigure.LoadTemplate(manager);
                                box.Figures.Add(newEIndFigure);

                                selectedfigure = null;
                                this.Cursor = System.Windows.Forms.Cursors.Default;
                            }
                        }
                        status = ChartManagerStatus.None;
                        this.RefreshLazy();
                        break;
                    case ChartManagerStatus.None:
                        // With no gesture, mouse-up goes to every figure in the box under the
                        // pointer when the point lies within the 6 px margins.
                        if (box.CheckPointInRect(b, 6, 6))
                            for (int i = 0; i < box.Figures.Count; i++)
                            {
                                box.Figures[i].OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, b.X, b.Y, e.Delta));
                            }
                        break;
                }
            }
            catch
            {
            }

            if (e.Button == MouseButtons.Middle)
            {
                CrosshairFigure.Visible = false;
                RefreshLazy();
            }
            this.Cursor = Cursors.Default;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            mouseOn = true;
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            mouseOn = false;
            SelectFigureMouse(null);
            // An object that has not received its first point is removed when the pointer leaves,
            // so no empty object stays on the chart.
            if (mouseType != null && mouseType.CoPoints.CountCoPointCreated == 0)
                if (mouseType.ChartBox != null)
                    mouseType.ChartBox.Figures.Remove(mouseType);

            RefreshLazy();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Control with the wheel changes zoom by one level per notch. A plain wheel scrolls, and
        /// turning it up moves toward older bars.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (Control.ModifierKeys == Keys.Control)
            {
                // A standard wheel notch is 120; fractional notches from high-resolution wheels
                // round toward zero and are ignored.
                int delta = e.Delta / 120;
                if (delta == 0) return;
                if (delta > 0)
                {
                    for (int i = 0; i < delta; i++)
                        SetZoomIn(false);
                }
                else
                {
                    for (int i = 0; i < -delta; i++)
                        SetZoomOut(false);
                }
            }
            else
            {
                // Each notch scrolls one eighth of the visible bars. For example, 160 visible bars
                // move 20 per notch.
                int step = boxes[0].Map.Length / 8;
                // For example, one notch up with 160 visible bars moves from 500 to 480; a target
                // below zero asks for older data.
                int newPosition = Position - e.Delta / 120 * step;
                ChangePositionByUser(newPosition, false);
                base.OnMouseWheel(e);
            }
            RefreshLazy();
        }

        /// <summary>
        /// Entry point for scrolling by the user. Unlike SetPosition, a negative target first asks
        /// for older bars and then clamps to zero.
        /// </summary>
        internal void ChangePositionByUser(int position, bool refresh)
        {
            if (position < 0)
            {
                // No request is made for an empty list, since bars[0] supplies the time of the
                // request.
                if (OnNeedData != null && bars.Count > 0)
                {
                    int visible = boxes[0].GetMaxMapLength() + 100;
                    int deltaVisible = visible - bars.Count;
                    // If the visible area plus a 100-bar margin is not yet filled, asks for that
                    // gap (at least 100); otherwise asks for as many bars as the scroll went past
                    // zero, again at least 100. For example, 150 visible and 120 loaded gives 250
                    // - 120 = 130.
                    int minVisibleBars = deltaVisible > 0 ? Math.Max(100, deltaVisible) : Math.Max(100, -position);
                    try
                    {
                        OnNeedData(bars[0].TimeClose, minVisibleBars);
                    }
                    catch (Exception exc)
                    {
                        System.Diagnostics.Trace.TraceError(exc.Message);
                    }
                }
                // The view stays at the first loaded bar until the requested data arrives and
                // InsertBars shifts the position.
                position = 0;
            }
            SetPosition(position, refresh);
        }

        /// <summary>
        /// Prepends a chunk of older bars. With moveChart true, drawn objects and the view shift by
        /// the number actually inserted, which can be fewer than the chunk holds.
        /// </summary>
        public void InsertBars(ConcurrentArraySegment<Bar>.ArrayChunkWrapper barsChunk, bool moveChart)
        {
            int addCount = TryInsertBars(barsChunk);

            // With moveChart false the chart keeps its numeric position, so the view jumps onto
            // the newly inserted older bars.
            if (addCount <= 0 || !moveChart) return;
            foreach (ChartBox box in boxes)
            {
                foreach (ChartFigure figure in box.Figures.Figures)
                {
                    // Object anchor points store bar indexes, so they must move by the same amount
                    // as the prepended bars or drawings would slide onto other bars.
                    if (figure is ChartObject chartObject)
                    {
                        chartObject.MovePoints(addCount);
                    }
                }
            }
            // Bars were prepended, so the same on-screen bars now sit addCount indexes further
            // right; shifting the position by addCount keeps the view still. For example, position
            // 0 with 500 new bars becomes position 500.
            int posshift = Math.Max(0, addCount + this.Position);
            this.SetPosition(posshift, true);
        }

        /// <summary>
        /// Returns how many bars were prepended, or 0 when none were or an error occurred.
        /// </summary>
        private int TryInsertBars(ConcurrentArraySegment<Bar>.ArrayChunkWrapper barsChuck)
        {
            try
            {
                int addCount = barsChuck.Length;

                // All nulls
                if (bars.Count == 0)
                {
                    // An empty list takes the whole chunk with no time check.
                    this.bars.InsertRangeToBegin(barsChuck, 0);
                    // The chunk is disposed only after its contents are copied into the bar list;
                    // once InsertRangeToBegin returns, the list no longer reads from the chunk.
                    barsChuck.Dispose();

                    return addCount;
                }

                // Trims the incoming chunk from its tail until its last bar closes strictly before
                // the current first bar, so overlapping or duplicate bars are never inserted. For
                // example, if bars[0] closes at 10:05 and the chunk's closes are 10:01..10:06 (six
                // bars), addCount drops to 4, keeping 10:01..10:04.
                for (;;)
                {
                    // If every incoming bar is at or after the current first bar, nothing is
                    // inserted and the finally block still bumps the version.
                    if (addCount == 0) return 0;
                    if (barsChuck[addCount - 1].TimeClose < this.bars[0].TimeClose)
                        break;
                    addCount--;
                }
                bars.InsertRangeToBegin(barsChuck, addCount);
                barsChuck.Dispose();

                return addCount;
            }
            catch { }
            finally
            {
                // Runs on every path, including the early returns and the swallowed exception, so
                // cached indicator values and painted bitmaps are always rebuilt after any attempt
                // to prepend bars.
                try
                {
                    Bars.IncreaseVersion();
                    this.Analyzer.ClearCache();
                    base.Invalidate();
                }
                catch { }
            }
            return 0;
        }

        /// <summary>
        /// A left double-click on a box's vertical scale returns that box to automatic scaling and
        /// is not passed to the base handler; other double-clicks are.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            MouseEventArgs mouseArgs = e as MouseEventArgs;
            if (mouseArgs != null)
            {
                if (mouseArgs.Button == MouseButtons.Left)
                {
                    var p = mouseArgs.Location;
                    int index = GetIndexChartBox(p);
                    ChartBox box = boxes[index];
                    Point b = box.PointToClient(p);

                    if (box.PointIsVerticalScale(b))
                    {
                        box.AutoScaleY = true;
                        box.PfScaleChanged = true;
                        RefreshLazy();
                        return;
                    }
                }
            }
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Losing focus clears the hover figure without raising the hover event.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            SelectFigureMouse(null);
            base.OnLostFocus(e);
        }
        /// <summary>
        /// A click takes focus, so the key handling in PreProcessMessage applies. The base OnClick
        /// is not called, so Click handlers are not raised.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (!(this.Focused)) base.Focus();
        }
        #region FunkForIndicators
        /// <summary>
        /// Checks if point interfere into ChartBox bounding
        /// </summary>
        private int PointInHeighChangeLine(Point p)
        {
            if (boxes.Length <= 1)
                return -1;
            // Returns the index of the lower box when the point is within 3 px of its top edge, so
            // 0 is never returned and callers test for > 0.
            for (int i = 1; i < boxes.Length; i++)
            {
                ChartBox topbox = boxes[i - 1];
                ChartBox bottombox = boxes[i];
                // For example, if box 0 spans rows 0 to 400 and box 1 starts at 400, only rows 401
                // to 403 return 1, because the point must also lie below the end of box 0.
                if (p.Y > topbox.Top + topbox.BoxHeight && p.Y >= bottombox.Top - 3 && p.Y <= bottombox.Top + 3)
                    return i;
            }
            return -1;
        }
        #endregion
        #region SaveValuesReport
        /// <summary>
        /// Writes an HTML table of the bars visible in the main box, with one column per function
        /// of every indicator in any box. The header and the rows walk boxes and figures in the
        /// same order, so each value lands under its own heading.
        /// </summary>
        internal void SaveValuesReport(string filename)
        {
            // CreateNew throws if the file already exists.
            FileStream fs = new FileStream(filename, FileMode.CreateNew);
            // The writer uses the Cyrillic code page named in the meta tag below, so the two
            // agree.
            TextWriter w = new StreamWriter(fs, Encoding.GetEncoding("windows-1251"));
            w.WriteLine("<html><head><title>BranoRel Forex Optimizer TT</title>");
            w.WriteLine("<meta http-equiv=Content-Type content='text/html; charset=windows-1251'>");
            w.WriteLine("</head><body>");
            w.WriteLine("<style type='text/css'>");
            w.WriteLine("H1{FONT-WEIGHT: bold; FONT-SIZE: 14px; COLOR: #4669b1; FONT-FAMILY: Tahoma, Verdana, Arial, helvetica, sans-serif}");
            w.WriteLine("H2 {FONT-SIZE: 12px; COLOR: #c7c7c7; FONT-FAMILY: Tahoma, Verdana, Arial, helvetica, sans-serif}");
            w.WriteLine("H3 {FONT-SIZE: 14px; FONT-FAMILY: Tahoma, Verdana, Arial, helvetica, sans-serif}");
            w.WriteLine("H4 {FONT-SIZE: 12px; COLOR: #c7c7c7; FONT-FAMILY: Tahoma, Verdana, Arial, helvetica, sans-serif}");
            w.WriteLine("H5 {FONT-SIZE: 10px; COLOR: #c7c7c7; FONT-FAMILY: Tahoma, Verdana, Arial, helvetica, sans-serif}");
            w.WriteLine("H6 {FONT-SIZE: 8px; COLOR: #c7c7c7; FONT-FAMILY: Tahoma, Verdana, Arial, helvetica, sans-serif}");
            w.WriteLine("A:visited {COLOR: #1f89b5; TEXT-DECORATION: underline}");
            w.WriteLine("A:hover {COLOR: #FF5400; TEXT-DECORATION: underline}");
            w.WriteLine("A:link {COLOR: #1f89b5; text-decoration:none}");
            w.WriteLine("A:active {COLOR: #1f89b5; TEXT-DECORATION: none}");
            w.WriteLine("</style>");
            w.WriteLine("<h1>BranoRel Forex Optimizer TT: Chart Report</h1>");
            w.WriteLine("<p>{0}({1})</p>", this.Symbol.Name, bars.TimeFrame.Name);
            string headerRow = "<tr>";
            headerRow += string.Format("<td bgcolor='#E4EFFC'>{0}</td>", "Date");
            headerRow += string.Format("<td bgcolor='#E4EFFC'>{0}</td>", "Time");
            headerRow += string.Format("<td bgcolor='#E4EFFC'>{0}</td>", "Open");
            headerRow += string.Format("<td bgcolor='#E4EFFC'>{0}</td>", "Low");
            headerRow += string.Format("<td bgcolor='#E4EFFC'>{0}</td>", "High");
            headerRow += string.Format("<td bgcolor='#E4EFFC'>{0}</td>", "Close");
            int columnsCount = 6;
            // Indicator columns are collected once for the header, and columnsCount tracks them
            // for the title row's span.
            for (int i = 0; i < this.ChartBoxes.Length; i++)
            {
                for (int j = 0; j < this.ChartBoxes[i].Figures.Count; j++)
                {
                    ChartFigureIndicator chartFigureIndicator =
                        this.ChartBoxes[i].Figures[j] as ChartFigureIndicator;
                    if (chartFigureIndicator != null)
                    {
                        for (int k = 0; k < chartFigureIndicator.Indicator.Functions.Count; k++)
                        {
                            headerRow += string.Format("<td bgcolor='#E4EFFC'>{0}</td>",
                                chartFigureIndicator.Indicator.Functions[k].ShortName);
                            columnsCount++;
                        }
                    }
                }
            }
            headerRow += "</tr>";
            w.WriteLine("<table border='0' cellpadding='1' cellspacing='1' bgcolor='#78B5FD'>");
            // The title row spans every column counted above.
            w.WriteLine("<tr><td bgcolor='#BBD6F7' colspan='{0}' align='center'><b>{1}</b></td></tr>", columnsCount,
                this.Symbol?.ToString() + " (" + bars.TimeFrame.Name + ")");
            w.WriteLine(headerRow);
            ChartBox box = this.ChartBoxes[0];
            // Prices and indicator values are both formatted with the symbol's decimal count.
            int decimalDigits = this.Symbol.DecimalDigits;
            // One row per visible bar of the main box; the indicator columns are read by visible
            // index j, matching Position + j.
            for (int j = 0; j < box.Map.Length; j++)
            {
                int barIndex = this.Position + j;
                // Visible slots past the end of the list are skipped, so a view not filled with
                // bars gives fewer rows.
                if (barIndex < this.bars.Count)
                {
                    Bar bar = this.bars[barIndex];
                    DateTime dt = GetBarDisplayTime(bar.TimeClose);
                    w.WriteLine("<tr bgcolor='#FFFFFF'>");
                    w.WriteLine(string.Format("<td>{0}</td>", dt.ToShortDateString()));
                    w.WriteLine(string.Format("<td>{0}</td>", dt.ToShortTimeString()));
                    w.WriteLine(string.Format("<td>{0}</td>",
                        FormatHelper.ToNumericString(bar.Open, decimalDigits, 6)));
                    w.WriteLine(string.Format("<td>{0}</td>",
                        FormatHelper.ToNumericString(bar.Low, decimalDigits, 6)));
                    w.WriteLine(string.Format("<td>{0}</td>",
                        FormatHelper.ToNumericString(bar.High, decimalDigits, 6)));
                    w.WriteLine(string.Format("<td>{0}</td>",
                        FormatHelper.ToNumericString(bar.Close, decimalDigits, 6)));
                    for (int i = 0; i < this.ChartBoxes.Length; i++)
                    {
                        for (int k = 0; k < this.ChartBoxes[i].Figures.Count; k++)
                        {
                            ChartFigureIndicator chartFigureIndicator =
                                this.ChartBoxes[i].Figures[k] as ChartFigureIndicator;
                            if (chartFigureIndicator != null)
                            {
                                for (int m = 0; m < chartFigureIndicator.Indicator.Functions.Count; m++)
                                {
                                    string cell = "";
                                    // A NaN value leaves its cell empty.
                                    float value = chartFigureIndicator.GetVisibleValue(m, j);
                                    if (!float.IsNaN(value))
                                    {
                                        cell = FormatHelper.ToNumericString(value, decimalDigits, 6);
                                    }
                                    w.WriteLine("<td>{0}</td>", cell);
                                }
                            }
                        }
                    }
                    w.WriteLine("</tr>");
                }
            }
            w.WriteLine("</table>");
            w.WriteLine(
                "<br><center><a href='http://www.BranoRel.example'>© Copyright 2005-2007 BranoRel Software Ltd.</a></center>");
            w.WriteLine("</body></html>");

            w.Flush();
            fs.Close();
        }
        #endregion

        /// <summary>
        /// Paints the chart at the control's size into an off-screen bitmap through the same
        /// PaintBitmap path as the screen, then saves it in the requested format.
        /// </summary>
        internal void SaveBitmap(string filename, ImageFormat imageFormat)
        {
            Bitmap bitmap = new Bitmap(base.Width, base.Height);
            Graphics g = Graphics.FromImage(bitmap);
            PaintBitmap(g);
            if (imageFormat == ImageFormat.Gif)
            {
                try
                {
                    // If no GIF encoder is found, codecInfo stays null and the explicit save
                    // throws, which sends it to the plain fallback save.
                    ImageCodecInfo codecInfo = null;
                    foreach (ImageCodecInfo codecInfo2 in ImageCodecInfo.GetImageEncoders())
                    {
                        if (codecInfo2.MimeType == "image/gif")
                        {
                            codecInfo = codecInfo2;
                            break;
                        }
                    }
                    // GIF encoding uses explicit encoder parameters; if that fails, it falls back
                    // to the default save.
                    EncoderParameters encoderParams = new EncoderParameters(2);
                    encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.ColorDepth, 32L);
                    encoderParams.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
                    bitmap.Save(filename, codecInfo, encoderParams);
                }
                catch
                {
                    bitmap.Save(filename, imageFormat);
                }
            }
            else
            {
                bitmap.Save(filename, imageFormat);
            }
        }

        /// <summary>
        /// Builds a fresh document and writes the chart node into it through the manager.
        /// </summary>
        internal XmlDocument SaveTemplate()
        {
            XmlDocument doc = new XmlDocument();
            var manager = new XmlNodeManager(doc, this.bars);
            this.SaveTemplate(manager);
            return doc;
        }
        /// <summary>
        /// Writes shift, zoom, style and one node per box with its share and each serializable
        /// figure, in box order. LoadTemplate reads the same attribute names back and recreates the
        /// boxes in that order.
        /// </summary>
        internal void SaveTemplate(XmlNodeManager manager)
        {
            XmlNodeManager chart = manager.CreateChild("Chart");
            chart.SetAttribute("Shift", shift);
            chart.SetAttribute("Zoom", zoom);
            this.style.OnSaveTemplate(chart);
            foreach (ChartBox box in boxes)
            {
                XmlNodeManager box_ = chart.CreateChild("ChartBox");
                box_.SetAttribute("Heigth", box.PercentHeight);
                foreach (ChartFigure f in box.Figures.Figures)
                {
                    // Unique figures skipped here are rebuilt by SetUniqueFigures after loading;
                    // other skipped figures are not restored.
                    if (f == null)
                        continue;
                    if (!f.Serializable)
                        continue;

                    var figure = box_.CreateChild("Figure");
                    f.SaveTemplate(figure);
                }
            }
        }
        /// <summary>
        /// A null or empty document leaves the chart unchanged.
        /// </summary>
        internal void LoadTemplate(XmlDocument doc)
        {
            if (doc == null) return;
            if (doc.ChildNodes.Count < 1) return;
            var manager = new XmlNodeManager(doc, this.bars);
            LoadTemplate(manager);
        }
        internal void LoadTemplate(XmlNodeManager manager)
        {
            // Clear drops the references to the unique figures, so SetUniqueFigures later
            // recreates any that the template did not contain.
            var chart = manager.GetChild(0, this.bars);
            // Nothing is cleared when the document has no chart node.
            if (chart == null) return;
            base.SuspendLayout();
            Clear();
            this.shift = chart.GetAttributeInt32("Shift", 0);
            // A template without Zoom falls back to level 2, unlike level 8 used by the
            // constructor.
            this.zoom = chart.GetAttributeInt32("Zoom", 2);
            this.Style.OnLoadTemplate(chart);
            // Each child of the chart node becomes a new box appended in order, so the first saved
            // box becomes the main bars box.
            foreach (XmlNodeManager box_ in chart.Childs)
            {
                int index = this.CreateChartBox();
                ChartBox box = boxes[index];
                // A missing share reads as 0.
                box.PercentHeight = box_.GetAttributeFloat("Heigth", 0);
                foreach (XmlNodeManager figure_ in box_.Childs)
                {
                    string figurename = figure_.GetAttributeString("Name", "");
                    // Entries without a name or type, or with a type that cannot be resolved, are
                    // skipped without notice.
                    if (string.IsNullOrEmpty(figurename)) continue;
                    
                    string typename = figure_.GetAttributeString("Type", "");
                    if (string.IsNullOrEmpty(typename)) continue;
                    
                    var type = ChartSerializationHelper.GetFigureType(typename);
                    if (type == null) continue;

                    // Figure types are created through a constructor that takes the name; types
                    // without one fail here and the error reaches the outer catch.
                    if (Activator.CreateInstance(type, figurename) is ChartFigure figure)
                    {
                        // Every loaded figure gets the visibility handler, which acts only for
                        // bid/ask and depth figures.
                        figure.OnVisibleChanged += this.FigureOnVisibleChanged;
                        figure.LoadTemplate(figure_);
                        box.Figures.Add(figure);
                    }
                }
            }
            // The unique figures are found by type in box 0 and flagged, so loaded copies replace
            // fresh ones and cannot be deleted.
            if (boxes.Length != 0)
            {
                // tradesFigure is reset and no loaded figure is matched to it, so SetUniqueFigures
                // creates a new trades figure after every template load.
                this.tradesFigure = null;
                foreach (var f in boxes[0].Figures.Figures)
                {
                    if (f is ChartFigureBar)
                    {
                        this.barFigure = f as ChartFigureBar;
                        this.barFigure.Unique = true;
                        this.bartype = this.barFigure.BarType;
                    }
                    else if (f is ChartFigureBidAsk)
                    {
                        this.bidaskFigure = f as ChartFigureBidAsk;
                        this.bidaskFigure.Unique = true;
                    }
                    else if (f is ChartObjectCrosshair)
                    {
                        this.CrosshairFigure = f as ChartObjectCrosshair;
                        this.CrosshairFigure.Unique = true;
                    }
                    else if (f is ChartFigureLastPrice)
                    {
                        this.lastpriceFigure = f as ChartFigureLastPrice;
                        this.lastpriceFigure.Unique = true;
                    }
                    else if (f is ChartFigureSessions)
                    {
                        this.sessionsFigure = f as ChartFigureSessions;
                        this.sessionsFigure.Unique = true;
                    }
                    else if (f is ChartFigureDOM)
                    {
                        this.marketDepthFigure = f as ChartFigureDOM;
                        this.marketDepthFigure.Unique = true;
                    }
                    else if (f is ChartFigureClusterAnalysis)
                    {
                        this.clusterAnalysisFigure = f as ChartFigureClusterAnalysis;
                        this.clusterAnalysisFigure.Unique = true;
                    }
                    else if (f is ChartFigureHighLow)
                    {
                        this.highlowFigure = f as ChartFigureHighLow;
                        this.highlowFigure.Unique = true;
                    }
                }
                int top = 0;
                for (int i = 0; i < boxes.Length; i++)
                {
                    ChartBox box = boxes[i];
                    // Templates store heights as percentages of the control height. For example,
                    // 25 in a 400 px control gives 100 px.
                    int boxheight = Convert.ToInt32((Height / 100.0f) * box.PercentHeight);

                    box.PfScaleChanged = true;
                    box.HorizontalScaleVisible = (i == boxes.Length - 1);
                    box.SetBounds(0, top, base.Width, boxheight);
                    top += boxheight;
                }
            }
            else
            {
                // A template with no boxes still ends with one main box.
                CreateChartBox();
            }
            this.SetUniqueFigures();
            base.ResumeLayout(false);
            this.RefreshLazy();
        }

        /// <summary>
        /// Switches the quote and depth subscriptions on or off to follow the visibility of the
        /// bid/ask and depth figures. Other figures, including the high/low figure that is also
        /// attached, cause no action.
        /// </summary>
        private void FigureOnVisibleChanged(ChartFigure figure, bool visible)
        {
            if (figure is ChartFigureBidAsk)
            {
                if (OnNeedSubscribeQuotesChanged != null)
                    OnNeedSubscribeQuotesChanged(visible);
            }
            if( figure is ChartFigureDOM)
            {
                if (OnNeedSubscribeDomChanged != null) 
                    OnNeedSubscribeDomChanged(visible);
            }
        }

        /// <summary>
        /// Errors while saving are shown to the user instead of being thrown.
        /// </summary>
        internal void SaveTemplate(string filename)
        {
            try
            {
                XmlDocument doc = SaveTemplate();
                doc.Save(filename);
            }
            catch (Exception ex)
            {
                Program.ShowSmxMEssage(ex.Message, OutputIcon.Warning, "");
            }
        }
        /// <summary>
        /// A missing file is ignored without notice; load and parse errors are shown to the user.
        /// </summary>
        internal void LoadTemplate(string filename)
        {
            if (!File.Exists(filename)) return;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(filename);
                LoadTemplate(doc);
            }
            catch (Exception ex)
            {
                Program.ShowSmxMEssage(ex.Message, OutputIcon.Warning, "");
            }
        }
        /// <summary>
        /// Initializes fixed Chart components.
        /// </summary>
        public void SetUniqueFigures()
        {
            // Creates each missing unique figure in the main box, or gives an existing one its
            // localized name, so boxes[0] must exist. Hidden figures start with Visible false, and
            // the bid/ask, depth and high/low figures get the visibility handler only when they
            // are created here.
            if (barFigure == null)
            {
                barFigure = new ChartFigureBar(L.T("График")){ Unique = true };
                // The bar figure is inserted rather than added, which keeps it at index 0 of the
                // main box, where SetBarType expects it.
                boxes[0].Figures.Insert(barFigure);
            }
            else
            {
                barFigure.Name = L.T("График");
            }
            if (lastpriceFigure == null)
            {
                lastpriceFigure = new ChartFigureLastPrice(L.T("Текущая цена")){ Unique = true };
                boxes[0].Figures.Add(lastpriceFigure);
            }
            else
                lastpriceFigure.Name = L.T("Текущая цена");

            if (sessionsFigure == null)
            {
                sessionsFigure = new ChartFigureSessions(L.T("Разделители сессий")){ Unique = true };
                boxes[0].Figures.Add(sessionsFigure);
            }
            else
                sessionsFigure.Name = L.T("Разделители сессий");

            if (CrosshairFigure == null)
            {
                CrosshairFigure = new ChartObjectCrosshair(L.T("Перекрестье")){ Unique = true, Visible = false };
                boxes[0].Figures.Add(CrosshairFigure);
            }
            else
            {
                CrosshairFigure.Name = L.T("Перекрестье");
            }

            if (highlowFigure == null)
            {
                highlowFigure = new ChartFigureHighLow(L.T("Уровни High/Low")){ Unique = true, Visible = false };
                boxes[0].Figures.Add(highlowFigure);
                highlowFigure.OnVisibleChanged += this.FigureOnVisibleChanged;
            }
            else
            {
                highlowFigure.Name = L.T("Уровни High/Low");
            }

            if (bidaskFigure == null)
            {
                bidaskFigure = new ChartFigureBidAsk(L.T("Бид и Аск")){ Unique = true, Visible = false };
                boxes[0].Figures.Add(bidaskFigure);
                bidaskFigure.OnVisibleChanged += this.FigureOnVisibleChanged;
            }
            else
                bidaskFigure.Name = L.T("Бид и Аск");

            if (tradesFigure == null)
            {
                // The trades figure takes its mode from settings. An existing trades figure is
                // renamed with a fixed string rather than through L.T.
                tradesFigure = new ChartFigureTrades(Properties.Settings.Default.ShowTradesByPrices) { Unique = true, Visible = true };
                boxes[0].Figures.Add(tradesFigure);
            }
            else
                tradesFigure.Name = "Сделки клиента";

            if (marketDepthFigure == null)
            {
                marketDepthFigure = new ChartFigureDOM(L.T("Очередь заявок")){ Unique = true, Visible = false };
                boxes[0].Figures.Add(marketDepthFigure);
                marketDepthFigure.OnVisibleChanged += this.FigureOnVisibleChanged;
            }
            else
                marketDepthFigure.Name = L.T("Очередь заявок");

            if (clusterAnalysisFigure == null)
            {
                clusterAnalysisFigure = new ChartFigureClusterAnalysis(L.T("Профиль рынка")){ Unique = true, Visible = true };
                boxes[0].Figures.Add(clusterAnalysisFigure);
            }
            else
                clusterAnalysisFigure.Name = L.T("Профиль рынка");
        }
        internal void LoadFile(string filename)
        {
        }
        internal void SaveFile(string filaname)
        {
        }

        /// <summary>
        /// Drawn objects show only on the chart of the symbol they were made for. Other figures,
        /// and every figure before a symbol is set, are shown.
        /// </summary>
        internal bool CheckFigureToBeVisible(ChartFigure figure)
        {
            if (this.symbol == null) return true;
            ChartObject cobject = figure as ChartObject;
            if (cobject != null)
                return cobject.Symbol == this.symbol.Name;
            return true;
        }

        public void SetTradesFigureMode(bool showTradesByPrice)
        {
            // Ignored until the trades figure exists.
            if (tradesFigure == null) return;
            tradesFigure.SetMode(showTradesByPrice);
        }

        /// <summary>
        /// Holds one row of the zoom table; the three values are kept exactly as the constructor
        /// receives them and are read through ZoomValues.
        /// </summary>
        internal struct ZoomValue
        {
            internal float DeltaX;
            internal int DeltaBarGrid;
            internal int BarWidth;
            internal ZoomValue(float deltaX, int deltaBarGrid, int barWidth)
            {
                this.DeltaX = deltaX;
                this.DeltaBarGrid = deltaBarGrid;
                this.BarWidth = barWidth;
            }
        }
    }
}
