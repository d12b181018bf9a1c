using System;
using System.Drawing;
using System.Windows.Forms;

namespace SmartX.Common
{
    public static class ControlExt
    {
        /// <summary>
        /// Sets the text and the largest font size between maxFontSize and minFontSize (in
        /// quarter points) at which it fits the control's width on one line; a text too long
        /// even then gets minFontSize.
        /// </summary>
        public static void SetTextToWidth(this Control control, string text, float minFontSize = 6f, float maxFontSize = 8.25f)
        {
            if (control == null)
                return;
            text = text ?? string.Empty;
            int width = control.ClientSize.Width - control.Padding.Horizontal - 2;
            Font current = control.Font;
            float size = maxFontSize;
            while (size > minFontSize)
            {
                using (var font = new Font(current.FontFamily, size, current.Style))
                {
                    if (TextRenderer.MeasureText(text, font, Size.Empty, TextFormatFlags.SingleLine | TextFormatFlags.NoPadding).Width <= width)
                        break;
                }
                size -= 0.25f;
            }
            size = Math.Max(size, minFontSize);
            if (Math.Abs(current.Size - size) > 0.01f)
                control.Font = new Font(current.FontFamily, size, current.Style);
            control.Text = text;
        }
    }
}
