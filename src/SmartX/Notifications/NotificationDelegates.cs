/*
 * Declares the delegate types for routing notifications: one callback that takes only the
 * notification, and four sender-plus-notification handler shapes for chart, symbol, position and
 * portfolio selection changes.
 */
namespace SmartX.Notifications
{
    /// <summary>
    /// A router callback for one notification type.
    /// </summary>
    public delegate void NotificationDeledate(AbstractNotification notification);

    public delegate void ChartSelectionUpdatedEventHandler(object sender, AbstractNotification notification);

    public delegate void SymbolSelectionChangedEventHandler(object sender, AbstractNotification notification);

    public delegate void PosSelectionChangedEventHandler(object sender, AbstractNotification notification);

    public delegate void PortfolioSelectionChangedEventHandler(object sender, AbstractNotification notification);
}
