/*
 * Parameter holding an enum value as its underlying int, while ValueType reports the enum type
 * itself. The Value setter keeps the member name in sync through Enum.GetName. Saving writes that
 * name and the enum's full type name; loading resolves the type and parses the name back.
 */
using System;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Controls.BranoRel.Analysis.Chart;

namespace SmartX.Controls.BranoRel.Analysis
{
	[DoNotObfuscateType]
	internal class ParameterEnum : Parameter
	{
		#region Поля
		private Type? enumType;
		private int value;

		private string? valueString;
		#endregion Поля

		#region Конструкторы
		/// <summary>
		/// Leaves enumType null. GetFromNode uses this constructor, and OnLoadTemplate then
		/// supplies the type.
		/// </summary>
		public ParameterEnum(string name) :
			base(name)
		{
		}

		internal ParameterEnum(string name, int value, Type enumType) :
			base(name)
		{
			this.enumType = enumType;
			Value = value;
		}

		internal ParameterEnum(string name, string caption, int value, Type enumType) :
			base(name, caption)
		{
			this.enumType = enumType;
			Value = value;
		}

		internal ParameterEnum(string name, string[] captions, int value, Type enumType) :
			base(name, captions)
		{
			this.enumType = enumType;
			Value = value;
		}
		#endregion Конструкторы

		#region Атрибуты
		internal int Value
		{
			get => value;

			private set
			{
				this.value = value;
				// enumType must already be set when Value is assigned, which is why every
				// constructor sets the field first. GetName returns null for an int that matches
				// no member.
				valueString = Enum.GetName(enumType!, value);
			}
		}

		public override bool IsValueParameter => true;

		public override bool IsVector => false;

		internal override Type? ValueType => enumType;
		#endregion Атрибуты

		#region Методы
		internal override Parameter? Clone()
		{
			// The same Captions array is passed rather than a copy, so the base constructor's
			// caption translation writes into the array shared with this parameter.
			var parameter = new ParameterEnum(Name, Captions, Value, enumType!);
			CopyTo(parameter);
			return parameter;
		}
		#endregion Методы

		#region Методы сериализации
		internal override void OnSaveTemplate(XmlNodeManager nodemanager)
		{
			base.OnSaveTemplate(nodemanager);
			nodemanager.SetAttribute("Value", valueString!);
			nodemanager.SetAttribute("EnmType", enumType!.FullName!);
		}

		internal override void OnLoadTemplate(XmlNodeManager nodemanager)
		{
			base.OnLoadTemplate(nodemanager);
			var entype = nodemanager.GetAttributeString("EnmType", "");

			// If EnmType cannot be resolved, the type already held is kept.
			enumType = ChartSerializationHelper.GetEnumType(entype) ?? enumType;
			// Any failure, such as an empty or unknown name or a null type, is swallowed. Value
			// then keeps its earlier content, which is 0 with a null name string after name-only
			// construction.
			try
			{
				var strValue = nodemanager.GetAttributeString("Value", "");
				var value = Enum.Parse(enumType!, strValue);
				Value = (int)value;
			}
			catch
			{
			}
		}
		#endregion Методы сериализации

		#region Переопределенные функции родительского класса
		protected override object GetValueObject()
		{
			return value;
		}

		protected override void SetValueObject(object valueObj)
		{
			// The object is unboxed as int, so the value passed in must be boxed as int or as an
			// enum based on int.
			Value = (int)valueObj;
		}

		protected override string GetValueString()
		{
			return valueString!;
		}
		#endregion Переопределенные функции родительского класса
	}
}
