/*
 * Routes a notification to the single callback registered for its NotificationType string and runs
 * it through the main form's TryInvoke. Subclasses register their callbacks in
 * initializeCallbacks, which the base constructor calls, so the registrations exist before the
 * derived constructor body runs. SendNotification stamps senttime before dispatch. It does nothing
 * at all while Program.MainForm is null, and it only logs keys that have no callback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace SmartX.Notifications
{
    public abstract class AbstractNotificationRouter
    {
        #region native high resolution timer routines
        private static class NativeUtils
        {
            [DllImport("kernel32.dll", SetLastError = true)]
            public static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

            [DllImport("kernel32.dll", SetLastError = true)]
            public static extern bool QueryPerformanceFrequency(out long lpFrequency);

            [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern IntPtr SetThreadAffinityMask(IntPtr handle, IntPtr mask);

            // The managed Stopwatch counter reads the same high-resolution clock on every
            // platform.
            public static long GetFrequency()
            {
                return Stopwatch.Frequency;
            }

            public static long GetHiResCounter()
            {
                return Stopwatch.GetTimestamp();
            }
        }
        #endregion


        /// <summary>
        /// Holds one callback per notification type name. Registering the same name twice makes
        /// Dictionary.Add throw ArgumentException during construction.
        /// </summary>
        Dictionary<string, NotificationDeledate> _mCallBacks = new Dictionary<string, NotificationDeledate>();
        protected abstract void initializeCallbacks();
        public AbstractNotificationRouter()
        {
            // Runs the derived override before the derived constructor body, so an override must
            // not depend on fields that body assigns.
            initializeCallbacks();
        }

        protected void AddNotificationListener(string notificationType, NotificationDeledate callback)
        {
            _mCallBacks.Add(notificationType, callback);
        }

        public void SendNotification(AbstractNotification notification)
        {
            if (SmartX.Program.MainForm != null)
            {
                if (_mCallBacks.ContainsKey(notification.NotificationType) == true)
                {
                    // Stamped with Stopwatch.GetTimestamp just before dispatch; rcvdtime is not
                    // set here.
                    notification.senttime = NativeUtils.GetHiResCounter();
                    try
                    {
                        SmartX.Program.MainForm.TryInvoke(_mCallBacks[notification.NotificationType], notification);
                    }
                    catch (Exception e)
                    {
                        // Only the message is logged.
                        Trace.TraceError("Event with name {0} raized exception = {1}.", notification.NotificationType, e.Message);
                    }
                }
                else
                {
                    // An unknown type is logged with the router's type name rather than thrown, so
                    // the caller gets no sign of the failure.
                    Trace.TraceError("Event with name {0} not found in Type = {1}.", notification.NotificationType, this.GetType().Name);
                }
            }
        }
    }
}
