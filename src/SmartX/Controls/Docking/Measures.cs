/*
 * Holds the docking splitter size constant, 4.
 */
namespace SmartX.Controls.Docking
{
    internal static class Measures
    {
        public const int SplitterSize = 4;
    }
}
