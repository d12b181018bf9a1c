/*
 * A virtual grid cell that reads its display text and value from an attached CellItem and writes
 * edits back through its owning ICellContainer. The grid's row 0 holds the headers, so every
 * container call subtracts one from the row. Tooltips come from the container, failed edits show a
 * warning box, and a left-button drag onto another data row raises the Drag event.
 */
using System;
using System.Windows.Forms;
using SmartX;
using SmartX.Common;
using SmartX.Controls.TableControl.TableControl.Common.VisualModels;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.VisualModels;

namespace SmartX.Controls.TableControl.TableControl.Common.Cells
{
    /// <summary>
    /// Cell with additional information
    /// </summary>
    internal sealed class Cell : CellVirtual, ICellToolTipText
    {
        readonly ICellContainer cellContainer;
        readonly IStylableVisualModel stylableModel;
        CellItem cellItem;
        EventHandler<PositionMouseEventArgs> dragHandler;
        
        /// <summary>
        /// An editor type, when given, becomes the cell's data model; when it is an
        /// EditorControlBase, its edit exceptions are routed to a warning message.
        /// </summary>
        public Cell(ICellContainer owner, IStylableVisualModel stylableModel, Type editorType = null)
            : base(editorType == null ? null : SourceGrid2.Utility.CreateDataModel(editorType), stylableModel)
        {
            cellContainer = owner;
            this.stylableModel = stylableModel;
            Behaviors.Add(SourceGrid2.BehaviorModels.ToolTipText.Default);
            SourceGrid2.DataModels.EditorControlBase edit = DataModel as SourceGrid2.DataModels.EditorControlBase;
            if (edit != null)
            {
                edit.EditException += new EditExceptionEventHandler(Cell_EditException);
            }
        }

        /// <summary>
        /// Must be set before the cell is drawn or read, since GetDisplayText and GetValue use it
        /// without a null check.
        /// </summary>
        public CellItem Item
        {
            get { return cellItem; }
            set { cellItem = value; }
        }

        public IStylableVisualModel StylableModel
        {
            get { return stylableModel; }
        }

        public string GetToolTipText(Position pPosition)
        {
            // Returns null when the container has no tooltips; otherwise grid row 3 maps to
            // container row 2.
            if (!cellContainer.HasToolTip)
                return null;

            return cellContainer.GetToolTip(pPosition.Row - 1, pPosition.Column);
        }

        public event EventHandler<PositionMouseEventArgs> Drag
        {
            add { dragHandler += value; }
            remove { dragHandler -= value; }
        }

        void Cell_EditException(object sender, EditExceptionEventArgs e)
        {
            UnmanagedMethods.ShowMessage(Program.MainForm, L.T("Введенное значение является неверным!"), L.T("Ошибка"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        public override string GetDisplayText(Position pPosition)
        {
            return cellItem.GetCellValueAsString();
        }
        public override object GetValue(Position pPosition)
        {
            return cellItem.Value;
        }
        /// <summary>
        /// Any exception thrown by the container while storing the value is caught and shown as a
        /// warning, so it never reaches the grid.
        /// </summary>
        public override void SetValue(Position pPosition, object pValue)
        {
            try
            {
                cellContainer.SetItem(pPosition.Row - 1, pPosition.Column, pValue);
            }
            catch
            {
                UnmanagedMethods.ShowMessage("Неправильно введено значение", L.T("Ошибка"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public override void OnMouseMove(PositionMouseEventArgs e)
        {
            base.OnMouseMove(e);
            var grid = e.Grid as GridVirtual;
            // Dragging needs a left button, a grid that allows drop and at least one Drag
            // subscriber.
            if (e.MouseEventArgs.Button == MouseButtons.Left && grid.AllowDrop && dragHandler != null)
            {
                var dest = grid.PositionAtPoint(e.MouseEventArgs.Location);
                // The point under the mouse must be a data row (above header row 0 and below
                // RowsCount) and differ from the source row, so movement inside the same row
                // starts nothing.
                if (dest.Row > 0 && dest.Row < grid.RowsCount)
                {
                    if (dest.Row != e.Position.Row)
                        dragHandler(grid, e); // initiate dragging
                }
            }
        }
    }
}
