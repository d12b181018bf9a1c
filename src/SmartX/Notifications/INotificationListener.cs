namespace SmartX.Notifications
{
    /// <summary>
    /// A window that follows the selection notifications of the main window's dispatcher (it
    /// subscribes notify to the events it follows).
    /// </summary>
    public interface INotificationListener
    {
        void notify(object sender, AbstractNotification notification);
    }
}
