/*
 * Declares the Alligator indicator in the Absolute group. It has three functions, jaw, teeth and
 * lips, each plotted as a line in blue, red and green respectively.
 */
namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
  class iAlligator : Indicator
  {
    internal override void Initialize()
    {
      base.Copyright = @"Copyright © 2006, Sample Vendor Co.";
      base.Link = @"http://www.vendor.example/";
      base.GroupName = GroupNames.Absolute;

      base.Name = "Alligator";
      base.ShortName = "Alligator";

      base.SetImage("i.gif");

      FunctionStyle jawStyle = base.RegFunction("AlligatorJaw");
      jawStyle.SetDrawPen(System.Drawing.Color.Blue);
      jawStyle.SetDrawStyle(FunctionDrawStyle.Line);
      FunctionStyle teethStyle = base.RegFunction("AlligatorTeeth");
      teethStyle.SetDrawPen(System.Drawing.Color.Red);
      teethStyle.SetDrawStyle(FunctionDrawStyle.Line);
      FunctionStyle lipsStyle = base.RegFunction("AlligatorLips");
      lipsStyle.SetDrawPen(System.Drawing.Color.Green);
      lipsStyle.SetDrawStyle(FunctionDrawStyle.Line);

      // Set after the functions are registered; false keeps the three lines out of a separate
      // window.
      base.IsSeparateWindow = false;
    }
  }
}
