/*
 * Choices for how document windows are hosted by the docking layout.
 */
namespace SmartX.Controls.Docking
{
    public enum DocumentStyle
    {
        DockingMdi,
        DockingWindow,
        DockingSdi,
        SystemMdi
    }
}
