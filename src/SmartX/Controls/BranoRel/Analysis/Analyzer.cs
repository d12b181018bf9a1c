/*
 * Computes indicator vectors for one symbol and caches each result, keyed by the calling object,
 * the function, and the contents of its input vectors and parameters. Compute either runs the
 * function directly, or looks up the key, hands the previously cached vector to the function as
 * its prior result and stores what comes back. Every cached vector is disposed whenever a new bar
 * list is set, the time frame changes or the analyzer is disposed. The two attribute classes pass
 * their stored text through L.T each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmartX.Common;
using PelraTro.Collections;
using PelraTro.Model;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis
{
    [AttributeUsage(AttributeTargets.All)]
    public class DisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
    {
        public DisplayNameAttribute(string data) : base(data) { }

        public override string DisplayName
        {
            get
            {
                // The stored text goes through L.T on every read, not once at construction.
                return L.T(DisplayNameValue);
            }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class DescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        public DescriptionAttribute(string data) : base(data) { }

        public override string Description
        {
            get
            {
                // As with DisplayName, the stored text goes through L.T on each read.
                return L.T(DescriptionValue);
            }
        }
    }

    internal class Analyzer : IDisposable
    {
        #region         Закрытые поля

        private readonly Symbol.Symbol symbol;
        private IBarList bars;
        /// <summary>
        /// Values may be null, because a new key is first added with a null placeholder before its
        /// result is stored.
        /// </summary>
        private Dictionary<IndicatorCacheKey, IVector> indicatorCache;

        #endregion
        #region ---------------- Constructor ----------------------

        public Analyzer(Symbol.Symbol symbol)
        {
            this.symbol = symbol;
            this.indicatorCache = new Dictionary<IndicatorCacheKey, IVector>();
        }
        #endregion
        #region         Открытые методы

        public Symbol.Symbol Symbol { get { return symbol; } }

        public double MinStep { get { return symbol.MinStep; } }
        /// <summary>
        /// Returns the same value as MinStep.
        /// </summary>
        public double Point { get { return symbol.MinStep; } }

        public void Dispose()
        {
            ClearCache();
            indicatorCache = null;
        }

        public void SetBarList(IBarList barsParam)
        {
            this.bars = barsParam;
            // Cached results were computed from the previous bars, so every cached vector is
            // disposed.
            ClearCache();
        }

        public void TimeFrameChanged(TimeFrame timeFrame)
        {
            ClearCache();
        }

        public IBarList GetBars()
        {
            return this.bars;
        }

        /// <summary>
        /// Disposes each non-null cached vector and then empties the dictionary, so the cache owns
        /// the vectors it holds.
        /// </summary>
        public void ClearCache()
        {
            foreach (var key in indicatorCache.Keys.ToList())
            {
                var value = indicatorCache[key];
                if (value != null)
                {
                    value.Dispose();
                }
            }

            this.indicatorCache.Clear();
        }

        /// <summary>
        /// On normal return both chunks are disposed, so callers must not use them afterwards. With
        /// doNotCache, prevResult goes straight to the function and the result is not stored.
        /// </summary>
        public IVector Compute(
            object caller,
            Function function,
            ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectorsChunk,
            ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParametersChunk,
            bool doNotCache = false,
            IVector prevResult = null)
        {
            IVector result;

            if (doNotCache)
            {
                result = function.Compute(this, vectorsChunk, valueParametersChunk, prevResult);
            }
            else
            {
                // This lookup key reads through the live chunks, so the lookup must happen before
                // the chunks are disposed at the end.
                IndicatorCacheKey key = new IndicatorCacheKey(caller, function, vectorsChunk, valueParametersChunk);

                if (!indicatorCache.ContainsKey(key))
                {
                    // creating a copy to prevent from disposing
                    IVector[] vectorsCopy = new IVector[vectorsChunk.Length];
                    Parameter[] valuesCopy = new Parameter[valueParametersChunk.Length];

                    for (int i = 0; i < vectorsChunk.Length; i++)
                        vectorsCopy[i] = vectorsChunk[i];
                    for (int i = 0; i < valueParametersChunk.Length; i++)
                        valuesCopy[i] = valueParametersChunk[i];

                    // The stored key holds plain arrays, so it stays comparable after the chunks
                    // are disposed.
                    IndicatorCacheKey oldKey = new IndicatorCacheKey(caller, function, vectorsCopy, valuesCopy);
                    // The null placeholder lets the next line read the cache the same way on every
                    // call, so on the first call for a key the function receives null as its prior
                    // result.
                    indicatorCache.Add(oldKey, null);
                    key = oldKey;
                }

                result = function.Compute(this, vectorsChunk, valueParametersChunk, indicatorCache[key]);
                indicatorCache[key] = result;
            }

            vectorsChunk.Dispose();
            valueParametersChunk.Dispose();

            return result;
        }

        #endregion
        #region         Закрытые классы

        /// <summary>
        /// Equality compares caller and function with Equals and the vectors and parameters element
        /// by element, so a key built over chunks matches a key built over arrays with the same
        /// contents.
        /// </summary>
        private struct IndicatorCacheKey : IEquatable<IndicatorCacheKey>
        {
            private readonly object caller;
            private readonly Function function;
            private readonly int paramsCount;
            private readonly IEnumerable<Parameter> valueParameters;
            private readonly IEnumerable<IVector> vectors;
            private readonly int vectorsCount;

            public IndicatorCacheKey(object caller, Function function, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters)
            {
                if (caller == null) 
                    throw new ArgumentNullException("caller");
                if (function == null) 
                    throw new ArgumentNullException("function");
                if (vectors == null) 
                    throw new ArgumentNullException("vectors");
                if (valueParameters == null) 
                    throw new ArgumentNullException("valueParameters");

                this.caller = caller;
                this.function = function;
                this.vectors = vectors;
                this.valueParameters = valueParameters;
                this.paramsCount = valueParameters.Length;
                this.vectorsCount = vectors.Length;
            }

            public IndicatorCacheKey(object caller, Function function, IVector[] vectors, Parameter[] valueParameters)
            {
                if (caller == null)
                    throw new ArgumentNullException("caller");
                if (function == null)
                    throw new ArgumentNullException("function");
                if (vectors == null)
                    throw new ArgumentNullException("vectors");
                if (valueParameters == null) 
                    throw new ArgumentNullException("valueParameters");

                this.caller = caller;
                this.function = function;
                this.vectors = vectors;
                this.valueParameters = valueParameters;
                this.paramsCount = valueParameters.Length;
                this.vectorsCount = vectors.Length;
            }

            public bool Equals(IndicatorCacheKey other)
            {
                return other.caller.Equals(caller) && other.function.Equals(function) &&
                       other.vectors.SequenceEqual(vectors) && other.valueParameters.SequenceEqual(valueParameters);
            }

            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                return obj is IndicatorCacheKey && this.Equals((IndicatorCacheKey) obj);
            }

            public override int GetHashCode()
            {
                // The hash uses the counts, not the elements, so keys that differ only in vector
                // or parameter contents share a hash and Equals tells them apart. For caller hash
                // 1, function hash 2, three parameters and one vector: 1*397 = 397, ^2 gives 399,
                // *397 gives 158403, ^3 gives 158400, *397 gives 62884800, ^1 gives 62884801.
                return ((caller.GetHashCode() * 397 ^ function.GetHashCode()) * 397 ^ paramsCount) * 397 ^ vectorsCount;
            }
        }

        #endregion
    }
}
