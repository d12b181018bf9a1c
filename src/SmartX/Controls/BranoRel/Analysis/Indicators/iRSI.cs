/*
 * Describes the RSI indicator: Initialize sets its display names, icon and Relative scaled group,
 * then registers one RSI function drawn with a blue pen.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iRSI : Indicator
    {

        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "RSI";
            this.ShortName = "RSI";
            this.SetImage("i.gif");
            this.RegFunction("RSI").SetDrawPen(Color.Blue);
        }

        #endregion
    }
}
