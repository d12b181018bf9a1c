/*
 * Computes the three Alligator lines (jaw, teeth, lips) as shifted moving averages by delegating
 * each one to the "MaShift" function. The shared base looks up MaShift once in Initialize. Compute
 * then repacks its own parameters into pooled arrays and passes them through the analyzer. Each
 * subclass only registers its defaults. Compute reads parameters by position, so every subclass
 * must register period, shift and MA type in that order, and Initialize must run before Compute.
 */
using SmartX.Common;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    #region Alligator

    abstract class AlligatorBase : Function
    {
        /// <summary>
        /// Resolved in Initialize and null before it, so Compute depends on Initialize having run.
        /// </summary>
        private Function funcMaShifted;
        /// <summary>
        /// A float parameter fixed at 0, made once per instance and reused as MaShift's fourth
        /// argument on every Compute call.
        /// </summary>
        private readonly Parameter upShiftDummyParam;

        protected AlligatorBase()
        {
            upShiftDummyParam = new ParameterFloat("", 0);
        }

        internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
        {
            // These casts depend on the order the subclass registered its parameters: integer
            // period, integer shift, then enum. Reordering the RegParameter calls makes a cast
            // fail at runtime.
            ParameterInteger period = (ParameterInteger)valueParameters[0];
            ParameterInteger shift = (ParameterInteger)valueParameters[1];
            ParameterEnum maType = (ParameterEnum)valueParameters[2];
            IVector sourceVector = vectors[0];

            // We are using common code from MAShift method
            var funcParams = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(4);
            // Both chunks come from shared pooled managers, sized for MaShift's four parameters
            // and one source vector.
            var funcVectors = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(1);

            // The order differs from this function's own order, because the MA type moves ahead of
            // the shift before the call.
            funcParams[0] = period;
            funcParams[1] = maType;
            funcParams[2] = shift;
            funcParams[3] = upShiftDummyParam;
            funcVectors[0] = sourceVector;

            // The caller's result vector is passed through, and the analyzer's return value is
            // returned unchanged.
            return analyzer.Compute(this, funcMaShifted, funcVectors, funcParams, true, result);
        }

        protected override void Initialize()
        {
            // The name lookup happens once here rather than on every Compute call.
            funcMaShifted = GetFunction("MaShift");
        }
    }

    [Function("AlligatorJaw")]
    class AlligatorJaw : AlligatorBase
    {
        protected override void Initialize()
        {
            // Runs first so the MaShift lookup is done before parameters are registered. The
            // registration order below sets the indices that Compute reads.
            base.Initialize();

            SetShortName("GatorJaw");
            // Jaw defaults to period 13 and shift 8. Periods must be 1 to 10000, and shifts may be
            // negative, down to -10000.
            RegParameter(new ParameterInteger("BlueLinePeriod", new string[2] { "Период (\"Челюсти\")", L.T("Период (\"Челюсти\")") }, 13, 1, 10000));
            RegParameter(new ParameterInteger("BlueLineShift", new string[2] { "Сдвиг (\"Челюсти\")", L.T("Сдвиг (\"Челюсти\")") }, 8, -10000, 10000));
            RegParameter(new ParameterEnum("MaTypeJaw", new string[2] { "Тип (\"Челюсти\")", L.T("Тип (\"Челюсти\")") }, (int)MAType.Smoothed, typeof(MAType)));
            RegParameter(new ParameterVector("ApplyToJaw", new string[2] { "Применить к (\"Челюсти\")", L.T("Применить к (\"Челюсти\")") }, "Median"));
            // Цвет
            RegParameter(new ParameterColor("ColorJaw", new string[2] { "Цвет (\"Челюсти\")", L.T("Цвет (\"Челюсти\")") }, System.Drawing.Color.Blue));
        }
    }

    [Function("AlligatorLips")]
    class AlligatorLips : AlligatorBase
    {
        protected override void Initialize()
        {
            base.Initialize();

            SetShortName("GatorLips");
            // Lips use the shortest defaults, period 5 and shift 3.
            RegParameter(new ParameterInteger("GreenLinePeriod", new string[2] { "Период (\"Губы\")", L.T("Период (\"Губы\")") }, 5, 1, 10000));
            RegParameter(new ParameterInteger("GreenLineShift", new string[2] { "Сдвиг (\"Губы\")", L.T("Сдвиг (\"Губы\")") }, 3, -10000, 10000));
            RegParameter(new ParameterEnum("MaTypeLips", new string[2] { "Тип (\"Губы\")", L.T("Тип (\"Губы\")") }, (int)MAType.Smoothed, typeof(MAType)));
            RegParameter(new ParameterVector("ApplyToLips", new string[2] { "Применить к (\"Губы\")", L.T("Применить к (\"Губы\")") }, "Median"));
            // Цвет
            RegParameter(new ParameterColor("ColorLips", new string[2] { "Цвет (\"Губы\")", L.T("Цвет (\"Губы\")") }, System.Drawing.Color.Green));
        }
    }

    [Function("AlligatorTeeth")]
    class AlligatorTeeth : AlligatorBase
    {
        protected override void Initialize()
        {
            base.Initialize();

            SetShortName("GatorTeeth");
            // Teeth sit between the other two lines, with period 8 and shift 5. All three lines
            // default to the smoothed MA type on the median series.
            RegParameter(new ParameterInteger("RedLinePeriod", new string[2] { "Период (\"Зубы\")", L.T("Период (\"Зубы\")") }, 8, 1, 10000));
            RegParameter(new ParameterInteger("RedLineShift", new string[2] { "Сдвиг (\"Зубы\")", L.T("Сдвиг (\"Зубы\")") }, 5, -10000, 10000));
            RegParameter(new ParameterEnum("MaTypeTeeth", new string[2] { "Тип (\"Зубы\")", L.T("Тип (\"Зубы\")") }, (int)MAType.Smoothed, typeof(MAType)));
            RegParameter(new ParameterVector("ApplyToTeeth", new string[2] { "Применить к (\"Зубы\")", L.T("Применить к (\"Зубы\")") }, "Median"));
            // Цвет
            RegParameter(new ParameterColor("ColorTeeth", new string[2] { "Цвет (\"Зубы\")", L.T("Цвет (\"Зубы\")") }, System.Drawing.Color.Red));
        }
    }

    #endregion
}
