/*
 * Shows one of the client's working orders as a horizontal line anchored to a single chart point,
 * and lets the user drag it to a new price. SetOrder places the anchor at the price that triggers
 * the order. The mouse handlers track whether the line was really dragged. On mouse-up, MoveOrder
 * checks the rounded target price, asks for confirmation, and then sends either a move request,
 * answered through OnOrderMoved, or a cancel with the target kept in NewPrice. restrictSet ties
 * these steps together: while it is set, updates of an unchanged order are ignored, so they do not
 * pull the held line back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PelteTra;
using PelraTro.Collections;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Common.PortfolioCalculator;
using SmartX.Controls.BranoRel.Analysis.Chart.Objects;
using SmartX.Properties;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
    [DoNotObfuscate]
    [Description("Заявки клиента")]
    [System.ComponentModel.Browsable(false)]
    internal class ChartFigureOrder : ChartObject
    {
        private readonly ChartFigureComment comment;

        private readonly SolidBrush infoBackBrush;

        private readonly SolidBrush infoForeBrush;
        private readonly Pen linePen;
        private readonly Pen linePenSel;
        /// <summary>
        /// NewStopPrice always returns this value.
        /// </summary>
        private const double NewStopPriceDefault = -1;
        private readonly StringFormat sformat;

        private bool enableMove;
        private float effectivePrice = float.NaN;
        private Color infoForeColor;
        private Point lastMdPoint = Point.Empty;

        private Color lineColor;
        private Point mouseposition;

        private MyOrder order;
        /// <summary>
        /// Set only when a move is carried out by cancelling the order; while it is positive,
        /// MoveOrder refuses any further drag.
        /// </summary>
        private double newPrice = -1;
        /// <summary>
        /// True while this figure is selected during mouse moves or a move request is waiting for
        /// its answer. It is cleared when a new order version arrives, when the line is reset, or
        /// when the move callback returns.
        /// </summary>
        private bool restrictSet;

        public ChartFigureOrder(string name)
            : base(name, new CoPointManagerPoint())
        {
            lineColor = Color.Red;
            linePen = new Pen(lineColor);
            linePenSel = new Pen(lineColor, 2);
            infoForeColor = Color.Black;
            infoBackBrush = new SolidBrush(lineColor);
            infoForeBrush = new SolidBrush(infoForeColor);
            sformat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoWrap
            };
            comment = new ChartFigureComment("");
            TypeName = "Заявки клиента";
            Unique = true;
        }

        public double NewPrice
        {
            get { return newPrice; }
        }

        public double NewStopPrice
        {
            get { return NewStopPriceDefault; }
        }
        

        internal override bool Serializable => false;

        internal override bool Browsable => false;

        /// <summary>
        /// Skipped only while restrictSet is on and the version is unchanged, so a real change of
        /// the order always overrides a drag in progress. Limit, iceberg and linked-limit orders
        /// sit at their limit price; stop-limit and stop-market orders sit at their stop price; any
        /// other type gets NaN. The first call creates the anchor point, and later calls only move
        /// it.
        /// </summary>
        internal void SetOrder(MyOrder setorder)
        {
            if (restrictSet && CheckOrderNotChanged(setorder))
                return;
            restrictSet = false;
            order = setorder;
            float prc;
            switch (order.type)
            {
                case MyOrder.OrderType.Limit:
                case MyOrder.OrderType.Iceberg:
                case MyOrder.OrderType.LinkedLimit:
                    prc = (float) order.price;
                    break;
                case MyOrder.OrderType.StopLimit:
                case MyOrder.OrderType.StopMarket:
                    prc = (float) order.priceStop;
                    break;
                default:
                    prc = float.NaN;
                    break;
            }
            effectivePrice = prc;
            if (CoPoints[0] == null)
                CoPoints.Create(-1, prc);
            else
                CoPoints[0].Price = prc;
        }

        private bool CheckOrderNotChanged(MyOrder checkorder)
        {
            return order.version == checkorder.version;
        }

        /// <summary>
        /// Callback of DataManager.MoveOrder. It acts only for this order id and only while
        /// restrictSet is still set. Clearing the flag first lets the SetOrder below take effect,
        /// which snaps the line back to the order's price when the move failed. In both cases the
        /// figure is deselected and the chart repainted.
        /// </summary>
        private void OnOrderMoved(long id, long markOrderId, bool succeded, string message)
        {
            if (order.id == id && restrictSet)
            {
                restrictSet = false;
                if (!succeded)
                {
                    SetOrder(order);
                    UnmanagedMethods.ShowMessage(message, "Move", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                if (ChartBox.ChartManager.SelectedFigure == this)
                    ChartBox.ChartManager.SelectedFigure = null;
                ChartBox.ChartManager.Invalidate();
            }
        }

        internal override void SetChartBox(ChartBox chartBox)
        {
            base.SetChartBox(chartBox);
            OnStyleChanged(chartBox.ChartManager.Style, EventArgs.Empty);
            chartBox.ChartManager.Style.StyleChangedEvent += OnStyleChanged;
        }

        protected internal override void OnDestroy()
        {
            if (ChartBox?.ChartManager?.Style == null)
                return;
            ChartBox.ChartManager.Style.StyleChangedEvent -= OnStyleChanged;
        }

        /// <summary>
        /// Orders with an id below 1 are left unstyled. Limit orders take the buy- or sell-limit
        /// colour by action, and stop-limit and stop-market orders take the stop colours; other
        /// types, such as iceberg or linked orders, keep their previous colour. Only linePen takes
        /// OrdWidth, so the selection pen keeps its 2-pixel width.
        /// </summary>
        private void OnStyleChanged(object sender, EventArgs e)
        {
            var style = sender as ChartStyle;
            if (order.id < 1)
                return;
            if (order.type == MyOrder.OrderType.Limit)
            {
                if (order.action == MyOrder.OrderAction.Buy || order.action == MyOrder.OrderAction.BuyCover)
                    lineColor = style.BuyLimit;
                else if (order.action == MyOrder.OrderAction.Sell || order.action == MyOrder.OrderAction.SellShort)
                    lineColor = style.SellLimit;
            }
            else if (order.type == MyOrder.OrderType.StopLimit || order.type == MyOrder.OrderType.StopMarket)
            {
                if (order.action == MyOrder.OrderAction.Buy || order.action == MyOrder.OrderAction.BuyCover)
                    lineColor = style.BuyStop;
                else if (order.action == MyOrder.OrderAction.Sell || order.action == MyOrder.OrderAction.SellShort)
                    lineColor = style.SellStop;
            }
            linePen.Color = lineColor;
            linePenSel.Color = lineColor;
            infoBackBrush.Color = lineColor;
            infoForeColor = style.TextColor;
            infoForeBrush.Color = infoForeColor;
            linePen.Width = style.OrdWidth;
            Visible = style.Orders;
            SetAnchorColor(lineColor);
        }

        /// <summary>
        /// A drag counts only once the left button has carried the mouse more than 2 pixels
        /// vertically away from the line at effectivePrice. The flag then stays on until the next
        /// mouse-down.
        /// </summary>
        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            mouseposition = e.Location;
            // restrictSet mirrors selection here, so order updates stop moving the line while the
            // user is holding it.
            restrictSet = ChartBox.ChartManager.SelectedFigure == this;
            if (e.Button == MouseButtons.Left && Math.Abs(e.Y - ChartBox.GetY(effectivePrice)) > 2)
                enableMove = true;
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            // The drag flag is cleared before the base handler runs, so a plain click cannot move
            // the order.
            lastMdPoint = new Point(e.X, e.Y);
            enableMove = false;
            base.OnMouseDown(e);
        }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            System.Diagnostics.Trace.TraceInformation("ChartFigureOrder mouse up: ");
            base.OnMouseUp(e);
            if (this != ChartBox.ChartManager.SelectedFigure)
                return;
            DoOnMouseUp(e);
        }

        /// <summary>
        /// shouldReset stays true unless MoveOrder actually sent a request. In that case the line
        /// snaps back to the order's own price and the chart repaints. Orders with an id of 0 or
        /// below always snap back.
        /// </summary>
        private void DoOnMouseUp(MouseEventArgs e)
        {
            var shouldReset = true;
            if (order.id > 0)
            {
                var r = MoveOrder(e, out shouldReset);
                System.Diagnostics.Trace.TraceInformation("MoveOder: [{0}]; [{1}]", r, shouldReset);
            }
            //restricted if fail
            if (shouldReset)
            {
                restrictSet = false;
                SetOrder(order);
                ChartBox.ChartManager.Invalidate();
            }
        }

        internal void CancelOrder()
        {
            // Nothing happens for orders without a positive id, or when confirmation is enabled
            // and the user does not press OK.
            if (order.id <= 0)
                return;
            if (Settings.Default.ConfimOrders && UnmanagedMethods.ShowMessage(MStringBuilder.GetCancelOrderQuestion(order), "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;
            Program.DataManager.CancelOrder(order.portfolio, order.id, order.exchange, order.security, order.type);
        }

        /// <summary>
        /// Returns 0, or a negative code for the step that stopped the move; shouldReset becomes
        /// false only after a request has been sent. The codes are: -1 a cancel-based move is
        /// already pending; -2 no anchor; -3 not dragged, or moved less than half a step; -4 or -7
        /// within one step of the current limit or stop price; -5 exchange not open; -6 or -8
        /// refused by a check or a dialog.
        /// </summary>
        private int MoveOrder(MouseEventArgs e, out bool shouldReset)
        {
            shouldReset = true;
            if (newPrice > 0)
                return -1;
            if (CoPoints[0] == null)
                return -2;
            var step = (decimal)ChartBox.ChartManager.Symbol.MinStep;
            // The drop price is the manager's priceMoveFigure rounded to the symbol's minimum
            // step.
            var mousePrice = PortfolioCalculator.RoundPrice((decimal) ChartBox.ChartManager.priceMoveFigure, step);
            // new decimal(5, 0, 0, false, 1) is 0.5, so the threshold is half a step. Example:
            // with step 0.01, effective price 100.00 and a rounded drop price of 100.00, the
            // difference is 0, below 0.005, so the move is ignored.
            if (!enableMove || Math.Abs(mousePrice - (decimal) effectivePrice) < new decimal(5, 0, 0, false, 1)*step)
                return -3;
            if (order.type == MyOrder.OrderType.Limit)
            {
                if (Math.Abs(mousePrice-(decimal) order.price)< step)
                    return -4;
                var quote = Program.DataManager.GetLastQuote(order.security);
                // Moving an active limit order is refused when a last price exists and the
                // exchange status is not Opened; pending orders are exempt from this check.
                if (quote.last > 0 && quote.status != PelviZa.SecurityProperty.ExchangeStatus.Opened
                    && order.state != PelteTra.MyOrder.OrderState.Pending)
                {
                    UnmanagedMethods.ShowMessage(L.T("Перемещение активных заявок во внеторговый период запрещено!"), "Move", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return -5;
                }
                string error;
                bool ask;
                // A failed price-variation check either asks Yes/No, where Yes continues without
                // the usual confirmation dialog, or only informs the user and stops.
                if (!SecurityHelper.CheckPriceVariation(order.action, Program.DataManager.GetSymbol(order.security), (double)mousePrice, out error, out ask, true))
                {
                    if (ask)
                    {
                        if (UnmanagedMethods.ShowMessage(error, "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                            DialogResult.No)
                            return -6;
                    }
                    else
                    {
                        UnmanagedMethods.ShowMessage(error, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return -6;
                    }
                }
                else if (Settings.Default.ConfimOrders &&
                    UnmanagedMethods.ShowMessage(L.T("Изменить цену заявки на ") + mousePrice + "?", "Move",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    return -6;
                shouldReset = false;
                // Matrix mode and the RTS_FUT exchange get a direct move request. Elsewhere the
                // target is stored in newPrice and the order is cancelled, and no OnOrderMoved
                // callback is registered for that path.
                if (Program.DataManager.Matrix || order.exchange == "RTS_FUT")
                    Program.DataManager.MoveOrder(order.portfolio, order.id, (double)mousePrice, 0, OnOrderMoved);
                else
                {
                    newPrice = (double) mousePrice;
                    Program.DataManager.CancelOrder(order.portfolio, order.id, order.exchange, order.security, order.type);
                }
            }
            else if (order.type == MyOrder.OrderType.StopLimit)
            {
                // Reached only for stop-limit orders, which move their stop price.
                if (Math.Abs(mousePrice - (decimal)order.priceStop) < step)
                    return -7;
                if (Settings.Default.ConfimOrders &&
                    UnmanagedMethods.ShowMessage(
                        L.T("Изменить стоп-цену заявки с ") + order.priceStop + L.T(" на ") + mousePrice + "?", "Move",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    return -8;
                shouldReset = false;
                Program.DataManager.MoveOrder(order.portfolio, order.id, (double)mousePrice, 0, OnOrderMoved);
            }
            // Stop-market, iceberg and other order types reach this point without sending a
            // request, so shouldReset is still true and the line snaps back.
            return 0;
        }

        /// <summary>
        /// While the figure is selected and the mouse is within 4 pixels of the line, a dot marks
        /// the mouse's x on the line, and that point is kept in lastMdPoint.
        /// </summary>
        protected internal override void OnPaint(Graphics g)
        {
            base.OnPaint(g);
            if (CoPoints[0] != null && ChartBox.ChartManager.SelectedFigure == this)
            {
                var mousePoint = ChartBox.MousePosition();
                var y = CoPoints[0].Y;
                if (Math.Abs(mousePoint.Y - y) < 4)
                {
                    lastMdPoint = new Point(mousePoint.X, y);
                    PaintDot(g, lastMdPoint);
                }
            }
        }

        protected internal override void OnPaintVerticalScale(Graphics g)
        {
            if (g == null)
                return;
            var cop = GetCoPoint(0);
            if (cop == null)
                return;
            var width = ChartBox.VerticalScaleSize.Width - 2;
            var height = ChartBox.Dh - 3;
            // The label follows the anchor point's price rather than effectivePrice.
            var y = ChartBox.GetY(cop.Price);
            g.DrawLine(linePen, 0, y, 2, y);
            g.FillRectangle(infoBackBrush, 2, y - height / 2, width, height);
            g.DrawString(FormatHelper.ToNumericString(cop.Price, ChartBox.DecimalDigits), ChartManager.TextFont,
                infoForeBrush, new RectangleF(2, y - height / 2, width, height), sformat);
        }

        protected override void OnPaintObject(Graphics g)
        {
            var cop = GetCoPoint(0);
            if (cop == null)
                return;
            var y = ChartBox.GetY(cop.Price);
            var x = 0;
            var x2 = ChartBox.Width;
            // The 2-pixel pen marks the order that is under the mouse.
            var pen = ChartBox.ChartManager.SelectedFigureMouse == this ? linePenSel : linePen;
            g.DrawLine(pen, x, y, x2, y);
            //path
            var gp = GraphicsPath;
            gp.StartFigure();
            gp.AddLine(x, y, x2, y);
            gp.CloseFigure();
        }

        protected internal override void OnPaintComment(Graphics g)
        {
            if (ChartBox.ChartManager.SelectedFigureMouse != this)
                return;
            // The amount is converted from lots. Linked limit and linked market orders add a line
            // with their trigger condition, and time and date close the text.
            var priceText = MStringBuilder.GetOrderPriceStrEng(order.type, order.price, order.priceStop);
            var side = MStringBuilder.GetOrderSideString(order.action);
            var amountText = FormatHelper.ToNumericString(ChartBox.ChartManager.Symbol.GetVolumeFromLots(order.amount));
            comment.Text = side + " Order: \nAccount " + Program.DataManager.GetMasterPortfolio(order.portfolio) + "\n" + priceText + "\nAmount " + amountText + "\n";
            if (order.type == MyOrder.OrderType.LinkedLimit || order.type == MyOrder.OrderType.LinkedMarket)
                comment.Text += "IF " + order.condSecurity + " " + (order.cond == MyOrder.OrderCond.GreaterEqual ? ">=" : "<=") + " " + order.condVal + "\n";
            comment.Text += "Time " + order.dateTime.ToShortTimeString() + "\nDate " + order.dateTime.ToShortDateString();
            DrawComment(g, comment, mouseposition.X, mouseposition.Y, ContentAlignment.MiddleRight);
        }
    }
}
