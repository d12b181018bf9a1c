/*
 * Declares the Aroon Horn indicator in the Relative group with two registered functions,
 * AroonHornUp with a dark blue pen and AroonHornDown with a dark green pen.
 */
namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
  class iAroonHorn : Indicator
  {
    internal override void Initialize()
    {
      base.Copyright = @"Copyright © 2006, Sample Vendor Co.";
      base.Link = @"http://www.vendor.example/";
      base.GroupName = GroupNames.Relative;

      base.Name = "Aroon Horn";
      base.ShortName = "AroonHorn";

      base.SetImage("i.gif");

      FunctionStyle aroonHornUpStyle = base.RegFunction("AroonHornUp");
      aroonHornUpStyle.SetDrawPen(System.Drawing.Color.DarkBlue);

      FunctionStyle aroonHornDownStyle = base.RegFunction("AroonHornDown");
      aroonHornDownStyle.SetDrawPen(System.Drawing.Color.DarkGreen);
    }
  }
}
