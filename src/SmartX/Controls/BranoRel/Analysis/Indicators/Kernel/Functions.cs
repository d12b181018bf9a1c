/*
 * Declares the basic price, volume and bar-number indicators as Indicator subclasses. Each
 * Initialize only sets display metadata, an image and the IsSeparateWindow flag, then registers
 * one or two named functions with a pen or draw style; no values are computed in this file.
 * IsSeparateWindow is true only for iOpenInt, iVolume and iVolumeTC. Only the two volume classes
 * register a second function and override IsZeroGround.
 */
using System.Drawing;
using System.Drawing.Design;
using SmartX.Common;
using System.Windows.Forms;

namespace SmartX.Controls.BranoRel.Analysis.Indicators.Kernel
{
  #region iClose
  /// <summary>
  /// Registers the single Close function with a green pen; each single-function indicator below
  /// follows the same steps.
  /// </summary>
  class iClose : Indicator
  {
    internal override void Initialize()
    {
      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "Price";
      Name = "Close";
      ShortName = "Close";
      SetImage("c.gif");
      IsSeparateWindow = false;

      //Создаем Функцию
      RegFunction("Close").SetDrawPen(Color.Green);
      
    }
  }
  #endregion
  #region iHigh
  /// <summary>
  /// High, Low and Open all use the same CadetBlue pen, so only their function names and images
  /// tell them apart.
  /// </summary>
  class iHigh : Indicator
  {
    internal override void Initialize()
    {
      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "Price";
      Name = "High";
      ShortName = "High";
      SetImage("h.gif");
      IsSeparateWindow = false;

      //Создаем Функцию
      RegFunction("High").SetDrawPen(Color.CadetBlue);
      
    }
  }
  #endregion
  #region iLow
  class iLow : Indicator
  {
    internal override void Initialize()
    {
      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "Price";
      Name = "Low";
      ShortName = "Low";
      SetImage("l.gif");
      IsSeparateWindow = false;

      //Создаем Функцию
      RegFunction("Low").SetDrawPen(Color.CadetBlue);
      
    }
  }
  #endregion
  #region iMedian
  class iMedian : Indicator
  {
    internal override void Initialize()
    {
      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "Price";
      Name = "Median (HL/2)";
      ShortName = "Median";
      SetImage("m.gif");
      IsSeparateWindow = false;

      //Создаем Функцию
      RegFunction("Median").SetDrawPen(Color.GreenYellow);
      
    }
  }
  #endregion
  #region iNumber
  /// <summary>
  /// Unlike the Price group used by the other classes here, its GroupName is left blank; it still
  /// registers one function, Number, with a red pen.
  /// </summary>
  class iNumber : Indicator
  {
    internal override void Initialize()
    {
      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "";
      Name = "Number";
      ShortName = "Number";
      SetImage("n.gif");
      IsSeparateWindow = false;
      RegFunction("Number").SetDrawPen(Color.Red);
    }
  }
  #endregion
  #region iOpen
  class iOpen : Indicator
  {
    internal override void Initialize()
    {
      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "Price";
      Name = "Open";
      ShortName = "Open";
      SetImage("o.gif");
      IsSeparateWindow = false;

      //Создаем Функцию
      RegFunction("Open").SetDrawPen(Color.CadetBlue);
      
    }
  }
  #endregion
  #region iOpenInt
  /// <summary>
  /// Uses the same v.gif image and dark-blue histogram style as iVolume, but it registers only one
  /// function and does not override IsZeroGround.
  /// </summary>
  class iOpenInt : Indicator
  {
    internal override void Initialize()
    {
      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "Price";
      Name = "Open Interest";
      ShortName = "Open Interest";
      SetImage("v.gif");
      // IsSeparateWindow is true here, unlike the price lines above.
      IsSeparateWindow = true;

      //Создаем Функцию
      FunctionStyle fs = RegFunction("OpenInt");
      fs.SetDrawPen(Color.DarkBlue);
      fs.SetDrawStyle(FunctionDrawStyle.Histogram);
    }
  }
  #endregion
  #region iTypical
  class iTypical : Indicator
  {
    internal override void Initialize()
    {
      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "Price";
      Name = "Typical (HLC/3)";
      ShortName = "Typical";
      SetImage("t.gif");
      IsSeparateWindow = false;

      //Создаем Функцию
      RegFunction("Typical").SetDrawPen(Color.Firebrick);
      
    }
  }
  #endregion
  #region iVolume
  /// <summary>
  /// Registers two functions in this order: Volume as a dark-blue histogram, then
  /// VolumeMovingAverage as a red line.
  /// </summary>
  class iVolume : Indicator
  {
    internal override void Initialize()
    {
      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "Price";
      Name = "Volume";
      ShortName = "Volume";
      SetImage("v.gif");
      IsSeparateWindow = true;

      //Создаем Функцию
      FunctionStyle fs = RegFunction("Volume");
      fs.SetDrawPen(Color.DarkBlue);
      fs.SetDrawStyle(FunctionDrawStyle.Histogram);

      FunctionStyle fs2 = RegFunction("VolumeMovingAverage");
      fs2.SetDrawPen(Color.Red);
      fs2.SetDrawStyle(FunctionDrawStyle.Line);
    }

    /// <summary>
    /// Overridden to return true for every instance; iVolumeTC does the same, while the other
    /// classes here leave the base property unchanged.
    /// </summary>
    internal override bool IsZeroGround
    {
      get
      {
        return true;
      }
    }
  }
  #endregion
  #region iVolumeTC
  /// <summary>
  /// Same layout as iVolume, but Volume uses the TwoColorHistogram style with no pen set here, and
  /// the moving average is blue instead of red.
  /// </summary>
  class iVolumeTC : Indicator
  {
    internal override void Initialize()
    {
      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "Price";
      Name = "Volume (2 color)";
      // ShortName repeats iVolume's, so only Name tells the two indicators apart.
      ShortName = "Volume";
      SetImage("v.gif");
      IsSeparateWindow = true;

      //Создаем Функцию
      RegFunction("Volume").SetDrawStyle(FunctionDrawStyle.TwoColorHistogram);

      FunctionStyle fs2 = RegFunction("VolumeMovingAverage");
      fs2.SetDrawPen(Color.Blue);
      fs2.SetDrawStyle(FunctionDrawStyle.Line);
    }

    internal override bool IsZeroGround
    {
      get
      {
        return true;
      }
    }
  }
  #endregion
  #region iWeighted
  class iWeighted : Indicator
  {
    internal override void Initialize()
    {
      Copyright = "Copyright © 2006, BranoRel Software Ltd.";
      Link = "http://www.charting-vendor.example/";

      GroupName = "Price";
      Name = "Weighted (HLCC/4)";
      ShortName = "Weighted";
      SetImage("w.gif");
      IsSeparateWindow = false;

      //Создаем Функцию
      RegFunction("Weighted").SetDrawPen(Color.Lime);
      
    }
  }
  #endregion
}
