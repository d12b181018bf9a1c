/*
 * Displays the items of a BindingList<T> in a table whose columns come from T's public properties,
 * found by reflection. A static map from property name to PropertyInfo, built once per T, drives
 * column creation, cell values, export values, sorting and the writing back of edited values.
 * ListChanged events from the list become row operations on the base table. Added, deleted and
 * changed items touch a single row and refresh lazily unless redraw is suspended, while a Reset
 * rebuilds every row. Setting DataSource moves the subscription to the new list and replays a
 * Reset so the rows match it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

using SmartX.Common;
using SmartX.Controls.TableControl.TableControl.Common;

using Nevron.UI.WinForm.Controls;

namespace SmartX.Controls.TableControl
{
	public class ctlBindingTable<T> : TableControl<T>
	{
		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		public ctlBindingTable()
			: this(null)
		{
		}

		/// <summary>
		/// Конструктор контрола
		/// </summary>
		/// <param name="items">Выводимые элементы</param>
		public ctlBindingTable(BindingList<T> items)
		{
			// A null list leaves the table empty; otherwise the handler is subscribed and a
			// synthetic Reset fills rows from items already in the list.
			source = items;
			if (source != null)
			{
				source.ListChanged += m_Source_ListChanged;
				m_Source_ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
			}
		}

		/// <summary>
		/// Получить или установитть источник данных для грида
		/// </summary>
		public BindingList<T> DataSource
		{
			get
			{
				return source;
			}
			set
			{
				// Returning on the same list keeps the handler from being subscribed twice, which
				// would insert every added item twice.
				if (source == value) return;

				if (source != null) source.ListChanged -= m_Source_ListChanged;

				source = value;

				if (source != null)
				{
					source.ListChanged += m_Source_ListChanged;
					m_Source_ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
				}
			}
		}

		/// <summary>
		/// Активная строка
		/// </summary>
		public T SelectedItem
		{
			get
			{
				return GetCurrentSelected();
			}
		}

		protected override bool Colorable
		{
			get { return false; }
		}

		protected override bool Selectable
		{
			get { return true; }
		}

		protected override bool Columnable
		{
			get { return true; }
		}

		protected override bool Editable
		{
			// True when at least one mapped property has a setter and is not marked read-only; the
			// answer comes from the static map, so it is the same for every table of the same T.
			get { return IsEditable(); }
		}

		protected override bool DragDropable
		{
			get { return false; }
		}

		protected override bool FullRowSelect
		{
			get { return false; }
		}

		protected override bool Sortable
		{
			get { return true; }
		}

		protected override bool Exportable
		{
			get { return true; }
		}

		protected override string DefaultExportFileName
		{
			get { return L.T("Книга1"); }
		}

		protected override string TableType
		{
			get { return GetType().Name; }
		}

		/// <summary>
		/// Приостановить вывод таблицы. Если true, то вывод над таблицей не производится.
		/// Полезная функция для запонения таблицы. 
		/// После того как все данные введены, необходимо установить в false. Само отключается не будет.
		/// </summary>
		public bool SuspendTableRedraw
		{
			get
			{
				return isLayoutSuspended;
			}
			set
			{
				// Only clearing the flag redraws, so rows changed while suspended appear. The flag
				// skips refreshes only in AddItem, DeleteItem and ChangeItem; a Reset or an edited
				// cell still refreshes.
				isLayoutSuspended = value;
				if (!value) RefreshGridLazy();
			}
		}
		bool isLayoutSuspended;
		/// <summary>
		/// Событие вызываемое при изменении значения в строке таблицы
		/// </summary>
		public event EventHandler<TableItemSetEventArgs> ItemChanged;

		#region Implementation
		protected override ColumnInfo CreateColumns()
		{
			return GetDefaultColumns(m_Properties.Values);
		}

		protected override void UpdateCellValue(T item, string column, ref CellItem value)
		{
			PropertyInfo v;
			if (m_Properties.TryGetValue(column, out v))
			{
				value.Value = v.GetValue(item, null);
			}
		}

		protected override object GetExportValue(T item, string column)
		{
			PropertyInfo v;
			if (m_Properties.TryGetValue(column, out v))
			{
				return v.GetValue(item, null);
			}
			return null;
		}

		/// <summary>
		/// Orders two items by the column's property: nulls sort first, values equal by Equals give
		/// 0, IComparable values use CompareTo, and anything else is compared by its ToString text.
		/// E.g. x null and y 5 gives -1; x 3 and y 5 as ints gives a negative number; an unknown
		/// column gives 0.
		/// </summary>
		protected override int OnCompare(string column, T x, T y)
		{
			PropertyInfo v;
			if (m_Properties.TryGetValue(column, out v))
			{
				object _x = v.GetValue(x, null);
				object _y = v.GetValue(y, null);
				if (_x == null)
				{
					if (_y != null) return -1;
					return 0;
				}
				else if (_y == null)
					return 1;
				else if (_x.Equals(_y))
					return 0;
				if (_x is IComparable) return ((IComparable)_x).CompareTo(_y);
				return _x.ToString().CompareTo(_y.ToString());
			}
			return 0;
		}

		/// <summary>
		/// Properties without a setter and unknown columns are ignored. Rows are refreshed before
		/// ItemChanged fires, so subscribers see the table with the new value.
		/// </summary>
		protected override void OnItemValueSet(object sender, TableItemSetEventArgs e)
		{
			PropertyInfo v;
			if (m_Properties.TryGetValue(e.Column.Name, out v))
			{
				if (!v.CanWrite) return;
				v.SetValue(e.SelectedItem, e.NewValue, null);
				RefreshItems(true);
				if (ItemChanged != null) ItemChanged(this, e);
			}
		}

		void m_Source_ListChanged(object sender, ListChangedEventArgs e)
		{
			// Other change types, such as property-descriptor changes, fall through and leave the
			// rows as they are.
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded: AddItem(e); break;
				case ListChangedType.ItemDeleted: DeleteItem(e); break;
				case ListChangedType.ItemMoved: SwapItems(e); break;
				case ListChangedType.ItemChanged: ChangeItem(e); break;
				case ListChangedType.Reset: SetItems(); break;
			}
		}

		void SetItems()
		{
			if (source == null) return;

			// Clearing and refilling between SuspendLayout and ResumeLayout avoids a layout pass
			// per row; this refresh ignores SuspendTableRedraw.
			SuspendLayout();

			ClearRows();
			AddRows(source);

			RefreshGridLazy();
			ResumeLayout(true);
		}

		void ChangeItem(ListChangedEventArgs e)
		{
			if (source == null) return;
			// The row is replaced by its list index, so a replaced value-type item reaches the
			// right row.
			RemoveRowByItemIndex(e.NewIndex);
			// The new row is built from source[e.NewIndex], so it shows the item now stored in the
			// list; e.g. a change at index 2 removes the row for index 2 and inserts source[2] at
			// position 3.
			InsertRow(e.NewIndex + 1, source[e.NewIndex]);
			if (!isLayoutSuspended) RefreshGridLazy();

		}

		void SwapItems(ListChangedEventArgs e)
		{
		}

		void DeleteItem(ListChangedEventArgs e)
		{
			if (source == null) return;
			RemoveRowByItemIndex(e.NewIndex);
			if (!isLayoutSuspended) RefreshGridLazy();
		}

		void AddItem(ListChangedEventArgs e)
		{
			if (source == null) return;
			// Uses the same position offset as ChangeItem: an item added at list index 0 is
			// inserted with position 1.
			InsertRow(e.NewIndex + 1, source[e.NewIndex]);
			if (!isLayoutSuspended) RefreshGridLazy();
		}

		BindingList<T> source;

		/// <summary>
		/// Builds one visible column per mapped property, each 60 wide with SortMode 0; the key
		/// embeds T's short name, e.g. Columns&lt;Order&gt;. Only editable properties of a type
		/// GetEditorType accepts get an editor; the rest keep EditorType null.
		/// </summary>
		static ColumnInfo GetDefaultColumns(IEnumerable<PropertyInfo> properties)
		{
			ColumnInfo res = new ColumnInfo
			{
				Key = "Columns<" + typeof(T).Name + ">",
				Items = new List<ColumnInfo.ColumnInfoItem>()
			};
			foreach (var p in properties)
			{
				ColumnInfo.ColumnInfoItem c = new ColumnInfo.ColumnInfoItem
				{
					Name = p.Name,
					Text = GetDisplayName(p),
					ToolTipText = GetDescription(p),
					Alignment = GetAlignment(p.PropertyType),
					Visible = true,
					Width = 60,
					SortMode = 0,
					EditorType = IsEditable(p) ? GetEditorType(p.PropertyType) : null
				};
				res.Items.Add(c);
			}
			return res;
		}

		static Dictionary<string, PropertyInfo> LoadProperties()
		{
			var pl = from p in typeof(T).GetProperties() where IsBrowsable(p) select p;
			Dictionary<string, PropertyInfo> result = new Dictionary<string, PropertyInfo>();
			// Assigning by key instead of Add means a later property with the same name replaces
			// the earlier one instead of throwing.
			foreach (var p in pl) result[p.Name] = p;
			return result;
		}

		static bool IsBrowsable(PropertyInfo p)
		{
			object[] atr = p.GetCustomAttributes(typeof(BrowsableAttribute), false);
			// A property is shown unless exactly one BrowsableAttribute declared on it says false;
			// having no attribute keeps it visible.
			return atr == null || atr.Length != 1 || ((BrowsableAttribute)atr[0]).Browsable;
		}

		static bool IsEditable(PropertyInfo p)
		{
			if (!p.CanWrite) return false;
			object[] atr = p.GetCustomAttributes(typeof(ReadOnlyAttribute), false);
			return atr == null || atr.Length != 1 || !((ReadOnlyAttribute)atr[0]).IsReadOnly;
		}

		static string GetDisplayName(PropertyInfo p)
		{
			object[] atr = p.GetCustomAttributes(typeof(DisplayNameAttribute), false);
			if (atr != null && atr.Length == 1) return ((DisplayNameAttribute)atr[0]).DisplayName;
			return p.Name;
		}

		static string GetDescription(PropertyInfo p)
		{
			object[] atr = p.GetCustomAttributes(typeof(DescriptionAttribute), false);
			if (atr != null && atr.Length == 1) return ((DescriptionAttribute)atr[0]).Description;
			return p.Name;
		}

		static bool IsEditable()
		{
			foreach (var p in m_Properties.Values)
				if (IsEditable(p))
					return true;
			return false;
		}

		/// <summary>
		/// Returns the type itself for bool, the integral and floating types, decimal, char and
		/// string, and null for anything else, such as enums, DateTime or nullable types, which
		/// then get no editor.
		/// </summary>
		static Type GetEditorType(Type t)
		{
			if (t == typeof(bool)) return t;
			if (t == typeof(byte)) return t;
			if (t == typeof(sbyte)) return t;
			if (t == typeof(short)) return t;
			if (t == typeof(ushort)) return t;
			if (t == typeof(int)) return t;
			if (t == typeof(uint)) return t;
			if (t == typeof(long)) return t;
			if (t == typeof(ulong)) return t;
			if (t == typeof(float)) return t;
			if (t == typeof(double)) return t;
			if (t == typeof(decimal)) return t;
			if (t == typeof(char)) return t;
			if (t == typeof(string)) return t;
			return null;
		}

		static ColumnInfo.Alignment GetAlignment(Type t)
		{
			if (t == typeof(byte)) return ColumnInfo.Alignment.Right;
			if (t == typeof(sbyte)) return ColumnInfo.Alignment.Right;
			if (t == typeof(short)) return ColumnInfo.Alignment.Right;
			if (t == typeof(ushort)) return ColumnInfo.Alignment.Right;
			if (t == typeof(int)) return ColumnInfo.Alignment.Right;
			if (t == typeof(uint)) return ColumnInfo.Alignment.Right;
			if (t == typeof(long)) return ColumnInfo.Alignment.Right;
			if (t == typeof(ulong)) return ColumnInfo.Alignment.Right;
			if (t == typeof(float)) return ColumnInfo.Alignment.Right;
			if (t == typeof(double)) return ColumnInfo.Alignment.Right;
			if (t == typeof(decimal)) return ColumnInfo.Alignment.Right;
			return ColumnInfo.Alignment.Left;
		}

		/// <summary>
		/// Static in a generic class, so one map exists per closed T, built on first use and shared
		/// by all tables of that T; column order follows the dictionary's enumeration.
		/// </summary>
		static readonly Dictionary<string, PropertyInfo> m_Properties = LoadProperties();

		static readonly Func<T, T, bool> m_Equalier = delegate (T x1, T x2) { return x1.Equals(x2); };
		#endregion
	}
}
