using System.Drawing;

namespace SmartX.Controls.TableControl.TableControl.Common {
	/// <summary>
	/// What a body cell asks of the table it shows: tooltips and edited values, by data row
	/// (grid row less the header) and grid column.
	/// </summary>
	interface ICellContainer {
		bool HasToolTip { get; }
		string GetToolTip(int row, int column);
		void SetItem(int row, int column, object value);
	}

	/// <summary>
	/// The table as the grid sees it: the visible column at a grid column, the cell contents of
	/// a data row and the item of a data row.
	/// </summary>
	interface ICellcontainer<T>: ICellContainer {
		ColumnInfo.ColumnInfoItem GetColumn(int column);
		CellItem GetItem(int row, int column);
		T GetItem(int row);
	}

	/// <summary>
	/// A cell value read at drawing time, so the cell shows the current data without the row
	/// being updated.
	/// </summary>
	public interface IDynamicCellValue {
		string GetDynamicValueString();
		Color GetDynamicBackColor();
		Color GetDynamicForeColor();
	}

	/// <summary>
	/// A table whose columns can be chosen and whose rows can be redrawn from outside (column
	/// chooser, main window, preferences).
	/// </summary>
	public interface ITableControl {
		ColumnInfo GetColumnInfo();
		void ApplyColumns(ColumnInfo columns, bool change_type);
		void RefreshItems();
		void RefreshItems(bool refreshView);
	}
}
