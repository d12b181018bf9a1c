/*
 * Icon kinds for output entries, from chart and report to info and warning.
 */
namespace SmartX.Controls
{
    public enum OutputIcon
    {
        Chart,
        Check,
        System,
        Info,
        Report,
        Warning
    }
}
