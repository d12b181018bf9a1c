/*
 * Draws a client's open position as a dotted horizontal line across the chart at the position's
 * average price, with a price label on the vertical scale and a pop-up while the mouse is over it.
 * Colours, line width and visibility come from the chart manager's ChartStyle. SetChartBox applies
 * the current style and subscribes to its change event, SetPos reapplies it when a new position
 * arrives, and OnDestroy unsubscribes. The figure is unique and is neither serialized nor
 * browsable.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PelteTra;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Common.Helpers;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
    [DoNotObfuscate]
    [Description("Открытая позиция клиента")]
    internal class ChartFigureOpenPos : ChartFigure
    {
        private readonly ChartFigureComment comment;

        private readonly SolidBrush infoBackBrush;

        private readonly SolidBrush infoForeBrush;
        private readonly Pen linePen;

        private readonly StringFormat sformat;

        private Color infoForeColor;
        private Color lineColor;
        /// <summary>
        /// Last mouse location seen by OnMouseMove; the pop-up is anchored there.
        /// </summary>
        private Point mouseposition;

        private OpenPos pos;

        public ChartFigureOpenPos() : base(L.T("Открытая позиция клиента"))
        {
            lineColor = Color.Red;
            linePen = new Pen(lineColor, 2) { DashStyle = DashStyle.Dot };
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
            Unique = true;
        }

        internal override bool Serializable => false;

        internal override bool Browsable => false;

        /// <summary>
        /// Stores the position and, once the figure sits on a chart that has a style, recolours it
        /// for the position's side; before that, SetChartBox applies the style when the figure is
        /// attached.
        /// </summary>
        internal void SetPos(OpenPos setpos)
        {
            pos = setpos;
            if (ChartBox?.ChartManager?.Style == null)
                return;
            OnStyleChanged(ChartBox.ChartManager.Style, null);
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
        /// Runs both directly and as the style's event handler, so sender must be the ChartStyle.
        /// Long positions take the buy-trade colour and short ones the sell-trade colour; any other
        /// type keeps the previous colour. That colour feeds the line pen and the label background,
        /// TextColor feeds the label text, and the Positions flag decides visibility.
        /// </summary>
        private void OnStyleChanged(object sender, EventArgs e)
        {
            var style = sender as ChartStyle;
            if (pos.type == OpenPos.OpenType.Long)
                lineColor = style.BuyTrade;
            else if (pos.type == OpenPos.OpenType.Short)
                lineColor = style.SellTrade;
            linePen.Color = lineColor;
            infoBackBrush.Color = lineColor;
            infoForeColor = style.TextColor;
            infoForeBrush.Color = infoForeColor;
            linePen.Width = style.PosWidth;
            Visible = style.Positions;
        }

        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            mouseposition = e.Location;
        }

        protected internal override void OnPaintVerticalScale(Graphics g)
        {
            if (g == null)
                return;
            // The label box is the scale width less the 2-pixel tick, Dh minus 3 high, and
            // vertically centred on the price's y coordinate.
            var width = ChartBox.VerticalScaleSize.Width - 2;
            var height = ChartBox.Dh - 3;
            var pr = (float) pos.averagePrice;
            var y = ChartBox.GetY(pr);
            g.DrawLine(linePen, 0, y, 2, y);
            g.FillRectangle(infoBackBrush, 2, y - height / 2, width, height);
            g.DrawString(FormatHelper.ToNumericString(pr, ChartBox.DecimalDigits), ChartManager.TextFont, infoForeBrush, new RectangleF(2, y - height / 2, width, height), sformat);
        }

        protected internal override void OnPaint(Graphics g)
        {
            if (g == null)
                return;
            var pr = (float) pos.averagePrice;
            var y = ChartBox.GetY(pr);
            var x = 0;
            var x2 = ChartBox.Width;
            // The line spans the full chart width at the average price; the same segment is also
            // added to GraphicsPath as a closed figure of its own.
            g.DrawLine(linePen, x, y, x2, y);
            var gp = GraphicsPath;
            gp.StartFigure();
            gp.AddLine(x, y, x2, y);
            gp.CloseFigure();
        }

        protected internal override void OnPaintComment(Graphics g)
        {
            // Only the figure currently under the mouse draws its pop-up.
            if (ChartBox.ChartManager.SelectedFigureMouse != this)
                return;
            var priceText = FormatHelper.ToNumericString((float) pos.averagePrice, ChartBox.ChartManager.Symbol.DecimalDigits);
            var side = MStringBuilder.GetPositionSideString(pos.type);
            // Position amounts are converted with GetVolumeFromQuantity, while orders and trades
            // use lots.
            var amountText = FormatHelper.ToNumericString(ChartBox.ChartManager.Symbol.GetVolumeFromQuantity(pos.amount));
            comment.Text = side + " Position: \nAccount " + Program.DataManager.GetMasterPortfolio(pos.portfolio) + "\nPrice " + priceText + "\nAmount " + amountText;
            DrawComment(g, comment, mouseposition.X, mouseposition.Y, ContentAlignment.MiddleRight);
        }
    }
}
