/*
 * Holds one table cell's value and styling. When a dynamic value source is attached, that source
 * supplies the text and both colors, and the stored fields are ignored.
 */
using System.Drawing;
using SmartX.Common;

namespace SmartX.Controls.TableControl.TableControl.Common {
	public struct CellItem {
		public static readonly CellItem Empty;

		public object Value { get; set; }

		private Color backColor;
		public Color BackColor {
			get {
				if(DynamicValue != null)
					return DynamicValue.GetDynamicBackColor();
				return this.backColor;
			}
			set { this.backColor = value; }
		}

		private Color foreColor;
		public Color ForeColor {
			get {
				if(DynamicValue != null)
					return DynamicValue.GetDynamicForeColor();
				// An empty stored fore color falls back to the theme color. Back color has no such
				// fallback.
				if(this.foreColor.IsEmpty)
					return ColorThemeManager.ForeColor;
				return this.foreColor;
			}
			set { this.foreColor = value; }
		}

		public FontStyle Font { get; set; }

		public IDynamicCellValue DynamicValue { get; set; }

		public string GetCellValueAsString() {
			if(DynamicValue == null)
				return Value == null ? "" : Value.ToString();
			return DynamicValue.GetDynamicValueString();
		}

		public override string ToString() => GetCellValueAsString();
	}
}
