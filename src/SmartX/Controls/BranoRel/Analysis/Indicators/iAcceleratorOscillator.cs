/*
 * Declares the Accelerator Oscillator indicator in the Relative group, shown with six decimal
 * digits. Its one function, AC, is drawn as a two-color histogram with a blue pen.
 */
namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
  class iAcceleratorOscillator : Indicator
  {
    internal override void Initialize()
    {
      base.Copyright = @"Copyright © 2006, Sample Vendor Co.";
      base.Link = @"http://www.vendor.example/";
      base.GroupName = GroupNames.Relative;

      base.Name = "Accelerator Oscillator";
      base.ShortName = "AC";

      base.SetImage("i.gif");

      base.DecimalDigits = 6;

      FunctionStyle acStyle = base.RegFunction("AC");
      acStyle.SetDrawStyle(FunctionDrawStyle.TwoColorHistogramWill);
      acStyle.SetDrawPen(System.Drawing.Color.Blue);

    }
  }
}
