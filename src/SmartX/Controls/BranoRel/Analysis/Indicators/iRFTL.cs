/*
 * Describes the RFTL indicator in the Absolute scaled group; IsSeparateWindow is turned off so its
 * single RFTL function, drawn in green yellow, overlays the price chart.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iRFTL : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Absolute scaled";
            this.Name = "RFTL";
            this.ShortName = "RFTL";
            this.SetImage("i.gif");
            this.IsSeparateWindow = false;
            this.RegFunction("RFTL").SetDrawPen(Color.GreenYellow);
        }

        #endregion
    }
}
