/*
 * Keyboard messages are passed to a shared hot-key handler by a message filter, and tool strips
 * and menus are painted by a renderer that takes its colors, pens and brushes from the Nevron
 * global palette. The filter does not touch a message while frmDialog.IsDialog is set or when the
 * message is aimed at a HotKeyBox. Otherwise the hot-key handler decides whether the message is
 * consumed. The renderer reads the palette once in its constructor and again on each global
 * palette change. Every paint override WinForms calls works from the fields that
 * OnGlobalPaletteChange fills.
 */
using Nevron.UI.WinForm.Controls;
using SmartX.Controls;
using SmartX.Forms;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SmartX.Common
{
	class MessageFilter : IMessageFilter
	{
		public bool PreFilterMessage(ref Message m)
		{
			// Only messages with code 0x100 are examined; every other message returns false and is
			// dispatched as usual.
			if (m.Msg == 0x100)
			{
				// Returning false before ProcessKey means no hot key fires while IsDialog is set.
				if (frmDialog.IsDialog)
					return false;
				// FromHandle yields null for a window that is not a .NET control, which fails the
				// HotKeyBox test and falls through to the handler. A HotKeyBox gets its keys
				// untouched so it can take key combinations itself.
				var control = Control.FromHandle(m.HWnd);
				if (control is HotKeyBox)
					return false;
					
				var keys = m.WParam.ToInt32();
				// WParam carries the key code. A true result from the handler stops the message
				// from being dispatched, and false lets the focused control still receive it.
				return HotKeyHandler.Instance.ProcessKey((Keys)keys);
			}
			return false;
		}
	}

	public class NStyleRenderer : ToolStripProfessionalRenderer
	{
		/// <summary>
		/// These fields hold palette-derived drawing state shared by every override.
		/// OnGlobalPaletteChange replaces all of them together.
		/// </summary>
		SolidBrush brushBorder; SolidBrush brushControlMenu;
		Color colorControl; Color colorControlMenu;
		Color colorControlLight; Color colorControlDark;
		Color colorPressLight; Color colorPressDark;
		Color colorSelectLight; Color colorSelectDark;
		Pen penBorder; Pen penControlLight;

		public NStyleRenderer() :
			base()
		{
			// The handler is called directly first so that every field is set before any painting,
			// and is then subscribed so later palette changes are picked up.
			this.OnGlobalPaletteChange(null, EventArgs.Empty);
			NUIManager.GlobalPaletteChange += new EventHandler(OnGlobalPaletteChange);
		}

		/// <summary>
		/// When true, a strip that is not a drop-down gets a single border line, along its bottom
		/// if horizontal or its right edge if vertical. When false, such strips get no border at
		/// all.
		/// </summary>
		public bool DrawBorderLine { get; set; }

		void OnGlobalPaletteChange(object sender, EventArgs e)
		{
			NPalette palette = NUIManager.Palette;
			colorControl = palette.Control;
			colorControlMenu = palette.Menu;
			colorControlLight = palette.ControlLight;
			colorControlDark = palette.ControlDark;
			colorSelectLight = palette.HighlightLight;
			colorSelectDark = palette.HighlightDark;
			colorPressLight = palette.PressedLight;
			colorPressDark = palette.PressedDark;
			// New pens and brushes are built on each palette change, and the colors are copied as
			// plain values.
			penBorder = new Pen(palette.ControlBorder, 1);
			penControlLight = new Pen(palette.Menu, 1);
			brushBorder = new SolidBrush(palette.ControlBorder);
			brushControlMenu = new SolidBrush(palette.Menu);
		}

		protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
		{
			Rectangle affectedBounds = e.AffectedBounds;
			// Drop-down menus get a solid menu-color fill. Menu strips get a gradient along their
			// orientation. Any other strip gets a gradient across its orientation, running from
			// light to dark.
			if (e.ToolStrip is ToolStripDropDownMenu)
				e.Graphics.FillRectangle(brushControlMenu, affectedBounds);
			else if (e.ToolStrip is MenuStrip)
			{
				// On a menu strip the gradient starts from a lightened dark color rather than the
				// dark color itself.
				LinearGradientMode direction = e.ToolStrip.Orientation == Orientation.Horizontal ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical;
				using (Brush brush = new LinearGradientBrush(affectedBounds, ControlPaint.Light(colorControlDark), colorControlLight, direction))
					e.Graphics.FillRectangle(brush, affectedBounds);
			}
			else
			{
				LinearGradientMode direction = e.ToolStrip.Orientation == Orientation.Horizontal ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal;
				using (Brush brush = new LinearGradientBrush(affectedBounds, colorControlLight, colorControlDark, direction))
					e.Graphics.FillRectangle(brush, affectedBounds);
			}
		}

		protected override void OnRenderToolStripPanelBackground(ToolStripPanelRenderEventArgs e)
		{
			// Handled is set so the base renderer does not paint the panel as well. A panel with
			// zero width or height is left blank, because a LinearGradientBrush cannot be built on
			// an empty rectangle.
			e.Handled = true;
			Size size = e.ToolStripPanel.Size;
			if (size.Width < 1 || size.Height < 1)
				return;
			Rectangle bounds = new Rectangle(Point.Empty, size);
			LinearGradientMode direction = e.ToolStripPanel.Orientation == Orientation.Horizontal ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical;
			using (Brush brush = new LinearGradientBrush(bounds, ControlPaint.Light(colorControlDark), colorControlLight, direction))
				e.Graphics.FillRectangle(brush, bounds);
		}

		protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
		{
			Size size = e.Item.Size;
			Rectangle rect = new Rectangle(Point.Empty, size);
			// The gradient rectangle is nine times the item's height at 60 degrees, so only its
			// first part shows and the button stays close to colorControl. On a 22-pixel item the
			// blend spans 198 pixels.
			using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, size.Width, 9 * size.Height), colorControl, colorControlDark, 60))
				e.Graphics.FillRectangle(brush, rect);
			// The arrow sits centered, two thirds down, with a bar above it. On a 12x22 item, x=6
			// and y=15, giving the triangle (3,14),(6,17),(9,14) and a line at y=12 from x 3 to 8.
			int x = rect.X + (rect.Width / 2);
			int y = rect.Y + ((rect.Height * 2) / 3) + 1;
			e.Graphics.FillPolygon(brushBorder, new Point[] {
					new Point(x-3, y-1),
					new Point(x,   y+2),
					new Point(x+3, y-1)
				});
			e.Graphics.DrawLine(penBorder, x - 3, y - 3, x + 2, y - 3);
		}

		protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
		{
			// An unselected item gets no background of its own, so the strip's background shows
			// through.
			if (!e.Item.Selected)
				return;
			Size size = e.Item.Size;
			Rectangle rect = new Rectangle(Point.Empty, size);
			// outline is one pixel smaller because a one-pixel outline covers width+1 pixels. On a
			// 24x22 item it ends at (23,21).
			Rectangle outline = new Rectangle(0, 0, size.Width - 1, size.Height - 1);
			// Pressed items use the pressed colors and merely selected items use the highlight
			// colors. Both are outlined with the border pen.
			if (e.Item.Pressed)
			{
				using (Brush brush = new LinearGradientBrush(rect, colorPressLight, colorPressDark, LinearGradientMode.Vertical))
				{
					e.Graphics.FillRectangle(brush, rect);
				}
				e.Graphics.DrawRectangle(penBorder, outline);
			}
			else
			{
				using (Brush brush = new LinearGradientBrush(rect, colorSelectLight, colorSelectDark, LinearGradientMode.Vertical))
				{
					e.Graphics.FillRectangle(brush, rect);
				}
				e.Graphics.DrawRectangle(penBorder, outline);
			}
		}

		protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
		{
			// Same scheme as drop-down buttons: nothing is drawn unless the item is selected, and
			// the checked state plays no part here.
			if (!e.Item.Selected)
				return;
			Size size = e.Item.Size;
			Rectangle rect = new Rectangle(Point.Empty, size);
			Rectangle outline = new Rectangle(0, 0, size.Width - 1, size.Height - 1);
			if (e.Item.Pressed)
			{
				using (Brush brush = new LinearGradientBrush(rect, colorPressLight, colorPressDark, LinearGradientMode.Vertical))
				{
					e.Graphics.FillRectangle(brush, rect);
				}
				e.Graphics.DrawRectangle(penBorder, outline);
			}
			else
			{
				using (Brush brush = new LinearGradientBrush(rect, colorSelectLight, colorSelectDark, LinearGradientMode.Vertical))
				{
					e.Graphics.FillRectangle(brush, rect);
				}
				e.Graphics.DrawRectangle(penBorder, outline);
			}
		}

		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
			// The left, bottom and right edges are drawn in full. The top edge starts at
			// ConnectedArea.Width + 1, which leaves a gap where the drop-down joins its owner
			// item: with a 40-pixel connected area, the top line starts at x=41. The coordinates
			// treat bounds as starting at 0,0.
			if (e.ToolStrip is ToolStripDropDownMenu)
			{
				Rectangle bounds = e.AffectedBounds;
				e.Graphics.DrawLine(penBorder, bounds.X, bounds.Y, bounds.X, bounds.Height - 1);
				e.Graphics.DrawLine(penBorder, bounds.X, bounds.Height - 1, bounds.Width - 1, bounds.Height - 1);
				e.Graphics.DrawLine(penBorder, bounds.Width - 1, bounds.Height - 1, bounds.Width - 1, bounds.Y);
				e.Graphics.DrawLine(penBorder, e.ConnectedArea.Width + 1, bounds.Y, bounds.Width - 1, bounds.Y);
			}
			else
			{
				if (DrawBorderLine)
				{
					var bounds = e.AffectedBounds;
					if (e.ToolStrip.Orientation == Orientation.Horizontal)
					{
						e.Graphics.DrawLine(penBorder, bounds.X, bounds.Height - 1, bounds.Width, bounds.Height - 1);
					}
					else
					{
						e.Graphics.DrawLine(penBorder, bounds.Width - 1, bounds.Y, bounds.Width - 1, bounds.Height);
					}
				}
			}
		}

		protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
		{
			int y;
			// Four dots are drawn 4 pixels apart starting at 5; in the vertical style they sit at
			// y 5, 9, 13 and 17. Each DrawRectangle of size 1x1 covers 2x2 pixels. The light dot
			// is drawn first, one pixel down and right, so the border dot drawn over it leaves
			// only the light dot's lower-right part visible.
			if (e.GripDisplayStyle == ToolStripGripDisplayStyle.Vertical)
			{
				y = 5;
				for (int i = 0; i < 4; i++)
				{
					e.Graphics.DrawRectangle(penControlLight, 1, y + 1, 1, 1);
					e.Graphics.DrawRectangle(penBorder, 0, y, 1, 1);
					y += 4;
				}
			}
			else
			{
				int x = 5;
				for (int i = 0; i < 4; i++)
				{
					e.Graphics.DrawRectangle(penControlLight, x + 1, 1, 1, 1);
					e.Graphics.DrawRectangle(penBorder, x, 0, 1, 1);
					x += 4;
				}
			}
		}

		protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
		{
			// A border line with a light line beside it is drawn, inset 4 pixels from both ends.
			// On a 25-pixel-high vertical separator, both lines run from y=4 to y=20.
			Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);
			if (e.Vertical)
			{
				e.Graphics.DrawLine(penBorder, 2, 4, 2, bounds.Height - 5);
				e.Graphics.DrawLine(penControlLight, 3, 4, 3, bounds.Height - 5);
			}
			else
			{
				e.Graphics.DrawLine(penBorder, 4, 2, bounds.Width - 5, 2);
				e.Graphics.DrawLine(penControlLight, 4, 3, bounds.Width - 5, 3);
			}
		}

		protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
		{
			Rectangle imageRectangle = e.ImageRectangle;
			// The check box is 2 pixels wider than the image rectangle on each side and spans the
			// item's height less 1 pixel at the top and at the bottom.
			Rectangle bounds = new Rectangle(imageRectangle.Left - 2, 1, imageRectangle.Width + 4, e.Item.Height - 2);
			Graphics graphics = e.Graphics;
			graphics.FillRectangle(brushControlMenu, bounds);
			graphics.DrawRectangle(penBorder, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			// Under Mono a checked item without an image of its own comes with none: a check mark stands for it.
			if (e.Image != null)
				e.Graphics.DrawImage(e.Image, imageRectangle.Location);
			else
				ControlPaint.DrawMenuGlyph(graphics, imageRectangle, MenuGlyph.Checkmark, e.Item.ForeColor, Color.Transparent);
		}

		protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
		{
			Rectangle bounds = e.AffectedBounds;
			e.Graphics.FillRectangle(brushControlMenu, bounds);
			// The margin is first filled with the menu color. A gradient is then drawn inset 3
			// pixels on the left and 1 at the top. The brush is built on the full bounds, so its
			// blend is measured across the whole margin.
			Rectangle rect = new Rectangle(bounds.X + 3, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3);
			using (Brush brush = new LinearGradientBrush(bounds, colorControlMenu, colorControlDark, LinearGradientMode.Horizontal))
				e.Graphics.FillRectangle(brush, rect);
		}

		protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
		{
			Size size = e.Item.Size;
			if (e.Item.Selected)
			{
				// On drop-downs the highlight is inset 2 pixels on each side. rect is the outline,
				// one pixel shorter than fill.
				Rectangle rect = e.Item.IsOnDropDown ? new Rectangle(2, 0, size.Width - 4, size.Height - 1) : new Rectangle(0, 0, size.Width - 1, size.Height - 1);
				Rectangle fill = e.Item.IsOnDropDown ? new Rectangle(2, 0, size.Width - 4, size.Height) : new Rectangle(Point.Empty, e.Item.Size);
				// On a drop-down, a selected and pressed item is filled and outlined. On a menu
				// bar it only gets the outline, and the method returns before the normal selected
				// fill.
				if (e.Item.Pressed)
				{
					if (e.Item.IsOnDropDown)
					{
						using (Brush brush = new LinearGradientBrush(fill, colorSelectLight, colorSelectDark, LinearGradientMode.Vertical))
							e.Graphics.FillRectangle(brush, fill);
					}
					e.Graphics.DrawRectangle(penBorder, rect);
					return;
				}
				using (Brush brush = new LinearGradientBrush(fill, colorSelectLight, colorSelectDark, LinearGradientMode.Vertical))
					e.Graphics.FillRectangle(brush, fill);
				e.Graphics.DrawRectangle(penBorder, rect);
			}
			else
			{
				// An item that is pressed but not selected gets nothing on a drop-down and only a
				// full-size outline on a menu bar.
				if (e.Item.Pressed)
				{
					if (e.Item.IsOnDropDown)
						return;
					var rect = e.Item.IsOnDropDown ? new Rectangle(2, 0, size.Width - 4, size.Height - 1) : new Rectangle(0, 0, size.Width - 1, size.Height - 1);
					e.Graphics.DrawRectangle(penBorder, rect);
				}
				else if (e.Item is frmMain.UpdMenuItem)
				{
					var rect = e.Item.IsOnDropDown ? new Rectangle(2, 0, size.Width - 4, size.Height - 1) : new Rectangle(0, 0, size.Width - 1, size.Height - 1);
					var fill = e.Item.IsOnDropDown ? new Rectangle(2, 0, size.Width - 4, size.Height) : new Rectangle(Point.Empty, e.Item.Size);
					using (Brush brush = new LinearGradientBrush(fill, Color.White, colorSelectLight, LinearGradientMode.Vertical))
						e.Graphics.FillRectangle(brush, fill);
					e.Graphics.DrawRectangle(penBorder, rect);
				}
			}
		}

		protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
		{
			Size size = e.Item.Size;
			// When selected and not pressed, the button is filled, outlined and split by a divider
			// 12 pixels left of the right edge. A 32-pixel-wide item puts the divider at x=19.
			// When selected and pressed it only gets an outline, as it does when pressed on a bar
			// without being selected.
			Rectangle rect = new Rectangle(0, 0, size.Width - 1, size.Height - 1);
			if (e.Item.Selected)
			{
				Rectangle fill = new Rectangle(Point.Empty, size);
				if (e.Item.Pressed)
					e.Graphics.DrawRectangle(penBorder, rect);
				else
				{
					using (Brush brush = new LinearGradientBrush(fill, colorSelectLight, colorSelectDark, LinearGradientMode.Vertical))
						e.Graphics.FillRectangle(brush, fill);
					e.Graphics.DrawRectangle(penBorder, rect);
					e.Graphics.DrawLine(penBorder, rect.X + rect.Width - 12, rect.Y, rect.X + rect.Width - 12, rect.Height);
				}
			}
			else if (e.Item.Pressed && !e.Item.IsOnDropDown)
				e.Graphics.DrawRectangle(penBorder, rect);

			// The arrow is always drawn, 5 pixels in from the right edge and just below the
			// middle. For a 32x22 item, x=26 and y=11.
			int x = rect.X + rect.Width - 5;
			int y = rect.Y + (rect.Height / 2) + 1;
			e.Graphics.FillPolygon(brushBorder, new Point[] {
					new Point(x-3, y-1),
					new Point(x,   y+2),
					new Point(x+3, y-1)
				});
		}
	}
}
