/*
 * Base for indicator parameters. It holds the name, captions, visibility and owning function, and
 * it routes untyped value access through IParameterValueBase.ValueObject to the subclass's
 * GetValueObject and SetValueObject. Subclasses add the typed value and cloning, and they extend
 * OnSaveTemplate and OnLoadTemplate. SetParamToNode writes a parameter as a child "Parameter"
 * element. GetFromNode rebuilds it from the saved Type attribute through a constructor taking one
 * string, then lets OnLoadTemplate restore the fields.
 */
using System;
using System.Xml;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Controls.BranoRel.Analysis.Chart;

namespace SmartX.Controls.BranoRel.Analysis
{
	[DoNotObfuscateType]
	internal abstract class Parameter : IParameterValueBase
	{
		#region Поля
		private bool visible = true;
		#endregion Поля

		#region Конструкторы
		protected Parameter(string name)
		{
			Name = name;
			// Captions is still null at this point, so every parameter starts with one empty
			// caption until a longer constructor replaces it.
			Captions = Captions ?? new[] { "" };
		}

		protected Parameter(string name, string caption) : this(name, new[] { caption })
		{
		}

		protected Parameter(string name, string[] captions) : this(name)
		{
			// With two or more captions, the second is overwritten in place with the translation
			// of the first, and the caller's array is kept. A single caption stays untranslated.
			if (captions.Length > 1)
				captions[1] = L.T(captions[0]);
			Captions = captions;
		}
		#endregion Конструкторы

		#region Атрибуты

		internal bool Visible
		{
			get => visible;
			set => visible = value;
		}

		internal string Name { get; private set; }

		internal string[] Captions { get; private set; }

		internal Function Parent { get; private set; }

		object IParameterValueBase.ValueObject
		{
			get => GetValueObject();

			set
			{
				// Writes a trace line on every untyped value assignment.
				System.Diagnostics.Trace.WriteLine("Set object value to parameter");
				SetValueObject(value);
			}
		}

		public string ValueString => GetValueString();

		public abstract bool IsValueParameter { get; }

		public abstract bool IsVector { get; }

		internal abstract Type ValueType { get; }
		#endregion Атрибуты

		#region Функции
		internal void SetFunction(Function function)
		{
			Parent = function;
		}

		protected abstract object? GetValueObject();

		protected abstract void SetValueObject(object? valueObj);

		protected abstract string? GetValueString();

		protected void CopyTo(Parameter param)
		{
			// Only Visible is copied here; name, captions and value reach the clone through its
			// constructor.
			param.Visible = Visible;
		}

		public override string ToString()
		{
			return Name;
		}

		internal abstract Parameter Clone();
		#endregion Функции

		#region Методы сериализации

		internal virtual void OnSaveTemplate(XmlNodeManager nodemanager)
		{
			nodemanager.SetAttribute("Name", Name);
			// запись типа параметра
			nodemanager.SetAttribute("Type", GetType().FullName);
			nodemanager.SetAttribute("Visible", visible);
			// Captions are joined with '|', so a caption that itself contains '|' comes back as
			// extra entries on load.
			var captions = string.Join("|", Captions);
			nodemanager.SetAttribute("Captions", captions);
		}

		internal virtual void OnLoadTemplate(XmlNodeManager nodemanager)
		{
			Name = nodemanager.GetAttributeString("Name", "");
			// получения массива подписей
			var captions = nodemanager.GetAttributeString("Captions", "");
			// A missing attribute gives "", and splitting it yields [""], the same as the
			// constructor default.
			Captions = captions.Split('|');
			visible = nodemanager.GetAttributeBoolean("Visible", true);
		}

		internal static void SetParamToNode(XmlNodeManager nodeManager, Parameter param)
		{
			if (param == null)
				return;
			// Each call appends a new element, so saving the same parameter twice writes two
			// nodes.
			var nodeParameter = nodeManager.XmlNode.OwnerDocument.CreateElement("Parameter");
			nodeManager.XmlNode.AppendChild(nodeParameter);
			var parameteManager = new XmlNodeManager(nodeParameter);

			param.OnSaveTemplate(parameteManager);
		}

		internal static Parameter? GetFromNode(XmlNodeManager nodeManager)
		{
			// получение типа
			var type = nodeManager.GetAttributeString("Type", "");
			if (string.IsNullOrEmpty(type))
				return null;

			var name = nodeManager.GetAttributeString("Name", "");

			// получаем экземпляр параметра подходящий по типу
			var dotNetType = ChartSerializationHelper.GetParameterType(type);
			if (dotNetType == null)
				return null;
			// The resolved type needs a public constructor taking one string. The result is null
			// when the created object is not a Parameter.
			var param = Activator.CreateInstance(dotNetType, name) as Parameter;
			param?.OnLoadTemplate(nodeManager);

			return param;
		}
		#endregion Методы сериализации
	}
}
