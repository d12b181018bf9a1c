/*
 * Colors grid cells in alternating stripes, switching to a warmer pair for cells in editable
 * columns when the model is editable. It also sets text alignment from the column and picks a bold
 * or regular font from the cell item. UpdateStyle stores the style in the model's own properties,
 * which drawing then reads, so it must run before each cell is painted.
 */
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.VisualModels;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SmartX.Controls.TableControl.TableControl.Common.VisualModels
{
    internal sealed class StripesCell : VisualModel
    {
        /// <summary>
        /// Linear mix where amount 1 gives color and 0 gives backColor; Strip and HiWhite at .5
        /// give R 247 (247.5 truncated), G 232, B 216, fully opaque.
        /// </summary>
        public static Color Blend(Color color, Color backColor, double amount)
        {
            byte r = (byte)(color.R * amount + backColor.R * (1 - amount));
            byte g = (byte)(color.G * amount + backColor.G * (1 - amount));
            byte b = (byte)(color.B * amount + backColor.B * (1 - amount));
            return Color.FromArgb(r, g, b);
        }

        public static readonly Color Strip = Color.FromArgb(240, 240, 240);
        public static readonly Color HiWhite = Color.FromArgb(255, 224, 192);
        public static readonly Color HiStrip = Blend(Strip, HiWhite, .5);
        
        FontStyle fontStyle;
        Color oddColor;
        Color evenColor;
        readonly Color hiEvenColor;
        readonly Color hiOddColor;
        
        /// <summary>
        /// The even color is not set by the constructor and stays the default Color until this is
        /// called; the highlighted editable colors are not affected.
        /// </summary>
        public void SetStripColors(Color even, Color odd)
        {
            evenColor = even;
            oddColor = odd;
        }
        public StripesCell(bool fullRowSelect, bool editable)
            : base(fullRowSelect, editable)
        {
            oddColor = Strip;
            hiEvenColor = HiWhite;
            hiOddColor = Blend(oddColor, hiEvenColor, .5);
        }

        
        public override void UpdateStyle(CellItem item, ColumnInfo.ColumnInfoItem column, int row)
        {
            fontStyle = item.Font;
            ForeColor = item.ForeColor;

            // Row 0 counts as even, so stripes start with the even color.
            if (editable && column.EditorType != null)
                BackColor = row % 2 == 0 ? hiEvenColor : hiOddColor;
            else
                BackColor = row % 2 == 0 ? evenColor : oddColor;

            switch (column.Alignment)
            {
                case ColumnInfo.Alignment.Center:
                    TextAlignment = ContentAlignment.MiddleCenter;
                    break;
                case ColumnInfo.Alignment.Left:
                    TextAlignment = ContentAlignment.MiddleLeft;
                    break;
                default:
                    TextAlignment = ContentAlignment.MiddleRight;
                    break;
            }
        }

        /// <summary>
        /// The copy starts from the constructor's colors, not those set through SetStripColors, and
        /// the readOnly argument is not used.
        /// </summary>
        public override object Clone(bool readOnly)
        {
            return new StripesCell(fullRowSelect, editable);
        }
        /// <summary>
        /// Only a style that is exactly Bold selects the bold font; Bold combined with Italic falls
        /// back to the regular one.
        /// </summary>
        public override Font GetCellFont()
        {
            if (fontStyle == FontStyle.Bold)
                return BoldFont;
            return RegularFont;
        }
    }
}
