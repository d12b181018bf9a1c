using System;
using System.Collections.Generic;
using System.Linq;
using PelraTro.Collections;
using PelraTro.Model;
using PelraTro.ObjectPool;
using SmartX.Controls.BranoRel.Analysis;
using Xunit;
using Bar = PelraTro.Model.Bar;
using Symbol = SmartX.Controls.BranoRel.Symbol.Symbol;

namespace SmartX.Tests.Indicators
{
    /// <summary>
    /// The indicator tests run one at a time, apart from the others: the vectors and bars rent
    /// from shared pools.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class IndicatorCollection
    {
        public const string Name = "Indicators";
    }

    /// <summary>
    /// One symbol's minute bars and its analyzer, as a chart sets them up; computes the named
    /// functions through IndicatorManager with some parameters changed.
    /// </summary>
    internal sealed class IndicatorBench
    {
        internal static readonly DateTime T0 = new DateTime(2026, 12, 14, 10, 0, 0);

        /// <summary>Close 10 11 12 11 10 11 13 12, High = Close + 1, Low = Close - 1.</summary>
        internal static readonly float[] Closes = { 10, 11, 12, 11, 10, 11, 13, 12 };
        internal static readonly float[] Volumes = { 100, 200, 150, 300, 250, 100, 400, 200 };

        internal readonly BarCollection Bars;
        internal readonly Analyzer Analyzer;
        private readonly object caller = new object();

        internal IndicatorBench()
        {
            InitPools();
            Bars = new BarCollection(TimeFrame.TimeFrame1Min, 256);
            var symbol = new Symbol { Bars = Bars };
            Analyzer = IndicatorManager.CreateChartAnalyzer(symbol);
            Analyzer.SetBarList(Bars);
        }

        /// <summary>The standard series above.</summary>
        internal static IndicatorBench Standard()
        {
            var bench = new IndicatorBench();
            for (int i = 0; i < Closes.Length; i++)
                bench.Add(i, i == 0 ? 10 : Closes[i - 1], Closes[i] + 1, Closes[i] - 1, Closes[i], Volumes[i]);
            return bench;
        }

        /// <summary>Adds bar i (closing at T0 + i + 1 minutes).</summary>
        internal void Add(int i, float open, float high, float low, float close, float volume, int second = 30)
        {
            Bars.Add(new Bar(open, low, high, close, volume, T0.AddMinutes(i).AddSeconds(second).Ticks));
        }

        /// <summary>
        /// Computes the named function with its default parameters, those named in settings set to
        /// the given values (a vector parameter takes a function name).
        /// </summary>
        internal float[] Compute(string function, params (string name, object value)[] settings)
        {
            return Values(ComputeVector(function, settings));
        }

        internal IVector ComputeVector(string function, params (string name, object value)[] settings)
        {
            var f = IndicatorManager.CreateFunction(function);
            var parameters = f.Parameters.Select(p => p.Clone()).ToList();
            foreach (var (name, value) in settings)
                ((IParameterValueBase)parameters.Single(p => p.Name == name)).ValueObject = value;
            return f.Compute(Analyzer, caller, parameters);
        }

        internal static float[] Values(IVector vector)
        {
            var values = new float[vector.Count];
            for (int i = 0; i < values.Length; i++)
                values[i] = vector[i];
            return values;
        }

        /// <summary>Equal within 1e-3 (relative for large values), NaN where NaN is expected.</summary>
        internal static void AssertValues(double[] expected, float[] actual)
        {
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
            {
                if (double.IsNaN(expected[i]))
                    Assert.True(float.IsNaN(actual[i]), $"[{i}] expected NaN, got {actual[i]}");
                else
                    Assert.True(Math.Abs(expected[i] - actual[i]) <= 1e-3 * Math.Max(1, Math.Abs(expected[i])),
                        $"[{i}] expected {expected[i]}, got {actual[i]}");
            }
        }

        private static bool poolsReady;

        /// <summary>The pools the bars and the indicator vectors rent from, sized as the program sizes them.</summary>
        private static void InitPools()
        {
            lock (typeof(IndicatorBench))
            {
                if (poolsReady) return;
                ConcurrentArraySegment<Bar>.Initialize(50000);
                ConcurrentArraySegment<IVector>.Initialize(1000);
                ConcurrentArraySegment<Parameter>.Initialize(1000);
                Pool<ConcurrentArraySegment<Bar>>(4, 10);
                Pool<ConcurrentArraySegment<float>>(5, 10);
                Pool<ConcurrentArraySegment<IVector>>(2, 10);
                Pool<ConcurrentArraySegment<Parameter>>(2, 10);
                Pool<ConcurrentArraySegment<Bar>.ArrayChunkWrapper>(50, 1000);
                Pool<ConcurrentArraySegment<float>.ArrayChunkWrapper>(500, 40000);
                Pool<ConcurrentArraySegment<IVector>.ArrayChunkWrapper>(50, 1000);
                Pool<ConcurrentArraySegment<Parameter>.ArrayChunkWrapper>(50, 1000);
                poolsReady = true;
            }
        }

        private static void Pool<T>(int capacity, int chunk) where T : PoolableDirtyObject<T>, new()
        {
            if (ConcurrentExpandableDirtyObjectPool<T>.Instance == null)
                ConcurrentExpandableDirtyObjectPool<T>.Initialize(capacity, chunk);
        }
    }
}
