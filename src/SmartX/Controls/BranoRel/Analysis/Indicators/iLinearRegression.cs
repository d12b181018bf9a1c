/*
 * Describes the Linear Regression indicator in the Absolute scaled group; IsSeparateWindow is
 * turned off so its single linereg function, drawn in red, overlays the price chart.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iLinearRegression : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Absolute scaled";
            this.Name = "Linear Regression";
            this.ShortName = "LineReg";
            this.SetImage("i.gif");
            this.IsSeparateWindow = false;
            this.RegFunction("linereg").SetDrawPen(Color.Red);
        }
        #endregion
    }
}
