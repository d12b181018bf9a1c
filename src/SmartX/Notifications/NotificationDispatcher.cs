/*
 * Defines three selection notifications, each keyed by its runtime type name, and a dispatcher
 * that turns routed notifications into typed .NET events. A caller builds a notification and
 * passes it to SendNotification. The router looks up the handler by the type name, and the handler
 * casts the notification back and raises the matching event with the dispatcher as sender. Four
 * keys are registered: chart, symbol, position and portfolio selection.
 */
using System;
using SmartX.Forms;
using SmartX.Common;

namespace SmartX.Notifications
{
    public class PortfolioSelectionChangedNotification : AbstractNotification
    {
        public PortfolioSelectionChangedNotification() { NotificationType = this.GetType().Name; }
        public String Portfolio { get; set; }
    }

    public class PosSelectionChangedNotification : AbstractNotification
    {
        public PosSelectionChangedNotification() { NotificationType = this.GetType().Name; }

        public String Symbol { get; set; }
        public String Account { get; set; }
        public Double Amount { get; set; }
        public Double AveragePrice { get; set; }
        public Boolean isLong { get; set; }
    }


    public class SymbolSelectionChangedNotification : AbstractNotification
    {
        public SymbolSelectionChangedNotification() { NotificationType = this.GetType().Name; }

        public String Symbol { get; set; }
        public String Account { get; set; }
    }


    /// <summary>
    /// Handlers read their event fields at dispatch time, so subscribers can attach after
    /// construction even though registration happens inside the base constructor.
    /// </summary>
    public class SXNotificationDispatcher : AbstractNotificationRouter
    {
        public event ChartSelectionUpdatedEventHandler OnChartSelectionChanged;
        public event SymbolSelectionChangedEventHandler OnSymbolSelectionChanged;
        public event PosSelectionChangedEventHandler OnPosSelectionChanged;
        public event PortfolioSelectionChangedEventHandler OnPortfolioSelectionChanged;

        /// <summary>
        /// The cast relies on the key matching the class. Because constructors set the key from
        /// GetType().Name, a subclass of one of these notifications carries its own name and finds
        /// no registered handler.
        /// </summary>
        private void _symbolSelectionChanged(AbstractNotification notification)
        {
            if (OnSymbolSelectionChanged != null) { OnSymbolSelectionChanged(this, (SymbolSelectionChangedNotification)notification); }
        }

        private void _posSelectionChanged(AbstractNotification notification)
        {
            if (OnPosSelectionChanged != null) { OnPosSelectionChanged(this, (PosSelectionChangedNotification)notification); }
        }

        private void _portfolioSelectionChanged(AbstractNotification notification)
        {
            if (OnPortfolioSelectionChanged != null) { OnPortfolioSelectionChanged(this, (PortfolioSelectionChangedNotification)notification); }
        }

        private void _chartSelectionChanged(AbstractNotification notification)
        {
            if (OnChartSelectionChanged != null) { OnChartSelectionChanged(this, (ChartSelectionUpdated)notification); }
        }

        /// <summary>
        /// Keys come from typeof(...).Name, matching what each notification constructor stores in
        /// NotificationType.
        /// </summary>
        protected override void initializeCallbacks()
        {
            AddNotificationListener(typeof(ChartSelectionUpdated).Name, _chartSelectionChanged);
            AddNotificationListener(typeof(SymbolSelectionChangedNotification).Name, _symbolSelectionChanged);
            AddNotificationListener(typeof(PosSelectionChangedNotification).Name, _posSelectionChanged);
            AddNotificationListener(typeof(PortfolioSelectionChangedNotification).Name, _portfolioSelectionChanged);
        }
    }
}
