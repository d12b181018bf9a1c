/*
 * Describes the Money Flow Index indicator: Initialize sets its display names, icon and Relative
 * scaled group, then registers one MFI function drawn in chocolate.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iMoneyFlowIndex : Indicator
    {

        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "Money Flow Index";
            this.ShortName = "MFI";
            this.SetImage("i.gif");
            this.RegFunction("MFI").SetDrawPen(Color.Chocolate);
        }

        #endregion
    }
}
