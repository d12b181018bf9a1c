
/*
 * Holds a weight pair derived from a period that sums to one, plus six running float values, d1x
 * to d6x, that start at zero.
 */
namespace SmartX.Controls.BranoRel.Analysis.Indicators.CustomIndicators
{
  class iT3_TrixVector : Vector
  {
    internal float A_t3_1;
    internal float A_w1;                 // w1
    internal float A_w2;                // w2
    internal float d1x = 0;
    internal float d2x = 0;
    internal float d3x = 0;
    internal float d4x = 0;
    internal float d5x = 0;
    internal float d6x = 0;


    internal iT3_TrixVector(int period)
    {
      // For a period of 5 this is 2 / (1 + 2 + 1) = 0.5, which makes A_w2 also 0.5.
      A_w1 = 2 / (1f + 0.5f * (period - 1) + 1);
      A_w2 = 1 - A_w1;
    }
  }
}
