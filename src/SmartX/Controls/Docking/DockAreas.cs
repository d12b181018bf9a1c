/*
 * Flags for where a window may dock. Each value is a distinct power of two, so areas combine with
 * bitwise OR; for example, DockLeft | DockRight is 6.
 */
using System;
using System.ComponentModel;

namespace SmartX.Controls.Docking
{
    [Editor(typeof(DockAreasEditor), typeof(System.Drawing.Design.UITypeEditor)), Flags, Serializable]
    public enum DockAreas
    {
        Float = 1,
        DockLeft = 2,
        DockRight = 4,
        DockTop = 8,
        DockBottom = 16,
        Document = 32,
    }
}
