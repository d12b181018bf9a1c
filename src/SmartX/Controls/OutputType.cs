/*
 * Distinguishes output about connection status from alerts and messaging.
 */
namespace SmartX.Controls
{
    public enum OutputType
    {
        ConnectionStatus,
        AlertsAndMessaging
    }
}
