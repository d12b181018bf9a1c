/*
 * Describes the Bears Power indicator: Initialize sets its display names, icon and Relative scaled
 * group, then registers a single BearsPower function.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iBearsPower : Indicator
    {

        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "Bears Power";
            this.ShortName = "Bears";
            this.SetImage("i.gif");
            // The returned style is kept in a local so that pen colour and histogram style are
            // both set on the same function.
            FunctionStyle func = this.RegFunction("BearsPower");
            func.SetDrawPen(Color.DodgerBlue);
            func.SetDrawStyle(FunctionDrawStyle.Histogram);
        }

        #endregion
    }
}
