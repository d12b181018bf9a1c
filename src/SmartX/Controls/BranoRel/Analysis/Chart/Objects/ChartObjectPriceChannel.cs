/*
 * A chart figure made of two parallel lines, built on ChartObjectParallelLines, that shows a
 * tooltip comment next to the cursor describing both lines. The mouse handlers record the latest
 * pointer position and whether a button is held, and OnPaintComment reads that state, so the
 * comment follows the cursor and is hidden while a button is down. The comment gives each line's
 * bar count and its start and end time and price, taken from the three CoPoints entries. The style
 * properties map onto inherited line settings so they can be edited in a property grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using SmartX.Common.Helpers;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Objects
{
    /// <summary>Ценовой канал</summary>
    [DoNotObfuscate]
    [Description("Ценовой канал")]
    internal class ChartObjectPriceChannel : ChartObjectParallelLines
    {
        /// <summary>
        /// Set by OnMouseDown and cleared by OnMouseUp; while it is true, OnPaintComment draws
        /// nothing.
        /// </summary>
        private bool mouseDown;
        /// <summary>
        /// Last pointer position from OnMouseMove, used as the centre of the comment box.
        /// </summary>
        private int xSel, ySel;

        /// <summary>Ценовой канал
        /// </summary>
        /// <param name="name">Имя</param>
        public ChartObjectPriceChannel(string name)
            : base(name, true)
        {
            Cursor_type = "COTradingRange";
            TypeName = "Ценовой канал";
        }

        internal override string ToolTipText
        {
            get { return base.ToolTipText; }
            set { base.ToolTipText = value; }
        }

        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            xSel = e.X;
            ySel = e.Y;
        }


        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            // Set before the base handler runs, so the flag is already true during the base
            // handling of the press.
            mouseDown = true;
            base.OnMouseDown(e);
        }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            mouseDown = false;
            base.OnMouseUp(e);
        }

        protected internal override void OnPaintComment(Graphics graphics)
        {
            if (mouseDown) return;
            var comment = new ChartFigureComment("");
            var pnt = new Point {X = CoPoints[1].X, Y = CoPoints[1].Y};
            var idx = GetSelectedBarIndex(pnt);
            var bar = ChartBox.ChartManager.Bars[idx];
            var time = bar.TimeClose;
            var barCount = Math.Abs(idx - CoPoints[0].BarIndex) + 1;

            var pnt2 = new Point {X = CoPoints[2].X, Y = CoPoints[2].Y};
            var idx2 = GetSelectedBarIndex(pnt2);
            bar = ChartBox.ChartManager.Bars[idx2];
            var timeLine2Start = bar.TimeClose;

            var pnt3 = new Point {X = CoPoints[2].X2, Y = CoPoints[2].Y2};
            var idx3 = GetSelectedBarIndex(pnt3);
            bar = ChartBox.ChartManager.Bars[idx3];
            var timeLine2End = bar.TimeClose;
            var barCount2 = Math.Abs(idx3 - idx2) + 1;

            comment.Text = "Line 1: " + FormatHelper.ToIntString(barCount) + " bars \n";
            comment.Text += "Start Time " + CoPoints[0].Time.ToShortDateString() + " " +
                            CoPoints[0].Time.ToShortTimeString() + "\n";
            comment.Text += "Start Price " +
                            FormatHelper.ToNumericString(CoPoints[0].Price, ChartBox.DecimalDigits) + "\n";
            comment.Text += "End Time " + time.ToShortDateString() + " " + time.ToShortTimeString() + "\n";
            comment.Text += "End Price " + FormatHelper.ToNumericString(ChartBox.GetPrice(CoPoints[1].Y), ChartBox.DecimalDigits) + "\n\n";

            comment.Text += "Line 2: " + FormatHelper.ToIntString(barCount2) + " bars \n";
            comment.Text += "Start Time " + timeLine2Start.ToShortDateString() + " " +
                            timeLine2Start.ToShortTimeString() + "\n";
            comment.Text += "Start Price " + FormatHelper.ToNumericString(ChartBox.GetPrice(CoPoints[2].Y), ChartBox.DecimalDigits) +
                            "\n";
            comment.Text += "End Time " + timeLine2End.ToShortDateString() + " " + timeLine2End.ToShortTimeString() +
                            "\n";
            comment.Text += "End Price " + FormatHelper.ToNumericString(ChartBox.GetPrice(CoPoints[2].Y2), ChartBox.DecimalDigits);

            // Centred on the last mouse position recorded by OnMouseMove.
            DrawComment(graphics, comment, xSel, ySel, ContentAlignment.MiddleCenter);
        }

        /// <summary>Цвет
        /// </summary>
        [Category("Style")]
        [DisplayName("Цвет")]
        [Description("Цвет линий")]
        public Color Color
        {
            // Reads and writes the inherited LineColor, which is shared by both lines.
            get { return LineColor; }
            set { LineColor = value; }
        }

        /// <summary>Толщина
        /// </summary>
        [Category("Style")]
        [DisplayName("Толщина")]
        [Description("Толщина линий")]
        public int Width
        {
            get { return LineWidth; }
            set { LineWidth = value; }
        }

        /// <summary>Вид линии
        /// </summary>
        [Category("Style")]
        [DisplayName("Стиль")]
        [Description("Стиль линий")]
        public DashStyle DashStyle
        {
            get { return LineDashStyle; }
            set { LineDashStyle = value; }
        }

        /// <summary>Увеличить длину канала
        /// </summary>
        [Category("Style")]
        [DisplayName("Вектор")]
        [Description("Увеличение длины канала")]
        public bool IsVector
        {
            // Maps directly onto the inherited _isVector field; this class does not read it
            // itself.
            get { return _isVector; }
            set { _isVector = value; }
        }
    }
}
