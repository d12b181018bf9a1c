/*
 * Describes the Momentum indicator: Initialize sets its display names, icon and Relative scaled
 * group, then registers one Momentum function drawn in firebrick.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iMomentum : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "Momentum";
            this.ShortName = "Momentum";
            this.SetImage("i.gif");
            this.RegFunction("Momentum").SetDrawPen(Color.Firebrick);
        }

        #endregion
    }
}
