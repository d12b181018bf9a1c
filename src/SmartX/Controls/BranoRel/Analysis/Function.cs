using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

using SmartX.Common;

using PelraTro.Model;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis
{
    /// <summary>
    /// A named computation over a symbol's bars ([Function("name")]). Initialize registers its
    /// parameters in order: vector parameters name the source functions whose results arrive as
    /// the input vectors, value parameters (integer, float, bool, enum) arrive as the value
    /// parameters, both in registration order. Compute works incrementally: it gets its previous
    /// result back, drops the last value and appends the new ones.
    /// </summary>
    internal abstract class Function
    {
        /// <summary>
        /// Name of the averaging-type parameter made by CreateEnumParamMaType.
        /// </summary>
        internal const string PNameMaType = "MaType";

        private readonly List<Parameter> parameters = new List<Parameter>();
        private string shortName;

        /// <summary>
        /// The name given by the Function attribute.
        /// </summary>
        internal string Name
        {
            get
            {
                var attr = (FunctionAttribute)Attribute.GetCustomAttribute(GetType(), typeof(FunctionAttribute));
                return attr != null ? attr.Name : GetType().Name;
            }
        }

        internal string ShortName => shortName ?? Name;

        internal IList<Parameter> Parameters => parameters;

        protected abstract void Initialize();

        internal abstract IVector Compute(
            Analyzer analyzer,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters,
            IVector result);

        /// <summary>
        /// Creates the function of the given type with its parameters registered.
        /// </summary>
        internal static Function Create(Type type)
        {
            var function = (Function)Activator.CreateInstance(type, true);
            function.Initialize();
            return function;
        }

        protected void RegParameter(Parameter parameter)
        {
            parameter.SetFunction(this);
            parameters.Add(parameter);
        }

        /// <summary>
        /// Registers copies of another function's parameters, so that this function takes them and
        /// can pass them on; changing a copy leaves the other function's defaults alone.
        /// </summary>
        protected void RegParameter(Function function)
        {
            foreach (var parameter in function.Parameters)
                RegParameter(parameter.Clone());
        }

        protected Parameter GetParameter(string name)
        {
            foreach (var parameter in parameters)
                if (parameter.Name == name)
                    return parameter;
            return null;
        }

        /// <summary>
        /// The function registered under the name, any case.
        /// </summary>
        protected Function GetFunction(string name)
        {
            return IndicatorManager.GetFunction(name);
        }

        protected void SetShortName(string name)
        {
            shortName = name;
        }

        internal static ParameterVector CreateVectorParamApplyTo(string functionName)
        {
            return new ParameterVector("ApplyTo", new[] { "Применить к", L.T("Применить к") }, functionName);
        }

        internal static ParameterEnum CreateEnumParamMaType(MAType maType)
        {
            return new ParameterEnum(PNameMaType, new[] { "Тип средней", L.T("Тип средней") }, (int)maType, typeof(MAType));
        }

        /// <summary>
        /// What each caller last computed with: the analyzer and how many times this engine had
        /// emptied its cache, the parameter values, the number of bars and the last bar.
        /// </summary>
        private sealed class CallerState
        {
            internal Analyzer Analyzer;
            internal int Clears;
            internal string Settings;
            internal int Count;
            internal Bar Last;
        }

        private sealed class ClearCount
        {
            internal int Value;
        }

        private static readonly ConditionalWeakTable<object, CallerState> Callers = new ConditionalWeakTable<object, CallerState>();
        private static readonly ConditionalWeakTable<Analyzer, ClearCount> Clears = new ConditionalWeakTable<Analyzer, ClearCount>();

        /// <summary>
        /// Computes this function with the given parameters, each of its own parameters being
        /// replaced by the given one of the same name: the source function of each vector
        /// parameter is computed first (with that parameter's nested parameters), then this
        /// function. Results are cached in the analyzer per caller and extended from the last bar
        /// computed, so the cache starts over (unless it has since) when the caller's values have
        /// changed since its last call, or when the bar that was last then changed before new
        /// bars came.
        /// </summary>
        internal IVector Compute(Analyzer analyzer, object caller, IList<Parameter> values)
        {
            var text = new StringBuilder();
            foreach (var parameter in values)
                text.Append(parameter.Name).Append('=').Append(parameter.ValueString).Append(';');
            var settings = text.ToString();
            var bars = analyzer.GetBars();
            int count = bars != null ? bars.Count : 0;
            lock (Callers)
            {
                var state = Callers.GetOrCreateValue(caller);
                var clears = Clears.GetOrCreateValue(analyzer);
                if (state.Analyzer == analyzer && state.Clears == clears.Value && (state.Settings != settings ||
                    state.Count > 0 && state.Count < count && !SameBar(bars[state.Count - 1], state.Last)))
                {
                    analyzer.ClearCache();
                    clears.Value++;
                }
                state.Analyzer = analyzer;
                state.Clears = clears.Value;
                state.Settings = settings;
                state.Count = count;
                state.Last = count > 0 ? bars.Last : default(Bar);
            }
            return ComputeWith(analyzer, caller, values);
        }

        private static bool SameBar(Bar a, Bar b)
        {
            return a.TicksClose == b.TicksClose && a.Open == b.Open && a.High == b.High && a.Low == b.Low &&
                   a.Close == b.Close && a.Volume == b.Volume && a.OpenInt == b.OpenInt;
        }

        private IVector ComputeWith(Analyzer analyzer, object caller, IList<Parameter> values)
        {
            int vectorCount = 0, valueCount = 0;
            foreach (var parameter in parameters)
            {
                if (parameter.IsVector) vectorCount++;
                else if (parameter.IsValueParameter) valueCount++;
            }

            var vectors = ConcurrentArraySegmentManager<IVector>.Instance.GetArrayChunk(vectorCount);
            var valueParameters = ConcurrentArraySegmentManager<Parameter>.Instance.GetArrayChunk(valueCount);
            int v = 0, p = 0;
            foreach (var parameter in parameters)
            {
                var actual = Find(values, parameter.Name) ?? parameter;
                if (parameter.IsVector)
                {
                    var vector = (ParameterVector)actual;
                    var source = IndicatorManager.GetFunction(vector.FunctionName);
                    vectors[v++] = source.ComputeWith(analyzer, caller, vector.Parameters ?? new Parameter[0]);
                }
                else if (parameter.IsValueParameter)
                {
                    valueParameters[p++] = actual;
                }
            }

            return analyzer.Compute(caller, this, vectors, valueParameters);
        }

        private static Parameter Find(IList<Parameter> values, string name)
        {
            if (values == null) return null;
            foreach (var parameter in values)
                if (parameter != null && parameter.Name == name)
                    return parameter;
            return null;
        }

        /// <summary>
        /// Computes another function on the given inputs as an intermediate result (cached, so it
        /// is itself computed incrementally).
        /// </summary>
        protected IVector Calc(Analyzer analyzer, Function function, IVector[] vectors, params Parameter[] values)
        {
            return analyzer.Compute(this, function, Chunk(vectors), Chunk(values), false, null);
        }

        /// <summary>
        /// Computes another function on the given inputs into this function's own result.
        /// </summary>
        protected IVector CalcTo(IVector result, Analyzer analyzer, Function function, IVector[] vectors, params Parameter[] values)
        {
            return analyzer.Compute(this, function, Chunk(vectors), Chunk(values), true, result);
        }

        private static ConcurrentArraySegment<T>.ArrayChunkWrapper Chunk<T>(T[] items)
        {
            var chunk = ConcurrentArraySegmentManager<T>.Instance.GetArrayChunk(items.Length);
            for (int i = 0; i < items.Length; i++)
                chunk[i] = items[i];
            return chunk;
        }
    }

    /// <summary>
    /// Averaging types under their usual short names.
    /// </summary>
    internal static class MADefinition
    {
        internal const MAType SMA = MAType.Simple;
        internal const MAType EMA = MAType.Exponential;
        internal const MAType LWMA = MAType.LinearWeighted;
        internal const MAType SMMA = MAType.Smoothed;
    }

    /// <summary>
    /// A result vector that keeps, bar by bar, the running state a computation needs (one value
    /// per bar in each of the state vectors), so that the last bar can be dropped and computed
    /// again from the state of the bar before it.
    /// </summary>
    internal class StateVector : Vector
    {
        internal readonly Vector[] State;

        internal StateVector(int stateCount)
        {
            State = new Vector[stateCount];
            for (int i = 0; i < stateCount; i++)
                State[i] = new Vector();
        }

        /// <summary>
        /// Drops the last value together with its state.
        /// </summary>
        internal void DropLast()
        {
            RemoveLastValue();
            foreach (var state in State)
                while (state.Count > Count)
                    state.RemoveLastValue();
        }

        /// <summary>
        /// Appends one bar's value and its state values.
        /// </summary>
        internal void Append(float value, params float[] state)
        {
            for (int i = 0; i < State.Length; i++)
                State[i].Add(i < state.Length ? state[i] : float.NaN);
            Add(value);
        }

        public override void DisposeInternal()
        {
            foreach (var state in State)
                state.Dispose();
        }
    }
}
