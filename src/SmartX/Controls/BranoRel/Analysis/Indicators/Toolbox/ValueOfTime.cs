/*
 * Runs PeriodOfTime on the source and bar vectors for a start and end time, then forward-fills its
 * output. Each NaN bar repeats the previous result value, and the first bar is always NaN.
 */
using System;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Indicators.Toolbox
{
  [Function("ValueOfTime")]
  class ValueOfTime : Function
  {
    Function funcPOfTime;
    internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
    {
      ParameterInteger timeStart = (ParameterInteger)valueParameters[0];
      ParameterInteger timeEnd = (ParameterInteger)valueParameters[1];
      IVector source = vectors[0];

      BarsVector candle=(BarsVector)vectors[1];
      var vectorsInner = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(3);
      var objFuncs = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(2);
      vectorsInner[0] = timeStart;
      vectorsInner[1] = timeEnd;
      
      objFuncs[0] = source;
      objFuncs[1] = candle;
      
      IVector tr = analyzer.Compute(this, funcPOfTime, objFuncs, vectorsInner, false, null);
      if (result == null)
      {
        result = new Vector();
      }
      // The last bar is dropped and rebuilt on each call so that it reflects the latest
      // PeriodOfTime value.
      if (result.Count == tr.Count)
      {
        result.RemoveLastValue();
      }
      // Example: PeriodOfTime values 3, 4, NaN, NaN, 6 become NaN, 4, 4, 4, 6. Bar 0 ignores its
      // value, and each later NaN copies result[i-1], so a NaN run at the start stays NaN.
      for (int i = result.Count; i < tr.Count; i++)
      {
        float tr1 = float.NaN;
        if (i > 0)
        {
          float tr_last = tr[i-1];
          float tr_now = tr[i];
          if (!float.IsNaN(tr_now))        
          {
            tr1 = tr_now;
          }
          else
          {
            tr1 =result[i-1];
          }
        }
        result.Add(tr1); 
        

      }

      return result;
    }
    protected override void Initialize()
    {
      funcPOfTime = GetFunction("PeriodOfTime");
      RegParameter(funcPOfTime);
    }
  }
}
