using System;
using System.Collections.Generic;
using System.Drawing;
using SmartX.Controls.BranoRel.Analysis.Chart;
using SmartX.Controls.BranoRel.Analysis.Chart.Figures;

namespace SmartX.Controls.BranoRel.Analysis
{
    /// <summary>
    /// Paints an indicator in its own way instead of by its function styles: the figure calls
    /// PaintElementInit once a paint, then PaintElement for each function at each visible bar.
    /// </summary>
    internal abstract class DrawingIndicator
    {
        internal ChartFigureIndicator Figure { get; set; }

        /// <summary>
        /// The computed values of the indicator's functions, in their order.
        /// </summary>
        internal IEnumerable<IVector> Vectors { get; set; }

        internal DrawingIndicatorStatus Status { get; set; }

        internal ChartBox ChartBox => Figure.ChartBox;

        protected internal virtual void PaintElementInit(Graphics g)
        {
        }

        protected internal abstract void PaintElement(Graphics g, int funcIndex, int vectorIndex, int x);
    }

    /// <summary>
    /// Signal marks: an arrow up under the bar where a function holds the bar's low (buy), an
    /// arrow down over it where it holds the high (sell).
    /// </summary>
    internal class iCrossCustomDrawing : DrawingIndicator
    {
        private readonly SolidBrush brush = new SolidBrush(Color.Blue);
        private readonly Pen pen = new Pen(Color.Blue, 2);

        protected internal override void PaintElementInit(Graphics g)
        {
            base.PaintElementInit(g);
            foreach (var parameter in Figure.Parameters)
                if (parameter is ParameterColor color)
                {
                    brush.Color = color.Value;
                    pen.Color = color.Value;
                    break;
                }
            pen.Width = Status == DrawingIndicatorStatus.Default ? 1 : 2;
        }

        protected internal override void PaintElement(Graphics g, int funcIndex, int vectorIndex, int x)
        {
            int i = 0;
            IVector vector = null;
            foreach (var v in Vectors)
                if (i++ == funcIndex)
                    vector = v;
            var bars = ChartBox.ChartManager.Bars;
            if (vector == null || vectorIndex >= vector.Count || vectorIndex >= bars.Count) return;
            float value = vector[vectorIndex];
            if (float.IsNaN(value)) return;
            var bar = bars[vectorIndex];
            int size = Math.Max(3, Math.Min(8, (int)ChartBox.Deltax));
            bool buy = Math.Abs(value - bar.Low) <= Math.Abs(value - bar.High);
            Point[] arrow;
            if (buy)
            {
                int y = ChartBox.GetY(bar.Low) + 3;
                arrow = new[] { new Point(x, y), new Point(x - size, y + 2 * size), new Point(x + size, y + 2 * size) };
            }
            else
            {
                int y = ChartBox.GetY(bar.High) - 3;
                arrow = new[] { new Point(x, y), new Point(x - size, y - 2 * size), new Point(x + size, y - 2 * size) };
            }
            g.FillPolygon(brush, arrow);
            if (Status != DrawingIndicatorStatus.Default)
                g.DrawPolygon(pen, arrow);
            Figure.GraphicsPath.StartFigure();
            Figure.GraphicsPath.AddPolygon(arrow);
            Figure.GraphicsPath.CloseFigure();
        }
    }
}
