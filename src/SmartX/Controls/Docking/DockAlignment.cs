/*
 * The four sides against which a docked element can be aligned.
 */
namespace SmartX.Controls.Docking
{
    public enum DockAlignment
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
