/*
 * Declares a signal indicator that is drawn over the main chart rather than in its own pane, using
 * the cross-style custom drawing and backed by the ASCTrend function.
 */
using SmartX;

namespace SmartX.Controls.BranoRel.Analysis.Indicators.Toolbox
{
    class iASCTrend: Indicator
    {
        internal override void Initialize()
        {
            Copyright = "Copyright © 2006, Sample Software Ltd.";
            Link = "http://www.sample-software.example/";
            GroupName = "Signal indicators";
            Name = "ASCTrend";
            ShortName = "ASCTrend";
            SetImage("i.gif");

            IsSeparateWindow = false;

            SetCustomDrawingIndicator(typeof(iCrossCustomDrawing));
            RegFunction("ASCTrend");
        }
    }
}
