/*
 * Notification that carries a chart selection; its routing key is its runtime type name.
 */
using SmartX.Common;
using SmartX.Forms;

namespace SmartX.Notifications
{
    public class ChartSelectionUpdated : AbstractNotification
    {
        public ChartSelectionUpdated() { NotificationType = this.GetType().Name; }
        public ChartSelection selection { get; set; }
    }
}
