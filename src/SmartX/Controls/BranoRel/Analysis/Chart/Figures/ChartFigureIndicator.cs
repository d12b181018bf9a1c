/*
 * Computes an indicator's function values over the chart's bars and paints them in the chart box.
 * Each scale, paint or comment pass calls Compute, which asks every function for a vector with
 * this figure as the caller. The vectors are read from the manager's Position across the width of
 * Map. OnCalculateScale fits the scale to the visible finite values, OnPaint hands the vectors to
 * the indicator's custom DrawingIndicator or to the line and bar painters, and OnPaintComment
 * shows each function's value at the bar under the mouse. Drawn shapes are also added to
 * GraphicsPath, which the mouse is tested against, and templates keep the indicator type, line
 * width and style, and parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Common.Helpers;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
    /// <summary>
    /// An indicator on the chart with its own parameter values: computes each function of the
    /// indicator from the chart's bars (Function.Compute with this figure as the caller) and draws
    /// it by its function style (line, histograms, blocks, marks) or by the indicator's custom
    /// drawing. A parameter "Color" + function name, when there is one, gives that function's
    /// colour.
    /// </summary>
    [DoNotObfuscate]
    [TypeDescriptionProvider(typeof(IndicatorFigureTdp))]
    internal class ChartFigureIndicator : ChartFigure
    {
        /// <summary>
        /// Null for a name-only (template) figure until OnLoadTemplate finds an indicator; Compute
        /// returns no vectors while it is null, so nothing is scaled or drawn.
        /// </summary>
        private Indicator indicator;
        /// <summary>
        /// Never null: the constructor starts it empty and SetIndicator turns null into an empty
        /// array, so GetParameter and the template loops can iterate it directly.
        /// </summary>
        private Parameter[] parameters;
        /// <summary>
        /// Set only when the indicator names a custom drawing type; when set, it takes over the
        /// whole of OnPaint and HasHistogram no longer applies.
        /// </summary>
        private DrawingIndicator customDrawing;

        /// <summary>
        /// For templates: the indicator and parameters come from LoadTemplate.
        /// </summary>
        public ChartFigureIndicator(string name)
            : base(name)
        {
            parameters = new Parameter[0];
            // The same defaults, width 1 and a solid line, are what OnLoadTemplate falls back to
            // when the attributes are missing.
            LineWidth = 1;
            LineStyle = DashStyle.Solid;
        }

        public ChartFigureIndicator(string name, Indicator indicator, Parameter[] parameters)
            : this(name)
        {
            // Runs after the name-only constructor, so the defaults are already in place and
            // SetIndicator only adds the indicator, its parameters and any custom drawing.
            SetIndicator(indicator, parameters);
        }

        internal Indicator Indicator => indicator;

        internal Parameter[] Parameters => parameters;

        /// <summary>
        /// A new array on each call, empty while there is no indicator.
        /// </summary>
        internal FunctionStyle[] FunctionStyles => indicator == null ? new FunctionStyle[0] : indicator.FunctionStyles.ToArray();

        /// <summary>
        /// The indicator is drawn by its own DrawingIndicator.
        /// </summary>
        internal bool CustomDraw => customDrawing != null;

        /// <summary>
        /// OnPaint adds one pixel to this width while the figure is selected or under the mouse.
        /// </summary>
        internal int LineWidth { get; set; }

        internal DashStyle LineStyle { get; set; }

        /// <summary>
        /// Replaces indicator, parameters and custom drawing together; the old custom drawing is
        /// cleared first, so an indicator without one falls back to the built-in styles. The custom
        /// type is created with nonPublic true, so a non-public parameterless constructor is
        /// enough, and it is given this figure.
        /// </summary>
        private void SetIndicator(Indicator newIndicator, Parameter[] newParameters)
        {
            indicator = newIndicator;
            parameters = newParameters ?? new Parameter[0];
            customDrawing = null;
            if (indicator?.CustomDrawingIndicator != null)
            {
                customDrawing = (DrawingIndicator)Activator.CreateInstance(indicator.CustomDrawingIndicator, true);
                customDrawing.Figure = this;
            }
        }

        internal Parameter GetParameter(string name)
        {
            // First parameter whose name equals the given one exactly, or null when none does.
            return parameters.FirstOrDefault(p => p.Name == name);
        }

        /// <summary>
        /// The values of all functions, one vector each (null where a function fails).
        /// </summary>
        private IVector[] Compute()
        {
            // Analyzer, bars and Position all come from the chart manager reached through
            // ChartBox; without a chart box, analyzer or bars an empty array makes every caller
            // scale and draw nothing.
            var analyzer = ChartBox?.ChartManager.Analyzer;
            if (indicator == null || analyzer == null || ChartBox.ChartManager.Bars == null)
                return new IVector[0];
            // One slot per function in function order; the scale and paint code reads
            // indicator.FunctionStyles with the same index f.
            var result = new IVector[indicator.Functions.Count];
            for (int i = 0; i < result.Length; i++)
            {
                try
                {
                    // The current parameter array is passed each time, so a parameter replaced by
                    // a template load shows on the next pass.
                    result[i] = indicator.Functions[i].Compute(analyzer, this, parameters);
                }
                catch (Exception e)
                {
                    // A failing function is traced and its slot stays null; the other functions
                    // still compute, and every reader skips null slots.
                    System.Diagnostics.Trace.TraceError("Indicator " + indicator.Name + ": " + e.Message);
                }
            }
            return result;
        }

        /// <summary>
        /// Value of a function at a visible bar, NaN where there is none.
        /// </summary>
        internal float GetVisibleValue(int func, int visibleIndex)
        {
            var vectors = Compute();
            if (func < 0 || func >= vectors.Length || vectors[func] == null) return float.NaN;
            // The index is absolute: Position 500 and visibleIndex 3 read element 503, while an
            // index below 0 or past the vector's Count gives NaN.
            int index = ChartBox.ChartManager.Position + visibleIndex;
            return index >= 0 && index < vectors[func].Count ? vectors[func][index] : float.NaN;
        }

        private Color FunctionColor(int func)
        {
            var style = indicator.FunctionStyles[func];
            // A ParameterColor named "Color" plus the function's name overrides the style's pen
            // colour; a parameter of another type under that name is ignored.
            return GetParameter("Color" + style.Function.Name) is ParameterColor color ? color.Value : style.Pen.Color;
        }

        protected internal override void OnCalculateScale()
        {
            var vectors = Compute();
            int position = ChartBox.ChartManager.Position;
            int length = Map.Length;
            // Min starts above max, so when no finite visible value is found the check below
            // returns and the scale keeps its previous range.
            float min = float.MaxValue, max = float.MinValue;
            for (int f = 0; f < vectors.Length; f++)
            {
                var vector = vectors[f];
                // Functions drawn with style None do not stretch the scale, unless a custom
                // drawing paints every vector itself.
                if (vector == null || (!CustomDraw && indicator.FunctionStyles[f].DrawStyle == FunctionDrawStyle.None)) continue;
                // Only bars from Position up to Position plus the map length, and only those the
                // vector has.
                for (int i = position; i < position + length && i < vector.Count; i++)
                {
                    float v = vector[i];
                    if (float.IsNaN(v) || float.IsInfinity(v)) continue;
                    min = Math.Min(min, v);
                    max = Math.Max(max, v);
                }
            }
            if (min > max) return;
            // Histograms grow from the zero line, so zero is pulled into the range: values 3 to 7
            // become 0 to 7, and -5 to -2 become -5 to 0.
            if (indicator.IsZeroGround || HasHistogram())
            {
                min = Math.Min(min, 0);
                max = Math.Max(max, 0);
            }
            SetScaleValue(min, max);
        }

        private bool HasHistogram()
        {
            if (CustomDraw) return false;
            foreach (var style in indicator.FunctionStyles)
                if (style.DrawStyle == FunctionDrawStyle.Histogram || style.DrawStyle == FunctionDrawStyle.TwoColorHistogram ||
                    style.DrawStyle == FunctionDrawStyle.TwoColorHistogramWill)
                    return true;
            return false;
        }

        private DrawingIndicatorStatus Status
        {
            get
            {
                var manager = ChartBox.ChartManager;
                // A clicked selection outranks hovering; any status other than Default widens the
                // pen in OnPaint.
                if (manager.SelectedFigure == this) return DrawingIndicatorStatus.UserSelected;
                if (manager.SelectedFigureMouse == this) return DrawingIndicatorStatus.MouseSelected;
                return DrawingIndicatorStatus.Default;
            }
        }

        protected internal override void OnPaint(Graphics g)
        {
            if (indicator == null) return;
            var vectors = Compute();
            var map = Map;
            int position = ChartBox.ChartManager.Position;
            var status = Status;
            if (customDrawing != null)
            {
                // Failed functions (null vectors) are left out of the list handed to the custom
                // drawing.
                customDrawing.Vectors = vectors.Where(v => v != null).ToArray();
                customDrawing.Status = status;
                // PaintElementInit runs once per paint, then PaintElement is called for every
                // visible bar and every function, with the absolute bar index and the bar's x
                // rounded to a pixel.
                customDrawing.PaintElementInit(g);
                for (int i = 0; i < map.Length; i++)
                    for (int f = 0; f < vectors.Length; f++)
                        customDrawing.PaintElement(g, f, position + i, (int)Math.Round(map[i]));
                return;
            }
            for (int f = 0; f < vectors.Length; f++)
            {
                if (vectors[f] == null) continue;
                var drawStyle = indicator.FunctionStyles[f].DrawStyle;
                // One pen per function per paint, disposed after drawing; its width is LineWidth,
                // plus one while selected or hovered.
                using (var pen = new Pen(FunctionColor(f), LineWidth + (status == DrawingIndicatorStatus.Default ? 0 : 1)))
                {
                    if (drawStyle == FunctionDrawStyle.Line)
                    {
                        // Only line styles take the dash style; bars, blocks and dots keep a solid
                        // pen.
                        pen.DashStyle = LineStyle;
                        PaintLine(g, pen, vectors[f], map, position);
                    }
                    else if (drawStyle != FunctionDrawStyle.None)
                        PaintBars(g, pen, drawStyle, vectors[f], map, position);
                }
            }
        }

        private void PaintLine(Graphics g, Pen pen, IVector vector, float[] map, int position)
        {
            var points = new List<PointF>();
            // Runs one step past the map with the value forced to NaN, so the last run of points
            // is flushed the same way a gap flushes it.
            for (int i = 0; i <= map.Length; i++)
            {
                int index = position + i;
                float v = i < map.Length && index < vector.Count ? vector[index] : float.NaN;
                if (!float.IsNaN(v) && !float.IsInfinity(v))
                {
                    points.Add(new PointF(map[i], ChartBox.GetY(v)));
                    continue;
                }
                // A gap (NaN) ends a run of points.
                if (points.Count > 1)
                {
                    // A run of one point is dropped, as DrawLines needs two; values at bars 0, 1
                    // and 2, NaN at 3 and a value at 4 draw one three-point polyline and nothing
                    // for bar 4.
                    var run = points.ToArray();
                    g.DrawLines(pen, run);
                    // Each run is a separate figure in GraphicsPath, so runs on either side of a
                    // gap are not joined for hit testing.
                    GraphicsPath.StartFigure();
                    GraphicsPath.AddLines(run);
                }
                points.Clear();
            }
        }

        private void PaintBars(Graphics g, Pen pen, FunctionDrawStyle drawStyle, IVector vector, float[] map, int position)
        {
            var bars = ChartBox.ChartManager.Bars;
            var style = ChartBox.ChartManager.Style;
            // Bars start at the y of zero, or at the bottom edge when zero lies outside the box in
            // either direction.
            int zero = ChartBox.GetY(0);
            if (zero < 0 || zero > ChartBox.Height) zero = ChartBox.Height;
            // One pixel narrower than the bar spacing and at least 1: Deltax 6 gives width 5, so a
            // block spans x-2 to x+2.
            int width = Math.Max(1, (int)ChartBox.Deltax - 1);
            using (var upPen = new Pen(style.BarUpColor, pen.Width))
            using (var downPen = new Pen(style.BarDownColor, pen.Width))
            using (var brush = new SolidBrush(pen.Color))
                for (int i = 0; i < map.Length; i++)
                {
                    int index = position + i;
                    // Bars go in ascending index, so the first one past the vector's end ends the
                    // loop.
                    if (index >= vector.Count) break;
                    float v = vector[index];
                    if (float.IsNaN(v) || float.IsInfinity(v)) continue;
                    int x = (int)Math.Round(map[i]);
                    int y = ChartBox.GetY(v);
                    var barPen = pen;
                    // TwoColorHistogram colours by the bar (close at or above open takes
                    // BarUpColor); TwoColorHistogramWill colours by the change from the previous
                    // value, so 4 after 3 is up and 2 after 3 is down. Without that bar or
                    // previous value the function's own pen stays.
                    if (drawStyle == FunctionDrawStyle.TwoColorHistogram && index < bars.Count)
                        barPen = bars[index].Close >= bars[index].Open ? upPen : downPen;
                    else if (drawStyle == FunctionDrawStyle.TwoColorHistogramWill && index > 0)
                        barPen = v >= vector[index - 1] ? upPen : downPen;
                    switch (drawStyle)
                    {
                        case FunctionDrawStyle.Block:
                            // A block spans between the value and the baseline in either direction
                            // and is at least one pixel high.
                            g.FillRectangle(brush, x - width / 2, Math.Min(y, zero), width, Math.Max(1, Math.Abs(zero - y)));
                            break;
                        case FunctionDrawStyle.WingdingsChar:
                            // The WingdingsChar style is drawn as a six-pixel dot centred on the
                            // value.
                            g.FillEllipse(brush, x - 3, y - 3, 6, 6);
                            break;
                        default:
                            g.DrawLine(barPen, x, zero, x, y);
                            break;
                    }
                    // Every bar style, blocks and dots included, is hit-tested as the vertical
                    // segment from baseline to value.
                    GraphicsPath.StartFigure();
                    GraphicsPath.AddLine(x, zero, x, y);
                    GraphicsPath.CloseFigure();
                }
        }

        protected internal override void OnPaintComment(Graphics g)
        {
            if (indicator == null) return;
            var mouse = ChartBox.MousePosition();
            // Position of the bar under the mouse among the visible bars, which GetVisibleValue
            // turns back into an absolute index.
            int visible = ChartBox.GetBarIndex(mouse.X) - ChartBox.ChartManager.Position;
            var text = indicator.Name;
            for (int f = 0; f < indicator.Functions.Count; f++)
                text += "\n" + indicator.Functions[f].ShortName + " " +
                        FormatHelper.ToNumericString(GetVisibleValue(f, visible), ChartBox.DecimalDigits);
            DrawComment(g, new ChartFigureComment(text), mouse.X, mouse.Y, ContentAlignment.MiddleRight);
        }

        /// <summary>
        /// Saves the indicator (its type), the line width and style and every parameter.
        /// </summary>
        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            if (indicator != null)
                nodeManager.SetAttribute("Indicator", indicator.GetType().FullName);
            nodeManager.SetAttribute("LineWidth", LineWidth);
            nodeManager.SetAttribute("LineStyle", (int)LineStyle);
            foreach (var parameter in parameters)
                Parameter.SetParamToNode(nodeManager, parameter);
        }

        /// <summary>
        /// Finds the saved indicator (unless the figure has one) and takes the saved parameter
        /// values over by name.
        /// </summary>
        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            // A figure built with an indicator keeps it; a template figure looks one up by the
            // saved type name, then by an indicator whose Name equals this figure's Name, and
            // takes that indicator's fresh parameters as defaults for the saved values below.
            if (indicator == null)
            {
                string typeName = nodeManager.GetAttributeString("Indicator", "");
                var found = IndicatorManager.Indicators.FirstOrDefault(i => i.GetType().FullName == typeName) ??
                            IndicatorManager.Indicators.FirstOrDefault(i => i.Name == Name);
                if (found != null)
                    SetIndicator(found, found.GetParameters());
            }
            LineWidth = nodeManager.GetAttributeInt32("LineWidth", 1);
            LineStyle = (DashStyle)nodeManager.GetAttributeInt32("LineStyle", (int)DashStyle.Solid);
            foreach (var child in nodeManager.Childs)
            {
                if (child.XmlNode.Name != "Parameter") continue;
                var loaded = Parameter.GetFromNode(child);
                if (loaded == null) continue;
                // A saved parameter replaces a current one only when both name and type match, so
                // saved parameters the indicator no longer has, or whose type differs, are ignored
                // and the defaults stay.
                for (int i = 0; i < parameters.Length; i++)
                    if (parameters[i].Name == loaded.Name && parameters[i].GetType() == loaded.GetType())
                        parameters[i] = loaded;
            }
        }
    }
}
