/*
 * Describes the Moving Average of Oscillator indicator: Initialize sets its display names, icon
 * and Relative scaled group, then registers one MAO function.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iMovingAverageOfOscillator : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "Moving Average of Oscillator";
            this.ShortName = "MAO";
            this.SetImage("i.gif");
            // The style is kept in a local so that the pen and the histogram style land on the
            // same function.
            FunctionStyle func = this.RegFunction("MAO");
            func.SetDrawPen(Color.ForestGreen);
            func.SetDrawStyle(FunctionDrawStyle.Histogram);
        }

        #endregion
    }
}
