/*
 * Passes the source value through on bars whose close time falls on the chosen weekday and writes
 * NaN on every other bar.
 */
using System;
using System.Linq;
using SmartX.Common;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Indicators.Toolbox
{
  [Function("DayOfWeek")]
  class __DayOfWeek : Function
  {
    internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
    {
      int dayofweek = ((ParameterEnum)valueParameters[0]).Value;
      IVector source = vectors[0];
      BarsVector candle = (BarsVector)vectors[1];
      if (result == null)
      {
        result = new Vector();
      }
      // The last bar is recomputed on each call, since it may have changed.
      if (result.Count == source.Count)
      {
        result.RemoveLastValue();
      }
      for (int i = result.Count; i < source.Count; i++)
      {
        var bar = candle.Bars[i];
        // The enum parameter holds the DayOfWeek integer, so the default 0 matches Sunday and 1
        // matches Monday; candle.Bars needs at least as many bars as source.
        result.Add(((int)bar.TimeClose.DayOfWeek == dayofweek ? source[i] : float.NaN));
      }
      return result;
    }
    protected override void Initialize()
    {

      RegParameter(new ParameterEnum("Week", new string[] { "День недели", L.T("День недели") }, 0, typeof(DayOfWeek)));
      RegParameter(CreateVectorParamApplyTo("Close"));
      ParameterVector vectorTime = new ParameterVector("vectorTime", "Time");
      vectorTime.Visible = false;
      RegParameter(vectorTime);
    }
  }
}
