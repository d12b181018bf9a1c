/*
 * Smooths one input vector with a fixed table of 39 weights. It emits NaN for the first 39 bars
 * and one weighted sum for each later bar. Like the other functions, it extends an existing result
 * and recalculates only its last bar and any new ones. Initialize registers the input as a vector
 * parameter defaulting to "Close", plus a color parameter.
 */
using PelraTro.ObjectPool;
using SmartX.Common;
using System;
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
  [FunctionAttribute("FATL")]
  class FATL : Function
  {
    #region FATL
    //Weights used in the FATL calculation
    private static readonly double[] FatlKoef = new double[] {0.4360409450,0.3658689069,0.2460452079,0.1104506886,
                                                          -0.0054034585,-0.0760367731,-0.0933058722,-0.0670110374,
                                                          -0.0190795053,0.0259609206,0.0502044896,0.0477818607,
                                                          0.0249252327,-0.0047706151,-0.0272432537,-0.0338917071,
                                                          -0.0244141482,-0.0055774838,0.0128149838,0.0226522218,
                                                          0.0208778257,0.0100299086,-0.0036771622,-0.0136744850,
                                                          -0.0160483392,-0.0108597376,-0.0016060704,0.0069480557,
                                                          0.0110573605,0.0095711419,0.0040444064,-0.0023824623,
                                                          -0.0067093714,-0.0072003400,-0.0047717710,0.0005541115,
                                                          0.0007860160,0.0130129076,0.0040364019};
    #endregion
    internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
    {
      IVector vector = vectors[0];
      if (result == null)
      {
        result = new Vector();
      }
      // Dropping the last value makes that bar be computed again from the current input.
      if (result.Count == vector.Count)
      {
        result.RemoveLastValue();
      }

      double dSum;

      for (int i = result.Count; i < vector.Count; i++)
      {
        // Bars 0 to 38 lack 39 earlier values, so they are NaN.
        if (i < 39)
        {
          result.Add(float.NaN);
          continue;
        }
        //Type cast float to double
        dSum = 0.0;
        int iPos = 38;
        //Generate weighted averaging by 39 values (by bars)
        for (int j = 0; j < 39; j++)
        {

          // Sums the 39 values before bar i, from vector[i - 39] to vector[i - 1], with the
          // weights in reverse order. At i = 39, vector[38] takes FatlKoef[0] and vector[0] takes
          // FatlKoef[38].
          dSum += vector[(i - 39) + j] * FatlKoef[iPos--];
        }
        // The double sum is narrowed back to float for storage in the result.
        result.Add(Convert.ToSingle(dSum));
      }

      return result;
    }

    protected override void Initialize()
    {
      // The applied-to vector parameter defaults to the "Close" series.
      this.RegParameter(Function.CreateVectorParamApplyTo("Close"));
      this.RegParameter(new ParameterColor("ColorFATL", new String[] { "Цвет", L.T("Цвет") }, Color.BlueViolet));
    }
  }
}
