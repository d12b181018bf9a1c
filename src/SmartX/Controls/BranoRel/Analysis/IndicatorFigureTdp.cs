/*
 * Supplies the property list a property grid shows for a ChartFigureIndicator, in place of the
 * list reflection would give. GetTypeDescriptor returns an IndicatorFigureTd bound to the
 * instance. Its GetProperties builds one descriptor for each visible parameter, then adds line
 * width and line style entries when the figure is not custom-drawn and at least one function style
 * draws as a line. Each descriptor reads and writes the figure or parameter directly. After a
 * write, it flags the chart box scale as changed and invalidates the chart manager so the chart is
 * redrawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using SmartX.Common;
using SmartX.Controls.BranoRel.Analysis.Chart.Figures;

// ReSharper disable once CheckNamespace
namespace SmartX.Controls.BranoRel.Analysis
{
	// ReSharper disable once ClassNeverInstantiated.Local
	internal class IndicatorFigureTdp : TypeDescriptionProvider
	{
		private class IndicatorFigureTd : CustomTypeDescriptor
		{
			#region Поля
			private readonly ChartFigureIndicator figure;
			#endregion Поля

			#region Конструктор
			// ReSharper disable once UnusedPrivateMember.Local
			internal IndicatorFigureTd(ChartFigureIndicator figure)
			{
				this.figure = figure;
			}
			#endregion Конструктор

			#region Переопределенные функции
			public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				// Attribute filters are ignored, so both overloads return the same list.
				return GetProperties();
			}

			public override PropertyDescriptorCollection GetProperties()
			{
				var props = new List<PropertyDescriptor>();

				foreach (var prm in figure.Parameters)
				{
					// A parameter whose Visible is false makes IsBrowsable false and is left out
					// of the grid.
					var pd = new IndicatorFugurePd(figure, prm);
					// ReSharper disable once ConvertIfStatementToSwitchStatement
					if (pd.IsBrowsable)
					{
						props.Add(pd);
					}
				}

				// A custom-drawn figure gets no width or style entries, whatever its function
				// styles are.
				if (!figure.CustomDraw)
				{
					var functionStyles = figure.FunctionStyles;
					// ReSharper disable once TooWideLocalVariableScope
					var lines = false;
					// The loop stops at the first Line style, and a single line-drawn function is
					// enough to add both entries. With three styles where only the second is Line,
					// the loop exits at index 1.
					for (var i = 0; i < functionStyles.Length; i++)
					{
						var fs = functionStyles[i];
						if (fs.DrawStyle == FunctionDrawStyle.Line)
						{
							lines = true;
							break;
						}
					}
					if (lines)
					{
						var propertyDescriptor = new IndicatorWidthPd(figure);
						props.Add(propertyDescriptor);

						var pd = new IndicatorStylePd(figure);
						props.Add(pd);
					}
				}

				return new PropertyDescriptorCollection(props.ToArray());
			}
			#endregion Переопределенные функции

			#region Вспомогательные классы
			/// <summary>
			/// Exposes the figure's LineWidth as an int grid property named "LineWidth". It cannot
			/// be reset and is never marked for designer serialization.
			/// </summary>
			private class IndicatorWidthPd : PropertyDescriptor
			{
				#region Поля
				private readonly ChartFigureIndicator indicator;
				#endregion Поля

				#region Конструктор
				public IndicatorWidthPd(ChartFigureIndicator idctr) : base("LineWidth", new Attribute[0])
				{
					indicator = idctr;
				}
				#endregion Конструктор

				#region Реализация PropertyDescriptor
				public override string DisplayName => L.T("Толщина");

				public override string Description => L.T("Толщина линии индикатора");

				public override Type ComponentType => typeof(ChartFigureIndicator);

				public override bool IsReadOnly => false;

				public override Type PropertyType => typeof(int);

				public override bool CanResetValue(object component)
				{
					return false;
				}

				public override object GetValue(object component)
				{
					return indicator.LineWidth;
				}

				public override void ResetValue(object component)
				{
				}

				public override void SetValue(object component, object value)
				{
					// проверяем что устанавливаем значение для рисунка
					if (indicator != component)
					{
						// A write aimed at any other component is ignored, so one descriptor
						// cannot change a different figure.
						return;
					}
					// Unboxing throws InvalidCastException unless value is a boxed int.
					indicator.LineWidth = (int)value;
					// A figure not placed in a chart box keeps the new value, but nothing is
					// redrawn.
					if (indicator.ChartBox != null)
					{
						indicator.ChartBox.PfScaleChanged = true;
						indicator.ChartBox.ChartManager.Invalidate();
					}
				}

				public override bool ShouldSerializeValue(object component)
				{
					return false;
				}
				#endregion Реализация PropertyDescriptor
			}

			/// <summary>
			/// Same pattern as the width descriptor, for LineStyle typed as DashStyle.
			/// </summary>
			private class IndicatorStylePd : PropertyDescriptor
			{
				#region Поля
				private readonly ChartFigureIndicator indicator;
				#endregion Поля

				#region Конструктор
				public IndicatorStylePd(ChartFigureIndicator idctr) : base("LineStyle", new Attribute[0])
				{
					indicator = idctr;
				}
				#endregion Конструктор

				#region Реализация PropertyDescriptor
				public override string DisplayName => L.T("Стиль линии");

				public override string Description => L.T("Стиль линии индикатора");

				public override Type ComponentType => typeof(ChartFigureIndicator);

				public override bool IsReadOnly => false;

				public override Type PropertyType => typeof(DashStyle);

				public override bool CanResetValue(object component)
				{
					return false;
				}

				public override object GetValue(object component)
				{
					return indicator.LineStyle;
				}

				public override void ResetValue(object component)
				{
				}

				public override void SetValue(object component, object value)
				{
					// проверяем что устанавливаем значение для рисунка
					if (indicator != component)
						return;
					// Unboxing throws unless value is a boxed DashStyle.
					indicator.LineStyle = (DashStyle)value;
					if (indicator.ChartBox != null)
					{
						indicator.ChartBox.PfScaleChanged = true;
						indicator.ChartBox.ChartManager.Invalidate();
					}
				}

				public override bool ShouldSerializeValue(object component)
				{
					return false;
				}
				#endregion Реализация PropertyDescriptor
			}

			/// <summary>
			/// Grid entry for one indicator parameter, named after Parameter.Name and read and
			/// written through IParameterValueBase.ValueObject.
			/// </summary>
			private class IndicatorFugurePd : PropertyDescriptor
			{
				#region Поля
				private readonly ChartFigureIndicator indicator;
				private readonly Parameter parameter;
				#endregion Поля

				#region Конструктор
				internal IndicatorFugurePd(ChartFigureIndicator indicator, Parameter parameter) :
					base(parameter.Name, new Attribute[0])
				{
					this.indicator = indicator;
					this.parameter = parameter;
				}
				#endregion Конструктор

				#region Реализация PropertyDescriptor
				/// <summary>
				/// Shows the last caption. With captions ["Period", x], the Parameter constructor
				/// has already replaced x with L.T("Period"), so the translated text is shown. A
				/// null or empty caption array falls back to Name.
				/// </summary>
				public override string DisplayName => parameter.Captions != null && parameter.Captions.Length > 0 ? parameter.Captions[parameter.Captions.Length - 1] : parameter.Name;

				public override string Description => "";

				/// <summary>
				/// String-typed parameters get MyConverter's fixed list of choices; other types use
				/// the default converter for PropertyType.
				/// </summary>
				public override TypeConverter Converter => parameter.ValueType == typeof(string) ? (TypeConverter)new MyConverter() : base.Converter;

				public override bool IsBrowsable => parameter.Visible;

				public override Type ComponentType => typeof(Parameter);

				public override bool IsReadOnly => false;

				public override Type PropertyType => parameter.ValueType;

				public override bool CanResetValue(object component)
				{
					return false;
				}

				public override object GetValue(object component)
				{
					return ((IParameterValueBase)parameter).ValueObject;
				}

				public override void ResetValue(object component)
				{
				}

				public override void SetValue(object component, object value)
				{
					// проверка соответствия типов
					if (parameter.ValueType != value.GetType())
					{
						// A value whose runtime type is not exactly ValueType is dropped without
						// notice, for example a long given to an int parameter. Unlike the line
						// descriptors, there is no check here of which component is being written.
						return;
					}

					((IParameterValueBase)parameter).ValueObject = value;
					// Same redraw step as the line descriptors, skipped when the figure has no
					// chart box.
					if (indicator.ChartBox != null)
					{
						indicator.ChartBox.PfScaleChanged = true;
						indicator.ChartBox.ChartManager.Invalidate();
					}
				}

				public override bool ShouldSerializeValue(object component)
				{
					return false;
				}
				#endregion Реализация PropertyDescriptor
			}

			/// <summary>
			/// Because the standard values are exclusive, the grid offers a dropdown limited to
			/// these eight strings and accepts no free text.
			/// </summary>
			private class MyConverter : StringConverter
			{
				public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
				{
					return true;
				}

				public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
				{
					return true;
				}

				public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
				{
					return new StandardValuesCollection(new[] { "Close", "Open", "High", "Low", "Median", "Typical", "Weighted", "(Open+Close)/2" });
				}
			}
			#endregion Вспомогательные классы
		}
		#region Переопределенные функции родительского класса
		/// <summary>
		/// Only ChartFigureIndicator gets the custom descriptor; every other type falls through to
		/// the base provider.
		/// </summary>
		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			// ReSharper disable once InvertIf
			// ReSharper disable once MergeConditionalExpression
			if (objectType == typeof(ChartFigureIndicator))
				return new IndicatorFigureTd(instance as ChartFigureIndicator);
			return base.GetTypeDescriptor(objectType, instance);
		}
		#endregion Переопределенные функции родительского класса
	}
}
