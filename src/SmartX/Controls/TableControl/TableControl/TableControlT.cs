using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Forms;
using SmartX.Forms.Helpers;
using SourceGrid2;
using TableControlBase = SmartX.Controls.TableControl.TableControl.Common.TableControl;

namespace SmartX.Controls.TableControl {
	/// <summary>
	/// The look of a table: striped rows (the default) or the plain rows of a DataGridView.
	/// </summary>
	public enum TableStyle {
		Stripes,
		DataGridView
	}

	/// <summary>
	/// A dock window showing items of type T in a grid, one row each. Grid row 0 is the header,
	/// so grid row r shows the visible item r - 1. The visible items are the table's items that
	/// pass the row filters, in the order of the sorted column. Subclasses fill the cells
	/// (UpdateCellValue), compare rows (OnCompare) and hear clicks, double-clicks, drops and
	/// edits through the On* methods.
	/// </summary>
	[DoNotObfuscateType][DoNotObfuscateControlFlow]
	public abstract partial class TableControl<T>: TableControlBase, ICellcontainer<T> {
		#region Command identifiers

		protected const int commandAdd_ID = 1001;
		protected const int copyCommand_ID = 1002;
		protected const int changeCommand_ID = 1003;
		protected const int commandClosePos_ID = 1004;
		protected const int commandSecurePos_ID = 1005;
		protected const int commandStopLoss_ID = 1006;
		protected const int commandStopOrder_ID = 1007;
		protected const int commandTakeProfit_ID = 1008;
		protected const int commandTrailPos_ID = 1009;
		protected const int PanelCommand_ID = 1010;
		protected const int portfolioFilter_ID = 1011;
		protected const int instrumentFilter_ID = 1012;
		protected const int sectionFilter_ID = 1013;
		protected const int orderDirectionFilter_ID = 1014;
		protected const int orderStatusFilter_ID = 1015;
		protected const int tradeDirectionFilter_ID = 1016;
		protected const int openPosDirectionFilter_ID = 1017;
		protected const int addAlert_ID = 1018;
		protected const int removeAlert_ID = 1019;
		protected const int showAlert_ID = 1020;
		protected const int changeAlertCtx_ID = 1021;
		protected const int removeAlertCtx_ID = 1022;
		protected const int DOMType_ID = 1023;
		protected const int DOMType1_ID = 1024;
		protected const int DOMType2_ID = 1025;
		protected const int AmUFltr_ID = 1026;
		protected const int AmSFltr_ID = 1027;
		protected const int DrUFltr_ID = 1028;
		protected const int DrSFltr_ID = 1029;
		protected const int DrUAll_ID = 1030;
		protected const int DrSAll_ID = 1031;
		protected const int DrUBuy_ID = 1032;
		protected const int DrSBuy_ID = 1033;
		protected const int DrUSell_ID = 1034;
		protected const int DrSSell_ID = 1035;
		const int columnsCommand_ID = 1036;
		const int exportCommand_ID = 1037;

		#endregion

		/// <summary>
		/// The most rows a table keeps; RemoveBigRows drops the oldest rows past it.
		/// </summary>
		protected const int MaxRowCount = 5000;

		readonly InnerGrid<T> grid;
		readonly List<T> rows = new List<T>();
		readonly List<NToolbar> toolBars = new List<NToolbar>();
		readonly List<NCommand> userCommands = new List<NCommand>();
		readonly List<NCommand> sysCommands = new List<NCommand>();
		readonly List<NCommand> filterCommands = new List<NCommand>();
		/// <summary>
		/// Per command: the text it was given and the text last shown for it.
		/// </summary>
		readonly Dictionary<NCommand, KeyValuePair<string, string>> commandTexts = new Dictionary<NCommand, KeyValuePair<string, string>>();
		readonly NCommand columnsCommand;
		readonly NCommand exportCommand;
		ColumnInfo columns;
		List<ColumnInfo.ColumnInfoItem> visibleColumns = new List<ColumnInfo.ColumnInfoItem>();
		TableStyle tableStyle;

		/// <summary>
		/// The row filters; a row is shown when it passes them all.
		/// </summary>
		protected readonly RowFilterManager rowFilterManager;

		protected TableControl()
			: this(null) {
		}

		/// <summary>
		/// Null columns take the table's own (CreateColumns).
		/// </summary>
		protected TableControl(ColumnInfo columns) {
			rowFilterManager = new RowFilterManager(this);
			grid = new InnerGrid<T>(this, Selectable, Colorable, Editable, FullRowSelect, true, GrowOnly) {
				Dock = DockStyle.Fill,
				FixedRows = 1,
				RowHeight = RowHeight,
				RowsCount = 1,
				AllowDrop = DragDropable
			};
			grid.Sort += Grid_Sort;
			grid.SpecialKeyPressed += Grid_SpecialKeyPressed;
			grid.MouseDown += Grid_MouseDown;
			grid.MouseUp += Grid_MouseUp;
			grid.DoubleClick += Grid_DoubleClick;
			grid.DragOver += Grid_DragOver;
			grid.DragDrop += Grid_DragDrop;
			grid.DragLeave += (s, e) => IsDragging = false;
			grid.QueryContinueDrag += Grid_QueryContinueDrag;
			grid.ColumnWidthChanged += Grid_ColumnWidthChanged;
			Controls.Add(grid);

			columnsCommand = CreateMenuItemCommand("Столбцы...", "Выбор и порядок столбцов", null, columnsCommand_ID);
			columnsCommand.Click += (s, e) => ShowColumnsDialog();
			exportCommand = CreateMenuItemCommand(FormatHelper.ExportNameApp(), "", null, exportCommand_ID);
			exportCommand.Click += (s, e) => Export();

			ApplyColumns(columns ?? CreateColumns(), true);
			ApplyStyle();
			RowHeightChanged += OnRowHeightChanged;
			NUIManager.GlobalPaletteChange += OnGlobalPaletteChange;
		}

		#region Features

		protected virtual bool Selectable => true;
		protected virtual bool Sortable => false;
		protected virtual bool Filterable => false;
		protected virtual bool Columnable => false;
		protected virtual bool DragDropable => false;
		protected virtual bool Colorable => true;
		protected virtual bool Editable => false;
		protected virtual bool FullRowSelect => true;
		protected virtual bool Exportable => false;
		protected virtual bool EnableToolTip => false;
		/// <summary>
		/// Fitting a column to its contents only widens it (tables whose values keep changing).
		/// </summary>
		protected virtual bool GrowOnly => false;
		/// <summary>
		/// Whether a right click on a row opens the row menu now.
		/// </summary>
		protected virtual bool EnableUserMenu => true;
		/// <summary>
		/// Whether rows of a drag-and-drop table can be dragged now.
		/// </summary>
		protected virtual bool EnableDragDrop => true;
		/// <summary>
		/// The kind of table, saved as "TableType" in the workspace to restore it.
		/// </summary>
		protected virtual string TableType => GetType().Name;
		protected virtual string DefaultExportFileName => Text;

		/// <summary>
		/// Names the grid in the workspace (a second window of one kind keeps its own).
		/// </summary>
		public string GridID { get; set; }

		public TableStyle TableStyle {
			get => tableStyle;
			set {
				tableStyle = value;
				ApplyStyle();
			}
		}

		#endregion

		#region What subclasses provide

		protected abstract ColumnInfo CreateColumns();

		/// <summary>
		/// Fills the cell of the item in the named column: value, colours, font.
		/// </summary>
		protected abstract void UpdateCellValue(T item, string column, ref CellItem value);

		/// <summary>
		/// The value written for the cell on export; the shown text by default.
		/// </summary>
		protected virtual object GetExportValue(T item, string column) {
			return GetCellItem(item, column).GetCellValueAsString();
		}

		/// <summary>
		/// Orders two items by the named column; by the cell values by default.
		/// </summary>
		protected virtual int OnCompare(string column, T x, T y) {
			object vx = GetCellItem(x, column).Value;
			object vy = GetCellItem(y, column).Value;
			if(vx == null)
				return vy == null ? 0 : -1;
			if(vy == null)
				return 1;
			if(vx is IComparable c && vx.GetType() == vy.GetType())
				return c.CompareTo(vy);
			return string.Compare(vx.ToString(), vy.ToString(), StringComparison.CurrentCulture);
		}

		protected virtual string GetToolTip(T item, string column) {
			return null;
		}

		/// <summary>
		/// Every item of the table, shown or filtered out; the rows shown by default.
		/// </summary>
		protected virtual IEnumerable<T> GetAllItems() {
			return rows.ToArray();
		}

		/// <summary>
		/// Whether the item passes the row filters.
		/// </summary>
		protected virtual bool ApplyFilters(T item) {
			return rowFilterManager.Apply(item);
		}

		/// <summary>
		/// Rebuilds the shown rows from the items (all of the table's by default) that pass the
		/// filters, sorted as the table is.
		/// </summary>
		protected virtual void ReApplyFilters(IEnumerable<T> allItems = null) {
			T selected = GetCurrentSelected();
			bool hadSelection = HasSelection;
			List<T> items = (allItems ?? GetAllItems()).Where(ApplyFilters).ToList();
			rows.Clear();
			rows.AddRange(items);
			if(Sorted)
				SortRows();
			SyncRowCount();
			if(hadSelection)
				Select(selected);
			UpdateFilterMarks();
			RefreshGridLazy();
		}

		protected virtual void OnItemDoubleClick(object sender, TableClickEventArgs e) {
		}

		protected virtual void OnSelectedObjectChanged(object sender, TableSelectionEventArgs e) {
		}

		protected virtual void OnItemValueSet(object sender, TableItemSetEventArgs e) {
		}

		protected virtual void OnItemDragDrop(object sender, TableDragDropEventArgs e) {
		}

		/// <summary>
		/// What a dragged row carries to the row it is dropped on; null: the row can't be
		/// dragged.
		/// </summary>
		protected virtual object GetObjectToDrag(T item) {
			return item;
		}

		#endregion

		#region Rows

		/// <summary>
		/// Grid rows, the header included.
		/// </summary>
		public int RowCount => rows.Count + 1;

		/// <summary>
		/// True while a row of this table is being dragged.
		/// </summary>
		protected bool IsDragging { get; private set; }

		/// <summary>
		/// Adds the item as the last row if it passes the filters; returns its grid row, or -1.
		/// </summary>
		public int AddRow2(T item) {
			if(!ApplyFilters(item))
				return -1;
			rows.Add(item);
			SyncRowCount();
			return rows.Count;
		}

		public void AddRows(IEnumerable<T> items) {
			foreach(T item in items)
				if(ApplyFilters(item))
					rows.Add(item);
			SyncRowCount();
		}

		/// <summary>
		/// Inserts the item at the grid row (1 is the first row below the header).
		/// </summary>
		public void InsertRow(int gridRow, T item) {
			if(!ApplyFilters(item))
				return;
			rows.Insert(Math.Max(0, Math.Min(rows.Count, gridRow - 1)), item);
			SyncRowCount();
		}

		/// <summary>
		/// Redraws the grid row from its item.
		/// </summary>
		public void UpdateRow2(int gridRow) {
			grid.Invalidate();
		}

		/// <summary>
		/// Replaces the shown rows whose item matches (equalier(row item, item)) with the item;
		/// a row that no longer passes the filters goes. Returns the number of rows touched.
		/// </summary>
		public int UpdateRow2(Func<T, T, bool> equalier, T item) {
			int count = 0;
			bool passes = ApplyFilters(item);
			for(int i = rows.Count - 1; i >= 0; i--) {
				if(!equalier(rows[i], item))
					continue;
				count++;
				if(passes)
					rows[i] = item;
				else
					rows.RemoveAt(i);
			}
			if(count > 0 && !passes)
				SyncRowCount();
			return count;
		}

		/// <summary>
		/// Puts the items into the rows by position: row i shows item i; rows past the items
		/// go, items past the rows are added.
		/// </summary>
		public void UpdateRows(IEnumerable<T> items) {
			int i = 0;
			foreach(T item in items) {
				if(i < rows.Count)
					rows[i] = item;
				else
					rows.Add(item);
				i++;
			}
			if(i < rows.Count)
				rows.RemoveRange(i, rows.Count - i);
			SyncRowCount();
		}

		public int UpdateRows(Func<T, T, bool> equalier, IEnumerable<T> items) {
			int count = 0;
			foreach(T item in items)
				count += UpdateRow2(equalier, item);
			return count;
		}

		/// <summary>
		/// Removes the rows whose item matches; returns how many went.
		/// </summary>
		public int RemoveRow2(Func<T, T, bool> equalier, T item) {
			int count = rows.RemoveAll(row => equalier(row, item));
			if(count > 0)
				SyncRowCount();
			return count;
		}

		/// <summary>
		/// Removes the row that shows the item at the given index of the shown items.
		/// </summary>
		public void RemoveRowByItemIndex(int index) {
			if(index < 0 || index >= rows.Count)
				return;
			rows.RemoveAt(index);
			SyncRowCount();
		}

		/// <summary>
		/// Keeps the table within MaxRowCount rows.
		/// </summary>
		public void RemoveBigRows() {
			RemoveBigRows(0);
		}

		/// <summary>
		/// Makes room for the given number of new rows within MaxRowCount, dropping the oldest
		/// (top) rows.
		/// </summary>
		public void RemoveBigRows(int newRows) {
			RemoveBigRows(newRows, 1, 1);
		}

		/// <summary>
		/// When the rows and the new ones pass MaxRowCount, removes rows from the grid row
		/// firstRow on: as many as needed, and at least minCount at a time.
		/// </summary>
		public void RemoveBigRows(int newRows, int firstRow, int minCount) {
			int over = rows.Count + newRows - MaxRowCount;
			if(over <= 0)
				return;
			int from = Math.Max(0, firstRow - 1);
			int count = Math.Min(rows.Count - from, Math.Max(over, minCount));
			if(count <= 0)
				return;
			rows.RemoveRange(from, count);
			SyncRowCount();
		}

		public void ClearRows() {
			rows.Clear();
			SyncRowCount();
		}

		/// <summary>
		/// The item of a grid row (1 is the first row below the header).
		/// </summary>
		public T GetRowItem(int gridRow) {
			return rows[gridRow - 1];
		}

		bool HasSelection {
			get {
				RowInfo[] selected = grid.Selection.SelectedRows;
				return selected.Length != 0 && selected[0].Index > 0 && selected[0].Index <= rows.Count;
			}
		}

		/// <summary>
		/// The item of the selected row; default(T) with none.
		/// </summary>
		public T GetCurrentSelected() {
			if(!HasSelection)
				return default(T);
			return rows[grid.Selection.SelectedRows[0].Index - 1];
		}

		void Select(T item) {
			int index = rows.IndexOf(item);
			if(index >= 0)
				grid.SetFocusCell(new Position(index + 1, Math.Max(0, grid.FocusCellPosition.Column)));
			else
				grid.SetFocusCell(Position.Empty);
		}

		void SyncRowCount() {
			grid.RowsCount = rows.Count + 1;
		}

		/// <summary>
		/// Repaints the grid with the current rows at the next paint.
		/// </summary>
		public void RefreshGridLazy() {
			SyncRowCount();
			grid.Invalidate();
		}

		/// <summary>
		/// Scrolls the middle row into the middle of the view.
		/// </summary>
		public void ScrollToCentre() {
			grid.VScrollValue = Math.Max(0, (rows.Count - grid.VisibleScrollRows + 1) / 2);
		}

		#endregion

		#region Sorting

		/// <summary>
		/// Whether a visible column sorts the rows.
		/// </summary>
		public bool Sorted => Sortable && SortColumn != null;

		ColumnInfo.ColumnInfoItem SortColumn => visibleColumns.FirstOrDefault(c => c.SortMode != 0);

		/// <summary>
		/// Sorts the rows by the sorting column and repaints.
		/// </summary>
		public void Sort() {
			T selected = GetCurrentSelected();
			bool hadSelection = HasSelection;
			SortRows();
			if(hadSelection)
				Select(selected);
			RefreshGridLazy();
		}

		void SortRows() {
			ColumnInfo.ColumnInfoItem column = SortColumn;
			if(column == null)
				return;
			string name = column.Name;
			int sign = column.SortMode == 2 ? -1 : 1;
			// A stable sort, so rows that compare equal keep their order.
			var sorted = rows.Select((item, index) => new KeyValuePair<int, T>(index, item)).ToList();
			sorted.Sort((a, b) => {
				int comparison = OnCompare(name, a.Value, b.Value) * sign;
				return comparison != 0 ? comparison : a.Key.CompareTo(b.Key);
			});
			rows.Clear();
			rows.AddRange(sorted.Select(p => p.Value));
		}

		/// <summary>
		/// A header click asks for the column's next sort mode: ascending, descending, none.
		/// </summary>
		void Grid_Sort(object sender, TableSortEventArgs e) {
			if(!Sortable || e.ColIndex < 0 || e.ColIndex >= visibleColumns.Count)
				return;
			ColumnInfo.ColumnInfoItem column = visibleColumns[e.ColIndex];
			int mode = e.SortMode % 3;
			foreach(ColumnInfo.ColumnInfoItem item in columns.Items)
				item.SortMode = 0;
			column.SortMode = mode;
			Sort();
		}

		#endregion

		#region Columns

		public override ColumnInfo GetColumnInfo() {
			return columns;
		}

		/// <summary>
		/// Shows the columns: the visible ones in their order and widths. change_type: the set
		/// of columns is another one (the sort and filter marks start over from it).
		/// </summary>
		public override void ApplyColumns(ColumnInfo columns, bool change_type) {
			if(columns == null || columns.Items == null)
				return;
			this.columns = columns;
			visibleColumns = columns.Items.Where(c => c.Visible).ToList();
			grid.ColumnsCount = 0;
			grid.ColumnsCount = visibleColumns.Count;
			for(int i = 0; i < visibleColumns.Count; i++)
				grid.SetColumnWidth(i, visibleColumns[i].Width > 0 ? visibleColumns[i].Width : GridVirtual.DefaultColumnWidth);
			if(change_type && Sorted)
				SortRows();
			UpdateFilterMarks();
			grid.Invalidate();
		}

		[Obsolete("Use RefreshItems(bool refreshView) instead")]
		public override void RefreshItems() {
			RefreshItems(true);
		}

		/// <summary>
		/// Takes the shared row height and the theme's colours again; refreshView also repaints
		/// every row.
		/// </summary>
		public override void RefreshItems(bool refreshView) {
			grid.RowHeight = RowHeight;
			ApplyStyle();
			SyncRowCount();
			if(refreshView)
				grid.Invalidate();
		}

		void Grid_ColumnWidthChanged(object sender, ColumnEventArgs e) {
			if(e.Column >= 0 && e.Column < visibleColumns.Count)
				visibleColumns[e.Column].Width = grid.GetColumnWidth(e.Column);
		}

		/// <summary>
		/// A saved column list holds names, widths, visibility and sorting; the texts,
		/// alignments, tooltips and editors come from the table's own columns. Saved columns the
		/// table no longer has are dropped, new ones are added at the end.
		/// </summary>
		ColumnInfo MergeColumns(ColumnInfo saved, ColumnInfo own) {
			var result = new ColumnInfo { Key = own.Key, Items = new List<ColumnInfo.ColumnInfoItem>() };
			foreach(ColumnInfo.ColumnInfoItem item in saved.Items) {
				ColumnInfo.ColumnInfoItem ownItem = own.Items.FirstOrDefault(c => c.Name == item.Name);
				if(ownItem == null || result.Items.Any(c => c.Name == item.Name))
					continue;
				item.Text = ownItem.Text;
				item.Alignment = ownItem.Alignment;
				item.ToolTipText = ownItem.ToolTipText;
				item.EditorType = ownItem.EditorType;
				result.Items.Add(item);
			}
			foreach(ColumnInfo.ColumnInfoItem ownItem in own.Items)
				if(!result.Items.Any(c => c.Name == ownItem.Name))
					result.Items.Add(ownItem);
			return result;
		}

		void ShowColumnsDialog() {
			using(var frm = new frmSelectColumns(this))
				frm.ShowDialogOnMousePosition(this);
		}

		#endregion

		#region ICellcontainer<T>

		ColumnInfo.ColumnInfoItem ICellcontainer<T>.GetColumn(int column) {
			return column >= 0 && column < visibleColumns.Count ? visibleColumns[column] : null;
		}

		CellItem ICellcontainer<T>.GetItem(int row, int column) {
			return GetCellItem(rows[row], visibleColumns[column].Name);
		}

		T ICellcontainer<T>.GetItem(int row) {
			return rows[row];
		}

		bool ICellContainer.HasToolTip => EnableToolTip;

		string ICellContainer.GetToolTip(int row, int column) {
			if(row < 0 || row >= rows.Count || column < 0 || column >= visibleColumns.Count)
				return null;
			return GetToolTip(rows[row], visibleColumns[column].Name);
		}

		void ICellContainer.SetItem(int row, int column, object value) {
			if(row < 0 || row >= rows.Count || column < 0 || column >= visibleColumns.Count)
				return;
			OnItemValueSet(this, new TableItemSetEventArgs(visibleColumns[column], rows[row], value));
		}

		CellItem GetCellItem(T item, string column) {
			var value = new CellItem { BackColor = ColorThemeManager.BackColor };
			UpdateCellValue(item, column, ref value);
			return value;
		}

		#endregion

		#region Mouse, keys, drag and drop

		T ItemAt(Point clientPoint, out bool found) {
			Position pos = grid.PositionAtPoint(clientPoint);
			found = pos.Row > 0 && pos.Row <= rows.Count;
			return found ? rows[pos.Row - 1] : default(T);
		}

		void Grid_MouseDown(object sender, MouseEventArgs e) {
			grid.AllowDrop = DragDropable && EnableDragDrop;
			T item = ItemAt(e.Location, out bool found);
			if(found)
				OnSelectedObjectChanged(this, new TableSelectionEventArgs(item, e.Button));
		}

		void Grid_SpecialKeyPressed(object sender, KeyEventArgs e) {
			if(HasSelection)
				OnSelectedObjectChanged(this, new TableSelectionEventArgs(GetCurrentSelected(), MouseButtons.None));
		}

		/// <summary>
		/// A right click on a row opens the row menu, elsewhere (the header, below the rows) the
		/// table's menu.
		/// </summary>
		void Grid_MouseUp(object sender, MouseEventArgs e) {
			IsDragging = false;
			if(e.Button != MouseButtons.Right)
				return;
			ItemAt(e.Location, out bool onRow);
			var menu = new NContextMenu();
			if(onRow && EnableUserMenu && userCommands.Count > 0)
				menu.Commands.AddRange(userCommands.ToArray());
			else if(!onRow)
				menu.Commands.AddRange(GetSysMenuCommands());
			else
				return;
			menu.Show(grid, grid.PointToScreen(e.Location));
		}

		NCommand[] GetSysMenuCommands() {
			var list = new List<NCommand>(sysCommands);
			if(Filterable)
				list.AddRange(filterCommands.Where(c => !list.Contains(c)));
			if(Columnable)
				list.Add(columnsCommand);
			if(Exportable) {
				exportCommand.Properties.Text = FormatHelper.ExportNameApp();
				list.Add(exportCommand);
			}
			return list.ToArray();
		}

		void Grid_DoubleClick(object sender, EventArgs e) {
			T item = ItemAt(grid.PointToClient(Control.MousePosition), out bool found);
			if(found)
				OnItemDoubleClick(this, new TableClickEventArgs(item));
		}

		void Grid_QueryContinueDrag(object sender, QueryContinueDragEventArgs e) {
			IsDragging = e.Action == DragAction.Continue;
		}

		static bool TryGetDragged(IDataObject data, out T dragged) {
			dragged = default(T);
			if(data == null || !data.GetDataPresent(typeof(T)))
				return false;
			object value = data.GetData(typeof(T));
			if(!(value is T))
				return false;
			dragged = (T)value;
			return true;
		}

		void Grid_DragOver(object sender, DragEventArgs e) {
			e.Effect = DragDropEffects.None;
			if(!DragDropable || !TryGetDragged(e.Data, out T dragged) || GetObjectToDrag(dragged) == null)
				return;
			ItemAt(grid.PointToClient(new Point(e.X, e.Y)), out bool onRow);
			if(onRow)
				e.Effect = DragDropEffects.Copy;
		}

		/// <summary>
		/// A row dropped on a row: the table hears what the dragged row carries and the target.
		/// </summary>
		void Grid_DragDrop(object sender, DragEventArgs e) {
			IsDragging = false;
			if(!DragDropable || !TryGetDragged(e.Data, out T dragged))
				return;
			object source = GetObjectToDrag(dragged);
			T target = ItemAt(grid.PointToClient(new Point(e.X, e.Y)), out bool onRow);
			if(source != null && onRow)
				OnItemDragDrop(this, new TableDragDropEventArgs(target, source));
		}

		#endregion

		#region Menus and tool bars

		/// <summary>
		/// Adds a command to the row menu (right click on a row).
		/// </summary>
		protected void AddUserCommand(NCommand command) {
			userCommands.Add(command);
		}

		/// <summary>
		/// Adds a command to the table's menu (right click on the header or below the rows).
		/// </summary>
		protected void AddSysCommand(NCommand command) {
			sysCommands.Add(command);
		}

		/// <summary>
		/// Puts a tool bar above the grid.
		/// </summary>
		protected void AddToolBar(NToolbar toolBar) {
			toolBar.Dock = DockStyle.Top;
			toolBars.Add(toolBar);
			Controls.Add(toolBar);
			// The grid fills what the tool bars leave, so it must be laid out last.
			grid.BringToFront();
			// A table that suspends its layout to build its tool bar is laid out again with it.
			ResumeLayout();
		}

		protected void HideToolBar(bool hide) {
			foreach(NToolbar toolBar in toolBars)
				toolBar.Visible = !hide;
		}

		/// <summary>
		/// Registers the filter and shows it as the command: on the first tool bar and in the
		/// table's menu, with a sub-item per value to check or uncheck and one that shows all.
		/// </summary>
		protected void AddMenuFilterCommand(NCommand command, RowFilter filter) {
			rowFilterManager.AddFilter(filter);
			command.Popup += (s, e) => filter.FillMenu(command);
			filter.FillMenu(command);
			filter.Changed += (s, e) => filter.FillMenu(command);
			filterCommands.Add(command);
			if(toolBars.Count > 0)
				toolBars[0].Commands.Add(command);
		}

		protected NCommand CreateMenuItemCommand(string text, string tooltip, Image image, int id) {
			var command = new NCommand();
			command.Properties.ID = id;
			command.Properties.Text = L.T(text);
			command.Properties.TooltipText = L.T(tooltip ?? "");
			if(image != null) {
				var images = new ImageList();
				images.Images.Add(image);
				command.Properties.ImageList = images;
				command.Properties.ImageIndex = 0;
			}
			commandTexts[command] = new KeyValuePair<string, string>(text, command.Properties.Text);
			return command;
		}

		/// <summary>
		/// Puts the menu and tool bar texts into the current language.
		/// </summary>
		protected void menu_localize() {
			IEnumerable<NCommand> all = userCommands.Concat(sysCommands).Concat(filterCommands)
				.Concat(new[] { columnsCommand, exportCommand })
				.Concat(toolBars.SelectMany(t => t.Commands));
			foreach(NCommand command in all.Distinct().ToArray())
				Localize(command);
			exportCommand.Properties.Text = FormatHelper.ExportNameApp();
		}

		/// <summary>
		/// A command's text is translated from the text it was given; a text the table has set
		/// since the last translation is taken as the new original.
		/// </summary>
		void Localize(NCommand command) {
			string current = command.Properties.Text;
			string text = current;
			if(commandTexts.TryGetValue(command, out KeyValuePair<string, string> texts) && current == texts.Value)
				text = texts.Key;
			if(!string.IsNullOrEmpty(text))
				command.Properties.Text = L.T(text);
			commandTexts[command] = new KeyValuePair<string, string>(text, command.Properties.Text);
			foreach(NCommand sub in command.Commands.ToArray())
				Localize(sub);
		}

		/// <summary>
		/// Adds the symbol to the quotes table.
		/// </summary>
		protected void OnAddSymbolClick(string code) {
			Program.AddToQuotes(code);
		}

		#endregion

		#region Export

		/// <summary>
		/// Writes the shown rows (header first) into a book the user names, through the
		/// spreadsheet program chosen in the settings.
		/// </summary>
		void Export() {
			string path;
			using(var dlg = new SaveFileDialog {
				FileName = DefaultExportFileName,
				Filter = L.T("Книга Excel") + " (*.xlsx)|*.xlsx|" + L.T("Все файлы") + " (*.*)|*.*",
				DefaultExt = "xlsx"
			}) {
				if(dlg.ShowDialog(this) != DialogResult.OK)
					return;
				path = dlg.FileName;
			}
			var table = new List<object[]> { visibleColumns.Select(c => (object)c.Text).ToArray() };
			foreach(T item in rows)
				table.Add(visibleColumns.Select(c => GetExportValue(item, c.Name)).ToArray());
			try {
				var book = ExcelInstance.GetOrCreateWorkbook(path);
				if(book == null) {
					UnmanagedMethods.ShowMessage(L.T("Не удалось открыть книгу ") + path, L.T("Ошибка экспорта"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				var sheet = ExcelInstance.GetOrCreateWorksheet(DefaultExportFileName, book);
				for(int r = 0; r < table.Count; r++)
					for(int c = 0; c < table[r].Length; c++)
						sheet.Cells[r + 1, c + 1] = table[r][c];
				book.Save();
				ExcelInstance.SetVisible();
			} catch(Exception ex) {
				UnmanagedMethods.ShowMessage(ex.Message, L.T("Ошибка экспорта"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion

		#region Style, template, life

		void ApplyStyle() {
			grid.BackColor = ColorThemeManager.BackColor;
			if(tableStyle == TableStyle.DataGridView)
				grid.SetStripColors(ColorThemeManager.BackColor, ColorThemeManager.BackColor);
			else
				grid.SetStripColors(ColorThemeManager.StripEvenColor, ColorThemeManager.StripOddColor);
			grid.SetCellSelectionBorderColor(ColorThemeManager.ForeColor);
		}

		void OnGlobalPaletteChange(object sender, EventArgs e) {
			ApplyStyle();
			grid.Invalidate();
		}

		void OnRowHeightChanged(object sender, EventArgs e) {
			grid.RowHeight = RowHeight;
		}

		void UpdateFilterMarks() {
			if(columns == null)
				return;
			foreach(ColumnInfo.ColumnInfoItem item in columns.Items)
				item.IsFiltered = Filterable && rowFilterManager.IsColumnFiltered(item.Name);
		}

		/// <summary>
		/// A filter changed: the marks in the header, the rows and the title follow.
		/// </summary>
		internal void OnFilterChanged() {
			ReApplyFilters();
			UpdateTitle();
		}

		protected override void OnSaveTemplate(XmlNodeManager manager) {
			base.OnSaveTemplate(manager);
			manager.SetAttribute("ContentType", "Table");
			manager.SetAttribute("TableType", TableType);
			manager.SetAttribute("Text", Text);
			if(!string.IsNullOrEmpty(GridID))
				manager.SetAttribute("GridID", GridID);
			manager.SetAttribute("TableStyle", (int)tableStyle);
			columns.SaveTemplate(manager);
		}

		protected override void OnLoadTemplate(XmlNodeManager manager) {
			base.OnLoadTemplate(manager);
			string text = manager.GetAttributeString("Text", "");
			if(text != "")
				Text = text;
			GridID = manager.GetAttributeString("GridID", GridID ?? "");
			TableStyle = (TableStyle)manager.GetAttributeInt32("TableStyle", (int)tableStyle);
			// Columns saved by another kind of table are not taken.
			string type = manager.GetAttributeString("TableType", TableType);
			if(type != TableType || !manager.Childs.Any(c => c.XmlNode.Name == "Columns"))
				return;
			ColumnInfo saved = ColumnInfo.FromXml(manager);
			if(saved.Items == null || saved.Items.Count == 0)
				return;
			ApplyColumns(MergeColumns(saved, CreateColumns()), true);
			RefreshGridLazy();
		}

		protected override void OnCultureChanged() {
			base.OnCultureChanged();
			ColumnInfo defaultColumns = CreateColumns();
			if(columns != null && defaultColumns != null)
				columns.Localize(defaultColumns);
			menu_localize();
			grid.Invalidate();
		}

		protected override void OnDispose() {
			RowHeightChanged -= OnRowHeightChanged;
			NUIManager.GlobalPaletteChange -= OnGlobalPaletteChange;
			base.OnDispose();
		}

		#endregion
	}
}
