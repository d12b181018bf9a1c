/*
 * Declares a relative-scaled indicator whose Initialize fills in display metadata and registers
 * two functions in this order: iTrendDir with a red pen and iTrendPow with a green pen.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SmartX.Controls.BranoRel.Analysis.Indicators.CustomIndicators
{
  class iTrend : Indicator
  {
    internal override void Initialize()
    {

      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "Relative scaled";
      Name = "iTrend";
      ShortName = "iTrend";
      SetImage("i.gif");

      RegFunction("iTrendDir").SetDrawPen(Color.Red);

      RegFunction("iTrendPow").SetDrawPen(Color.Green);

    }

  }

}
