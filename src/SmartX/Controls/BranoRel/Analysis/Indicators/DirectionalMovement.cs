/*
 * Computes three bar-by-bar series. DeMax and DeMin turn one input vector into its upward and
 * downward moves between consecutive bars. DX asks the Analyzer for the PDI and MDI functions and
 * combines them into a percentage spread. Each Compute extends the result vector it is handed
 * instead of rebuilding it: it drops the last value so that bar is recalculated, then appends a
 * value for each remaining input bar. DX needs Initialize to have looked up its two helper
 * functions before any Compute call.
 */
using System;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
	[FunctionAttribute("DeMax")]
  internal class DeMax : Function
  {
    internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
    {
      IVector vector = vectors[0];
      if (result == null)
      {
        result = new Vector();
      }
      // Removing the last value makes the final bar be computed again from the current input. If
      // the result is already longer than the input, the loop below adds nothing.
      if (result.Count == vector.Count)
      {
        result.RemoveLastValue();
      }
      for (int i = result.Count; i < vector.Count; i++)
      {
        // The first bar has no predecessor to compare with, so it gets NaN.
        if (i == 0)
        {
          result.Add(float.NaN);
        }
        else
        {
          if (vector[i] > vector[i - 1])
          {
            result.Add(vector[i] - vector[i - 1]);
          }
          else
          {
            result.Add(0f);
          }
        }
      }
      return result;
    }

    protected override void Initialize()
    {
    }
  }

  [FunctionAttribute("DeMin")]
  internal class DeMin : Function
  {
    internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
    {
      IVector vector = vectors[0];
      if (result == null)
      {
        result = new Vector();
      }
      if (result.Count == vector.Count)
      {
        result.RemoveLastValue();
      }
      for (int i = result.Count; i < vector.Count; i++)
      {
        if (i == 0)
        {
          result.Add(float.NaN);
        }
        else
        {
          if (vector[i] < vector[i - 1])
          {
            result.Add(vector[i - 1] - vector[i]);
          }
          else
          {
            result.Add(0f);
          }
        }
      }
      return result;
    }

    protected override void Initialize()
    {
    }
  }

  [FunctionAttribute("DX")]
  internal class DX : Function
  {
    Function funcMdi;
    Function funcPdi;

    internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
    {
      // The first value parameter must be a ParameterInteger or this cast throws; the same object
      // is passed on to both PDI and MDI.
      ParameterInteger param = (ParameterInteger)valueParameters[0];
      IVector hvector = vectors[0];
      IVector lvector = vectors[1];
      IVector cvector = vectors[2];
      // Each analyzer.Compute call gets its own freshly requested chunks, with one parameter slot
      // and three vector slots for high, low and close.
      ConcurrentArraySegment<Parameter>.ArrayChunkWrapper fParams = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(1);
      ConcurrentArraySegment<IVector>.ArrayChunkWrapper fVectors = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(3);

      fParams[0] = param;
      fVectors[0] = hvector;
      fVectors[1] = lvector;
      fVectors[2] = cvector;
      IVector vPdi = analyzer.Compute(this, funcPdi, fVectors, fParams, false);

      fParams = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(1);
      fVectors = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(3);

      fParams[0] = param;
      fVectors[0] = hvector;
      fVectors[1] = lvector;
      fVectors[2] = cvector;
      IVector vMdi = analyzer.Compute(this, funcMdi, fVectors, fParams, false);

      if (result == null)
      {
        result = new Vector();
      }
      // As in DeMax, the last bar is recomputed and only missing bars are appended.
      if (result.Count == vPdi.Count)
      {
        result.RemoveLastValue();
      }
      for (int i = result.Count; i < vPdi.Count; i++)
      {
        // With PDI 30 and MDI 10 this gives 20 / 40 * 100 = 50; when both are zero the
        // floating-point 0/0 yields NaN. The loop runs to vPdi.Count and reads vMdi at the same
        // index.
        result.Add(System.Math.Abs(vPdi[i] - vMdi[i]) / System.Math.Abs(vPdi[i] + vMdi[i]) * 100);

      }

      return result;
    }

    protected override void Initialize()
    {
      // Compute reads these fields, so this lookup has to run before it.
      funcPdi = this.GetFunction("PDI");
      funcMdi = this.GetFunction("MDI");
      this.RegParameter(funcPdi);
    }
  }
}
