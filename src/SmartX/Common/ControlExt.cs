using System;
using System.Drawing;
using System.Reflection;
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

        private static readonly FieldInfo LabelFormat = typeof(Label).GetField("string_format", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Mono's label lays out whole lines only, so a label lower than the font's line (13 px
        /// under the 8.25 pt font) shows no text; its line is let through, clipped to the label as
        /// on Windows. For the control and every control inside it; nothing where the label has no
        /// such format (.NET).
        /// </summary>
        public static void LetLowLabelsDraw(Control control)
        {
            if (control is Label && LabelFormat?.GetValue(control) is StringFormat format)
                format.FormatFlags &= ~StringFormatFlags.LineLimit;
            foreach (Control child in control.Controls)
                LetLowLabelsDraw(child);
        }
    }
}
