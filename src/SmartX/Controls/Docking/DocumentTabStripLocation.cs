/*
 * Whether the document tab strip is placed at the top or the bottom.
 */
namespace SmartX.Controls.Docking
{
    public enum DocumentTabStripLocation
    {
        Top,
        Bottom
    }
}
