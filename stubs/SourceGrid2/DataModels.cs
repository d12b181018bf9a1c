// Stands in for the SourceGrid2 grid library (not served by any registry), written from this project's calls:
// the data models that edit a cell's value in place and convert it from the text typed.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SourceGrid2.Cells;

namespace SourceGrid2.DataModels
{
    public interface IDataModel
    {
        Type ValueType { get; }
        string ValueToDisplayString(object value);
        /// <summary>Starts editing the cell at the position; the new value goes to the cell's SetValue.</summary>
        void StartEdit(ICellVirtual cell, Position position);
    }

    /// <summary>An editor shown over the cell. A value that can't be converted raises EditException and is not
    /// applied.</summary>
    public abstract class EditorControlBase : IDataModel
    {
        protected EditorControlBase(Type valueType)
        {
            ValueType = valueType;
        }

        public Type ValueType { get; }

        public event EditExceptionEventHandler EditException;

        public virtual string ValueToDisplayString(object value)
        {
            if (value == null)
                return "";
            TypeConverter converter = TypeDescriptor.GetConverter(ValueType);
            if (converter != null && converter.CanConvertTo(typeof(string)) && ValueType.IsInstanceOfType(value))
                return converter.ConvertToString(null, CultureInfo.CurrentCulture, value);
            return value.ToString();
        }

        public abstract void StartEdit(ICellVirtual cell, Position position);

        /// <summary>Converts the text to ValueType and sets it on the cell; returns false (after raising
        /// EditException) when the text is no such value.</summary>
        protected bool Apply(ICellVirtual cell, Position position, string text)
        {
            object value;
            try
            {
                value = ValueType == typeof(string) ? text : TypeDescriptor.GetConverter(ValueType).ConvertFromString(null, CultureInfo.CurrentCulture, text);
            }
            catch (Exception ex)
            {
                EditException?.Invoke(this, new EditExceptionEventArgs(ex));
                return false;
            }
            cell.SetValue(position, value);
            return true;
        }
    }

    /// <summary>A text box over the cell: Enter or leaving it applies the text, Escape drops it.</summary>
    public class EditorTextBox : EditorControlBase
    {
        public EditorTextBox(Type valueType)
            : base(valueType)
        {
        }

        public override void StartEdit(ICellVirtual cell, Position position)
        {
            GridVirtual grid = cell.Grid;
            Rectangle r = grid.PositionToRectangle(position);
            if (r.IsEmpty)
                return;
            var box = new TextBox
            {
                Bounds = r,
                BorderStyle = BorderStyle.FixedSingle,
                Font = cell.VisualModel?.GetCellFont() ?? grid.Font,
                Text = cell.GetDisplayText(position),
            };
            bool done = false;
            void Finish(bool apply)
            {
                if (done) return;
                done = true;
                if (apply)
                    Apply(cell, position, box.Text);
                grid.Controls.Remove(box);
                box.Dispose();
                grid.Focus();
                grid.Invalidate();
            }
            box.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) { e.Handled = true; Finish(true); }
                else if (e.KeyCode == Keys.Escape) { e.Handled = true; Finish(false); }
            };
            box.Leave += (s, e) => Finish(true);
            grid.Controls.Add(box);
            box.BringToFront();
            box.Focus();
            box.SelectAll();
        }
    }

    /// <summary>A yes/no value: editing turns it over.</summary>
    public class EditorCheckBox : EditorControlBase
    {
        public EditorCheckBox()
            : base(typeof(bool))
        {
        }

        public override void StartEdit(ICellVirtual cell, Position position)
        {
            object value = cell.GetValue(position);
            cell.SetValue(position, !(value is bool b && b));
            cell.Grid.InvalidateCell(position);
        }
    }
}
