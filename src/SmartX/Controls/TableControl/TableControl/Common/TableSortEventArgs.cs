/*
 * Sort event data: a column index and a sort mode.
 */
using System;

namespace SmartX.Controls.TableControl.TableControl.Common {
	public sealed class TableSortEventArgs : EventArgs {
		public int ColIndex;
		public int SortMode;
	}
}
