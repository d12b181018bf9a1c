/*
 * Hands out named logger services from a locked, shared cache and relays log messages to static
 * events. Callers get a logger by name, or through GetCurrentClassLoggerService by the name of the
 * calling class. The first request for a name creates and stores the instance, and later requests
 * return that same object. The Fire methods raise the matching event for any listeners.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace PelraTro.LogSevice
{
    public static class LogServiceFactory
    {
        #region Fields

        /// <summary>
        /// Guards both the logger cache and the implementation name.
        /// </summary>
        private static readonly object syncRoot = new object();
        private static readonly IDictionary<string, ILogService> allLoggersCache = new Dictionary<string, ILogService>();

        #endregion

        #region Properties

        private static string logImplementationName;

        public static string LogImplementationName
        {
            get
            {
                lock (syncRoot)
                    return logImplementationName;
            }

            set
            {
                lock (syncRoot)
                    logImplementationName = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// NoInlining keeps this method in its own stack frame, so frame 1 is the caller whose
        /// declaring type supplies the logger name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILogService GetCurrentClassLoggerService()
        {
            Type declaringType = new StackFrame(1, false).GetMethod().DeclaringType;
            if (declaringType != null)
                return GetLoggerService(declaringType.Name);

            throw new InvalidOperationException("Can not create logger for class");
        }

        public static ILogService GetLoggerService(string loggerName)
        {
            lock (syncRoot)
            {
                // Done under the lock, so two threads asking for the same name receive one shared
                // instance.
                if (allLoggersCache.ContainsKey(loggerName))
                    return allLoggersCache[loggerName];

                // The config lookup runs only while no name is set. If the AppSettings value is
                // empty or whitespace, the name stays null and the lookup repeats on the next
                // uncached request.
                if (logImplementationName == null)
                    TryGetLogImplNameFromConfig();

                // The instance created is a NullLogger regardless of the implementation name read
                // above.
                ILogService ret = new NullLogger(loggerName);

                if (!allLoggersCache.ContainsKey(loggerName))
                    allLoggersCache.Add(loggerName, ret);

                return ret;
            }
        }

        private static bool TryGetLogImplNameFromConfig()
        {
            var logService = ConfigurationManager.AppSettings["LogService"];
            if (string.IsNullOrWhiteSpace(logService))
                return false;

            logImplementationName = logService;

            return true;
        }

        #endregion

        #region Events

        /// <summary>
        /// Each event receives the logger name and then the message.
        /// </summary>
        public static event Action<string, string> OnTrace;
        public static event Action<string, string> OnDebug;
        public static event Action<string, string> OnInfo;
        public static event Action<string, string> OnWarning;
        public static event Action<string, string> OnError;
        public static event Action<string, string> OnFatal;

        public static void FireOnTrace(string loggerName, string message)
        {
            // Passing the event field by ref lets EventHelper snapshot the current subscriber
            // list.
            global::PelraTro.Helpers.EventHelper.RaiseEvent(ref OnTrace, loggerName, message);
        }
        public static void FireOnDegug(string loggerName, string message)
        {
            global::PelraTro.Helpers.EventHelper.RaiseEvent(ref OnDebug, loggerName, message);
        }

        public static void FireOnInfo(string loggerName, string message)
        {
            global::PelraTro.Helpers.EventHelper.RaiseEvent(ref OnInfo, loggerName, message);
        }

        public static void FireOnWarning(string loggerName, string message)
        {
            global::PelraTro.Helpers.EventHelper.RaiseEvent(ref OnWarning, loggerName, message);
        }

        public static void FireOnError(string loggerName, string message)
        {
            global::PelraTro.Helpers.EventHelper.RaiseEvent(ref OnError, loggerName, message);
        }

        public static void FireOnFatal(string loggerName, string message)
        {
            global::PelraTro.Helpers.EventHelper.RaiseEvent(ref OnFatal, loggerName, message);
        }
        #endregion
    }
}
