/*
 * Drag source for dockable items: BeginDrag starts at a mouse point and returns a rectangle; the
 * source is then checked against states and panes, and floated or docked.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SmartX.Controls.Docking
{
    internal interface IDockDragSource : IDragSource
    {
        Rectangle BeginDrag(Point ptMouse);
        bool IsDockStateValid(DockState dockState);
        bool CanDockTo(DockPane pane);
        void FloatAt(Rectangle floatWindowBounds);
        void DockTo(DockPane pane, DockStyle dockStyle, int contentIndex);
        void DockTo(DockPanel panel, DockStyle dockStyle);
    }
}
