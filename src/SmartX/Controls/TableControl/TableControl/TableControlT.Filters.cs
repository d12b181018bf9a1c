using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Controls.TableControl.TableControl.Common;

namespace SmartX.Controls.TableControl {
	public abstract partial class TableControl<T> {
		#region Event arguments

		public class TableClickEventArgs: EventArgs {
			public TableClickEventArgs(T value) {
				Value = value;
			}

			public T Value { get; }
		}

		public class TableSelectionEventArgs: EventArgs {
			public TableSelectionEventArgs(T selectedItem, MouseButtons button) {
				SelectedItem = selectedItem;
				Button = button;
			}

			public T SelectedItem { get; }
			/// <summary>
			/// The mouse button that selected the row; None when the keyboard did.
			/// </summary>
			public MouseButtons Button { get; }
		}

		public class TableDragDropEventArgs: EventArgs {
			public TableDragDropEventArgs(T target, object source) {
				Target = target;
				Source = source;
			}

			/// <summary>
			/// The item of the row the drag ended on.
			/// </summary>
			public T Target { get; }
			/// <summary>
			/// What the dragged row carries (GetObjectToDrag).
			/// </summary>
			public object Source { get; }
		}

		public class TableItemSetEventArgs: EventArgs {
			public TableItemSetEventArgs(ColumnInfo.ColumnInfoItem column, T selectedItem, object newValue) {
				Column = column;
				SelectedItem = selectedItem;
				NewValue = newValue;
			}

			public ColumnInfo.ColumnInfoItem Column { get; }
			public T SelectedItem { get; }
			public object NewValue { get; }
		}

		#endregion

		#region Row filters

		/// <summary>
		/// A condition on the rows, named after the column it looks at. An empty filter lets
		/// every row pass.
		/// </summary>
		public abstract class RowFilter {
			protected RowFilter(string name, string column) {
				Name = name;
				Column = column;
			}

			public string Name { get; }
			public string Column { get; }
			public abstract bool IsEmpty { get; }
			public abstract bool Apply(T item);
			public abstract void ClearFilter();

			/// <summary>
			/// Raised when the filter's condition changes.
			/// </summary>
			public event EventHandler Changed;

			protected void OnChanged() {
				Changed?.Invoke(this, EventArgs.Empty);
			}

			/// <summary>
			/// Puts the filter's choices as sub-commands of the command.
			/// </summary>
			internal abstract void FillMenu(NCommand command);

			protected static NCommand MenuItem(string text, bool isChecked, CommandEventHandler click) {
				var item = new NCommand { Checked = isChecked };
				item.Properties.Text = text;
				item.Click += click;
				return item;
			}
		}

		/// <summary>
		/// Lets through the rows whose value (selector) is one of the chosen values; with none
		/// chosen every row passes. m_Values holds the values that can be chosen.
		/// </summary>
		public class EnumFilter<TV>: RowFilter {
			protected readonly HashSet<TV> m_Values;
			readonly HashSet<TV> selected;
			readonly Func<T, TV> selector;
			readonly Func<TV, string> text;

			public EnumFilter(string name, HashSet<TV> values, IEnumerable<TV> selectedValues, string column, Func<T, TV> selector, Func<TV, string> text)
				: base(name, column) {
				m_Values = values ?? new HashSet<TV>();
				selected = new HashSet<TV>(selectedValues ?? Enumerable.Empty<TV>());
				this.selector = selector;
				this.text = text ?? (v => Convert.ToString(v));
			}

			public sealed class FilterItem {
				internal FilterItem(TV value, string text, bool isSelected) {
					Value = value;
					Text = text;
					IsSelected = isSelected;
				}

				public TV Value { get; }
				public string Text { get; }
				public bool IsSelected { get; }
			}

			public override bool IsEmpty => selected.Count == 0;

			/// <summary>
			/// The values that can be chosen, by their text, each marked chosen or not.
			/// </summary>
			public IEnumerable<FilterItem> GetAllItems() {
				return m_Values.Select(v => new FilterItem(v, text(v), selected.Contains(v))).OrderBy(i => i.Text, StringComparer.CurrentCulture).ToList();
			}

			/// <summary>
			/// Lets through only the rows of this value.
			/// </summary>
			public void SetFilter(TV value) {
				selected.Clear();
				selected.Add(value);
				OnChanged();
			}

			public void SetFilter(IEnumerable<TV> values) {
				selected.Clear();
				selected.UnionWith(values);
				OnChanged();
			}

			public override void ClearFilter() {
				if(selected.Count == 0)
					return;
				selected.Clear();
				OnChanged();
			}

			/// <summary>
			/// Chooses the value or takes it back.
			/// </summary>
			public void Toggle(TV value) {
				if(!selected.Remove(value))
					selected.Add(value);
				OnChanged();
			}

			public bool ApplyFilter(TV value) {
				return IsEmpty || selected.Contains(value);
			}

			public override bool Apply(T item) {
				return selector == null || ApplyFilter(selector(item));
			}

			internal override void FillMenu(NCommand command) {
				var items = new List<NCommand> { MenuItem(L.T("Все"), IsEmpty, (s, e) => ClearFilter()) };
				foreach(FilterItem item in GetAllItems()) {
					TV value = item.Value;
					items.Add(MenuItem(item.Text, item.IsSelected, (s, e) => Toggle(value)));
				}
				command.Checked = !IsEmpty;
				command.Commands.Clear();
				command.Commands.AddRange(items.ToArray());
			}
		}

		/// <summary>
		/// Lets through the rows whose number (selector) is in the range; with no range every
		/// row passes.
		/// </summary>
		public class RangeFilter: RowFilter {
			readonly Func<T, decimal> selector;

			public RangeFilter(string name, string column, RangeInterval range, Func<T, decimal> selector)
				: base(name, column) {
				Range = range;
				this.selector = selector;
			}

			public RangeInterval Range { get; private set; }

			public override bool IsEmpty => Range == null;

			public void SetFilter(RangeInterval range) {
				Range = range;
				OnChanged();
			}

			public override void ClearFilter() {
				if(Range == null)
					return;
				Range = null;
				OnChanged();
			}

			public bool ApplyFilter(decimal value) {
				return Range == null || Range.IsInRange(value);
			}

			public override bool Apply(T item) {
				return selector == null || ApplyFilter(selector(item));
			}

			internal override void FillMenu(NCommand command) {
				command.Checked = !IsEmpty;
				command.Commands.Clear();
				command.Commands.Add(MenuItem(L.T("Все"), IsEmpty, (s, e) => ClearFilter()));
			}
		}

		/// <summary>
		/// The table's row filters: a row is shown when it passes all of them; a change of any
		/// filter rebuilds the rows.
		/// </summary>
		public sealed class RowFilterManager {
			readonly TableControl<T> owner;
			readonly List<RowFilter> filters = new List<RowFilter>();

			internal RowFilterManager(TableControl<T> owner) {
				this.owner = owner;
			}

			public void AddFilter(RowFilter filter) {
				if(filters.Contains(filter))
					return;
				filters.Add(filter);
				filter.Changed += (s, e) => owner.OnFilterChanged();
			}

			/// <summary>
			/// Whether some filter holds rows back.
			/// </summary>
			public bool AnyFilters => filters.Any(f => !f.IsEmpty);

			public bool Apply(T item) {
				foreach(RowFilter filter in filters)
					if(!filter.IsEmpty && !filter.Apply(item))
						return false;
				return true;
			}

			public bool IsColumnFiltered(string column) {
				return filters.Any(f => !f.IsEmpty && f.Column == column);
			}
		}

		#endregion
	}
}
