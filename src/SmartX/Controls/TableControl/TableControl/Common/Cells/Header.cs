/*
 * A column header cell that takes its text and tooltip from its ColumnInfoItem and turns a left
 * click into a Sort event. The button is remembered in OnMouseDown because OnClick does not carry
 * it. A click that ends a column width resize raises no sort. Entering the header row or leaving
 * the header forces the grid to redraw.
 */
using System;
using System.Windows.Forms;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.VisualModels;

namespace SmartX.Controls.TableControl.TableControl.Common.Cells
{
    /// <summary>
    /// Header cell with additional logic
    /// </summary>
    internal sealed class Header : SourceGrid2.Cells.Virtual.Header, ICellToolTipText
    {
        MouseButtons lastButton;

        public Header(IVisualModel visualModel) : base(visualModel, Common.Behaviors.ColumnHeader.Default) {}
        
        /// <summary>
        /// Must be set before tooltips or values are requested; those read it without a null check.
        /// </summary>
        public ColumnInfo.ColumnInfoItem Column { get; set; }

        public override bool CanReceiveFocus
        {
            get { return false; }
        }
        /// <summary>
        /// Falls back to the column text when the column has no tooltip text.
        /// </summary>
        public string GetToolTipText(Position pPosition)
        {
            if (!string.IsNullOrEmpty(Column.ToolTipText))
                return Column.ToolTipText;
            return Column.Text;
        }

        EventHandler<TableSortEventArgs> sort;
        public event EventHandler<TableSortEventArgs> Sort
        {
            add { sort += value; }
            remove { sort -= value; }
        }

        public override object GetValue(Position pPosition)
        {
            return Column.Text;
        }

        /// <summary>
        /// Header text cannot be edited, so incoming values are discarded.
        /// </summary>
        public override void SetValue(Position pPosition, object pValue)
        {
        }

        public override void OnMouseDown(PositionMouseEventArgs e)
        {
            base.OnMouseDown(e);
            lastButton = e.MouseEventArgs.Button;
        }

        public override void OnClick(PositionEventArgs e)
        {
            base.OnClick(e);
            if (lastButton == MouseButtons.Left && sort != null && e.Cell is Header)
            {
                Header header = (Header)e.Cell;
                // Expects the ColumnHeader group at Behaviors index 1; its Resize sub-model at
                // index 0 reports whether this click ended a width drag, in which case no sort is
                // raised.
                Common.Behaviors.ColumnHeader behavior = header.Behaviors[1] as Common.Behaviors.ColumnHeader;
                if (behavior != null && ((behavior.SubModels[0] as SourceGrid2.BehaviorModels.Resize).IsWidthResizing))
                    return;

                TableSortEventArgs args = new TableSortEventArgs();
                args.ColIndex = e.Position.Column;
                // Asks for the mode after the column's current one, e.g. current mode 1 requests
                // 2; the increment is not wrapped here.
                args.SortMode = header.Column.SortMode + 1;
                sort(e.Grid, args);
            }
        }

        public override void OnMouseEnter(PositionEventArgs e)
        {
            base.OnMouseEnter(e);
            // Only row 0 redraws on enter, while leaving always redraws.
            if (e.Position.Row == 0)                
                e.Grid.Redraw = true;
        }

        public override void OnMouseLeave(PositionEventArgs e)
        {
            base.OnMouseLeave(e);
            e.Grid.Redraw = true;            
        }
    }
}
