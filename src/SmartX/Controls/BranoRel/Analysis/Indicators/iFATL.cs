/*
 * Describes the FATL indicator in the Absolute scaled group; it turns off IsSeparateWindow so its
 * single FATL function, drawn in blue violet, sits over the price chart.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iFATL : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Absolute scaled";
            this.Name = "FATL";
            this.ShortName = "FATL";
            this.SetImage("i.gif");
            this.IsSeparateWindow = false;
            this.RegFunction("FATL").SetDrawPen(Color.BlueViolet);
        }

        #endregion
    }
}
