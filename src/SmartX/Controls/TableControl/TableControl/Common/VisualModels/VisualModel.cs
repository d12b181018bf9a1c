/*
 * Defines the styling hook that table cell models implement and a base visual model that paints a
 * flat background, a dark gray inset border and a selection outline. UpdateStyle sets BackColor,
 * ForeColor and alignment before painting, and the draw methods read those properties. With
 * full-row selection, every cell of a selected row gets top and bottom lines, and only the first
 * and last columns add side lines, so together they form one rectangle. Otherwise each selected
 * cell is boxed on its own.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SourceGrid2.Cells;
using SourceGrid2.VisualModels;
using SourceGrid2;

namespace SmartX.Controls.TableControl.TableControl.Common.VisualModels
{
    /// <summary>
    /// Some additional logics for changing cell style
    /// </summary>
    internal interface IStylableVisualModel : IVisualModel
    {
        /// <summary>
        /// Change cell style before it is drawn
        /// </summary>
        /// <param name="item">Current CellItem</param>
        /// <param name="column">Current ColumnInfo</param>
        /// <param name="row">Cell's row (both model and drawing will omit the first one - headers row)</param>
        void UpdateStyle(CellItem item, ColumnInfo.ColumnInfoItem column, int row);
    }

    internal abstract class VisualModel : VisualModelBase, IStylableVisualModel
    {
        protected bool fullRowSelect;
        protected bool editable;
        protected VisualModel(bool fullRowSelect, bool editable)
            : base(false)
        {
            Border = new RectangleBorder(new Border(Color.DarkGray, 1), new Border(Color.DarkGray, 1));
            // Long text is cut with an ellipsis on a single line instead of wrapping.
            StringFormat.Trimming = StringTrimming.EllipsisCharacter;
            StringFormat.FormatFlags = StringFormatFlags.NoWrap;
            TextAlignment = ContentAlignment.MiddleRight;
            this.fullRowSelect = fullRowSelect;
            this.editable = editable;
        }
        Pen borderPen = new Pen(SystemColors.Highlight, 1);

        /// <summary>
        /// The pen that outlines the selected row or cell.
        /// </summary>
        protected Pen BorderPen
        {
            get { return borderPen; }
        }

        /// <summary>
        /// Replaces the outline pen used by cells drawn afterwards.
        /// </summary>
        public void SetBorderColor(Color color)
        {
            borderPen = new Pen(color, 1);
        }

        protected bool selectionVisible = true;
        protected bool focusSelectionVisible = true;

        /// <summary>
        /// When false, the border is still drawn but no selection outline is.
        /// </summary>
        public bool SelectionVisible
        {
            get { return selectionVisible; }
            set { selectionVisible = value; }
        }

        protected override void DrawCell_Background(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle,  DrawCellStatus pStatus)
        {
            // The brush is disposed after each fill.
            using (SolidBrush backBrush = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(backBrush, pClientRectangle);
        }

        protected override void DrawCell_Border(ICellVirtual p_Cell,	Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle, DrawCellStatus p_Status)
		{
            var border = Border;

            // The inset border is drawn first so the selection lines paint over it.
            ControlPaint.DrawBorder(e.Graphics, p_ClientRectangle, border.Left.Color, border.Left.Width, ButtonBorderStyle.Inset, border.Top.Color, border.Top.Width, ButtonBorderStyle.Inset, border.Right.Color, border.Right.Width, ButtonBorderStyle.Inset, border.Bottom.Color, border.Bottom.Width, ButtonBorderStyle.Inset);

            if (!selectionVisible)
                return;

            if (fullRowSelect && p_Cell.Grid.Selection.ContainsRow(p_CellPosition.Row))
            {
                Pen Pen = BorderPen;
                // The first column draws top, bottom and left lines; for a cell with Top 0 and
                // Bottom 20, the bottom line sits at y 18.
                if (p_CellPosition.Column == 0)
                {
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Left, p_ClientRectangle.Top, p_ClientRectangle.Right, p_ClientRectangle.Top);
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Left, p_ClientRectangle.Bottom -2, p_ClientRectangle.Right, p_ClientRectangle.Bottom - 2);
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Left, p_ClientRectangle.Top + 1, p_ClientRectangle.Left, p_ClientRectangle.Bottom - 2);
                }
                else if (p_CellPosition.Column == p_Cell.Grid.ColumnsCount - 1)
                {
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Left, p_ClientRectangle.Top, p_ClientRectangle.Right-1, p_ClientRectangle.Top);
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Left, p_ClientRectangle.Bottom - 2, p_ClientRectangle.Right-1, p_ClientRectangle.Bottom - 2);
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Right - 2, p_ClientRectangle.Top + 1, p_ClientRectangle.Right - 2, p_ClientRectangle.Bottom - 2);
                }
                else
                {
                    // Middle columns get only top and bottom lines, joining the row's outline
                    // across cells.
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Left, p_ClientRectangle.Top, p_ClientRectangle.Right, p_ClientRectangle.Top);
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Left, p_ClientRectangle.Bottom - 2, p_ClientRectangle.Right, p_ClientRectangle.Bottom - 2);
                }
                return;
            }

            // A full-row model whose row is not selected reaches the end with nothing extra drawn.
            if (!fullRowSelect)
            {
                if (p_Cell.Grid.Selection.Contains(p_CellPosition))
                {
                    Pen Pen = BorderPen;
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Left, p_ClientRectangle.Top, p_ClientRectangle.Right, p_ClientRectangle.Top);
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Left, p_ClientRectangle.Bottom - 2, p_ClientRectangle.Right, p_ClientRectangle.Bottom - 2);
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Left, p_ClientRectangle.Top + 1, p_ClientRectangle.Left, p_ClientRectangle.Bottom - 2);
                    e.Graphics.DrawLine(Pen, p_ClientRectangle.Right - 2, p_ClientRectangle.Top + 1, p_ClientRectangle.Right - 2, p_ClientRectangle.Bottom - 2);
                }
                return;
            }
			
		}

        protected override void DrawCell_ImageAndText(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle, DrawCellStatus pStatus)
        {
            // Insets the text 2 pixels on each side, matching the 4 pixels added in
            // GetRequiredSize.
            Rectangle rect = new Rectangle(pClientRectangle.Left + 2, pClientRectangle.Top,	pClientRectangle.Width - 4, pClientRectangle.Height);
            // No image is passed; the text uses the shared StringFormat, ForeColor and the font
            // from GetCellFont.
            Utility.PaintImageAndText(e.Graphics, rect, null, ContentAlignment.MiddleLeft, false, pCell.GetDisplayText(pCellPosition), StringFormat, false, Border, ForeColor, GetCellFont());
        }
        public override SizeF GetRequiredSize(Graphics p_Graphics, ICellVirtual p_Cell, Position p_CellPosition)
        {
            SizeF sz = base.GetRequiredSize(p_Graphics, p_Cell, p_CellPosition);
            // Adds room for the 2-pixel inset on each side used when drawing.
            sz.Width += 4; //add margin
            return(sz);
        }
        /// <summary>
        /// Static, so these fonts are shared by every model and must be assigned before cells are
        /// drawn.
        /// </summary>
        public static Font RegularFont { get; set; }
        public static Font BoldFont { get; set; }
        public abstract void UpdateStyle(CellItem item, ColumnInfo.ColumnInfoItem column, int row);
    }
}
