using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Chart
{
    /// <summary>
    /// What the chart is doing with the mouse.
    /// </summary>
    internal enum ChartManagerStatus
    {
        None,
        AddObjectFromMouse,
        ObjectMove,
        ChangeHeightBox,
        ChangeHorzScale,
        ChangeVertScale,
        FreeMove,
        ChangePosition
    }

    /// <summary>
    /// Text of a hint box drawn next to the mouse.
    /// </summary>
    internal class ChartFigureComment
    {
        internal ChartFigureComment(string text)
        {
            Text = text;
        }

        internal string Text { get; set; }
    }

    /// <summary>
    /// Anything drawn in a chart box: bars, indicators, objects, overlays. The box calls the
    /// On* methods with a Graphics whose origin is the top left corner of its plot area (or of its
    /// price scale for OnPaintVerticalScale); GraphicsPath collects, during OnPaint, the lines
    /// that the mouse hits the figure on.
    /// </summary>
    internal abstract class ChartFigure
    {
        private static readonly Pen HitPen = new Pen(Color.Black, 7);
        private static readonly SolidBrush CommentBackBrush = new SolidBrush(Color.FromArgb(255, 255, 225));
        private static readonly Pen CommentBorderPen = new Pen(Color.Gray);

        private bool visible = true;

        protected ChartFigure(string name)
        {
            Name = name;
            PropertyEnable = true;
            EnableScale = true;
            GraphicsPath = new GraphicsPath();
        }

        internal event Action<ChartFigure, bool> OnVisibleChanged;

        [Browsable(false)]
        public string Name { get; set; }

        [DisplayName("Отображать")]
        [Description("Отображать на графике")]
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                VisibleChanged();
                OnVisibleChanged?.Invoke(this, value);
                ChartBox?.ChartManager.RefreshLazy();
            }
        }

        /// <summary>
        /// One of the chart's own figures, which the user can't delete.
        /// </summary>
        internal bool Unique { get; set; }

        /// <summary>
        /// The figure can be selected and its properties edited.
        /// </summary>
        internal bool PropertyEnable { get; set; }

        /// <summary>
        /// The figure's values take part in the automatic price scale of its box.
        /// </summary>
        internal bool EnableScale { get; set; }

        /// <summary>
        /// Set by Invalidate until the next paint: the figure asks to be drawn again.
        /// </summary>
        internal bool IsInvalidate { get; set; }

        internal virtual bool Browsable => true;

        internal virtual bool Serializable => true;

        internal ChartBox ChartBox { get; private set; }

        internal GraphicsPath GraphicsPath { get; private set; }

        /// <summary>
        /// X of each visible bar in the box.
        /// </summary>
        internal float[] Map => ChartBox == null ? new float[0] : ChartBox.Map;

        internal virtual void SetChartBox(ChartBox chartBox)
        {
            ChartBox = chartBox;
        }

        protected virtual void VisibleChanged()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        internal void Invalidate()
        {
            IsInvalidate = true;
        }

        /// <summary>
        /// Adds the range to the price scale of the box (when the figure takes part in it).
        /// </summary>
        internal void SetScaleValue(float min, float max)
        {
            if (!EnableScale || ChartBox == null) return;
            ChartBox.AddScaleValue(min, max);
        }

        /// <summary>
        /// Index of the loaded bar under the point's x, kept within the loaded bars.
        /// </summary>
        internal int GetSelectedBarIndex(Point p)
        {
            var bars = ChartBox.ChartManager.Bars;
            int index = ChartBox.GetBarIndex(p.X);
            if (bars == null || bars.Count == 0) return 0;
            return Math.Max(0, Math.Min(bars.Count - 1, index));
        }

        /// <summary>
        /// The mouse is on one of the lines drawn into GraphicsPath.
        /// </summary>
        internal virtual bool CheckFigure(Point p)
        {
            if (GraphicsPath.PointCount == 0) return false;
            try
            {
                return GraphicsPath.IsOutlineVisible(p, HitPen);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Draws the comment in a hint box by the point: to its right (MiddleRight), left
        /// (MiddleLeft), or centred under it; the box is kept inside the plot area.
        /// </summary>
        internal void DrawComment(Graphics g, ChartFigureComment comment, int x, int y, ContentAlignment alignment)
        {
            if (g == null || comment == null || string.IsNullOrEmpty(comment.Text) || ChartBox == null) return;
            var font = ChartManager.TextFont;
            SizeF size = g.MeasureString(comment.Text, font);
            int w = (int)Math.Ceiling(size.Width) + 8;
            int h = (int)Math.Ceiling(size.Height) + 6;
            int left, top;
            switch (alignment)
            {
                case ContentAlignment.MiddleRight:
                case ContentAlignment.TopRight:
                case ContentAlignment.BottomRight:
                    left = x + 16;
                    top = y - h / 2;
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.TopLeft:
                case ContentAlignment.BottomLeft:
                    left = x - 16 - w;
                    top = y - h / 2;
                    break;
                default:
                    left = x - w / 2;
                    top = y + 20;
                    break;
            }
            left = Math.Max(0, Math.Min(left, ChartBox.Width - w));
            top = Math.Max(0, Math.Min(top, ChartBox.Height - h));
            g.FillRectangle(CommentBackBrush, left, top, w, h);
            g.DrawRectangle(CommentBorderPen, left, top, w, h);
            g.DrawString(comment.Text, font, Brushes.Black, left + 4, top + 3);
        }

        protected internal virtual void OnPaint(Graphics g)
        {
        }

        protected internal virtual void OnPaintComment(Graphics g)
        {
        }

        protected internal virtual void OnPaintVerticalScale(Graphics g)
        {
        }

        protected internal virtual void OnCalculateScale()
        {
        }

        protected internal virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseDown(MouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseUp(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Writes Name, Type (the full type name the template loader creates the figure from) and
        /// Visible, then the figure's own attributes.
        /// </summary>
        internal void SaveTemplate(XmlNodeManager nodeManager)
        {
            nodeManager.SetAttribute("Name", Name);
            nodeManager.SetAttribute("Type", GetType().FullName);
            nodeManager.SetAttribute("Visible", Visible);
            OnSaveTemplate(nodeManager);
        }

        internal void LoadTemplate(XmlNodeManager nodeManager)
        {
            Name = nodeManager.GetAttributeString("Name", Name);
            Visible = nodeManager.GetAttributeBoolean("Visible", Visible);
            OnLoadTemplate(nodeManager);
        }

        protected virtual void OnSaveTemplate(XmlNodeManager nodeManager)
        {
        }

        protected virtual void OnLoadTemplate(XmlNodeManager nodeManager)
        {
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
