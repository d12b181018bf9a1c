/*
 * Paints column header cells: a vertical gradient background that shifts on hover and press, right
 * and bottom borders, an optional sort arrow and filter funnel at the left, and the header text
 * after them. Colors, border and line pen are static. They are loaded from the Nevron palette or
 * from system colors, and reloaded on each global palette change. GetIconShift repeats the
 * drawing's width math so that the size the grid requests matches the space the icons take.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Controls.TableControl.TableControl.Common.Cells;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.VisualModels;

namespace SmartX.Controls.TableControl.TableControl.Common.VisualModels {
	sealed class ColumnHeader: VisualModelBase {
		const int ArrowIconWidth = 6;
		static Pen pen;
		static Color defaultLight, defaultDark;
		static Color highlightLight, highlightDark;
		static Color pressedLight, pressedDark;
		static RectangleBorder borderH = new RectangleBorder();

		public static Font HeaderFont { get; set; }

		static ColumnHeader() {
			NUIManager.GlobalPaletteChange += OnPaletteChange;
			// Called once here so the static colors are set before the first header paints.
			OnPaletteChange(null, null);
		}

		private static void OnPaletteChange(object sender, EventArgs e) {
			var palette = NUIManager.Palette;
			if(palette != null) {
				borderH.Right = new Border(palette.ControlBorder, 1);
				borderH.Bottom = new Border(palette.ControlBorder, 1);
				defaultLight = NUIManager.Palette.ControlLight;
				defaultDark = NUIManager.Palette.ControlDark;
				highlightLight = NUIManager.Palette.HighlightLight;
				highlightDark = NUIManager.Palette.HighlightDark;
				pressedLight = NUIManager.Palette.PressedLight;
				pressedDark = NUIManager.Palette.PressedDark;
				// The scheme tested here gets white lines; every other scheme gets black.
				pen = palette.Scheme == ColorScheme.Zune ? Pens.White : Pens.Black;
			} else {
				borderH.Right = new Border(SystemColors.ActiveBorder, 1);
				borderH.Bottom = new Border(SystemColors.ActiveBorder, 1);
				defaultLight = SystemColors.ControlLight;
				defaultDark = SystemColors.ControlDark;
				highlightLight = SystemColors.ControlLightLight;
				highlightDark = SystemColors.ControlDarkDark;
				pressedLight = SystemColors.ControlLightLight;
				pressedDark = SystemColors.ControlDarkDark;
				pen = Pens.Black;
			}
		}

		public ColumnHeader()
			: base(false) {
			this.StringFormat.Trimming = StringTrimming.EllipsisCharacter;
			this.StringFormat.FormatFlags = StringFormatFlags.NoWrap;
			this.TextAlignment = ContentAlignment.MiddleCenter;
		}

		protected override void DrawCell_Background(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle, DrawCellStatus pStatus) {
			Color light = defaultLight, dark = defaultDark;
			// Press takes priority over hover when both positions are the same cell.
			if(pCellPosition == pCell.Grid.MouseDownPosition) {
				light = pressedLight;
				dark = pressedDark;
			} else if(pCellPosition == pCell.Grid.MouseCellPosition) {
				light = highlightLight;
				dark = highlightDark;
			}
			using(Brush brush = new LinearGradientBrush(pClientRectangle, light, dark, LinearGradientMode.Vertical)) {
				e.Graphics.FillRectangle(brush, pClientRectangle);
			}
		}

		protected override void DrawCell_Border(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle, DrawCellStatus p_Status) {
			// Only the right and bottom sides are assigned; left and top keep their defaults.
			RectangleBorder b = borderH;
			ControlPaint.DrawBorder(e.Graphics, p_ClientRectangle,
				b.Left.Color, b.Left.Width, ButtonBorderStyle.Solid,
				b.Top.Color, b.Top.Width, ButtonBorderStyle.Solid,
				b.Right.Color, b.Right.Width, ButtonBorderStyle.Solid,
				b.Bottom.Color, b.Bottom.Width, ButtonBorderStyle.Solid);
		}

		protected override void DrawCell_ImageAndText(ICellVirtual pCell, Position pCellPosition, PaintEventArgs e, Rectangle pClientRectangle, DrawCellStatus pStatus) {
			Rectangle rectImage = pClientRectangle;
			Rectangle rectText = pClientRectangle;

			Header header = pCell as Header;
			if(header != null) {
				int leftShift = 0;
				// Sort mode 1 draws an arrow pointing up, with its head at the top, and mode 2 one
				// pointing down. Both reserve 6 pixels, and any other mode draws nothing.
				if(header.Column.SortMode == 1) {
					leftShift = ArrowIconWidth;
					e.Graphics.DrawLine(pen, rectImage.Left + 3, rectImage.Top + 2, rectImage.Left + 3, rectImage.Bottom - 4);
					e.Graphics.DrawLine(pen, rectImage.Left + 1, rectImage.Top + 4, rectImage.Left + 3, rectImage.Top + 2);
					e.Graphics.DrawLine(pen, rectImage.Left + 5, rectImage.Top + 4, rectImage.Left + 3, rectImage.Top + 2);
				} else if(header.Column.SortMode == 2) {
					leftShift = ArrowIconWidth;
					e.Graphics.DrawLine(pen, rectImage.Left + 3, rectImage.Top + 2, rectImage.Left + 3, rectImage.Bottom - 4);
					e.Graphics.DrawLine(pen, rectImage.Left + 1, rectImage.Bottom - 6, rectImage.Left + 3, rectImage.Bottom - 4);
					e.Graphics.DrawLine(pen, rectImage.Left + 5, rectImage.Bottom - 6, rectImage.Left + 3, rectImage.Bottom - 4);
				}
				if(header.Column.IsFiltered) {
					// For a 20-pixel header with an arrow: yDelta = (20 - 8) / 2 - 1 = 5 and
					// xDelta = max(7, 2) = 7, so the funnel starts 7 pixels right and 5 down.
					int yDelta = Math.Max(0, (pClientRectangle.Height - 8) / 2 - 1);
					int xDelta = Math.Max(leftShift + 1, yDelta / 2);
					var point = new Point(rectImage.Left + xDelta, rectImage.Top + yDelta);
					Point[] polyLine = new Point[6];
					polyLine[0] = point;
					// The six points trace an 8-pixel-wide top edge that narrows to a 2-pixel stem
					// 5 pixels long, giving a funnel 8 pixels tall.
					polyLine[1] = polyLine[0].MoveX(8);
					polyLine[2] = polyLine[1].MoveX(-3).MoveY(3);
					polyLine[3] = polyLine[2].MoveY(5);
					polyLine[4] = polyLine[3].MoveX(-2);
					polyLine[5] = polyLine[4].MoveY(-5);
					e.Graphics.DrawPolygon(pen, polyLine);
					// Text then starts 10 pixels past the funnel's left edge, which is 17 in the
					// example.
					leftShift = xDelta + 10;
				}
				rectText = new Rectangle(rectImage.X + leftShift, rectImage.Y, rectImage.Width - leftShift, rectImage.Height);
			}
			// Text is drawn middle-left in the theme fore color, whatever TextAlignment holds.
			SourceGrid2.Utility.PaintImageAndText(e.Graphics, rectText, null, ContentAlignment.MiddleLeft, false, pCell.GetDisplayText(pCellPosition), this.StringFormat, false, Border, ColorThemeManager.ForeColor, GetCellFont());
		}

		public override SizeF GetRequiredSize(Graphics p_Graphics, ICellVirtual p_Cell, Position p_CellPosition) {
			SizeF baseSize = base.GetRequiredSize(p_Graphics, p_Cell, p_CellPosition);
			Header header = p_Cell as Header;
			if(header != null)
				return new SizeF(baseSize.Width + GetIconShift(header, (int)baseSize.Height), baseSize.Height);
			return baseSize;
		}

		/// <summary>
		/// Mirrors the offsets in DrawCell_ImageAndText. With no arrow and a 20-pixel height, a
		/// filter gives max(1, 2) + 10 = 12 pixels.
		/// </summary>
		private float GetIconShift(Header header, int height) {
			int leftShift = 0;
			if(header.Column.SortMode == 1) {
				leftShift = ArrowIconWidth;
			} else if(header.Column.SortMode == 2) {
				leftShift = ArrowIconWidth;
			}
			if(header.Column.IsFiltered) {
				int yDelta = Math.Max(0, (height - 8) / 2 - 1);
				leftShift = Math.Max(leftShift + 1, yDelta / 2) + 10;
			}
			return leftShift;
		}

		public override System.Drawing.Font GetCellFont() {
			return HeaderFont;
		}

		public override object Clone(bool readOnly) {
			// The readOnly flag is not used; every clone is a fresh header model.
			ColumnHeader res = new ColumnHeader();
			return res;
		}
	}

	/// <summary>
	/// Moves a point; and keeps one in a setting as "x;y", an empty or unreadable setting reading as Point.Empty.
	/// </summary>
	public static class PointExt {
		public static Point MoveX(this Point point, int xDelta) {
			return new Point(point.X + xDelta, point.Y);
		}

		public static Point MoveY(this Point point, int yDelta) {
			return new Point(point.X, point.Y + yDelta);
		}

		public static string Serialize(Point point) {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0};{1}", point.X, point.Y);
		}

		public static Point Deserialize(string text) {
			int a, b;
			return TryParsePair(text, out a, out b) ? new Point(a, b) : Point.Empty;
		}

		/// <summary>
		/// Needs exactly two ';'-separated integers, trimmed and read in invariant culture. " 3 ;
		/// -4 " gives (3, -4), while "1;2;3" or "1,5;2" fail.
		/// </summary>
		internal static bool TryParsePair(string text, out int a, out int b) {
			a = b = 0;
			if (string.IsNullOrEmpty(text))
				return false;
			string[] parts = text.Split(';');
			return parts.Length == 2
				&& int.TryParse(parts[0].Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out a)
				&& int.TryParse(parts[1].Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out b);
		}
	}
}
