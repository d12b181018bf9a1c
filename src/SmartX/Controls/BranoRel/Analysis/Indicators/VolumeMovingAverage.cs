/*
 * Produces an optional moving-average line over the volume series. When MaEnabled is on, Compute
 * passes the volume vector, period and MA type to the MA function through the analyzer. When it is
 * off, Compute pads the result with NaN so it stays as long as the volume series.
 */
using System.Drawing;
using PelraTro.ObjectPool;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Indicators{
    [Function("VolumeMovingAverage")]
    internal class VolumeMovingAverage : Function{
        private Function funcMa;

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result){
            // The casts expect the value parameters in bool, integer, enum order, which is the
            // order Initialize registers them in.
            ParameterBool maEnabled = (ParameterBool)valueParameters[0];
            ParameterInteger period = (ParameterInteger)valueParameters[1];
            ParameterEnum maTipe = (ParameterEnum)valueParameters[2];
			IVector vector = vectors[0];
            
            if (maEnabled.Value){
                // The pooled chunks are filled by position: period then MA type, plus the single
                // source vector.
                var parameters = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(2);
                var vectorParameters = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(1);
                parameters[0] = period;
                parameters[1] = maTipe;
                vectorParameters[0] = vector;
                return analyzer.Compute(this, funcMa, vectorParameters, parameters, true, result);
            }else{
                if (result == null){
                    result = new Vector();
                }
                // Only missing bars get NaN. E.g. a result holding 5 values against 8 volume bars
                // gains 3.
                for (int i = result.Count; i < vector.Count; i++){
                    result.Add(float.NaN);
                }
                return result;
            }
        }

        protected override void Initialize() {
            // The MA function is looked up only here, so Compute depends on Initialize having run
            // first.
            funcMa = GetFunction("MA");

            RegParameter(new ParameterBool("MaEnabled", new string[]{ "Скользящая средняя", L.T("Скользящая средняя")},false));
            RegParameter(new ParameterInteger("Period", new string[]{ "Период", L.T("Период")},13,1,10000));
            RegParameter(CreateEnumParamMaType(MADefinition.SMA));
            // The parameter is hidden, so the source stays the Volume series.
            var paramApplyTo = new ParameterVector("VectorVolume", "Volume");
            paramApplyTo.Visible = false;
            RegParameter(paramApplyTo);
            
            RegParameter(new ParameterColor("ColorMa", new string[] { "Цвет", L.T("Цвет") }, Color.OrangeRed));
        }
    }
}
