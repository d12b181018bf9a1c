// Stands in for the SourceGrid2 grid library (not served by any registry), written from this project's calls:
// the behaviours a cell passes its mouse events to (focus and editing, column resize, button, tooltip).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.Cells;

namespace SourceGrid2.BehaviorModels
{
    public interface IBehaviorModel
    {
        void OnMouseDown(PositionMouseEventArgs e);
        void OnMouseUp(PositionMouseEventArgs e);
        void OnMouseMove(PositionMouseEventArgs e);
        void OnMouseEnter(PositionEventArgs e);
        void OnMouseLeave(PositionEventArgs e);
        void OnClick(PositionEventArgs e);
        void OnDoubleClick(PositionEventArgs e);
    }

    public class BehaviorModelBase : IBehaviorModel
    {
        public virtual void OnMouseDown(PositionMouseEventArgs e) { }
        public virtual void OnMouseUp(PositionMouseEventArgs e) { }
        public virtual void OnMouseMove(PositionMouseEventArgs e) { }
        public virtual void OnMouseEnter(PositionEventArgs e) { }
        public virtual void OnMouseLeave(PositionEventArgs e) { }
        public virtual void OnClick(PositionEventArgs e) { }
        public virtual void OnDoubleClick(PositionEventArgs e) { }
    }

    /// <summary>Passes every event to its sub-models in order.</summary>
    public class BehaviorModelGroup : IBehaviorModel
    {
        public List<IBehaviorModel> SubModels { get; } = new List<IBehaviorModel>();

        public virtual void OnMouseDown(PositionMouseEventArgs e) { foreach (var m in SubModels) m.OnMouseDown(e); }
        public virtual void OnMouseUp(PositionMouseEventArgs e) { foreach (var m in SubModels) m.OnMouseUp(e); }
        public virtual void OnMouseMove(PositionMouseEventArgs e) { foreach (var m in SubModels) m.OnMouseMove(e); }
        public virtual void OnMouseEnter(PositionEventArgs e) { foreach (var m in SubModels) m.OnMouseEnter(e); }
        public virtual void OnMouseLeave(PositionEventArgs e) { foreach (var m in SubModels) m.OnMouseLeave(e); }
        public virtual void OnClick(PositionEventArgs e) { foreach (var m in SubModels) m.OnClick(e); }
        public virtual void OnDoubleClick(PositionEventArgs e) { foreach (var m in SubModels) m.OnDoubleClick(e); }
    }

    /// <summary>What every cell does: a press moves the focus (and selection) to a cell that can take it, a
    /// double-click on a cell with an editor starts editing.</summary>
    public class CommonBehavior : BehaviorModelBase
    {
        public static readonly CommonBehavior Default = new CommonBehavior();

        public override void OnMouseDown(PositionMouseEventArgs e)
        {
            if (e.Cell.CanReceiveFocus && (e.MouseEventArgs.Button == MouseButtons.Left || e.MouseEventArgs.Button == MouseButtons.Right))
                e.Grid.SetFocusCell(e.Position);
        }

        public override void OnDoubleClick(PositionEventArgs e)
        {
            if (e.Cell.DataModel != null && e.Grid.FocusCellPosition == e.Position)
                e.Grid.StartEdit(e.Position);
        }
    }

    /// <summary>Lets the user drag a cell's right edge to change the column width; a double-click on the edge
    /// fits the column to its contents. IsWidthResizing stays set from the press on the edge until the next
    /// press, so the click that ends a resize can be told from a plain click.</summary>
    public class Resize : BehaviorModelBase
    {
        const int EdgeWidth = 4;
        public static readonly Resize ResizeWidth = new Resize();

        bool dragging;
        int column = -1;
        int startX, startWidth;

        public bool IsWidthResizing { get; private set; }

        static bool OnEdge(PositionEventArgs e, Point location)
        {
            Rectangle r = e.Grid.PositionToRectangle(e.Position);
            return !r.IsEmpty && location.X >= r.Right - EdgeWidth && location.X <= r.Right + 1;
        }

        public override void OnMouseDown(PositionMouseEventArgs e)
        {
            IsWidthResizing = e.MouseEventArgs.Button == MouseButtons.Left && OnEdge(e, e.MouseEventArgs.Location);
            dragging = IsWidthResizing;
            if (dragging)
            {
                column = e.Position.Column;
                startX = e.MouseEventArgs.X;
                startWidth = e.Grid.GetColumnWidth(column);
            }
        }

        public override void OnMouseMove(PositionMouseEventArgs e)
        {
            if (dragging && e.MouseEventArgs.Button == MouseButtons.Left)
            {
                e.Grid.SetColumnWidth(column, Math.Max(GridVirtual.MinColumnWidth, startWidth + e.MouseEventArgs.X - startX));
                return;
            }
            e.Grid.Cursor = OnEdge(e, e.MouseEventArgs.Location) ? Cursors.VSplit : Cursors.Default;
        }

        public override void OnMouseUp(PositionMouseEventArgs e)
        {
            if (dragging)
                e.Grid.OnColumnWidthChangedByUser(column);
            dragging = false;
        }

        public override void OnMouseLeave(PositionEventArgs e)
        {
            if (!dragging)
                e.Grid.Cursor = Cursors.Default;
        }

        public override void OnDoubleClick(PositionEventArgs e)
        {
            if (IsWidthResizing)
            {
                e.Grid.AutoSizeColumn(e.Position.Column);
                e.Grid.OnColumnWidthChangedByUser(e.Position.Column);
            }
        }
    }

    /// <summary>Makes a cell look pressed while the mouse is down on it.</summary>
    public class Button : BehaviorModelBase
    {
        public static readonly Button Default = new Button();

        public override void OnMouseDown(PositionMouseEventArgs e) => e.Grid.InvalidateCell(e.Position);
        public override void OnMouseUp(PositionMouseEventArgs e) => e.Grid.InvalidateCell(e.Position);
    }

    /// <summary>Shows the tooltip of an ICellToolTipText cell while the mouse is over it.</summary>
    public class ToolTipText : BehaviorModelBase
    {
        public static readonly ToolTipText Default = new ToolTipText();

        public override void OnMouseEnter(PositionEventArgs e)
        {
            var cell = e.Cell as ICellToolTipText;
            e.Grid.SetToolTipText(cell?.GetToolTipText(e.Position));
        }

        public override void OnMouseLeave(PositionEventArgs e) => e.Grid.SetToolTipText(null);
    }
}
