using System;
using System.Collections.Generic;
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis
{
    /// <summary>
    /// An indicator the chart offers: its description and the functions it draws, each with its
    /// style. Initialize fills them in; IndicatorManager lists every indicator class.
    /// </summary>
    internal abstract class Indicator
    {
        private readonly List<Function> functions = new List<Function>();
        private readonly List<FunctionStyle> functionStyles = new List<FunctionStyle>();

        protected Indicator()
        {
            IsSeparateWindow = true;
            DecimalDigits = 4;
        }

        internal abstract void Initialize();

        internal string Copyright { get; set; }

        internal string Link { get; set; }

        internal string GroupName { get; set; }

        internal string Name { get; set; }

        internal string ShortName { get; set; }

        /// <summary>
        /// Drawn in a pane of its own (the default) or over the price chart.
        /// </summary>
        internal bool IsSeparateWindow { get; set; }

        internal int DecimalDigits { get; set; }

        /// <summary>
        /// The DrawingIndicator type that paints this indicator instead of the function styles,
        /// or null.
        /// </summary>
        internal Type CustomDrawingIndicator { get; private set; }

        /// <summary>
        /// The scale of the indicator's pane starts at zero.
        /// </summary>
        internal virtual bool IsZeroGround => false;

        /// <summary>
        /// The functions drawn, in registration order; FunctionStyles holds their styles in the
        /// same order.
        /// </summary>
        internal IList<Function> Functions => functions;

        internal IList<FunctionStyle> FunctionStyles => functionStyles;

        internal void SetImage(string file)
        {
        }

        internal void SetCustomDrawingIndicator(Type type)
        {
            CustomDrawingIndicator = type;
        }

        /// <summary>
        /// Adds the named function, an instance of its own, to the functions drawn.
        /// </summary>
        internal FunctionStyle RegFunction(string name)
        {
            var function = IndicatorManager.CreateFunction(name);
            var style = new FunctionStyle(function);
            functions.Add(function);
            functionStyles.Add(style);
            return style;
        }

        /// <summary>
        /// Copies of the parameters of all functions, one per name (the first function that
        /// registers a name gives it), so that a parameter the functions share is set once.
        /// </summary>
        internal Parameter[] GetParameters()
        {
            var names = new HashSet<string>();
            var result = new List<Parameter>();
            foreach (var function in functions)
                foreach (var parameter in function.Parameters)
                    if (names.Add(parameter.Name))
                        result.Add(parameter.Clone());
            return result.ToArray();
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// How one function of an indicator is drawn: pen and draw style (a line by default).
    /// </summary>
    internal class FunctionStyle
    {
        internal FunctionStyle(Function function)
        {
            Function = function;
            Pen = new Pen(Color.Blue);
            DrawStyle = FunctionDrawStyle.Line;
        }

        internal Function Function { get; }

        internal Pen Pen { get; private set; }

        internal FunctionDrawStyle DrawStyle { get; private set; }

        internal void SetDrawPen(Color color)
        {
            Pen = new Pen(color);
        }

        internal void SetDrawPen(Pen pen)
        {
            Pen = pen;
        }

        internal void SetDrawStyle(FunctionDrawStyle drawStyle)
        {
            DrawStyle = drawStyle;
        }
    }
}
