/*
 * Shifts its single input forward by a whole number of bars and scales it by a percentage, writing
 * NaN where no source value exists. It uses the same incremental pattern of dropping and
 * recomputing the last value as the arithmetic functions.
 */
using System;
using System.Linq;

using SmartAssembly.Attributes;

using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Kernel
{
    [Function("shiftAndScale")]
    class ShiftAndScale : Function
    {
        protected override void Initialize()
        {
        }

        #region Function Overrides
        internal override IVector Compute(
            Analyzer analyzer,    
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector prevResult)
        {
            ParameterInteger shiftForwardParameter = (ParameterInteger)valueParameters[0];

            ParameterFloat addScaleParameter = (ParameterFloat)valueParameters[1];

            IVector vector = vectors[0];
            if (prevResult == null)
                prevResult = new Vector();

            //Если мы в промежуточном состоянии когда данные уже добавлены но событие нового бара еще не получили
            if (prevResult.Count == vector.Count)            
                prevResult.RemoveLastValue();

            int shift = shiftForwardParameter.Value;

            float addScale = addScaleParameter.Value;
            // The second parameter is a percentage added to 1: 10 gives a scale of 1.1 and -50
            // gives 0.5.
            float scale = 1 + addScale / 100.0f;
            for (int i = prevResult.Count; i < vector.Count; i++)
            {
                // Output i takes input i - shift. With shift 2 the first two entries are NaN and
                // entry 5 is input 3 times scale. A negative shift reads ahead, and the Count
                // check then yields NaN at the end; shift -1 leaves the final entry NaN.
                if (i < shift)
                {
                    prevResult.Add(float.NaN);
                }
                else
                {
                    float value = (i - shift < vector.Count) ? vector[i - shift] * scale : float.NaN;
                    prevResult.Add(value);
                }
            }

            return prevResult;
        }
        #endregion
    }
}
