/*
 * Abstract base for table controls that owns the shared table fonts and row height. Its static
 * setup installs the Nevron scrollbar factory for all grids, then derives the fonts and row height
 * from the table font setting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Controls.Parents;
using SmartX.Controls.TableControl.TableControl.Common.VisualModels;
using SmartX.Properties;
using ColumnInfo = SmartX.Controls.TableControl.TableControl.Common.ColumnInfo;

namespace SmartX.Controls.TableControl.TableControl.Common {
	//Do not obfuscate control flow!!!
	[DoNotObfuscateType][DoNotObfuscateControlFlow]
	public abstract class TableControl : InfoControl, ITableControl {
		protected internal static event EventHandler RowHeightChanged;
		protected internal static int RowHeight;

		protected TableControl() {
		}

		public abstract ColumnInfo GetColumnInfo();

		public abstract void ApplyColumns(ColumnInfo columns, bool change_type);

		[Obsolete("Use RefreshItems(bool refreshView) instead")]
		public abstract void RefreshItems();

		public abstract void RefreshItems(bool refreshView);

		static TableControl() {
			RowHeight = 16;
			SourceGrid2.CustomScrollControl.SetScrollbarFactory(NevronScrollBarFactory.Instance);
			UpdateHeight();
		}

		internal static void UpdateHeight() {
			Common.VisualModels.VisualModel.RegularFont = new Font(SystemFonts.DefaultFont.FontFamily.Name, Settings.Default.TableFont);
			Common.VisualModels.VisualModel.BoldFont = new Font(Common.VisualModels.VisualModel.RegularFont, FontStyle.Bold);
			Common.VisualModels.ColumnHeader.HeaderFont = new Font(SystemFonts.DefaultFont.FontFamily.Name, Settings.Default.TableFont);
			// Row height is the measured height of one letter, truncated, plus 3; a measured 15.6
			// gives 18.
			RowHeight = (int)MeasureTextSize(Common.VisualModels.VisualModel.RegularFont).Height + 3;
			if(RowHeightChanged != null)
				RowHeightChanged(null, null);
		}

		internal static SizeF MeasureTextSize(Font font) {
			// A screen device context is used so that measuring needs no control handle.
			using(Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
				return graphics.MeasureString("A", font);
		}
	}
}
