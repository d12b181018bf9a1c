/*
 * Describes the Stochastic indicator: Initialize sets its display names, icon and Relative scaled
 * group, then registers StochK in forest green and StochD in green yellow, in that order.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iStochastic : Indicator
    {

        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "Stochastic";
            this.ShortName = "Stochastic";
            this.SetImage("i.gif");
            this.RegFunction("StochK").SetDrawPen(Color.ForestGreen);
            this.RegFunction("StochD").SetDrawPen(Color.GreenYellow);
        }

        #endregion
    }
}
