/*
 * Declares the Awesome Oscillator indicator in the Relative group, with one function, AO, drawn as
 * a two-color histogram with a blue pen.
 */
namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
  class iAwesomeOscillator : Indicator
  {
    internal override void Initialize()
    {
      base.Copyright = @"Copyright © 2006, Sample Vendor Co.";
      base.Link = @"http://www.vendor.example/";
      base.GroupName = GroupNames.Relative;

      base.Name = "Awesome Oscillator";
      base.ShortName = "AO";

      base.SetImage("i.gif");

      FunctionStyle aoStyle = base.RegFunction("AO");
      aoStyle.SetDrawStyle(FunctionDrawStyle.TwoColorHistogramWill);
      aoStyle.SetDrawPen(System.Drawing.Color.Blue);

    }
  }
}
