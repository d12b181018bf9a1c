/*
 * Finds the concrete chart object types by reflection and creates them on demand. It also defines
 * a three-point figure made of a base line and a line parallel to it. The small point manager
 * subclasses only set how many control points a figure gets, passing 1, 2 or 3 to the base.
 * ChartObjectParallelLines draws the base line from points 0 and 1, then draws a second line with
 * the same slope through point 2, and writes the drawn positions back into its point manager and
 * anchors. Its pens and brush share one color, which is also written to the chart manager's style
 * so figures added later start with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Objects
{
    /// <summary>
    /// Point manager set up for one control point.
    /// </summary>
    class CoPointManagerPoint : CoPointManager
    {
        internal CoPointManagerPoint()
            : base(1)
        {
        }
    }
    /// <summary>
    /// Point manager set up for two control points.
    /// </summary>
    class CoPointManagerLine : CoPointManager
    {
        internal CoPointManagerLine()
            : base(2)
        {
        }
    }
    /// <summary>
    /// Static registry of chart object types; the static constructor fills the list once, after
    /// which it is read by index or used to decide whether Create may build a type.
    /// </summary>
    static class ChartObjectManager
    {
        static readonly List<Type> ChartObjectTypes = new List<Type>();
        static ChartObjectManager()
        {
            // Scans the assembly that defines ChartObject for non-abstract subclasses and keeps
            // those with no BrowsableAttribute or with Browsable true; a type marked
            // Browsable(false) is skipped here but can still be added through Register.
            foreach (Type type in typeof(ChartObject).Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(typeof(ChartObject)) && !type.IsAbstract)
                .Select(type => new { type, attr = type.GetCustomAttributes(typeof(BrowsableAttribute), false) })
                .Where(a => a.attr == null || a.attr.Length < 1 || ((BrowsableAttribute)a.attr[0])
                    .Browsable).Select(a => a.type))
            {
                Register(type);
            }
        }
        internal static int Count
        {
            get { return ChartObjectTypes.Count; }
        }
        internal static Type GetItem(int index)
        {
            return ChartObjectTypes[index];
        }
        /// <summary>
        /// Returns true only when the type is a concrete ChartObject subclass not already listed;
        /// duplicates and other types return false and leave the list unchanged.
        /// </summary>
        internal static bool Register(Type type)//注册图形类型
        {
            if (type.IsSubclassOf(typeof(ChartObject)) && !type.IsAbstract)
            {
                for (int i = 0; i < ChartObjectTypes.Count; i++)
                {
                    if (type == ChartObjectTypes[i]) return false;
                }
                ChartObjectTypes.Add(type);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns null for a type that was never registered; otherwise the type needs a public
        /// constructor taking one string argument, which receives the name.
        /// </summary>
        internal static ChartObject Create(Type type, string name)//创建图形
        {
            if (ChartObjectTypes.Contains(type))
            {
                return Activator.CreateInstance(type, name) as ChartObject;
            }
            return null;
        }
        /// <summary>
        /// Same as the other overload, but the constructor receives the type's Description text, or
        /// its class name when it has none.
        /// </summary>
        internal static ChartObject Create(Type type)//创建图形
        {
            if (ChartObjectTypes.Contains(type))
            {
                return Activator.CreateInstance(type, GetDescription(type)) as ChartObject;
            }
            return null;
        }
        internal static string GetDescription(Type type)//获取类型名
        {
            object[] attrs = type.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attrs != null && attrs.Length != 0)
            {
                return ((DescriptionAttribute)attrs[0]).Description;
            }
            return type.Name;
        }
    }
    /// <summary>
    /// Point manager set up for three control points: two for the base line and one for the
    /// parallel.
    /// </summary>
    class COPointManagerParallelLines : CoPointManager
    {
        internal COPointManagerParallelLines()
            : base(3)
        {
        }
    }
    /// <summary>
    /// Abstract base for the parallel-line figures; the registry scan skips abstract types, so only
    /// concrete subclasses appear there.
    /// </summary>
    abstract class ChartObjectParallelLines : ChartObject //平行线
    {
        Color _color;
        /// <summary>
        /// linePen draws normally; linePenSel is used while this figure is the chart manager's
        /// selected figure and starts at twice the width.
        /// </summary>
        Pen linePen;
        Pen linePenSel;
        private readonly SolidBrush _brush;
        /// <summary>
        /// When true, each line is drawn past its second point to three times its length from the
        /// first (see vectorDiscount in OnPaintObject).
        /// </summary>
        protected bool _isVector = true;//平行通道
        public ChartObjectParallelLines(string name, bool isVector)
            : base(name, new COPointManagerParallelLines())
        {
            _isVector = isVector;
            linePen = new Pen(Color.Red);
            linePenSel = new Pen(Color.Red, 2);
            _brush = new SolidBrush(Color.Red);
            _color = Color.Red;
        }
        [Browsable(false)]
        protected Color LineColor
        {
            get { return linePen.Color; }
            // Besides recoloring both pens, the brush and the anchors, writes the color into the
            // chart manager's style, which SetColorLine reads, so the latest color becomes the
            // default for figures added with the mouse.
            set
            {
                _color = value;
                linePen.Color = value;
                linePenSel.Color = value;
                _brush.Color = value;
                this.SetAnchorColor(value);
                if (ChartBox != null && ChartBox.ChartManager != null)
                {
                    ChartBox.ChartManager.Style.PriceChannelColor = value;
                }
            }
        }
        [Browsable(false)]
        protected int LineWidth
        {
            get { return (int)linePen.Width; }
            // The selection pen stays at double width, e.g. width 3 gives a 6-pixel selected line;
            // the getter truncates the pen's float width to int.
            set
            {
                linePen.Width = value;
                linePenSel.Width = 2 * value;
            }
        }
        [Browsable(false)]
        protected DashStyle LineDashStyle
        {
            get { return linePen.DashStyle; }
            set
            {
                linePen.DashStyle = value;
                linePenSel.DashStyle = value;
            }
        }
        [Browsable(false)]
        protected float[] LineDashPattern
        {
            get { return linePen.DashPattern; }
            set
            {
                linePen.DashPattern = value;
                linePenSel.DashPattern = value;
            }
        }
        
        /// <summary>
        /// Acts only while this figure is the one being added with the mouse; an empty or fully
        /// transparent style color is first replaced by red. The new pens carry only the color, so
        /// they start at widths 1 and 2 with the default dash settings.
        /// </summary>
        private void SetColorLine()
        {
            if (ChartBox.ChartManager.Status == ChartManagerStatus.AddObjectFromMouse && ChartBox.ChartManager.MouseType == this)
            {

                if (ChartBox.ChartManager.Style.PriceChannelColor == Color.Empty || ChartBox.ChartManager.Style.PriceChannelColor == Color.FromArgb(0, 0, 0, 0))
                    ChartBox.ChartManager.Style.PriceChannelColor = Color.Red;
                linePen = new Pen(ChartBox.ChartManager.Style.PriceChannelColor);
                linePenSel = new Pen(ChartBox.ChartManager.Style.PriceChannelColor, 2);
            }
        }


        protected override void OnPaintObject(Graphics g)
        {
            GetCoPoint(1);
            bool isSelected = ChartBox.ChartManager.SelectedFigureMouse == this;
            SetColorLine();
            Pen pen = ChartBox.ChartManager.SelectedFigureMouse == this ? linePenSel : linePen;
            List<string> info = new List<string>();
            info.Add("COPoints.Count=" + CoPoints.Count.ToString());

            // Each slot takes GetCoPoint(i) when that is non-null, else the stored CoPoints entry,
            // else stays null.
            CoPoint[] coPoints = new CoPoint[CoPoints.Count];
            for (int i = 0; i < CoPoints.Count; i++)
            {
                if (GetCoPoint(i) != null)
                {
                    coPoints[i] = GetCoPoint(i);
                }
                else if (CoPoints[i] != null)
                {
                    coPoints[i] = CoPoints[i];
                }

            }
            GraphicsPath path = GraphicsPath;
            path.StartFigure();
            // Factor 2 extends the line to p1 + (p1 - p0) * 2; for example p0=(10,10) and
            // p1=(20,15) give (40,25), three times the p0-p1 segment. Factor 0 ends the line at
            // p1.
            int vectorDiscount = _isVector ? 2 : 0;//判断是向量吗
            if (coPoints[0] != null && coPoints[1] != null)
            {
                int x = coPoints[1].X + (coPoints[1].X - coPoints[0].X) * vectorDiscount;
                int y = coPoints[1].Y + (coPoints[1].Y - coPoints[0].Y) * vectorDiscount;
                g.DrawLine(pen, coPoints[0].X, coPoints[0].Y, x, y);
                path.AddLine(coPoints[0].X, coPoints[0].Y, x, y);
                // The drawn endpoints are written back, so in vector mode CoPoints[1] holds the
                // extended end rather than the original second point.
                CoPoints[0].SetPoint(coPoints[0].X, coPoints[0].Y, 0, 0);
                if (CoPoints[1] != null)
                {
                    CoPoints[1].SetPoint(x, y, 0, 0);
                }
            }
            if (coPoints[2] != null)
            {
                int xmin = Math.Min(coPoints[0].X, coPoints[1].X);
                int xmax = Math.Max(coPoints[0].X, coPoints[1].X);
                // A vertical base line would make the slope k divide by zero, so the parallel is
                // skipped then; it is also skipped when both base points lie at x <= 0.
                if (xmin != xmax && xmax > 0)
                {
                    int pass3x = coPoints[2].X;
                
                    // Clamps point 2's x into the base line's x range, so the parallel never
                    // starts outside the base line's horizontal span.
                    if (coPoints[2].X < xmin || coPoints[2].X > xmax)
                    {
                        if (coPoints[2].X < xmin)
                        {
                            pass3x = xmin;
                        }
                        if (coPoints[2].X > xmax)
                        {
                            pass3x = xmax;
                        }
                    }

                    // Example: p0=(10,10), p1=(30,20), p2=(25,50) give xmin=10, pass3x=25, k=0.5,
                    // dx=15, ydx=7.5 (rounds to 8), so x1=10, y1=42, x2=25, y2=50. x1 always
                    // equals xmin, and the line passes through (pass3x, p2.Y) with the base slope.
                    float k = (float)(coPoints[1].Y - coPoints[0].Y) / (coPoints[1].X - coPoints[0].X);
                    float dx = pass3x - xmin;
                    float dx2 = xmax - pass3x;
                    float ydx = k * dx;
                    int x1 = pass3x - (int)Math.Round(dx);
                    int x2 = pass3x;
                    int y1 = coPoints[2].Y - (int)Math.Round(ydx);
                    int y2 = coPoints[2].Y;
                    // In vector mode the example ends at (55,66); otherwise the parallel stops at
                    // (pass3x, p2.Y).
                    int x3 = x2 + (x2 - x1) * vectorDiscount;
                    int y3 = y2 + (y2 - y1) * vectorDiscount;
                    g.DrawLine(pen, x1, y1, x3, y3);
                    path.AddLine(x1, y1, x3, y3);
                    // Integer midpoint of the parallel's start and the point-2 position, (17,46)
                    // in the example; it becomes the third anchor.
                    int midX = (x1 + x2) / 2;
                    int midY = (y1 + y2) / 2;
                    if (CoPoints[2] != null)
                    {
                        // Stored point 2 receives the parallel's drawn start and end only when it
                        // is not already at the midpoint.
                        if (CoPoints[2].X != midX || CoPoints[2].Y != midY)
                        {
                            CoPoints[2].SetPoint(x1, y1, x3, y3);
                        }
                    }
                    if (CoPoints.Anchors[2].X != midX || CoPoints.Anchors[2].Y != midY)
                    {
                        CoPoints.Anchors[2].X = midX;
                        CoPoints.Anchors[2].Y = midY;
                    }
                    
                    // A selected figure also shows dashed guides (5 on, 5 off) from each base
                    // point to the midpoint.
                    if (isSelected)//选中
                    {
                        Point pt1;
                        Point pt2;
                        Point pt3;
                        Pen midLinePen = new Pen(pen.Color);
                        midLinePen.DashStyle = DashStyle.Custom;
                        midLinePen.DashPattern = new float[] { 5, 5 };
                        pt1 = new Point(coPoints[0].X, coPoints[0].Y);
                        pt2 = new Point(coPoints[1].X, coPoints[1].Y);
                        pt3 = new Point(midX, midY);
                        g.DrawLine(midLinePen, pt1, pt3);
                        g.DrawLine(midLinePen, pt2, pt3);
                    }
                }
            }
            path.CloseFigure();
        }
        /// <summary>
        /// Saves color, width, dash style as an int, and the vector flag.
        /// </summary>
        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            nodeManager.SetAttribute("BasisLineColor", this.LineColor);
            nodeManager.SetAttribute("BasisLineWidth", this.LineWidth);
            nodeManager.SetAttribute("BasisLineDashStyle", (int)this.LineDashStyle);
            nodeManager.SetAttribute("IsVector", this._isVector);
        }
        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            // Missing attributes fall back to red, width 1, dash style 0 (Solid) and vector mode
            // on; setting LineColor here also updates the manager's style color.
            this.LineColor = nodeManager.GetAttributeColor("BasisLineColor", Color.Red);
            this.LineWidth = nodeManager.GetAttributeInt32("BasisLineWidth", 1);
            this.LineDashStyle = (DashStyle)nodeManager.GetAttributeInt32("BasisLineDashStyle", 0);
            this._isVector = nodeManager.GetAttributeBoolean("IsVector", true);

        }
        /// <summary>
        /// Copies the four saved settings onto the clone before the base clone runs; a clone of
        /// another type gets only the base behaviour.
        /// </summary>
        protected override void OnClone(ChartObject clone)
        {
            ChartObjectParallelLines line = clone as ChartObjectParallelLines;
            if (line != null)
            {
                line.LineColor = this.LineColor;
                line.LineWidth = this.LineWidth;
                line.LineDashStyle = this.LineDashStyle;
                line._isVector = this._isVector;
            }
            base.OnClone(clone);
        }
    }
}
