/*
 * Declares the ADX indicator in the Relative group with three plotted functions, PDI, MDI and ADX.
 * Each is registered by name and given its own pen color.
 */
namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
  class iADX : Indicator
  {
    internal override void Initialize()
    {
      base.Copyright = @"Copyright © 2006, Sample Vendor Co.";
      base.Link = @"http://www.vendor.example/";
      base.GroupName = GroupNames.Relative;

      base.Name = "ADX";
      base.ShortName = "ADX";

      base.SetImage("i.gif");

      FunctionStyle pdiStyle = base.RegFunction("PDI");
      pdiStyle.SetDrawPen(System.Drawing.Color.Green);
      FunctionStyle mdiStyle = base.RegFunction("MDI");
      mdiStyle.SetDrawPen(System.Drawing.Color.BurlyWood);
      FunctionStyle adxStyle = base.RegFunction("ADX");
      adxStyle.SetDrawPen(System.Drawing.Color.RosyBrown);
    }
  }
}
