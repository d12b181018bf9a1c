using System;
using PelraTro.Collections;
using PelraTro.Model;

namespace SmartX.Controls.BranoRel.Analysis
{
    /// <summary>
    /// A read-only view of a price combined from the fields of the analyzer's bars, like
    /// BarsVector: writes are dropped, an uninitialized bar reads as 0 and an unreadable one as
    /// NaN.
    /// </summary>
    internal sealed class BarsVectorExt : IVector
    {
        internal enum BarTypeValueExt
        {
            /// <summary>(High + Low) / 2</summary>
            Median,
            /// <summary>(High + Low + Close) / 3</summary>
            Typecal,
            /// <summary>(High + Low + 2 Close) / 4</summary>
            Weighted,
            /// <summary>(Open + Close) / 2</summary>
            OpenClose,
        }

        private readonly Analyzer analyzer;
        private readonly BarTypeValueExt type;

        internal BarsVectorExt(Analyzer analyzer, BarTypeValueExt type)
        {
            this.analyzer = analyzer;
            this.type = type;
        }

        private IBarList Bars => analyzer.GetBars();

        public int Count => Bars.Count;

        public float Last => Value(Bars.Last);

        public float this[int index]
        {
            get
            {
                try
                {
                    var bar = Bars[index];
                    return bar.Initialized ? Value(bar) : 0.0F;
                }
                catch { /* ignored */ }
                return float.NaN;
            }
            set
            {
            }
        }

        private float Value(Bar bar)
        {
            switch (type)
            {
                case BarTypeValueExt.Median: return (bar.High + bar.Low) / 2;
                case BarTypeValueExt.Typecal: return (bar.High + bar.Low + bar.Close) / 3;
                case BarTypeValueExt.Weighted: return (bar.High + bar.Low + 2 * bar.Close) / 4;
                case BarTypeValueExt.OpenClose: return (bar.Open + bar.Close) / 2;
                default: return float.NaN;
            }
        }

        public void Add(float value)
        {
        }

        public void RemoveLastValue()
        {
        }

        public bool Disposed { get; private set; }

        public void Dispose()
        {
            Disposed = true;
        }
    }
}
