/*
 * Declares the Accumulation/Distribution indicator in the Relative group, set to draw in a
 * separate window, with a single function, AD, using a red pen.
 */
namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
  class iAccumulationDistribution : Indicator
  {
    internal override void Initialize()
    {
      base.Copyright = @"Copyright © 2006, Sample Vendor Co.";
      base.Link = @"http://www.vendor.example/";
      base.GroupName = GroupNames.Relative;

      base.Name = "Accumulation/Distribution";
      base.ShortName = "AD";

      base.SetImage("i.gif");

      base.IsSeparateWindow = true;

      FunctionStyle adStyle = base.RegFunction("AD");
      adStyle.SetDrawPen(System.Drawing.Color.Red);
    }
  }
}
