/*
 * Draws single prices as dotted horizontal lines across the chart, with a coloured label showing
 * the price on the vertical scale. The abstract base does the drawing, and each subclass supplies
 * a price and a colour through OnPaint and OnPaintVerticalScale. ChartFigureBidAsk draws bid and
 * ask values pushed in through SetBidAsk. ChartFigureLastPrice takes the close of the last bar and
 * colours it the same way ChartFigureBar colours a rising or falling bar. A price that is NaN or
 * not above zero draws nothing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using PelteTra;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Common.Helpers;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
    /// <summary>
    /// A price drawn as a dotted line across the chart with its value marked on the price scale.
    /// </summary>
    internal abstract class ChartFigurePriceLine : ChartFigure
    {
        /// <summary>
        /// A single format shared by all labels centres the text on one line within the label
        /// rectangle.
        /// </summary>
        private static readonly StringFormat Sformat = new StringFormat
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center,
            FormatFlags = StringFormatFlags.NoWrap
        };

        protected ChartFigurePriceLine(string name)
            : base(name)
        {
            // Every price line is created with EnableScale off.
            EnableScale = false;
        }

        protected Security Security { get; private set; }

        /// <summary>
        /// Both this and BarsLoaded store the security and repaint.
        /// </summary>
        internal void SetSecurity(Security security)
        {
            Security = security;
            Invalidate();
        }

        internal void BarsLoaded(Security security)
        {
            Security = security;
            Invalidate();
        }

        protected void PaintLine(Graphics g, float price, Color color)
        {
            // NaN (no price yet) and zero or negative prices are skipped.
            if (float.IsNaN(price) || price <= 0) return;
            int y = ChartBox.GetY(price);
            using (var pen = new Pen(color) { DashStyle = DashStyle.Dot })
                g.DrawLine(pen, 0, y, ChartBox.Width, y);
        }

        protected void PaintLabel(Graphics g, float price, Color color)
        {
            if (float.IsNaN(price) || price <= 0) return;
            int y = ChartBox.GetY(price);
            // The label is Dh - 3 pixels high and centred on the price's y. It spans the scale
            // width with a 2-pixel margin on each side.
            int height = ChartBox.Dh - 3;
            var rect = new RectangleF(2, y - height / 2, ChartBox.VerticalScaleSize.Width - 4, height);
            using (var brush = new SolidBrush(color))
                g.FillRectangle(brush, rect);
            // The same digit count is passed twice to ToNumericString.
            g.DrawString(FormatHelper.ToNumericString(price, ChartBox.DecimalDigits, ChartBox.DecimalDigits),
                ChartManager.TextFont, Brushes.Black, rect, Sformat);
        }
    }

    /// <summary>
    /// The best bid and ask as two lines; ChartManager subscribes to quotes while it is shown.
    /// </summary>
    [DoNotObfuscate]
    [Description("Бид и Аск")]
    internal class ChartFigureBidAsk : ChartFigurePriceLine
    {
        /// <summary>
        /// Both prices are NaN until the first SetBidAsk, so neither line is drawn before then.
        /// </summary>
        private float bid = float.NaN;
        private float ask = float.NaN;

        public ChartFigureBidAsk(string name)
            : base(name)
        {
            // A new figure starts with the colour scheme's bid and ask colours.
            UpdateStyle();
        }

        [DisplayName("Цвет бида"), Description("Цвет линии бида")]
        public Color BidColor { get; set; }

        [DisplayName("Цвет аска"), Description("Цвет линии аска")]
        public Color AskColor { get; set; }

        /// <summary>
        /// Passing NaN or 0 for either price hides its line.
        /// </summary>
        internal void SetBidAsk(float newBid, float newAsk)
        {
            bid = newBid;
            ask = newAsk;
            Invalidate();
        }

        /// <summary>
        /// Back to the colours of the colour scheme.
        /// </summary>
        internal void UpdateStyle()
        {
            BidColor = ColorThemeManager.BidColor;
            AskColor = ColorThemeManager.AskColor;
        }

        protected internal override void OnPaint(Graphics g)
        {
            PaintLine(g, bid, BidColor);
            PaintLine(g, ask, AskColor);
        }

        protected internal override void OnPaintVerticalScale(Graphics g)
        {
            PaintLabel(g, bid, BidColor);
            PaintLabel(g, ask, AskColor);
        }

        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            nodeManager.SetAttribute("BidColor", BidColor);
            nodeManager.SetAttribute("AskColor", AskColor);
        }

        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            // The current colours serve as defaults for missing attributes.
            BidColor = nodeManager.GetAttributeColor("BidColor", BidColor);
            AskColor = nodeManager.GetAttributeColor("AskColor", AskColor);
        }
    }

    /// <summary>
    /// The close of the last bar as a line, in the colour of a rising or falling last bar.
    /// </summary>
    [DoNotObfuscate]
    [Description("Текущая цена")]
    internal class ChartFigureLastPrice : ChartFigurePriceLine
    {
        public ChartFigureLastPrice(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Returns false when there are no bars. Otherwise it gives the last close, in the style's
        /// up colour when that close is not below the open and in the down colour otherwise.
        /// </summary>
        private bool GetLast(out float price, out Color color)
        {
            price = float.NaN;
            color = Color.Empty;
            var bars = ChartBox?.ChartManager.Bars;
            if (bars == null || bars.Count == 0) return false;
            var last = bars.Last;
            price = last.Close;
            var style = ChartBox.ChartManager.Style;
            color = last.Close >= last.Open ? style.BarUpColor : style.BarDownColor;
            return true;
        }

        protected internal override void OnPaint(Graphics g)
        {
            if (GetLast(out float price, out Color color))
                PaintLine(g, price, color);
        }

        protected internal override void OnPaintVerticalScale(Graphics g)
        {
            if (GetLast(out float price, out Color color))
                PaintLabel(g, price, color);
        }
    }
}
