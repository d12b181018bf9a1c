/*
 * Base drag contract that exposes the Control being dragged.
 */
using System.Windows.Forms;

namespace SmartX.Controls.Docking
{
    internal interface IDragSource
    {
        Control DragControl { get; }
    }
}
