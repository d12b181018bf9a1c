/*
 * Splitter drag contract: begin with the splitter rectangle, move it by offsets, then end the
 * drag.
 */
using System.Drawing;

namespace SmartX.Controls.Docking
{
    internal interface ISplitterDragSource : IDragSource
    {
        void BeginDrag(Rectangle rectSplitter);
        void EndDrag();
        bool IsVertical { get; }
        Rectangle DragLimitBounds { get; }
        void MoveSplitter(int offset);
    }
}
