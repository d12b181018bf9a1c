/*
 * Win32 GetWindowLong indexes for reading a window's style and extended style.
 */
namespace SmartX.Controls.Docking.Win32
{
    internal enum GetWindowLongIndex
    {
        GWL_STYLE = (-16),
        GWL_EXSTYLE = (-20),
    }

}
