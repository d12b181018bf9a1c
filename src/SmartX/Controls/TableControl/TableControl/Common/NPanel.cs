/*
 * Panel painted only with a one-pixel palette border. The single shared pen is recolored on each
 * global palette change.
 */
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;

namespace SmartX.Controls.TableControl.TableControl.Common {
	public class NPanel: Panel {
		internal static readonly Pen border = new Pen(NUIManager.Palette.ControlBorder, 1);

		static NPanel() {
			NUIManager.GlobalPaletteChange += NUIManager_GlobalPaletteChange;
		}

		public static Pen Border => border;

		private static void NUIManager_GlobalPaletteChange(object sender, System.EventArgs e) {
			border.Color = NUIManager.Palette.ControlBorder;
		}

		protected override void OnPaint(PaintEventArgs e) {
			// A one-pixel rectangle covers width plus one pixels, so one is subtracted to keep the
			// right and bottom edges visible.
			Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
			e.Graphics.DrawRectangle(border, rect);
		}
	}
}
