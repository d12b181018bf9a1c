/*
 * Win32 scroll bar selectors: horizontal, vertical, a scroll bar control, or both bars.
 */
namespace SmartX.Controls.Docking.Win32
{
    internal enum ScrollBars : uint
    {
        SB_HORZ = 0,
        SB_VERT = 1,
        SB_CTL = 2,
        SB_BOTH = 3
    }
}
