/*
 * Read-only view of a nested pane container: dock state, display rectangle, all and visible panes,
 * and floating.
 */
using System.Drawing;

namespace SmartX.Controls.Docking
{
    public interface INestedPanesContainer
    {
        DockState DockState { get; }
        Rectangle DisplayingRectangle { get; }
        NestedPaneCollection NestedPanes { get; }
        VisibleNestedPaneCollection VisibleNestedPanes { get; }
        bool IsFloat { get; }
    }
}
