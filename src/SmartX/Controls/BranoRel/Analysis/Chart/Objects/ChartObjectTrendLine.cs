/*
 * A trend-line chart figure that draws a segment between two anchor points, optionally extends it
 * past the second point, and adds the same segment to GraphicsPath. It keeps its own normal and
 * wider pens and a brush. Setting LineColor updates all of them and the anchors, and it also
 * writes the shared style's TrendLineColor. While this figure is being placed with the mouse,
 * SetColorLine rebuilds the pens from that shared color. The mouse handlers store the pointer
 * position and button state, which the tooltip comment uses. The template save and load methods
 * keep color, width, dash style and the vector flag under matching attribute names.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Common.Helpers;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Objects
{
    /// <summary>Линия
    /// </summary>
    [DoNotObfuscate]
    [Description("Линия тренда")]
    internal class ChartObjectTrendLine : ChartObjectLine
    {
        private int xSel, ySel;
        private bool mouseDown;
        /// <summary>
        /// Not readonly because SetColorLine replaces both pens with new ones.
        /// </summary>
        private Pen linePen;
        private Pen linePenSel;

        /// <summary>
        /// Only its color is kept in sync here; painting in this class does not use it.
        /// </summary>
        private readonly SolidBrush brush;

        /// <summary>Линия тренда
        /// </summary>
        /// <param name="name">Имя</param>
        public ChartObjectTrendLine(string name)
            : base(name, true)
        {
            Cursor_type = "COTrendLine";
            TypeName = "Линия тренда";
            // Red by default; OnPaintObject resets the pen widths on every paint.
            linePen = new Pen(Color.Red, 1);
            linePenSel = new Pen(Color.Red, 2);
            brush = new SolidBrush(Color.Red);
        }


        /// <summary>Нарисовать обект
        /// </summary>
        /// <param name="g"></param>
        protected override void OnPaintObject(Graphics g)
        {
            // Get current "co_point"
            CoPoint current = GetCoPoint(1);

            // Set first point
            if (current == null) return;
            // Screen X comes from the bar index: (BarIndex − Position) × Deltax + Dx. For bar 105,
            // Position 100, Deltax 8 and Dx 4, this gives 5×8+4 = 44. Y is the stored pixel value.
            var point1X = (int)Math.Round((CoPoints[0].BarIndex - ChartBox.ChartManager.Position) * ChartBox.Deltax + ChartBox.Dx);
            
            int point1Y = CoPoints[0].Y;


            // Set second point
            int point2X = (int)Math.Round((current.BarIndex - ChartBox.ChartManager.Position) * ChartBox.Deltax + ChartBox.Dx);
            int point2Y = current.Y;


            // create the vector trend line
            int lenHor = IsVectorInternal ? 2 : 0;
            // With the vector flag on, the end moves twice the segment's length beyond point 2.
            // For p1 (10,50) and p2 (30,40), the end becomes (70,20), three times the original
            // length from p1. With the flag off, lenHor is 0 and the end stays at point 2.
            int vectorX = point2X + (point2X - point1X) * lenHor;
            int vectorY = point2Y + (point2Y - point1Y) * lenHor;


            // Runs before the width and dash settings because it may swap in new pens that still
            // have the default widths.
            SetColorLine();
            linePen.Width = LineWidth;
            // The pen used while the mouse is over the figure is one pixel wider than LineWidth.
            linePenSel.Width = LineWidth + 1;
            linePen.DashStyle = linePenSel.DashStyle = LineDashStyle;
            // A wider pen while this figure is the one under the mouse.
            var l = ChartBox.ChartManager.SelectedFigureMouse == this ? linePenSel : linePen;
            g.DrawLine(l, point1X, point1Y, vectorX, vectorY);

            // Set graphic path
            GraphicsPath.StartFigure();
            // Receives the same segment as the one drawn, including any extension.
            GraphicsPath.AddLine(point1X, point1Y, vectorX, vectorY);
            GraphicsPath.CloseFigure();
        }

        private void SetColorLine()
        {
            // Acts only while this object is being added with the mouse. An empty or fully
            // transparent style color falls back to red, and that red is written back into the
            // shared style.
            if (ChartBox.ChartManager.Status == ChartManagerStatus.AddObjectFromMouse && ChartBox.ChartManager.MouseType == this)
            {
                if (ChartBox.ChartManager.Style.TrendLineColor.IsEmpty || ChartBox.ChartManager.Style.TrendLineColor == Color.FromArgb(0, 0, 0, 0))
                {
                    ChartBox.ChartManager.Style.TrendLineColor = Color.Red;
                }

                // New pens with widths 1 and 2; OnPaintObject then overrides these widths with
                // LineWidth.
                linePen = new Pen(ChartBox.ChartManager.Style.TrendLineColor, 1);
                linePenSel = new Pen(ChartBox.ChartManager.Style.TrendLineColor, 2);
            }
        }

        /// <summary>Нарисовать комментарий
        /// </summary>
        /// <param name="graphics"></param>
        protected internal override void OnPaintComment(Graphics graphics)
        {
            // The comment is hidden while a mouse button is held on the figure.
            if (mouseDown) return;
            var comment = new ChartFigureComment("");
            var pnt = new Point {X = CoPoints[1].X, Y = CoPoints[1].Y};
            var idx = GetSelectedBarIndex(pnt);
            var bar = ChartBox.ChartManager.Bars[idx];
            var time = bar.TimeClose;
            // Inclusive bar count between the stored start bar and the bar under point 2's pixel
            // position, e.g. bars 3 and 7 give 5.
            var barCount = Math.Abs(idx - CoPoints[0].BarIndex) + 1;

            comment.Text = "Trend line: " + FormatHelper.ToIntString(barCount) + " bars\n\n";
            comment.Text += "Point 1:\n";
            comment.Text += "  Time " + CoPoints[0].Time.ToShortDateString() + " " +
                            CoPoints[0].Time.ToShortTimeString() + "\n";
            comment.Text += "  Price " + FormatHelper.ToNumericString(CoPoints[0].Price, ChartBox.DecimalDigits) + "\n\n";
            comment.Text += "Point 2:\n";
            comment.Text += "  Time " + time.ToShortDateString() + " " + time.ToShortTimeString() +
                            "\n";

            // The price is recomputed from the Y pixel rather than taken from a stored price.
            comment.Text += "  Price " + FormatHelper.ToNumericString(ChartBox.GetPrice(CoPoints[1].Y), ChartBox.DecimalDigits);

            DrawComment(graphics, comment, xSel, ySel, ContentAlignment.MiddleCenter);
        }


        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            xSel = e.X;
            ySel = e.Y;
        }


        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            mouseDown = true;
            base.OnMouseDown(e);
        }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            mouseDown = false;
            base.OnMouseUp(e);
        }
        /// <summary>Цвет линии
        /// </summary>
        [Category("Style")]
        [DisplayName("Цвет")]
        [Description("Цвет линии")]
        public Color LineColor
        {
            get { return linePen.Color; }
            set
            {
                // Updating both pens keeps the normal and the under-mouse drawing in the same
                // color.
                linePen.Color = value;
                linePenSel.Color = value;
                brush.Color = value;
                SetAnchorColor(value);
                // Writing to the shared style means SetColorLine picks up this color the next time
                // a line is added with the mouse. When no ChartBox or manager is attached, only
                // this object changes.
                if (ChartBox != null && ChartBox.ChartManager != null)
                    ChartBox.ChartManager.Style.TrendLineColor = value;
            }
        }

        /// <summary>Толщина линии
        /// </summary>
        [Category("Style")]
        [DisplayName("Толщина")]
        [Description("Толщина линии")]
        public int Width
        {
            get { return LineWidth; }
            set { LineWidth = value; }
        }
        /// <summary>Вид линии
        /// </summary>
        [Category("Style")]
        [DisplayName("Стиль")]
        [Description("Стиль линии")]
        public DashStyle DashStyle
        {
            get { return LineDashStyle; }
            set { LineDashStyle = value; }
        }
        /// <summary>Увеличить длину линии тренда
        /// </summary>
        [Category("Style")]
        [DisplayName("Вектор")]
        [Description("Увеличение длины линии тренда")]
        public bool IsVector
        {
            get { return IsVectorInternal; }
            set { IsVectorInternal = value; }
        }

        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            // The attribute names here must match those read in OnLoadTemplate.
            nodeManager.SetAttribute("LineColor", LineColor);
            nodeManager.SetAttribute("LineWidth", Width);
            nodeManager.SetAttribute("LineStyle", (int)DashStyle);
            nodeManager.SetAttribute("IsVector", IsVector);
        }
        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            // Missing attributes fall back to red, width 1, Solid and vector on. Going through the
            // LineColor setter also updates the shared style color when a manager is attached.
            LineColor = nodeManager.GetAttributeColor("LineColor", Color.Red);
            Width = nodeManager.GetAttributeInt32("LineWidth", 1);
            // The dash style is stored as its integer value and cast back when loaded.
            DashStyle = (DashStyle) nodeManager.GetAttributeInt32("LineStyle", (int) DashStyle.Solid);
            IsVector = nodeManager.GetAttributeBoolean("IsVector", true);
        }
    }
}
