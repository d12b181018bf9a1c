/*
 * Declares the Average True Range indicator in the Relative group, with one registered function,
 * ATR, drawn with a gold pen.
 */
using System;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
  class iATR : Indicator
  {
    internal override void Initialize()
    {
      base.Copyright = @"Copyright © 2006, Sample Vendor Co.";
      base.Link = @"http://www.vendor.example/";
      base.GroupName = GroupNames.Relative;

      base.Name = "Average True Range";
      base.ShortName = "ATR";

      base.SetImage("i.gif");

      FunctionStyle atrStyle = base.RegFunction("ATR");
      atrStyle.SetDrawPen(System.Drawing.Color.Gold);
    }
  }
}
