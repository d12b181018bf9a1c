/*
 * Declares the Cross signal indicator: its metadata for the indicator list, drawing in the main
 * chart window, the cross-style custom drawing, and the Cross function that supplies its values.
 */
namespace SmartX.Controls.BranoRel.Analysis.Indicators.Toolbox
{
    class iCross: Indicator
    {
        internal override void Initialize()
        {
            Copyright = "Copyright © 2006, Sample Software Ltd.";
            Link = "http://www.sample-software.example/";
            GroupName = "Signal indicators";
            Name = "Cross";
            ShortName = "Cross";
            SetImage("i.gif");

            IsSeparateWindow = false;

            SetCustomDrawingIndicator(typeof(iCrossCustomDrawing));
            RegFunction("Cross");
        }

    }
}
