/*
 * Describes the Force Index indicator: Initialize registers an fi function drawn in dark blue and
 * a NullLine function drawn in red, alongside display names, icon and group.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iForceIndex : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "Force Index";
            this.ShortName = "FI";
            this.SetImage("i.gif");
            this.RegFunction("fi").SetDrawPen(Color.DarkBlue);
            this.RegFunction("NullLine").SetDrawPen(Color.Red);
        }

        #endregion
    }
}
