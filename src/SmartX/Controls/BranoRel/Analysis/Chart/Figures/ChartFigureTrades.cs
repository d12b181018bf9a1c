/*
 * Marks the client's trades on the chart as half-transparent triangles, buys in one colour and
 * sells in another, and shows a pop-up for the trade under the mouse. Trades are kept sorted by
 * time. Each repaint walks the visible bars and the sorted trades together, placing each trade on
 * the bar whose close-time interval contains it: either at its price, or stacked below the bar's
 * low for buys and above its high for sells. OnMouseMove records the hovered bar and y, Paint
 * finds the matching triangle, and OnPaintComment draws the text for the trade that pass selected.
 * Colours, widths and visibility follow the shared ChartStyle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PelteTra;
using PelraTro.Collections;
using PelraTro.Model;
using SmartAssembly.Attributes;
using SmartX.Common.Helpers;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
    /// <summary>
    /// Сделки клиента
    /// </summary>
    [DoNotObfuscate]
    [Description("Сделки клиента")]
    internal class ChartFigureTrades : ChartFigure
    {
        public const string FigureName = "Сделки клиента";

        private readonly SolidBrush buyBrush;

        private readonly Pen buyPen;
        private readonly Pen buyPenSel;
        private readonly ChartFigureComment comment;
        private readonly SolidBrush sellBrush;

        private readonly Pen sellPen;
        private readonly Pen sellPenSel;
        /// <summary>
        /// Keyed by trade time ticks, one tick apart for trades with the same timestamp.
        /// </summary>
        private readonly SortedList<long, MyTrade> trades;
        /// <summary>
        /// Bar index under the mouse, from the last OnMouseMove; Paint compares it with each bar it
        /// draws.
        /// </summary>
        private int barIndexSel;

        private Color buyColor = Color.Lime;
        /// <summary>
        /// Result of the latest Paint; OnPaintComment draws only while it is true.
        /// </summary>
        private bool drawComment;
        private Color sellColor = Color.Coral;
        private MyTrade selectedTrade;
        /// <summary>
        /// True places each triangle at the trade's price; false stacks the triangles beside the
        /// bar.
        /// </summary>
        private bool showTradesByPrices;

        /// <summary>
        /// Bar centre of the hovered trade, set by Paint; with ySel it positions the pop-up.
        /// </summary>
        private int xSel;
        private int ySel;

        public ChartFigureTrades(bool showTradesByPrices) : base(FigureName)
        {
            this.showTradesByPrices = showTradesByPrices;
            trades = new SortedList<long, MyTrade>();
            buyBrush = new SolidBrush(Color.FromArgb(127, buyColor));
            buyPen = new Pen(buyColor);
            buyPenSel = new Pen(buyColor, 2);
            sellBrush = new SolidBrush(Color.FromArgb(127, sellColor));
            sellPen = new Pen(sellColor);
            sellPenSel = new Pen(sellColor, 2);
            comment = new ChartFigureComment("");
        }

        internal override bool Serializable => false;

        internal override bool Browsable => false;

        protected internal override void OnDestroy()
        {
            if (ChartBox?.ChartManager?.Style == null)
                return;
            ChartBox.ChartManager.Style.StyleChangedEvent -= OnStyleChanged;
        }

        internal override void SetChartBox(ChartBox chartBox)
        {
            base.SetChartBox(chartBox);
            OnStyleChanged(chartBox.ChartManager.Style, EventArgs.Empty);
            chartBox.ChartManager.Style.StyleChangedEvent += OnStyleChanged;
        }

        private void OnStyleChanged(object sender, EventArgs e)
        {
            var style = sender as ChartStyle;
            buyColor = style.BuyTrade;
            sellColor = style.SellTrade;
            buyPen.Color = buyColor;
            buyPenSel.Color = buyColor;
            // Fills use alpha 127, about half transparent, while outlines stay opaque; the plain
            // and selection pens both get TrdWidth.
            buyBrush.Color = Color.FromArgb(127, buyColor);
            buyPen.Width = style.TrdWidth;
            buyPenSel.Width = style.TrdWidth;
            sellPen.Color = sellColor;
            sellPenSel.Color = sellColor;
            sellBrush.Color = Color.FromArgb(127, sellColor);
            sellPen.Width = style.TrdWidth;
            sellPenSel.Width = style.TrdWidth;
            Visible = style.Trades;
        }

        internal void AddTrade(MyTrade trade)
        {
            // Another trade at the same time (a partial fill) goes one tick later; the same trade
            // delivered again replaces itself.
            long key = trade.datetime.Ticks;
            // Example: trade 1 is stored at time T; trade 2 at T finds trade 1 there and moves to
            // T+1; a repeat of trade 2 then finds itself at T+1 and overwrites it.
            while (trades.TryGetValue(key, out var known) && known.tradeno != trade.tradeno)
                key++;
            trades[key] = trade;
        }

        internal void Clear()
        {
            trades.Clear();
        }

        protected internal override void OnPaint(Graphics g)
        {
            drawComment = false;
            // Paint clears the flag first, so a pass that finds no hovered trade hides the pop-up.
            Paint(g, out drawComment);
        }

        protected internal override void OnPaintComment(Graphics g)
        {
            if (!drawComment)
                return;
            var amount = FormatHelper.ToNumericString(ChartBox.ChartManager.Symbol.GetVolumeFromLots(selectedTrade.amount));
            // Trades whose action is neither buy nor sell show no pop-up.
            if (selectedTrade.action == (int) MyTrade.TradeAction.Buy) //Buy
                comment.Text = "Buy Trade: \nAccount " + Program.DataManager.GetMasterPortfolio(selectedTrade.portfolio) + "\nPrice " +
                               FormatHelper.ToNumericString((float) selectedTrade.price, ChartBox.ChartManager.Symbol.DecimalDigits) + "\nVolume " + amount + "\nTime " +
                               selectedTrade.datetime.ToShortTimeString() + "\nDate " + selectedTrade.datetime.ToShortDateString();
            else if (selectedTrade.action == (int)MyTrade.TradeAction.Sell) //Sell
                comment.Text = "Sell Trade: \nAccount " + Program.DataManager.GetMasterPortfolio(selectedTrade.portfolio) + "\nPrice " +
                               FormatHelper.ToNumericString((float) selectedTrade.price, ChartBox.ChartManager.Symbol.DecimalDigits) + "\nVolume " + amount + "\nTime " +
                               selectedTrade.datetime.ToShortTimeString() + "\nDate " + selectedTrade.datetime.ToShortDateString();
            else
                //неизвестно
                return;
            DrawComment(g, comment, xSel, ySel, ContentAlignment.MiddleRight);
        }

        /// <summary>
        /// The cursor j0 only moves forward. Trades before the previous bar's close are skipped for
        /// good, and trades at or after the current bar's close wait for a later bar, so a trade
        /// belongs to bar i when prevClose &lt;= time &lt; bar close. The pass returns as soon as
        /// every stored trade has been consumed.
        /// </summary>
        private void Paint(Graphics g, out bool drawcom)
        {
            drawcom = false;
            if (trades.Count == 0)
                return;
            var manager = ChartBox.ChartManager;
            // Thicker outlines and hover detection apply when the figure is either selected or
            // under the mouse.
            var selected = this == manager.SelectedFigure || this == manager.SelectedFigureMouse;

            var j0 = 0;
            var start = manager.Position;
            var barWidth = manager.ZoomValues[manager.Zoom].BarWidth;
            var halfBarWidth = barWidth/2;
            var gp = GraphicsPath;
            IBarList bl = manager.Bars;
            for (var j = 0; j < Map.Length; j++)
            {
                if (j0 >= trades.Count)
                    return;
                int dvu = 0, dvd = 0;
                var i = start + j;
                // Bar 0 has no previous close to bound it, and slots past the end of the data are
                // skipped.
                if (i < 1 || i >= bl.Count)
                    continue;
                var prevClose = bl[i - 1].TicksClose;
                var point = Map[j];
                var bar = bl[i];
                for (var k = j0; k < trades.Count; k++)
                {
                    var trade = trades.Values[k];
                    if (trade.datetime.Ticks < prevClose)
                    {
                        j0 = k + 1;
                        continue;
                    }
                    if (trade.datetime.Ticks >= bar.TicksClose) //неправильно фиксировался трейд - получался на самой следующей свече
                        break;

                    var left = point - barWidth / 2;
                    var right = point + barWidth / 2;

                    float y0;
                    float y1;
                    switch (trade.action)
                    {
                        case (int)MyTrade.TradeAction.Buy: //ASK
                            // In stacked mode, buys in the same bar are counted in dvu. Example
                            // with halfBarWidth 4: the third buy has dvu 2, so its apex is
                            // 2*(2+4)+5 = 17 pixels below the bar's low and its base 4 pixels
                            // further down.
                            y0 = showTradesByPrices ? ChartBox.GetY((float)trade.price) : ChartBox.GetY(bar.Low) + dvu*(2 + halfBarWidth)+5;
                            y1 = y0 + halfBarWidth;
                            var pts = new[] { new PointF(point, y0), new PointF(left, y1), new PointF(right, y1) };
                            g.FillPolygon(buyBrush, pts);
                            g.DrawPolygon(selected ? buyPenSel : buyPen, pts);
                            //path
                            gp.StartFigure();
                            gp.AddPolygon(pts);
                            gp.CloseFigure();
                            //mouse pointed
                            if (selected && barIndexSel == i && CheckY(ySel, y0, y1))
                            {
                                xSel = (int) point;
                                drawcom = true;
                                selectedTrade = trade;
                            }
                            dvu++;

                            break;

                        case (int)MyTrade.TradeAction.Sell: //BID
                            // Sells mirror buys above the high: the apex is at y0, the base is
                            // halfBarWidth higher, and the count is kept in dvd.
                            y0 = showTradesByPrices ? ChartBox.GetY((float)trade.price) : ChartBox.GetY(bar.High) - dvd*(2 + halfBarWidth)-5;
                            y1 = y0 - halfBarWidth;
                            pts = new[] { new PointF(point, y0), new PointF(left, y1), new PointF(right, y1) };
                            g.FillPolygon(sellBrush, pts);
                            g.DrawPolygon(selected ? sellPenSel : sellPen, pts);
                            //path
                            gp.StartFigure();
                            gp.AddPolygon(pts);
                            gp.CloseFigure();
                            //mouse pointed
                            if (selected && barIndexSel == i && CheckY(ySel, y1, y0))
                            {
                                xSel = (int) point;
                                drawcom = true;
                                selectedTrade = trade;
                            }
                            dvd++;

                            break;
                    }
                    // Trades with any other action are not drawn but are still consumed.
                    j0 = k + 1;
                }
            }
        }

        /// <summary>
        /// Inclusive range in screen coordinates, where up is the smaller y.
        /// </summary>
        private bool CheckY(int sel, float up, float down)
        {
            return sel >= up && sel <= down;
        }

        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            barIndexSel = GetSelectedBarIndex(e.Location);
            ySel = e.Y;
        }

        public void SetMode(bool showTradesByPrice)
        {
            // Only changes the mode; the next repaint applies it.
            showTradesByPrices = showTradesByPrice;
        }
    }
}
