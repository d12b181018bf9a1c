/*
 * Tool strips and menus are painted in a flatter style, using colors from the Nevron global
 * palette. Menu strips get a solid control-color fill, other strips a gradient, and only drop-down
 * menus get a border. Colors, pens and brushes are loaded in the constructor and reloaded on every
 * global palette change. The finalizer removes that handler again. Unlike the gradient renderer,
 * buttons here show their checked state.
 */
using Nevron.UI.WinForm.Controls;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SmartX.Common
{
	public class NStyleSimpleRenderer : ToolStripProfessionalRenderer
	{
		SolidBrush brushBorder; SolidBrush brushControlMenu;
		Color colorControl; Color colorControlMenu;
		Color colorControlLight; Color colorControlDark;
		Color colorPressLight; Color colorPressDark;
		Color colorSelectLight; Color colorSelectDark;
		Pen penBorder; Pen penControlLight;

		public NStyleSimpleRenderer() :
			base()
		{
			// The handler is run once so the fields are set before painting, then subscribed for
			// later palette changes.
			this.OnGlobalPaletteChange(null, EventArgs.Empty);
			NUIManager.GlobalPaletteChange += OnGlobalPaletteChange;
		}

		~NStyleSimpleRenderer()
		{
			// The finalizer removes the handler that the constructor added.
			NUIManager.GlobalPaletteChange -= OnGlobalPaletteChange;
		}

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
			penBorder = new Pen(palette.ControlBorder, 1);
			penControlLight = new Pen(palette.Menu, 1);
			brushBorder = new SolidBrush(palette.ControlBorder);
			brushControlMenu = new SolidBrush(palette.Menu);
		}

		protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
		{
			Rectangle affectedBounds = e.AffectedBounds;
			// Drop-down menus get a solid menu fill and menu strips a solid control-color fill.
			// Any other strip gets a gradient across its orientation that ends in a lightened dark
			// color.
			if (e.ToolStrip is ToolStripDropDownMenu)
				e.Graphics.FillRectangle(brushControlMenu, affectedBounds);
			else if (e.ToolStrip is MenuStrip)
			{
				using (Brush brush = new SolidBrush(colorControl))
					e.Graphics.FillRectangle(brush, affectedBounds);
			}
			else
			{
				LinearGradientMode direction = e.ToolStrip.Orientation == Orientation.Horizontal ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal;
				using (Brush brush = new LinearGradientBrush(affectedBounds, colorControlLight, ControlPaint.Light(colorControlDark), direction))
					e.Graphics.FillRectangle(brush, affectedBounds);
			}
		}

		protected override void OnRenderToolStripPanelBackground(ToolStripPanelRenderEventArgs e)
		{
			// Handled keeps the base renderer from also painting the panel. An empty panel is
			// skipped, because a gradient brush cannot be built on a zero-size rectangle.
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
			// The 60-degree gradient spans nine item heights, so the visible part stays near
			// colorControl. A 12x22 item puts the arrow tip at (6,17), with its bar at y=12.
			using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, size.Width, 9 * size.Height), colorControl, colorControlDark, 60))
				e.Graphics.FillRectangle(brush, rect);
			int x = rect.X + (rect.Width / 2);
			int y = rect.Y + ((rect.Height * 2) / 3) + 1;
			e.Graphics.FillPolygon(brushBorder, new Point[] {
					new Point(x-3, y-1),
					new Point(x,   y+2),
					new Point(x+3, y-1)
				});
			e.Graphics.DrawLine(penBorder, x - 3, y - 3, x + 2, y - 3);
		}

		protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
		{
			// isChecked is false for any item that is not a ToolStripButton.
			bool isChecked = e.Item is ToolStripButton && (e.Item as ToolStripButton).Checked;
			if (e.Item.Selected)
			{
				Size size = e.Item.Size;
				// The rectangle is inset 1 pixel on the left and right. The fill covers one pixel
				// less on the right and bottom than the outline drawn with the same rectangle, so
				// the outline forms those edges.
				Rectangle rect = new Rectangle(1, 0, size.Width - 2, size.Height - 1);
				// Pressed colors appear when exactly one of pressed and checked is true. A checked
				// button that is pressed flips back to the highlight colors, and an unchecked
				// pressed one shows the pressed colors.
				if (e.Item.Pressed ^ isChecked)
				{
					using (Brush brush = new LinearGradientBrush(rect, colorPressLight, colorPressDark, LinearGradientMode.Vertical))
						e.Graphics.FillRectangle(brush, rect);
					e.Graphics.DrawRectangle(penBorder, rect);
				}
				else
				{
					using (Brush brush = new LinearGradientBrush(rect, colorSelectLight, colorSelectDark, LinearGradientMode.Vertical))
						e.Graphics.FillRectangle(brush, rect);
					e.Graphics.DrawRectangle(penBorder, rect);
				}
			}
			else if (isChecked)
			{
				Size size = e.Item.Size;
				Rectangle rect = new Rectangle(1, 0, size.Width - 2, size.Height - 1);
				using (Brush brush = new LinearGradientBrush(rect, colorSelectLight, colorSelectDark, LinearGradientMode.Vertical))
					e.Graphics.FillRectangle(brush, rect);
				e.Graphics.DrawRectangle(penBorder, rect);
			}
		}

		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
			// Only drop-down menus get a border. Their top edge is left open over the
			// ConnectedArea where they meet the owner item, and all other strips get none.
			if (e.ToolStrip is ToolStripDropDownMenu)
			{
				Rectangle bounds = e.AffectedBounds;
				e.Graphics.DrawLine(penBorder, bounds.X, bounds.Y, bounds.X, bounds.Height - 1);
				e.Graphics.DrawLine(penBorder, bounds.X, bounds.Height - 1, bounds.Width - 1, bounds.Height - 1);
				e.Graphics.DrawLine(penBorder, bounds.Width - 1, bounds.Height - 1, bounds.Width - 1, bounds.Y);
				e.Graphics.DrawLine(penBorder, e.ConnectedArea.Width + 1, bounds.Y, bounds.Width - 1, bounds.Y);
			}
		}

		protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
		{
			int y;
			// In either style there are four dots 4 pixels apart from offset 5. Each is a 2x2
			// border dot drawn over a light dot shifted one pixel down and right.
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
				y = 0;
				for (int i = 0; i < 4; i++)
				{
					e.Graphics.DrawRectangle(penControlLight, x + 1, y + 1, 1, 1);
					e.Graphics.DrawRectangle(penBorder, x, y, 1, 1);
					x += 4;
				}
			}
		}

		protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
		{
			// The two lines are inset 4 pixels from each end; on a 25-pixel-high vertical
			// separator they run from y=4 to y=20.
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
			// The box spans 2 pixels beyond the image on each side and the item's height less 1
			// pixel at the top and bottom. The item's own image is then drawn at the image
			// rectangle.
			Rectangle bounds = new Rectangle(imageRectangle.Left - 2, 1, imageRectangle.Width + 4, e.Item.Height - 2);
			Graphics graphics = e.Graphics;
			graphics.FillRectangle(brushControlMenu, bounds);
			graphics.DrawRectangle(penBorder, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			e.Graphics.DrawImage(e.Image, imageRectangle.Location);
		}

		protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
		{
			Rectangle bounds = e.AffectedBounds;
			e.Graphics.FillRectangle(brushControlMenu, bounds);
			// The gradient brush covers the full margin bounds, while the fill is inset 3 pixels
			// on the left and 1 at the top.
			Rectangle rect = new Rectangle(bounds.X + 3, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3);
			using (Brush brush = new LinearGradientBrush(bounds, colorControlMenu, colorControlDark, LinearGradientMode.Horizontal))
				e.Graphics.FillRectangle(brush, rect);
		}

		protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
		{
			Size size = e.Item.Size;
			// On a drop-down a selected item is filled and outlined whether or not it is pressed.
			// On a menu bar a pressed selected item only gets its outline.
			if (e.Item.Selected)
			{
				// On drop-downs the highlight is inset 2 pixels on each side. rect is the outline,
				// fill is the filled area.
				Rectangle rect = e.Item.IsOnDropDown ? new Rectangle(2, 0, size.Width - 4, size.Height - 1) : new Rectangle(0, 0, size.Width - 1, size.Height - 1);
				Rectangle fill = e.Item.IsOnDropDown ? new Rectangle(2, 0, size.Width - 4, size.Height) : new Rectangle(Point.Empty, e.Item.Size);
				if (e.Item.Pressed)
				{
					if (e.Item.IsOnDropDown)
					{
						using (Brush brush = new LinearGradientBrush(fill, colorSelectLight, colorSelectDark, LinearGradientMode.Vertical))
							e.Graphics.FillRectangle(brush, fill);
					}
					e.Graphics.DrawRectangle(penBorder, rect);
				}
				else
				{
					using (Brush brush = new LinearGradientBrush(fill, colorSelectLight, colorSelectDark, LinearGradientMode.Vertical))
						e.Graphics.FillRectangle(brush, fill);
					e.Graphics.DrawRectangle(penBorder, rect);
				}
			}
			else if (e.Item.Pressed && !e.Item.IsOnDropDown)
			{
				Rectangle rect = e.Item.IsOnDropDown ? new Rectangle(2, 0, size.Width - 4, size.Height - 1) : new Rectangle(0, 0, size.Width - 1, size.Height - 1);
				e.Graphics.DrawRectangle(penBorder, rect);
			}
		}

		protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
		{
			// When selected and not pressed, the button gets a fill, an outline and a divider 12
			// pixels left of the right edge. When only pressed it gets an outline. The drop-down
			// arrow is always drawn 5 pixels in from the right, just below the middle.
			Size size = e.Item.Size;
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
