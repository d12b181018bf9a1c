// Stands in for the SourceGrid2 grid library (not served by any registry), written from this project's calls:
// the virtual cells that a grid asks for per position, with their data model, visual model and behaviours.
using System.Collections.Generic;
using SourceGrid2.BehaviorModels;
using SourceGrid2.DataModels;
using SourceGrid2.VisualModels;

namespace SourceGrid2.Cells
{
    /// <summary>A cell that holds no value of its own: one instance may serve many positions.</summary>
    public interface ICellVirtual
    {
        GridVirtual Grid { get; }
        IDataModel DataModel { get; }
        IVisualModel VisualModel { get; }
        BehaviorModelCollection Behaviors { get; }
        bool CanReceiveFocus { get; }
        void BindToGrid(GridVirtual grid);
        string GetDisplayText(Position position);
        object GetValue(Position position);
        void SetValue(Position position, object value);
        void OnMouseDown(PositionMouseEventArgs e);
        void OnMouseUp(PositionMouseEventArgs e);
        void OnMouseMove(PositionMouseEventArgs e);
        void OnMouseEnter(PositionEventArgs e);
        void OnMouseLeave(PositionEventArgs e);
        void OnClick(PositionEventArgs e);
        void OnDoubleClick(PositionEventArgs e);
    }

    /// <summary>A cell that shows a tooltip over its position.</summary>
    public interface ICellToolTipText
    {
        string GetToolTipText(Position pPosition);
    }

    public class BehaviorModelCollection : List<IBehaviorModel>
    {
    }
}

namespace SourceGrid2.Cells.Virtual
{
    /// <summary>Base of the virtual cells. Behaviours[0] is the common behaviour (focus, selection, editing); the
    /// grid hands every mouse event to the cell, and the cell to each of its behaviours in order.</summary>
    public abstract class CellVirtual : ICellVirtual
    {
        protected CellVirtual(IDataModel dataModel, IVisualModel visualModel)
        {
            DataModel = dataModel;
            VisualModel = visualModel;
            Behaviors.Add(CommonBehavior.Default);
        }

        public GridVirtual Grid { get; private set; }
        public IDataModel DataModel { get; set; }
        public IVisualModel VisualModel { get; set; }
        public BehaviorModelCollection Behaviors { get; } = new BehaviorModelCollection();
        public virtual bool CanReceiveFocus => true;

        public void BindToGrid(GridVirtual grid) => Grid = grid;

        public virtual string GetDisplayText(Position position)
        {
            object value = GetValue(position);
            if (DataModel != null)
                return DataModel.ValueToDisplayString(value);
            return value == null ? "" : value.ToString();
        }

        public abstract object GetValue(Position position);
        public abstract void SetValue(Position position, object value);

        public virtual void OnMouseDown(PositionMouseEventArgs e)
        {
            foreach (IBehaviorModel b in Behaviors.ToArray()) b.OnMouseDown(e);
        }

        public virtual void OnMouseUp(PositionMouseEventArgs e)
        {
            foreach (IBehaviorModel b in Behaviors.ToArray()) b.OnMouseUp(e);
        }

        public virtual void OnMouseMove(PositionMouseEventArgs e)
        {
            foreach (IBehaviorModel b in Behaviors.ToArray()) b.OnMouseMove(e);
        }

        public virtual void OnMouseEnter(PositionEventArgs e)
        {
            foreach (IBehaviorModel b in Behaviors.ToArray()) b.OnMouseEnter(e);
        }

        public virtual void OnMouseLeave(PositionEventArgs e)
        {
            foreach (IBehaviorModel b in Behaviors.ToArray()) b.OnMouseLeave(e);
        }

        public virtual void OnClick(PositionEventArgs e)
        {
            foreach (IBehaviorModel b in Behaviors.ToArray()) b.OnClick(e);
        }

        public virtual void OnDoubleClick(PositionEventArgs e)
        {
            foreach (IBehaviorModel b in Behaviors.ToArray()) b.OnDoubleClick(e);
        }
    }

    /// <summary>A column header cell: Behaviors[1] is the behaviour given (resize, button, tooltip).</summary>
    public abstract class Header : CellVirtual
    {
        protected Header(IVisualModel visualModel, IBehaviorModel behavior)
            : base(null, visualModel)
        {
            if (behavior != null)
                Behaviors.Add(behavior);
        }
    }
}
