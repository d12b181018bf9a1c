/*
 * Computes four chart indicators over price vectors. Each Compute call extends the caller's result
 * vector from its current length instead of rebuilding it. LineReg and MSDI work on the raw input
 * bars. MiddleBB and MaShift do no arithmetic themselves: they pass their parameters into pooled
 * chunks and run a moving-average function and then a shift-and-scale function through
 * analyzer.Compute. Each Initialize registers parameters in the order that Compute later reads
 * them by index.
 */
using System;
using System.Drawing;
using System.Linq;

using SmartX.Common;
using PelraTro.ObjectPool;

#region Indicator code

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    [Function("LineReg")]
    internal class LineReg : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // Value parameters are read by position: index 0 is Period, the first value parameter
            // registered in Initialize. The Close vector arrives separately in vectors.
            ParameterInteger pPeriod = (ParameterInteger)valueParameters[0];
            IVector vecClose = vectors[0];
            if(result==null)
            {
                result = new Vector();
            }

            // When the result already has as many values as the input, the last value is dropped.
            // This makes the loop compute the newest bar again from current input, while all
            // earlier values are kept as they are.
            if (result.Count == vecClose.Count)
                result.RemoveLastValue();

            for (int i = result.Count; i < vecClose.Count; i++)
            {
                // The window uses indices i-Period+1 through i, so bars before index Period get
                // NaN.
                if (i < pPeriod.Value)
                {
                    result.Add(float.NaN);
                }
                else
                {
                    float curVal = 0.0f;
                    // The weights are 6j-2(Period+1) over Period(Period+1), and they sum to 1, so
                    // a constant series maps to itself. For Period=3 the weights are 5/6, 1/3 and
                    // -1/6 on close[i], close[i-1] and close[i-2]. Closes 1,2,3 then give
                    // 2.5+0.667-0.167=3, the end point of the fitted straight line.
                    for (int j = pPeriod.Value; j >= 1; j--)
                    {
                        curVal = curVal + (j - (pPeriod.Value + 1) / 3.0f) * vecClose[i - pPeriod.Value + j];
                    }
                    result.Add(curVal * 6.0f / (pPeriod.Value * (pPeriod.Value + 1)));
                }
            }
            return result;
        }

        protected override void Initialize()
        {
            RegParameter(CreateVectorParamApplyTo("Close"));

            RegParameter(new ParameterInteger("Period", new string[] { "Период", L.T("Период") }, 20, 1, 10000));

            RegParameter(new ParameterColor("Color", new string[] { "Цвет", L.T("Цвет") }, Color.Red));
        }
    }
    [Function("MiddleBB")]
    internal class MiddleBB : Function
    {
        /// <summary>
        /// These two are looked up in Initialize and chained in Compute: the moving average first,
        /// then shift-and-scale.
        /// </summary>
        Function funcMa;
        Function funcShiftAndScale;
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            ParameterInteger pPeriod = (ParameterInteger)valueParameters[0];
            ParameterEnum pType = (ParameterEnum)valueParameters[1];
            ParameterBool pModOn = (ParameterBool)valueParameters[2];
            ParameterInteger pShift = (ParameterInteger)valueParameters[3];
            ParameterFloat pUpShiftFactor = (ParameterFloat)valueParameters[4];

            IVector vecClose = vectors[0];

            // When enabled, the moving average is computed into a vector of its own (null is
            // passed as result), and only the final shift-and-scale step gets the caller's result.
            if (pModOn.Value == true)
            {
                var pMa = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(2);
                var iMa = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(1);
                pMa[0] = pPeriod;
                pMa[1] = pType;
                iMa[0] = vecClose;
                IVector tmovingAverage = analyzer.Compute(this, funcMa, iMa, pMa, false, null);

                var pShiftAndScale = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(2);
                var iShiftAndScale = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(1);
                pShiftAndScale[0] = pShift;
                pShiftAndScale[1] = pUpShiftFactor;
                iShiftAndScale[0] = tmovingAverage;
                return analyzer.Compute(this, funcShiftAndScale, iShiftAndScale, pShiftAndScale, true, result);
            }
            else
            {
                // When disabled, the result is padded with NaN up to the input length, so it still
                // matches the bars but draws nothing. Values already present are left unchanged.
                if (result == null)
                {
                    result = new Vector();
                }

                for (int i = result.Count; i < vecClose.Count; i++)
                {
                    result.Add(float.NaN);
                }
                return result;
            }

        }

        protected override void Initialize()
        {
            funcMa = GetFunction("MA"); 
            funcShiftAndScale = GetFunction("shiftAndScale");

            RegParameter(funcMa);
            RegParameter(new ParameterBool("MiddleEnabled", new string[] { "Средняя линия", L.T("Средняя линия") }, true));
            ((IParameterValueBase)GetParameter("Period")).ValueObject = 21;
            ((IParameterValueBase)GetParameter(PNameMaType)).ValueObject = 0;
            // Shift is an integer with default 0 and range -1000..1000; UpShiftFactor is a
            // percentage with default 0 and range -100..100. Both are passed in this order to the
            // shift-and-scale step.
            RegParameter(new ParameterInteger("Shift", new string[] { "Сдвиг вправо", L.T("Сдвиг вправо") }, 0, -1000, 1000));
            RegParameter(new ParameterFloat("UpShiftFactor", new string[] { "Сдвиг вверх %", L.T("Сдвиг вверх %") }, 0, -100, 100));
            RegParameter(new ParameterColor("ColorBB", new string[] { "Цвет", L.T("Цвет") }, Color.Green));
        }
    }
    [Function("MaShift")]
    internal class MovingAverageWithShift : Function
    {
        Function funcMa;
        Function funcShiftAndScale;

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // Positions 0 and 1 come from the registered MA function's parameters, and positions 2
            // and 3 from Shift and UpShiftFactor, following the order set in Initialize.
            ParameterInteger pPeriod = (ParameterInteger)valueParameters[0];
            ParameterEnum pType = (ParameterEnum)valueParameters[1];
            ParameterInteger pShift = (ParameterInteger)valueParameters[2];
            ParameterFloat pUpShiftFactor = (ParameterFloat)valueParameters[3];

            IVector vecClose = vectors[0];

            var pMa = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(2);
            var iMa = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(1);
            pMa[0] = pPeriod;
            pMa[1] = pType;
            iMa[0] = vecClose;
            // The same pattern as MiddleBB, without the enable switch: the moving average goes
            // into an intermediate vector, and shift-and-scale writes into result.
            IVector movingAverage = analyzer.Compute(this, funcMa, iMa, pMa, false, null);
            
            var pShiftAndScale = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(2);
            var iShiftAndScale = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(1);
            pShiftAndScale[0] = pShift;
            pShiftAndScale[1] = pUpShiftFactor;
            iShiftAndScale[0] = movingAverage;
            return analyzer.Compute(this, funcShiftAndScale, iShiftAndScale, pShiftAndScale, true, result);
        }

        protected override void Initialize()
        {
            SetShortName("MA");
            funcMa = GetFunction("ma");
            funcShiftAndScale = GetFunction("ShiftAndScale");

            RegParameter(funcMa);
            RegParameter(new ParameterInteger("Shift", new string[] { "Сдвиг вправо", L.T("Сдвиг вправо") }, 0, -1000, 1000));
            RegParameter(new ParameterFloat("UpShiftFactor", new string[] { "Сдвиг вверх %", L.T("Сдвиг вверх %") }, 0, -100, 100));
            RegParameter(new ParameterColor("ColorMa", new string[] { "Цвет", L.T("Цвет") }, Color.Red));
        }
	
    }
    [Function("MSDI")]
    internal class MSDI : Function
    {
        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            
            IVector vecLow = vectors[0];
            IVector vecHigh = vectors[1];
            IVector vecClose = vectors[2];
            
            if (result == null)
            {
                result = new Vector();
            }

            // The loop length follows vecLow, so vecHigh and vecClose need at least as many
            // values.
            if (result.Count == vecLow.Count)
                result.RemoveLastValue();

            for (int i = result.Count; i < vecLow.Count; i++)
            {
                // A value is produced only when the low falls below the previous low; bar 0 and
                // all other bars give 0. The drop is divided by the largest of high-low,
                // high-prevClose and prevClose-low. For prevLow=10, low=9, high=11, prevClose=10.5
                // those are 2, 0.5 and 1.5, so the result is 1/2*100=50.
                if ((i > 0) && (vecLow[i] < vecLow[i - 1]))
                {
                    float max = Math.Max(Math.Max(vecHigh[i] - vecLow[i],
                    vecHigh[i] - vecClose[i - 1]),
                    vecClose[i - 1] - vecLow[i]);
                    result.Add((vecLow[i - 1] - vecLow[i]) / max * 100);
                }
                else
                {
                    result.Add(0.0f);
                }
            }
            return result;
        }

        protected override void Initialize()
        { 
            // The three hidden vector parameters are registered as Low, High, Close, which is the
            // order Compute reads as vectors[0], [1] and [2].
            ParameterVector pvLow = new ParameterVector("VectorLow", "Low");
            pvLow.Visible = false;
            RegParameter(pvLow);
            ParameterVector pvHigh = new ParameterVector("VectorHigh", "High");
            pvHigh.Visible = false;
            RegParameter(pvHigh);
            ParameterVector pvClose = new ParameterVector("VectorClose", "Close");
            pvClose.Visible = false;
            RegParameter(pvClose);
        }
    }
}

#endregion
