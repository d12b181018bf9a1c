using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Objects
{
    /// <summary>
    /// The anchor points of a chart object: a fixed number of slots, filled one after the other by
    /// Create. While the object is being placed, the slot after the last created point holds the
    /// point under the mouse. Anchors holds the pixel position of each point's handle.
    /// </summary>
    internal class CoPointManager
    {
        private readonly CoPoint[] points;

        internal CoPointManager(int count)
        {
            points = new CoPoint[count];
            Anchors = new Point[count];
        }

        internal CoPoint this[int index] => index >= 0 && index < points.Length ? points[index] : null;

        internal int Count => points.Length;

        internal int CountCoPointCreated { get; private set; }

        /// <summary>
        /// All points are placed.
        /// </summary>
        internal bool IsCreate => CountCoPointCreated >= points.Length;

        internal Point[] Anchors { get; }

        internal CoPoint Create(int barIndex, float price)
        {
            return Add(new CoPoint(barIndex, price));
        }

        internal CoPoint Create(DateTime time, float price)
        {
            return Add(new CoPoint(time, price));
        }

        private CoPoint Add(CoPoint point)
        {
            if (IsCreate) return null;
            points[CountCoPointCreated++] = point;
            return point;
        }

        /// <summary>
        /// The point under the mouse while the object is placed, in the next free slot.
        /// </summary>
        internal void SetFloating(CoPoint point)
        {
            if (!IsCreate)
                points[CountCoPointCreated] = point;
        }

        internal void ClearFloating()
        {
            if (!IsCreate)
                points[CountCoPointCreated] = null;
        }

        /// <summary>
        /// Index of the created point whose handle is within 5 pixels of p, or -1.
        /// </summary>
        internal int GetAnchorIndex(Point p)
        {
            for (int i = 0; i < CountCoPointCreated; i++)
                if (Math.Abs(Anchors[i].X - p.X) <= 5 && Math.Abs(Anchors[i].Y - p.Y) <= 5)
                    return i;
            return -1;
        }
    }

    /// <summary>
    /// A drawing tool on the chart, fixed by its anchor points (bar and price). It is placed with
    /// the mouse (a click a point, or a drag for the next point), then moved by dragging its body
    /// or one of its handles; while dragging, ChartManager.priceMoveFigure holds the price under
    /// the mouse. Before OnPaintObject each created point gets its pixel position.
    /// </summary>
    internal abstract class ChartObject : ChartFigure, ICloneable
    {
        private readonly CoPointManager coPoints;
        private readonly SolidBrush anchorBrush = new SolidBrush(Color.Red);
        private readonly Pen anchorPen = new Pen(Color.Black);
        private CoPoint lastMovePoint;
        private Point mouseDownPoint;
        private bool dragging;
        private string symbol;

        protected ChartObject(string name, CoPointManager coPoints)
            : base(name)
        {
            this.coPoints = coPoints;
            EnableScale = false;
        }

        [Browsable(false)]
        internal CoPointManager CoPoints => coPoints;

        /// <summary>
        /// The point being dragged (a handle, or the point just placed), else null.
        /// </summary>
        internal CoPoint MouseDownCoPoint { get; private set; }

        /// <summary>
        /// Key of the cursor ChartManager shows while the object is placed.
        /// </summary>
        internal string Cursor_type { get; set; }

        internal Cursor Cursor { get; set; }

        internal string TypeName { get; set; }

        /// <summary>
        /// The symbol the object was drawn on; it shows only on charts of that symbol. Unless set,
        /// it is the symbol of the chart it is on.
        /// </summary>
        internal string Symbol
        {
            get
            {
                var chartSymbol = ChartBox?.ChartManager.Symbol;
                if (symbol == null && chartSymbol?.Security != null)
                    symbol = chartSymbol.Name;
                return symbol;
            }
            set { symbol = value; }
        }

        internal virtual string ToolTipText { get; set; }

        private bool Placing => !coPoints.IsCreate && ChartBox != null && ChartBox.ChartManager.MouseType == this;

        /// <summary>
        /// The point in the slot, when it is created (or is the point under the mouse while the
        /// object is placed), else null.
        /// </summary>
        internal CoPoint GetCoPoint(int index)
        {
            if (index < coPoints.CountCoPointCreated) return coPoints[index];
            if (index == coPoints.CountCoPointCreated && Placing) return coPoints[index];
            return null;
        }

        /// <summary>
        /// Ends placing: the point under the mouse goes, the created points take their times.
        /// </summary>
        internal void FinishPoints()
        {
            coPoints.ClearFloating();
            MouseDownCoPoint = null;
            if (ChartBox == null || ChartBox.ChartManager.Bars == null) return;
            for (int i = 0; i < coPoints.CountCoPointCreated; i++)
                coPoints[i].Check(ChartBox);
        }

        /// <summary>
        /// Bars were put before the loaded ones: the points keep their bars.
        /// </summary>
        internal void MovePoints(int count)
        {
            for (int i = 0; i < coPoints.CountCoPointCreated; i++)
                coPoints[i].BarIndex += count;
        }

        /// <summary>
        /// The time frame changed: each point finds its bar again by its time.
        /// </summary>
        internal void ResetPoints()
        {
            for (int i = 0; i < coPoints.CountCoPointCreated; i++)
                coPoints[i].ResetValue();
        }

        internal void SetAnchorColor(Color color)
        {
            anchorBrush.Color = color;
        }

        /// <summary>
        /// A handle: a small square at the point.
        /// </summary>
        internal void PaintDot(Graphics g, Point p)
        {
            g.FillRectangle(anchorBrush, p.X - 3, p.Y - 3, 6, 6);
            g.DrawRectangle(anchorPen, p.X - 3, p.Y - 3, 6, 6);
        }

        protected abstract void OnPaintObject(Graphics g);

        protected internal override void OnPaint(Graphics g)
        {
            for (int i = 0; i < coPoints.Count; i++)
            {
                var point = GetCoPoint(i);
                if (point == null) continue;
                if (i < coPoints.CountCoPointCreated && ChartBox.ChartManager.Bars != null)
                    point.Check(ChartBox);
                point.SetPoint(ChartBox.GetX(point.BarIndex), ChartBox.GetY(point.Price));
                coPoints.Anchors[i] = new Point(point.X, point.Y);
            }
            OnPaintObject(g);
            if (ChartBox.ChartManager.SelectedFigure == this)
                for (int i = 0; i < coPoints.CountCoPointCreated; i++)
                    PaintDot(g, coPoints.Anchors[i]);
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (ChartBox == null) return;
            var chartPoint = ChartBox.GetChartPoint(e.Location);
            mouseDownPoint = e.Location;
            if (Placing)
            {
                MouseDownCoPoint = coPoints.Create(chartPoint.BarIndex, chartPoint.Price);
                if (coPoints.IsCreate)
                    FinishPoints();
                return;
            }
            int anchor = coPoints.GetAnchorIndex(e.Location);
            MouseDownCoPoint = anchor >= 0 ? coPoints[anchor] : null;
            lastMovePoint = chartPoint;
            dragging = true;
            ChartBox.ChartManager.priceMoveFigure = chartPoint.Price;
        }

        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (ChartBox == null) return;
            if (Placing)
            {
                var point = ChartBox.GetChartPoint(e.Location);
                coPoints.SetFloating(new CoPoint(point.BarIndex, point.Price));
                return;
            }
            if (!dragging || e.Button != MouseButtons.Left) return;
            var chartPoint = ChartBox.GetChartPoint(e.Location);
            if (MouseDownCoPoint != null)
                MouseDownCoPoint.SetValue(chartPoint.BarIndex, chartPoint.Price);
            else if (lastMovePoint != null)
                for (int i = 0; i < coPoints.CountCoPointCreated; i++)
                    coPoints[i].SetOffset(chartPoint.BarIndex - lastMovePoint.BarIndex, chartPoint.Price - lastMovePoint.Price);
            lastMovePoint = chartPoint;
            ChartBox.ChartManager.priceMoveFigure = chartPoint.Price;
        }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (ChartBox != null && Placing && MouseDownCoPoint != null &&
                (Math.Abs(e.X - mouseDownPoint.X) > 4 || Math.Abs(e.Y - mouseDownPoint.Y) > 4))
            {
                // A drag places the next point where the button is let go.
                var chartPoint = ChartBox.GetChartPoint(e.Location);
                coPoints.Create(chartPoint.BarIndex, chartPoint.Price);
                if (coPoints.IsCreate)
                    FinishPoints();
            }
            dragging = false;
            MouseDownCoPoint = null;
            lastMovePoint = null;
        }

        /// <summary>
        /// A new object of the same type and look, without points.
        /// </summary>
        public object Clone()
        {
            var clone = (ChartObject)Activator.CreateInstance(GetType(), Name);
            OnClone(clone);
            return clone;
        }

        protected virtual void OnClone(ChartObject clone)
        {
            clone.Visible = Visible;
            clone.Symbol = Symbol;
            clone.anchorBrush.Color = anchorBrush.Color;
        }

        /// <summary>
        /// Saves the symbol and each created point (time and price) as a "Point" child.
        /// </summary>
        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            nodeManager.SetAttribute("Symbol", Symbol ?? "");
            for (int i = 0; i < coPoints.CountCoPointCreated; i++)
            {
                var point = coPoints[i];
                if (ChartBox != null && ChartBox.ChartManager.Bars != null)
                    point.Check(ChartBox);
                var node = nodeManager.CreateChild("Point");
                node.SetAttribute("Time", point.Time);
                node.SetAttribute("Price", point.Price);
            }
        }

        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            Symbol = nodeManager.GetAttributeString("Symbol", Symbol);
            if (string.IsNullOrEmpty(Symbol)) Symbol = null;
            foreach (var node in nodeManager.Childs)
            {
                if (node.XmlNode.Name != "Point") continue;
                coPoints.Create(node.GetAttributeDateTime("Time", DateTime.MinValue), node.GetAttributeFloat("Price", 0));
            }
        }
    }

    /// <summary>
    /// An object drawn as a line through its points, with width, dash style and whether it runs
    /// on past its last point.
    /// </summary>
    internal abstract class ChartObjectLine : ChartObject
    {
        protected ChartObjectLine(string name, bool isVector)
            : this(name, isVector, new CoPointManagerLine())
        {
        }

        protected ChartObjectLine(string name, bool isVector, CoPointManager coPoints)
            : base(name, coPoints)
        {
            IsVectorInternal = isVector;
            LineWidth = 1;
            LineDashStyle = DashStyle.Solid;
        }

        [Browsable(false)]
        internal int LineWidth { get; set; }

        [Browsable(false)]
        internal DashStyle LineDashStyle { get; set; }

        [Browsable(false)]
        internal bool IsVectorInternal { get; set; }

        protected override void OnClone(ChartObject clone)
        {
            base.OnClone(clone);
            if (clone is ChartObjectLine line)
            {
                line.LineWidth = LineWidth;
                line.LineDashStyle = LineDashStyle;
                line.IsVectorInternal = IsVectorInternal;
            }
        }
    }
}
