// Stands in for the SourceGrid2 grid library (not served by any registry), written from this project's calls:
// the visual models that draw a cell (background, border, image and text) and measure it.
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.Cells;

namespace SourceGrid2.VisualModels
{
    public interface IVisualModel
    {
        Color BackColor { get; set; }
        Color ForeColor { get; set; }
        ContentAlignment TextAlignment { get; set; }
        StringFormat StringFormat { get; }
        RectangleBorder Border { get; set; }
        bool IsReadOnly { get; }
        Font GetCellFont();
        void DrawCell(ICellVirtual cell, Position position, PaintEventArgs e, Rectangle clientRectangle);
        SizeF GetRequiredSize(Graphics graphics, ICellVirtual cell, Position position);
        object Clone(bool readOnly);
    }

    /// <summary>Draws a cell in three steps that subclasses may replace: background, border, image and text.</summary>
    public class VisualModelBase : IVisualModel, ICloneable
    {
        static readonly Color SelectionColor = Color.FromArgb(100, SystemColors.Highlight);

        StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault);

        public VisualModelBase(bool readOnly)
        {
            IsReadOnly = readOnly;
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            Border = new RectangleBorder { Bottom = new Border(SystemColors.ControlDark, 1), Right = new Border(SystemColors.ControlDark, 1) };
            TextAlignment = ContentAlignment.MiddleLeft;
        }

        public bool IsReadOnly { get; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public RectangleBorder Border { get; set; }
        public Font Font { get; set; }
        public Image Image { get; set; }
        public ContentAlignment ImageAlignment { get; set; } = ContentAlignment.MiddleLeft;

        /// <summary>Where the text stands in the cell; kept in the string format's alignments.</summary>
        public ContentAlignment TextAlignment
        {
            get => Utility.GetAlignment(stringFormat);
            set => Utility.ApplyAlignment(stringFormat, value);
        }

        public StringFormat StringFormat => stringFormat;

        /// <summary>The font of the text: the model's own, or the grid's when it has none.</summary>
        public virtual Font GetCellFont() => Font;

        public void DrawCell(ICellVirtual cell, Position position, PaintEventArgs e, Rectangle clientRectangle)
        {
            DrawCellStatus status = DrawCellStatus.Normal;
            if (cell.Grid != null)
            {
                if (cell.Grid.FocusCellPosition == position)
                    status = DrawCellStatus.Focus;
                else if (cell.Grid.Selection.Contains(position))
                    status = DrawCellStatus.Selected;
            }
            DrawCell_Background(cell, position, e, clientRectangle, status);
            DrawCell_ImageAndText(cell, position, e, clientRectangle, status);
            DrawCell_Border(cell, position, e, clientRectangle, status);
        }

        protected virtual void DrawCell_Background(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle, DrawCellStatus pStatus)
        {
            using (var brush = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(brush, pClientRectangle);
            if (pStatus != DrawCellStatus.Normal)
                using (var brush = new SolidBrush(SelectionColor))
                    e.Graphics.FillRectangle(brush, pClientRectangle);
        }

        protected virtual void DrawCell_Border(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle, DrawCellStatus pStatus)
        {
            RectangleBorder b = Border;
            ControlPaint.DrawBorder(e.Graphics, pClientRectangle,
                b.Left.Color, b.Left.Width, ButtonBorderStyle.Solid,
                b.Top.Color, b.Top.Width, ButtonBorderStyle.Solid,
                b.Right.Color, b.Right.Width, ButtonBorderStyle.Solid,
                b.Bottom.Color, b.Bottom.Width, ButtonBorderStyle.Solid);
        }

        protected virtual void DrawCell_ImageAndText(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle, DrawCellStatus pStatus)
        {
            Utility.PaintImageAndText(e.Graphics, pClientRectangle, Image, ImageAlignment, false, pCell.GetDisplayText(pCellPosition),
                StringFormat, true, Border, ForeColor, GetCellFont() ?? pCell.Grid?.Font);
        }

        /// <summary>The size the cell's text (and image) needs, borders included.</summary>
        public virtual SizeF GetRequiredSize(Graphics p_Graphics, ICellVirtual p_Cell, Position p_CellPosition)
        {
            Font font = GetCellFont() ?? p_Cell.Grid?.Font ?? Control.DefaultFont;
            string text = p_Cell.GetDisplayText(p_CellPosition);
            SizeF size = string.IsNullOrEmpty(text) ? new SizeF(0, font.Height) : p_Graphics.MeasureString(text, font, int.MaxValue, StringFormat);
            if (Image != null)
                size = new SizeF(size.Width + Image.Width, Math.Max(size.Height, Image.Height));
            RectangleBorder b = Border;
            return new SizeF(size.Width + b.Left.Width + b.Right.Width, size.Height + b.Top.Width + b.Bottom.Width);
        }

        /// <summary>A copy with its own string format.</summary>
        public virtual object Clone(bool readOnly)
        {
            var copy = new VisualModelBase(readOnly)
            {
                BackColor = BackColor,
                ForeColor = ForeColor,
                Border = Border,
                Font = Font,
                Image = Image,
                ImageAlignment = ImageAlignment,
            };
            copy.stringFormat = (StringFormat)stringFormat.Clone();
            return copy;
        }

        public object Clone() => Clone(IsReadOnly);
    }
}
