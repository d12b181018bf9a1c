/*
 * Describes the Commodity Channel Index indicator: Initialize sets its display names, icon and
 * Relative scaled group, then registers one CCI function drawn with a brown pen.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iCCI : Indicator
    {

        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.Name = "Commodity Channel Index";
            this.GroupName = "Relative scaled";
            this.ShortName = "CCI";
            this.SetImage("i.gif");
            this.RegFunction("CCI").SetDrawPen(Color.Brown);
        }

        #endregion
    }
}
