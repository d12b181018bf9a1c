// Stands in for the SourceGrid2 grid library (not served by any registry), written from this project's calls:
// the drawing helper the visual models use and the factory of cell editors.
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.DataModels;

namespace SourceGrid2
{
    public static class Utility
    {
        /// <summary>An editor for values of the given type: a check box for bool, a text box for the rest.</summary>
        public static IDataModel CreateDataModel(Type type)
        {
            if (type == typeof(bool))
                return new EditorCheckBox();
            return new EditorTextBox(type);
        }

        /// <summary>Draws an image and a text inside the rectangle less its border: the image at imageAlignment (or
        /// stretched over it), the text with the string format's alignment, after the image when alignTextToImage.</summary>
        public static void PaintImageAndText(Graphics g, Rectangle rectangle, Image image, ContentAlignment imageAlignment,
            bool imageStretch, string text, StringFormat stringFormat, bool alignTextToImage, RectangleBorder border,
            Color textColor, Font textFont)
        {
            Rectangle rect = border.RemoveBorderFromRectangle(rectangle);
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            if (image != null)
            {
                Rectangle imageRect;
                if (imageStretch)
                    imageRect = rect;
                else
                {
                    imageRect = new Rectangle(AlignX(rect, image.Width, imageAlignment), AlignY(rect, image.Height, imageAlignment), image.Width, image.Height);
                    if (alignTextToImage && text != null)
                    {
                        int shift = imageRect.Right - rect.Left;
                        if (IsLeft(imageAlignment) && shift > 0)
                            rect = new Rectangle(rect.X + shift, rect.Y, Math.Max(0, rect.Width - shift), rect.Height);
                        else if (IsRight(imageAlignment))
                            rect = new Rectangle(rect.X, rect.Y, Math.Max(0, imageRect.Left - rect.Left), rect.Height);
                    }
                }
                g.DrawImage(image, imageRect);
            }
            if (string.IsNullOrEmpty(text))
                return;
            using (var brush = new SolidBrush(textColor))
                g.DrawString(text, textFont ?? Control.DefaultFont, brush, rect, stringFormat ?? StringFormat.GenericDefault);
        }

        static bool IsLeft(ContentAlignment a) =>
            a == ContentAlignment.TopLeft || a == ContentAlignment.MiddleLeft || a == ContentAlignment.BottomLeft;

        static bool IsRight(ContentAlignment a) =>
            a == ContentAlignment.TopRight || a == ContentAlignment.MiddleRight || a == ContentAlignment.BottomRight;

        static int AlignX(Rectangle r, int width, ContentAlignment a)
        {
            if (IsLeft(a)) return r.Left;
            if (IsRight(a)) return r.Right - width;
            return r.Left + (r.Width - width) / 2;
        }

        static int AlignY(Rectangle r, int height, ContentAlignment a)
        {
            if (a == ContentAlignment.TopLeft || a == ContentAlignment.TopCenter || a == ContentAlignment.TopRight) return r.Top;
            if (a == ContentAlignment.BottomLeft || a == ContentAlignment.BottomCenter || a == ContentAlignment.BottomRight) return r.Bottom - height;
            return r.Top + (r.Height - height) / 2;
        }

        /// <summary>The string format's alignments that put a text at the given place in its rectangle.</summary>
        internal static void ApplyAlignment(StringFormat format, ContentAlignment a)
        {
            format.Alignment = IsLeft(a) ? StringAlignment.Near : IsRight(a) ? StringAlignment.Far : StringAlignment.Center;
            if (a == ContentAlignment.TopLeft || a == ContentAlignment.TopCenter || a == ContentAlignment.TopRight)
                format.LineAlignment = StringAlignment.Near;
            else if (a == ContentAlignment.BottomLeft || a == ContentAlignment.BottomCenter || a == ContentAlignment.BottomRight)
                format.LineAlignment = StringAlignment.Far;
            else
                format.LineAlignment = StringAlignment.Center;
        }

        internal static ContentAlignment GetAlignment(StringFormat format)
        {
            int col = format.Alignment == StringAlignment.Near ? 0 : format.Alignment == StringAlignment.Center ? 1 : 2;
            int row = format.LineAlignment == StringAlignment.Near ? 0 : format.LineAlignment == StringAlignment.Center ? 1 : 2;
            // ContentAlignment values: TopLeft 1, TopCenter 2, TopRight 4, MiddleLeft 16, ... BottomRight 1024.
            return (ContentAlignment)(1 << (row * 4 + col));
        }
    }
}
