/*
 * Element-wise arithmetic over float vectors: add, subtract (optionally as a relative difference),
 * multiply, multiply by a scalar, divide, absolute value and rounding. Each Compute reuses the
 * result vector it is given, or allocates a Vector when that is null, and extends it
 * incrementally. When the result already holds as many values as the first input, its last value
 * is removed so the latest bar is recomputed, and values are then appended from result.Count up to
 * the input's Count. For example, an input of 10 values against a result of 10 recomputes only
 * index 9, while a result of 8 appends indices 8 and 9. Two-input functions read the second vector
 * at the same indices, so it must hold at least as many values as the first.
 */
using System;
using System.Linq;

using SmartAssembly.Attributes;

using PelraTro.Collections;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Kernel
{
    [Function("add")]
    class Add : Function
    {
        protected override void Initialize()
        {
        }

        #region Function Overrides
        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, 
            IVector result)
        {
            IVector vector1 = vectors[0];
            IVector vector2 = vectors[1];
            if (result == null)
                result = new Vector();

            //Если мы в промежуточном состоянии когда данные уже добавлены но событие нового бара еще не получили
            if (result.Count == vector1.Count)
                result.RemoveLastValue();

            for (int i = result.Count; i < vector1.Count; i++)
                result.Add(vector1[i] + vector2[i]);

            return result;
        }
        #endregion
    }

    [Function("sub")]
    class Subtract : Function
    {
        protected override void Initialize()
        {
        }

        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, 
            IVector result)
        {
            IVector vector1 = vectors[0];
            IVector vector2 = vectors[1];
            // The flag is first read by casting to ParameterBool, which throws if the first value
            // parameter is another type. It is then overwritten from ValueString: any text other
            // than exactly "False" turns percentage mode on.
            bool isPercentage = (valueParameters.Length > 0) ? ((ParameterBool)valueParameters[0]).Value : false;

            if (valueParameters.Length > 0)
                isPercentage = (valueParameters[0].ValueString == "False") ? false : true;
            
            if (result == null)
                result = new Vector();

            //Если мы в промежуточном состоянии когда данные уже добавлены но событие нового бара еще не получили
            if (result.Count == vector1.Count)
                result.RemoveLastValue();

            if (!isPercentage)
            {
                for (int i = result.Count; i < vector1.Count; i++)
                    result.Add(vector1[i] - vector2[i]);
            }
            else
            {
                // Percentage mode stores (a - b) * 10000 / b, computed in double and narrowed to
                // float. For a = 101 and b = 100 that gives 100, so a 1% difference becomes 100. A
                // b of 0 yields an infinity, or NaN when a is also 0, under IEEE double rules.
                for (int i = result.Count; i < vector1.Count; i++)
                {
                    float res = (float)((vector1[i] - vector2[i]) * 10000d / vector2[i]);
                    result.Add(res);
                }
            }

            return result;
        }
    }

    [Function("mul")]
    class Multiply : Function
    {
        protected override void Initialize()
        {
        }

        #region Function Overrides
        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, 
            IVector result)
        {
            IVector vector1 = vectors[0];
            IVector vector2 = vectors[1];

            if (result == null)
                result = new Vector();

            //Если мы в промежуточном состоянии когда данные уже добавлены но событие нового бара еще не получили
            if (result.Count == vector1.Count)
                result.RemoveLastValue();

            for (int i = result.Count; i < vector1.Count; i++)
                result.Add(vector1[i] * vector2[i]);

            return result;
        }
        #endregion
    }

    [Function("smul")]
    class ScalarMultiply : Function
    {
        protected override void Initialize()
        {
        }

        #region Function Overrides
        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, 
            IVector result)
        {
            IVector vector = vectors[0];
            // The scalar comes from the first value parameter, which must be a ParameterFloat or
            // the cast throws.
            ParameterFloat scalarParameter = (ParameterFloat)valueParameters[0];
            if (result == null)
                result = new Vector();

            //Если мы в промежуточном состоянии когда данные уже добавлены но событие нового бара еще не получили
            if (result.Count == vector.Count)
                result.RemoveLastValue();

            for (int i = result.Count; i < vector.Count; i++)
                result.Add(vector[i] * scalarParameter.Value);

            return result;
        }
        #endregion
    }

    [Function("div")]
    class Divide : Function
    {
        protected override void Initialize()
        {
        }

        #region Function Overrides
        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, 
            IVector result)        {
            IVector vector1 = vectors[0];
            IVector vector2 = vectors[1];
            if (result == null)
                result = new Vector();

            //Если мы в промежуточном состоянии когда данные уже добавлены но событие нового бара еще не получили
            if (result.Count == vector1.Count)
                result.RemoveLastValue();

            for (int i = result.Count; i < vector1.Count; i++)
            {
                // A zero divisor stores NaN rather than the infinity that float division would
                // produce.
                if (vector2[i] == 0)                
                    result.Add(float.NaN);                
                else
                    result.Add(vector1[i] / vector2[i]);
            }

            return result;
        }
        #endregion
    }

    [Function("abs")]
    class Absolute : Function
    {
        protected override void Initialize()
        {
        }

        #region Function Overrides
        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, 
            IVector result)
        {
            IVector vector = vectors[0];
            if (result == null)
                result = new Vector();

            //Если мы в промежуточном состоянии когда данные уже добавлены но событие нового бара еще не получили
            if (result.Count == vector.Count)
                result.RemoveLastValue();

            for (int i = result.Count; i < vector.Count; i++)
                result.Add(Math.Abs(vector[i]));

            return result;
        }
        #endregion
    }

    [Function("round")]
    class RoundFunction : Function
    {
        protected override void Initialize()
        {
        }

        #region Function Overrides
        internal override IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, 
            IVector result)
        {
            IVector vector = vectors[0];
            ParameterInteger decimalPlacesParameter = (ParameterInteger)valueParameters[0];
            // factor is 10 raised to the decimal-place count. With 2 places, 3.14159 becomes
            // 314.159, rounds to 314 and divides back to 3.14. A count of -1 gives factor 0.1, so
            // 1234 becomes 123.4, rounds to 123 and comes back as 1230.
            double factor = Math.Pow(10.0, (double)decimalPlacesParameter.Value);
            if (result == null)
                result = new Vector();

            //Если мы в промежуточном состоянии когда данные уже добавлены но событие нового бара еще не получили
            if (result.Count == vector.Count)
                result.RemoveLastValue();

            for (int i = result.Count; i < vector.Count; i++)
                result.Add((float)(Math.Round(vector[i] * factor) / factor));

            return result;
        }
        #endregion
    }
}
