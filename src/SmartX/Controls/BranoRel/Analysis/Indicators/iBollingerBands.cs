/*
 * Describes the Bollinger Bands indicator, drawn over the price chart instead of in a separate
 * window, with three band functions registered in top, middle, bottom order.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iBollingerBands : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Absolute scaled";
            this.Name = "Bollinger Bands";
            this.ShortName = "BB";
            this.SetImage("i.gif");
            this.IsSeparateWindow = false;

            this.RegFunction("TopBB");
            this.RegFunction("MiddleBB");
            this.RegFunction("BottomBB");

            // Runs after the three RegFunction calls so that each band is given the same green
            // pen.
            foreach (FunctionStyle func in this.FunctionStyles)
                func.SetDrawPen(Color.Green);
        }

        #endregion
    }
}
