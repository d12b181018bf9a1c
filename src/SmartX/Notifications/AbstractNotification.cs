/*
 * Event data for routed notifications: a type key that subclasses set, plus counter stamps;
 * RoutingTimeout divides senttime minus rcvdtime by tickCount.
 */
using System;

namespace SmartX.Notifications
{
    public abstract class AbstractNotification : EventArgs
    {
        public String NotificationType { get; protected set; }
        public long senttime { get; set; }
        public long rcvdtime { get; set; }
        internal long tickCount { get; set; }
        public double RoutingTimeout { get { return (senttime - rcvdtime) / (double)tickCount; } }
    }

}
