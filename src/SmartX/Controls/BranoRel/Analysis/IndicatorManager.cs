/*
 * Builds a case-insensitive registry that maps function names to Function types, once, in the
 * static constructor, by reflection over the assembly. It also fills, on first use, a list holding
 * one initialized instance of each visible indicator class. CreateFunction makes a fresh instance
 * by name, while GetFunction hands out one cached instance per name, which indicators use to
 * compute one function from another. All three shared collections are read and written under
 * SyncRoot. ChartSerializationHelper maps stored full type names back to types and returns null
 * for any name that is unknown or of the wrong kind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("SmartX.Tests")]

namespace SmartX.Controls.BranoRel.Analysis
{
    /// <summary>
    /// Finds the indicator classes and the named functions of this assembly. Indicators marked
    /// [Browsable(false)] are left out; function names are looked up in any case.
    /// </summary>
    internal static class IndicatorManager
    {
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Keys compare ignoring case, so "ma" and "MA" find the same type.
        /// </summary>
        private static readonly Dictionary<string, Type> FunctionTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Cache behind GetFunction, with the same case-insensitive keys as FunctionTypes, so every
        /// caller asking for a name in any case gets one shared object.
        /// </summary>
        private static readonly Dictionary<string, Function> SharedFunctions = new Dictionary<string, Function>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Null until the Indicators getter first runs, then holds the same list for the rest of
        /// the process.
        /// </summary>
        private static List<Indicator> indicators;

        static IndicatorManager()
        {
            foreach (var type in typeof(Function).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Function)) && !t.IsAbstract))
            {
                var attr = (FunctionAttribute)Attribute.GetCustomAttribute(type, typeof(FunctionAttribute));
                // When two classes carry the same name in any case, the first one returned by
                // GetTypes keeps it and later ones are skipped instead of making Add throw.
                if (attr != null && !FunctionTypes.ContainsKey(attr.Name))
                    FunctionTypes.Add(attr.Name, type);
            }
        }

        /// <summary>
        /// One initialized instance of every indicator class.
        /// </summary>
        internal static IEnumerable<Indicator> Indicators
        {
            get
            {
                lock (SyncRoot)
                {
                    // Built on the first read only; later reads return the same list and the same
                    // instances.
                    if (indicators == null)
                    {
                        var list = new List<Indicator>();
                        // Sorting by full name with ordinal comparison gives the same indicator
                        // order on every run.
                        foreach (var type in typeof(Indicator).Assembly.GetTypes()
                            .Where(t => t.IsSubclassOf(typeof(Indicator)) && !t.IsAbstract)
                            .Where(t => !(Attribute.GetCustomAttribute(t, typeof(BrowsableAttribute)) is BrowsableAttribute b) || b.Browsable)
                            .OrderBy(t => t.FullName, StringComparer.Ordinal))
                        {
                            // The true argument lets classes with a non-public parameterless
                            // constructor be created.
                            var indicator = (Indicator)Activator.CreateInstance(type, true);
                            indicator.Initialize();
                            list.Add(indicator);
                        }
                        indicators = list;
                    }
                    return indicators;
                }
            }
        }

        internal static Analyzer CreateChartAnalyzer(Symbol.Symbol symbol)
        {
            return new Analyzer(symbol);
        }

        /// <summary>
        /// A new instance of the named function.
        /// </summary>
        internal static Function CreateFunction(string name)
        {
            Type type;
            lock (SyncRoot)
            {
                // A null name also throws here, before it could reach the dictionary lookup.
                if (name == null || !FunctionTypes.TryGetValue(name, out type))
                    throw new ArgumentException("Unknown indicator function: " + name, nameof(name));
            }
            return Function.Create(type);
        }

        /// <summary>
        /// The shared instance of the named function, used where one function computes another.
        /// </summary>
        internal static Function GetFunction(string name)
        {
            // Monitor locks are re-entrant, so the nested lock taken by CreateFunction on the same
            // thread does not block.
            lock (SyncRoot)
            {
                Function function;
                // A null name skips the cache and makes CreateFunction throw, so null is never
                // stored as a key.
                if (name != null && SharedFunctions.TryGetValue(name, out function))
                    return function;
                function = CreateFunction(name);
                SharedFunctions[name] = function;
                return function;
            }
        }
    }

    /// <summary>
    /// Resolves the type names that chart templates store (full names) back to types.
    /// </summary>
    internal static class ChartSerializationHelper
    {
        internal static Type GetFigureType(string typeName)
        {
            return Find(typeName, t => typeof(Chart.ChartFigure).IsAssignableFrom(t) && !t.IsAbstract);
        }

        internal static Type GetParameterType(string typeName)
        {
            return Find(typeName, t => typeof(Parameter).IsAssignableFrom(t) && !t.IsAbstract);
        }

        internal static Type GetEnumType(string typeName)
        {
            return Find(typeName, t => t.IsEnum);
        }

        private static Type Find(string typeName, Func<Type, bool> fits)
        {
            if (string.IsNullOrEmpty(typeName)) return null;
            // Looks in the assembly of Parameter first and then falls back to Type.GetType. Both
            // are told not to throw, so an unknown name gives null, as does a type the fits test
            // rejects.
            var type = typeof(Parameter).Assembly.GetType(typeName, false) ?? Type.GetType(typeName, false);
            return type != null && fits(type) ? type : null;
        }
    }
}
