/*
 * Builds a MACD histogram from a close-price vector in three chained analyzer calls. It computes
 * BaseMACD from the fast, slow, MA-type and percent parameters, smooths that line with a simple
 * moving average over the signal period, then passes both lines to the "sub" function. Only that
 * last call receives the caller's result vector. Initialize must run before Compute, since it
 * resolves the three helper functions that Compute calls.
 */
using PelraTro.ObjectPool;
using SmartX.Common;
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    [SmartX.Controls.BranoRel.Analysis.Function("HistMACD")]
    class HistMACD : SmartX.Controls.BranoRel.Analysis.Function
    {
        private SmartX.Controls.BranoRel.Analysis.Function funcBaseMacd;
        private SmartX.Controls.BranoRel.Analysis.Function funcMa;
        private SmartX.Controls.BranoRel.Analysis.Function funcSub;
        /// <summary>
        /// Fixed Simple MA type, so the signal line ignores whatever MA type was chosen for
        /// BaseMACD.
        /// </summary>
        private readonly SmartX.Controls.BranoRel.Analysis.Parameter maTypeSimpleParam;

        public HistMACD() {
            maTypeSimpleParam = Function.CreateEnumParamMaType(MAType.Simple);
        }

        internal override IVector Compute(SmartX.Controls.BranoRel.Analysis.Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<SmartX.Controls.BranoRel.Analysis.Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            ParameterInteger p0 = (ParameterInteger)valueParameters[0];
            ParameterInteger p1 = (ParameterInteger)valueParameters[1];
            ParameterEnum p2 = (ParameterEnum)valueParameters[2];
            ParameterInteger p3 = (ParameterInteger)valueParameters[3];

            ParameterBool pbPrecent = new ParameterBool("Precent", false);
            // Parameter sets with only four entries fall back to a false percent flag.
            if (valueParameters.Length > 4)
            {
                pbPrecent = (ParameterBool)valueParameters[4];
            }

            IVector VectorClose = vectors[0];

            // Each stage gets fresh pooled chunks sized to exactly the entries that stage fills.
            var paramsArray = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(4);
            var vectorsArray = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(1);
            paramsArray[0] = p0;    //  fast
            paramsArray[1] = p1;    //  slow
            paramsArray[2] = p2;    //  maType
            paramsArray[3] = pbPrecent;
            vectorsArray[0] = VectorClose;
            // Intermediate stages pass false and null, so they are not given the caller's result
            // vector.
            IVector baseMacd = analyzer.Compute(this, funcBaseMacd, vectorsArray, paramsArray, false, null);

            paramsArray = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(2);
            vectorsArray = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(1);
            paramsArray[0] = p3;    //  period
            paramsArray[1] = maTypeSimpleParam;    //  maType
            vectorsArray[0] = baseMacd;
            IVector ma = analyzer.Compute(this, funcMa, vectorsArray, paramsArray, false, null);

            paramsArray = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(1);
            vectorsArray = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(2);
            vectorsArray[0] = baseMacd;
            vectorsArray[1] = ma;
            paramsArray[0] = pbPrecent;
            // Only this final call passes true together with result, so the output goes to the
            // vector the caller supplied.
            return analyzer.Compute(this, funcSub, vectorsArray, paramsArray, true, result);
        }

        protected override void Initialize()
        {
            funcMa = GetFunction("ma");
            funcBaseMacd = GetFunction("BaseMACD");
            funcSub = GetFunction("sub");

            RegParameter(funcBaseMacd);
            // The signal period defaults to 9, with an allowed range of 1 to 10000.
            RegParameter(new ParameterInteger("PeriodSignalMA", new string[] { "Сигнальная МА", L.T("Сигнальная МА") }, 9, 1, 10000));
            RegParameter(new ParameterColor("ColorHistMACD", new string[] { "Цвет", L.T("Цвет") }, Color.GreenYellow));
        }
    }
}
