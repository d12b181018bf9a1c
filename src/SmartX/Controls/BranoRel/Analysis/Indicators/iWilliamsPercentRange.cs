/*
 * Describes the Williams Percent Range indicator: Initialize sets its display names, icon and
 * Relative scaled group, then registers one WPR function drawn in forest green.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iWilliamsPercentRange : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "Williams Percent Range";
            this.ShortName = "WPR";
            this.SetImage("i.gif");
            this.RegFunction("WPR").SetDrawPen(Color.ForestGreen);
        }

        #endregion
    }
}
