/*
 * Describes the RSTL indicator in the Absolute scaled group; IsSeparateWindow is turned off so its
 * single RSTL function, drawn in gold, overlays the price chart.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iRSTL : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Absolute scaled";
            this.Name = "RSTL";
            this.ShortName = "RSTL";
            this.SetImage("i.gif");
            this.IsSeparateWindow = false;
            this.RegFunction("RSTL").SetDrawPen(Color.Gold);
        }

        #endregion
    }
}
