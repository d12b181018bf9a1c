/*
 * Describes the On Balance Volume indicator: Initialize registers an OBV function drawn in forest
 * green and a red NullLine function, plus display names, icon and group.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iOnBalanceVolume : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "On Balance Volume";
            this.ShortName = "OBV";
            this.SetImage("i.gif");
            this.RegFunction("OBV").SetDrawPen(Color.ForestGreen);
            this.RegFunction("NullLine").SetDrawPen(Color.Red);
        }

        #endregion
    }
}
