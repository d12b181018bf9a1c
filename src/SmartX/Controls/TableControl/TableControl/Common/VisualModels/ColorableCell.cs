/*
 * Visual model that, before each cell is drawn, takes the font style and colors from that cell's
 * item and the alignment from its column.
 */
using System.Drawing;
using SmartX.Common;
using ColumnInfo = SmartX.Controls.TableControl.TableControl.Common.ColumnInfo;

namespace SmartX.Controls.TableControl.TableControl.Common.VisualModels {
	sealed class ColorableCell: VisualModel {
		FontStyle fontStyle;

		public ColorableCell(bool fullRowSelect, bool editable)
			: base(fullRowSelect, editable) {
		}

		public override void UpdateStyle(CellItem item, ColumnInfo.ColumnInfoItem column, int row) {
			this.fontStyle = item.Font;
			this.ForeColor = item.ForeColor;
			this.BackColor = item.BackColor;
			switch(column.Alignment) {
				case ColumnInfo.Alignment.Center:
					this.TextAlignment = ContentAlignment.MiddleCenter;
					break;
				case ColumnInfo.Alignment.Left:
					this.TextAlignment = ContentAlignment.MiddleLeft;
					break;
				default:
					// Right is also the result for any unlisted alignment value.
					this.TextAlignment = ContentAlignment.MiddleRight;
					break;
			}
		}

		public override object Clone(bool readOnly) {
			return new ColorableCell(this.fullRowSelect, this.editable);
		}

		public override System.Drawing.Font GetCellFont() {
			// Only exactly Bold selects the bold font; Bold combined with Italic gives the regular
			// one.
			return fontStyle == FontStyle.Bold ? BoldFont : RegularFont;
		}
	}
}
