/*
 * Describes the Laguerre indicator: Initialize sets its display names, icon and Relative scaled
 * group, then registers one Laguerre function drawn in forest green.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iLaguerre : Indicator
    {

        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "Laguerre";
            this.ShortName = "Laguerre";
            this.SetImage("i.gif");
            this.RegFunction("Laguerre").SetDrawPen(Color.ForestGreen);
        }

        #endregion
    }
}
