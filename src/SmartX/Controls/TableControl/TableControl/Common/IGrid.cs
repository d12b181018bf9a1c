/*
 * Adapts an item container to a virtual grid: grid row 0 is the column header and grid row r shows
 * container row r - 1. Cells are not stored. Each GetCell call reconfigures either one shared
 * header object or one cached Cell per column, plus one shared visual model, for the requested
 * position. A returned cell therefore reflects only the latest request for its column. The file
 * also supplies scrollbar factories whose scrollbars forward value changes through the grid's
 * scrollbar interface.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Controls.TableControl.TableControl.Common.Cells;
using SmartX.Controls.TableControl.TableControl.Common.VisualModels;
using SourceGrid2;
using SourceGrid2.Cells;
using Cell = SmartX.Controls.TableControl.TableControl.Common.Cells.Cell;
using ColumnHeader = SmartX.Controls.TableControl.TableControl.Common.VisualModels.ColumnHeader;

namespace SmartX.Controls.TableControl.TableControl.Common {
	class InnerGrid<T>: GridVirtual {
		readonly ICellcontainer<T> owner;
		readonly bool colorable;
		readonly bool editable;
		readonly Header header;
		readonly ColumnHeader headerView;
		readonly VisualModel cellView;

		public InnerGrid(ICellcontainer<T> owner, bool selectable, bool colorable, bool editable, bool fullRowSelect, bool highlightEditable, bool growOnly)
			: base(growOnly) {
			this.owner = owner;
			this.colorable = colorable;
			this.editable = editable;
			this.headerView = new ColumnHeader();
			this.header = new Header(this.headerView);
			this.header.BindToGrid(this);
			// Colorable grids take their colors from each item; otherwise rows are striped.
			// Editable highlighting needs both editable and highlightEditable.
			this.cellView = !colorable ? (VisualModel)new StripesCell(fullRowSelect, editable && highlightEditable) : new ColorableCell(fullRowSelect, editable && highlightEditable);
			this.SelectionVisible = selectable;
		}

		public bool SelectionVisible {
			get => this.cellView.SelectionVisible;
			set => this.cellView.SelectionVisible = value;
		}

		public void SetCellSelectionBorderColor(Color borderColor) {
			this.cellView.SetBorderColor(borderColor);
		}

		public void SetStripColors(Color even, Color odd) {
			// Stripe colors apply only to the striped model; on a colorable grid the call does
			// nothing.
			if(!this.colorable)
				((StripesCell)this.cellView).SetStripColors(even, odd);
		}

		public override ICellVirtual GetCell(int row, int column) {
			try {
				ColumnInfo.ColumnInfoItem col = this.owner.GetColumn(column);
				if(col == null)
					return null;
				if(row == 0) {
					// One header instance serves every column; it is pointed at the requested
					// column before it is returned.
					this.header.Column = col;
					return this.header;
				}
				Cell cell = col.Cell;
				// The cell is created once per column and kept on the column item. On a grid that
				// is not editable, it gets no editor type.
				if(cell == null) {
					cell = new Cell(this.owner, this.cellView, this.editable ? col.EditorType : null);
					cell.Drag += this._Cell_Drag;
					cell.BindToGrid(this);
					col.Cell = cell;
				}
				int irow = row - 1;
				cell.Item = this.owner.GetItem(irow, column);
				// Style comes from the item just assigned and is written into the shared visual
				// model.
				cell.StylableModel.UpdateStyle(cell.Item, col, irow);
				return cell;
			} catch (Exception e) {
				System.Diagnostics.Trace.TraceError(e.Message);
			}
			return null;
		}

		public override void SetCell(int p_iRow, int p_iCol, ICellVirtual p_Cell) {
		}

		private void _Cell_Drag(object sender, PositionMouseEventArgs e) {
			Position pos = e.Position;
			Control c = e.MouseEventArgs.Control;
			// Grid row 0 is the header, as in GetCell.
			T item = this.owner.GetItem(pos.Row - 1);
			c.DoDragDrop(item, DragDropEffects.Copy);
		}

		public override void OnPanelDragEnter(DragEventArgs e) {
			base.OnPanelDragEnter(e);
			System.Diagnostics.Trace.TraceInformation("Panel Drag Enter");
		}

		protected override void OnDragEnter(DragEventArgs drgevent) {
			base.OnDragEnter(drgevent);
			System.Diagnostics.Trace.TraceInformation("Grid Drag Enter");
		}

		public override void OnGridKeyDown(KeyEventArgs e) {
			// The selected row is read before base handling so that a real move can be told apart
			// from a key press that left the selection unchanged.
			int prevRow = this.Selection.SelectedRows.Length != 0 ? this.Selection.SelectedRows[0].Index : -1;
			base.OnGridKeyDown(e);
			switch(e.KeyData) {
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.End:
				case Keys.Home:
				case Keys.Up:
				case Keys.Down:
					int selectRow = this.Selection.SelectedRows.Length != 0 ? this.Selection.SelectedRows[0].Index : -1;
					// KeyData includes modifiers, so only unmodified keys reach here. The event
					// fires only when the new row is a data row within Rows.Count and differs from
					// the previous one, e.g. Down from row 3 to 4.
					if(selectRow > 0 && selectRow < this.Rows.Count && selectRow != prevRow) {
						if(this.SpecialKeyPressed != null)
							this.SpecialKeyPressed(this, e);
					}
					break;
			}
		}

		public event EventHandler<TableSortEventArgs> Sort {
			add => this.header.Sort += value;
			remove => this.header.Sort -= value;
		}
		public event EventHandler<KeyEventArgs> SpecialKeyPressed;
	}

	[Serializable]
	class NevronScrollBarFactory: IScrollbarFactory {
		public static readonly IScrollbarFactory Instance = new NevronScrollBarFactory();

		private NevronScrollBarFactory() {
		}

		#region IScrollbarFactory Members

		public SourceGrid2.IScrollBar CreateVScrollbar() {
			// A palette is applied only when one is set; otherwise the scrollbar keeps its own
			// look.
			NStyleVScrollbar _vbar = new NStyleVScrollbar();
			if(NUIManager.Palette != null)
				_vbar.ApplyPalette(NUIManager.Palette);
			return _vbar;
		}

		public SourceGrid2.IScrollBar CreateHScrollbar() {
			NStyleHScrollbar _hbar = new NStyleHScrollbar();
			if(NUIManager.Palette != null)
				_hbar.ApplyPalette(NUIManager.Palette);
			return _hbar;
		}

		#endregion
	}

	public class NStyleVScrollbar: NVScrollBar, IScrollBar {
		#region IScrollBar Members
		private EventHandler valueChanged;
		protected override void OnValueChanged(ScrollBarEventArgs e) {
			base.OnValueChanged(e);
			if(this.valueChanged != null)
				this.valueChanged(this, e);
		}

		public Control Control => this;

		event EventHandler IScrollBar.ValueChanged {
			add => this.valueChanged += value;
			remove => this.valueChanged -= value;
		}
		#endregion
	}

	public class NStyleHScrollbar: NHScrollBar, IScrollBar {
		private EventHandler _ValueChanged;

		public Control Control => this;

		#region IScrollbar Members Translation

		protected override void OnValueChanged(ScrollBarEventArgs e) {
			base.OnValueChanged(e);
			if(_ValueChanged != null)
				_ValueChanged(this, e);
		}

		event EventHandler IScrollBar.ValueChanged {
			add => _ValueChanged += value;
			remove => _ValueChanged -= value;
		}
		#endregion
	}
}
