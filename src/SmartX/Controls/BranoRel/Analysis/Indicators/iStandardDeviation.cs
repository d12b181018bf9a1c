/*
 * Describes the Standard Deviation indicator: Initialize sets its display names, icon and Relative
 * scaled group, then registers one StdDev function drawn in green yellow.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iStandardDeviation : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "Standard Deviation";
            this.ShortName = "StdDev";
            this.SetImage("i.gif");
            this.RegFunction("StdDev").SetDrawPen(Color.GreenYellow);
        }

        #endregion
    }
}
