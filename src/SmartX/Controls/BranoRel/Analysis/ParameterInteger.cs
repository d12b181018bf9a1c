/*
 * Integer parameter with a minimum, maximum and step, which default to the full int range and a
 * step of 1. The limits are only stored: Value is assigned without being clamped or checked
 * against them. The Value setter caches the decimal text, which ToString and GetValueString
 * return. Serialization writes Value, Min, Max and Step, and reading falls back to the same
 * defaults when an attribute is missing.
 */
using System;
using SmartAssembly.Attributes;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis
{
	[DoNotObfuscateType]
	internal class ParameterInteger : Parameter
	{
		#region Поля
		private int value;
		private readonly Type type = typeof(int);

		private int min = int.MinValue;
		private int max = int.MaxValue;
		private int step = 1;

		private string valueString = "";
		#endregion Поля

		#region Конструкторы
		public ParameterInteger(string name) :
			base(name)
		{
		}

		internal ParameterInteger(string name, int value) :
			base(name)
		{
			Value = value;
		}

		/// <summary>
		/// The name doubles as the single caption, so Captions becomes [name] and is not
		/// translated.
		/// </summary>
		internal ParameterInteger(string name, int value, int min, int max) :
			base(name, name)
		{
			this.min = min;
			this.max = max;
			Value = value;
		}

		/// <summary>
		/// The chained constructor sets the limits and value first; only the step is assigned
		/// afterwards.
		/// </summary>
		internal ParameterInteger(string name, int value, int min, int max, int step) :
			this(name, value, min, max)
		{
			this.step = step;
		}

		internal ParameterInteger(string name, string caption, int value) :
			base(name, caption)
		{
			Value = value;
		}

		internal ParameterInteger(string name, string caption, int value, int min, int max) :
			base(name, caption)
		{
			this.min = min;
			this.max = max;
			Value = value;
		}

		internal ParameterInteger(string name, string caption, int value, int min, int max, int step) :
			this(name, caption, value, min, max)
		{
			this.step = step;
		}

		internal ParameterInteger(string name, string[] captions, int value) :
			base(name, captions)
		{
			Value = value;
		}

		internal ParameterInteger(string name, string[] captions, int value, int min, int max) :
			base(name, captions)
		{
			this.min = min;
			this.max = max;
			Value = value;
		}

		internal ParameterInteger(string name, string[] captions, int value, int min, int max, int step) :
			this(name, captions, value, min, max)
		{
			this.step = step;
		}
		#endregion Конструкторы

		#region Атрибуты
		internal int Minimum
		{
			get => min;
			set => min = value;
		}

		internal int Maximum
		{
			get => max;
			set => max = value;
		}

		internal int Step
		{
			get => step;
			set => step = value;
		}

		public override bool IsValueParameter => true;

		public override bool IsVector => false;

		internal override Type ValueType => type;

		public int Value
		{
			get => value;

			private set
			{
				this.value = value;
				// The text is cached once per assignment, so ToString and GetValueString do not
				// format the number again.
				valueString = this.value.ToString();
			}
		}
		#endregion Атрибуты

		#region Методы
		internal override Parameter? Clone()
		{
			// Captions is cloned before being passed, so the translation the base constructor
			// writes into the second caption changes only the copy's array.
			var parameter = new ParameterInteger(Name, (string[])Captions.Clone(), Value, Minimum, Maximum, Step);
			CopyTo(parameter);
			return parameter;
		}

		/// <summary>
		/// Returns the value text rather than the base class's Name, so lists and debug output show
		/// the number.
		/// </summary>
		public override string ToString()
		{
			return valueString;
		}
		#endregion Методы

		#region Методы сериализации
		internal override void OnSaveTemplate(XmlNodeManager nodemanager)
		{
			base.OnSaveTemplate(nodemanager);
			nodemanager.SetAttribute("Value", Value);
			nodemanager.SetAttribute("Min", min);
			nodemanager.SetAttribute("Max", max);
			nodemanager.SetAttribute("Step", step);
		}

		internal override void OnLoadTemplate(XmlNodeManager nodemanager)
		{
			base.OnLoadTemplate(nodemanager);
			// Value is read before the limits and is not checked against them. Missing attributes
			// give 0, the full int range and a step of 1.
			Value = nodemanager.GetAttributeInt32("Value", 0);
			min = nodemanager.GetAttributeInt32("Min", int.MinValue);
			max = nodemanager.GetAttributeInt32("Max", int.MaxValue);
			step = nodemanager.GetAttributeInt32("Step", 1);
		}
		#endregion Методы сериализации

		#region Переопределенные функции родительского класса
		protected override object GetValueObject()
		{
			return Value;
		}

		protected override void SetValueObject(object valueObj)
		{
			// Unboxing throws InvalidCastException for anything but a boxed int.
			Value = (int)valueObj;
		}

		protected override string GetValueString()
		{
			return valueString;
		}
		#endregion Переопределенные функции родительского класса
	}
}
