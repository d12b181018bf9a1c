/*
 * Describes a two-colour MACD indicator made of three registered functions: BaseMACD as a
 * two-colour histogram, SignalMACD as a dotted red line, and a red NullLine.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iMACDTC : Indicator
    {

        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "MACD (2 color)";
            this.ShortName = "MACD";
            this.SetImage("i.gif");
            FunctionStyle func = this.RegFunction("BaseMACD");
            func.SetDrawStyle(FunctionDrawStyle.TwoColorHistogram);
            func.SetDrawPen(Color.Blue);
            // Hides the fifth parameter (index 4) of the first entry in Functions; it sits between
            // the BaseMACD and SignalMACD registrations.
            this.Functions[0].Parameters[4].Visible = false;
            FunctionStyle signalFunc = this.RegFunction("SignalMACD");
            // A Pen is built here instead of passing a Color because the signal line needs a
            // dotted DashStyle.
            Pen MACDpen = new Pen(Color.Red);
            MACDpen.DashStyle = DashStyle.Dot;
            signalFunc.SetDrawPen(MACDpen);
            this.RegFunction("NullLine").SetDrawPen(Color.Red);
        }

        #endregion

    }
}
