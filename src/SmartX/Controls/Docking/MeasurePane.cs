/*
 * Holds the docking minimum pane size constant, 24.
 */
namespace SmartX.Controls.Docking
{
    internal static class MeasurePane
    {
        public const int MinSize = 24;
    }
}
