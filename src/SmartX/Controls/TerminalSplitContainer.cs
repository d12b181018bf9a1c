/*
 * A SplitContainer that draws dotted lines along the top and bottom edges of its splitter, and
 * takes its back color and line color from the Nevron global palette, following each palette
 * change until its handle is destroyed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
#nullable enable

namespace SmartX.Controls
{
    public class TerminalSplitContainer : SplitContainer
    {
        private readonly Pen _pen;
        public TerminalSplitContainer()
        {
            _pen = new Pen(SystemColors.ControlDark) { DashStyle = DashStyle.Dot };
            NUIManager.GlobalPaletteChange += NUIManager_GlobalPaletteChange;
            // Running the handler once applies the current palette before any change event
            // arrives; it ignores both arguments.
            NUIManager_GlobalPaletteChange(null, null!);
        }
        private void NUIManager_GlobalPaletteChange(object? sender, EventArgs e)
        {
            BackColor = NUIManager.Palette.Control;
            _pen.Color = NUIManager.Palette.ControlDark;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            NUIManager.GlobalPaletteChange -= NUIManager_GlobalPaletteChange;
            base.OnHandleDestroyed(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle splitterRectangle = SplitterRectangle;
            e.Graphics.DrawLine(_pen, splitterRectangle.Left, splitterRectangle.Top, splitterRectangle.Right, splitterRectangle.Top);
            // Bottom lies one pixel past the rectangle, so Bottom - 1 puts the second line on its
            // last row.
            e.Graphics.DrawLine(_pen, splitterRectangle.Left, splitterRectangle.Bottom - 1, splitterRectangle.Right, splitterRectangle.Bottom - 1);
        }
    }
}
