/*
 * Holds one boolean indicator parameter and keeps a text copy of it up to date each time it
 * changes, so GetValueString can return it without formatting. Values arrive through the
 * constructors, template loading or the untyped SetValueObject path, and each of these assigns
 * through the private Value setter. Clone rebuilds the parameter from name, captions and value,
 * then CopyTo carries over the state held by the base class.
 */
using System;
using SmartAssembly.Attributes;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis
{
	/// <summary>
	/// Boolean parameter. After the name-only constructor Value is false and the cached text is
	/// null until the first assignment.
	/// </summary>
	[DoNotObfuscateType]
	internal class ParameterBool : Parameter
	{
		#region Поля
		/// <summary>
		/// Written only through the Value setter, so valueString always matches it.
		/// </summary>
		private bool value;
		private string? valueString;

		private readonly Type type = typeof(bool);
		#endregion Поля

		#region Конструкторы
		public ParameterBool(string name) :
			base(name)
		{
		}

		internal ParameterBool(string name, bool value) :
			base(name)
		{
			Value = value;
		}

		internal ParameterBool(string name, string caption, bool value) :
			base(name, caption)
		{
			Value = value;
		}

		internal ParameterBool(string name, string[] captions, bool value) :
			base(name, captions)
		{
			Value = value;
		}
		#endregion Конструкторы

		#region Атрибуты
		internal bool Value
		{
			get => value;

			private set
			{
				this.value = value;
				// bool.ToString gives "True" or "False".
				valueString = value.ToString();
			}
		}

		public override bool IsValueParameter => true;

		public override bool IsVector => false;

		internal override Type ValueType => type;
		#endregion Атрибуты

		#region Методы
		internal override Parameter Clone()
		{
			// Unlike ParameterFloat.Clone, the captions array is passed on without a copy.
			var parameter = new ParameterBool(Name, Captions, Value);
			CopyTo(parameter);
			return parameter;
		}
		#endregion Методы

		#region Методы сериализации
		internal override void OnSaveTemplate(XmlNodeManager nodemanager)
		{
			base.OnSaveTemplate(nodemanager);
			nodemanager.SetAttribute("Value", value);
		}

		internal override void OnLoadTemplate(XmlNodeManager nodemanager)
		{
			base.OnLoadTemplate(nodemanager);
			// A missing Value attribute loads as false.
			Value = nodemanager.GetAttributeBoolean("Value", false);
		}
		#endregion Методы сериализации

		#region Переопределенные функции родительского класса
		/// <summary>
		/// The value is returned as a boxed bool, which matches ValueType. This lets the grid
		/// entry's exact-type check accept it when it comes back.
		/// </summary>
		protected override object? GetValueObject()
		{
			return value;
		}

		protected override void SetValueObject(object? valueObj)
		{
			// A null or non-bool value throws on unboxing.
			Value = (bool)valueObj!;
		}

		protected override string? GetValueString()
		{
			return valueString;
		}
		#endregion Переопределенные функции родительского класса
	}
}
