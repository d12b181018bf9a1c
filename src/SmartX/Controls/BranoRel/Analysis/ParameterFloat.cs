/*
 * Holds one float indicator parameter along with its bounds, step and digit count. Every change to
 * Value refreshes a cached invariant-culture text, which ToString and GetValueString both return.
 * The longer constructors chain onto the shorter ones, so the full overload sets captions, min and
 * max first, then Value, then step, then point. Templates save and load Value, Min, Max and Step.
 * Clone copies the captions array and every setting, then CopyTo carries over the state held by
 * the base class.
 */
using System;
using System.Globalization;
using SmartAssembly.Attributes;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis
{
	// ReSharper disable once InconsistentNaming
	[DoNotObfuscateType]
	internal class ParameterFloat : Parameter
	{
		#region Поля
		private float value;
		private readonly Type type = typeof(float);

		private float min = -10000000f;
		private float max = 100000000f;
		private float step = 0.01f;
		/// <summary>
		/// Digits after the point, two by default. The setter keeps it at zero or above, and Clone
		/// copies it.
		/// </summary>
		private int point = 2;

		/// <summary>
		/// Starts empty, so the name-only constructor gives "" as text until Value is first
		/// assigned.
		/// </summary>
		private string valueString = "";
		#endregion Поля

		#region Конструкторы
		public ParameterFloat(string name) :
			base(name)
		{
		}

		/// <summary>
		/// Unlike ParameterInteger, this overload uses the name as the caption.
		/// </summary>
		internal ParameterFloat(string name, float value) :
			base(name, name)
		{
			Value = value;
		}

		internal ParameterFloat(string name, string caption, float value) :
			base(name, caption)
		{
			Value = value;
		}

		internal ParameterFloat(string name, string[] captions, float value) :
			base(name, captions)
		{
			Value = value;
		}

		internal ParameterFloat(string name, string[] captions, float value, float min, float max) :
			base(name, captions)
		{
			this.min = min;
			this.max = max;
			Value = value;
		}

		/// <summary>
		/// Chains to the five-argument overload, so captions, bounds and value are already set
		/// before step.
		/// </summary>
		internal ParameterFloat(string name, string[] captions, float value, float min, float max, float step) :
			this(name, captions, value, min, max)
		{
			this.step = step;
		}

		internal ParameterFloat(string name, string[] captions, float value, float min, float max, float step, int point) :
			this(name, captions, value, min, max, step)
		{
			this.point = point;
		}
		#endregion Конструкторы

		#region Атрибуты
		internal float Value
		{
			get => value;

			// The value is stored as given: min and max are not applied here.
			private set
			{
				this.value = value;
				// Invariant culture keeps the decimal separator as '.' on any locale, for example
				// 1.5 gives "1.5".
				valueString = this.value.ToString(CultureInfo.InvariantCulture);
			}
		}

		internal float Minimum
		{
			get => min;
			set => min = value;
		}

		internal float Maximum
		{
			get => max;
			set => max = value;
		}

		internal float Step
		{
			get => step;
			set => step = value;
		}

		internal int Point
		{
			get => point;
			// Negative values become 0, for example -3 gives 0.
			set => point = Math.Max(value, 0);
		}

		public override bool IsValueParameter => true;

		public override bool IsVector => false;

		internal override Type ValueType => type;
		#endregion Атрибуты

		#region Методы
		internal override Parameter Clone()
		{
			// Copying the captions array stops the clone from sharing it with this parameter.
			var parameter = new ParameterFloat(Name, (string[])Captions.Clone(), Value, Minimum, Maximum, Step, Point);
			CopyTo(parameter);
			return parameter;
		}

		/// <summary>
		/// The text is built with the invariant culture, unlike ParameterInteger, whose text
		/// follows the current culture.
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

		/// <summary>
		/// Point is neither saved nor loaded, so after loading it keeps the value it had before.
		/// </summary>
		internal override void OnLoadTemplate(XmlNodeManager nodemanager)
		{
			base.OnLoadTemplate(nodemanager);
			// Missing attributes give Value 0, Min -10000000, Max 10000000 and Step 0.01.
			Value = nodemanager.GetAttributeFloat("Value", 0);
			min = nodemanager.GetAttributeFloat("Min", -10000000);
			max = nodemanager.GetAttributeFloat("Max", 10000000);
			step = nodemanager.GetAttributeFloat("Step", 0.01f);
		}
		#endregion Методы сериализации

		#region Переопределенные функции родительского класса
		/// <summary>
		/// The value is returned as a boxed float, matching ValueType, so the grid entry's
		/// exact-type check accepts the value it writes back.
		/// </summary>
		protected override object GetValueObject()
		{
			return Value;
		}

		protected override void SetValueObject(object value)
		{
			// Unboxing needs a boxed float. A boxed double throws.
			Value = (float)value;
		}

		protected override string GetValueString()
		{
			return valueString;
		}
		#endregion Переопределенные функции родительского класса
	}
}
