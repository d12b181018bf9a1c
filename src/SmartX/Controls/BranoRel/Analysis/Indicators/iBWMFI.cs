/*
 * Describes the Market Facilitation Index indicator: Initialize sets its display names, icon and
 * Relative scaled group, then registers one BWMFI function and gives it an indigo pen.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iBWMFI : Indicator
    {

        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.Name = "Bill Williams Market Facilitation Index";
            this.GroupName = "Relative scaled";
            this.ShortName = "BWMFI";
            this.SetImage("i.gif");
            this.RegFunction("BWMFI").SetDrawPen(Color.Indigo);
        }

        #endregion
    }
}
