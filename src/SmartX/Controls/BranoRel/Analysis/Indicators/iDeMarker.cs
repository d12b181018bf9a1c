/*
 * Describes the DeMarker indicator: Initialize sets its display names, icon and Relative scaled
 * group, then registers one DeMarker function drawn with a brown pen.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iDeMarker : Indicator
    {

        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Relative scaled";
            this.Name = "DeMarker";
            this.ShortName = "DeMarker";
            this.SetImage("i.gif");
            this.RegFunction("DeMarker").SetDrawPen(Color.Brown);
        }


        #endregion
    }
}
