/*
 * Describes the Moving Average indicator in the Absolute scaled group; IsSeparateWindow is turned
 * off so its one MaShift function, drawn in red, overlays the price chart.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iMovingAverage : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Absolute scaled";
            this.Name = "Moving Average";
            this.ShortName = "MA";
            this.SetImage("i.gif");
            this.IsSeparateWindow = false;
            this.RegFunction("MaShift").SetDrawPen(Color.Red);
        }

        #endregion
    }
}
