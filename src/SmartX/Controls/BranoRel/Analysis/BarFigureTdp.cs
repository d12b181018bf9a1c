/*
 * Supplies the property list for ChartFigureBar objects to code that reads properties through
 * TypeDescriptor. For that type the provider returns a descriptor holding two properties of the
 * bar itself, its bar type and its shift, followed by every browsable ChartStyle property outside
 * the "Client" category, each redirected to the bar's Style object. Every setter writes the value,
 * then sets the bar's ChartBox.PfScaleChanged flag and calls ChartBox.ChartManager.Refresh, so an
 * edit made through these descriptors is redrawn at once. Other types go to the base provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SmartX.Controls.BranoRel.Analysis
{
  class BarFigureTdp : TypeDescriptionProvider
  {
    /// <see cref="TypeDescriptionProvider.GetTypeDescriptor(Type, Object)"/>
    public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, Object instance)
    {
      // The test is an exact type match, so a class derived from ChartFigureBar does not get this
      // descriptor and falls through to the base provider.
      if (objectType == typeof(Chart.Figures.ChartFigureBar))
        return new BarFigureTd();
      return base.GetTypeDescriptor(objectType, instance);
    }

    /// <summary>
    /// Holds no state: a new instance is made for each request and the property list is rebuilt on
    /// every GetProperties call.
    /// </summary>
    private class BarFigureTd : CustomTypeDescriptor
    {
      /// <see cref="CustomTypeDescriptor.GetProperties(Attribute[])"/>
      public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
      {
        // The attribute filter is ignored, so callers get the same list whatever attributes they
        // pass.
        return GetProperties();
      }
      /// <see cref="CustomTypeDescriptor.GetProperties()"/>
      public override PropertyDescriptorCollection GetProperties()
      {
        // The two bar properties always come first, ahead of the style properties, which follow in
        // the order TypeDescriptor returns them.
        List<PropertyDescriptor> properties = new List<PropertyDescriptor>() { new BarTypePd(), new ShiftPD() };

        // Descriptors are read from the ChartStyle type, not from an instance; the wrapper
        // resolves the actual style object later through bar.Style on each call.
        foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(typeof(Chart.ChartStyle)))
        {
          // Hidden properties are dropped, and the "Client" category, compared exactly and
          // case-sensitively, is left out because ChartStyleTdp exposes that part of ChartStyle on
          // the style container.
          if (pd.IsBrowsable && pd.Category != "Client")
            properties.Add(new BarColorPD(pd));
        }

        return new PropertyDescriptorCollection(properties.ToArray());
      }

      /// <summary>
      /// Exposes ChartFigureBar.BarType under the property name "ChartType"; it cannot be reset and
      /// is never reported as needing serialization.
      /// </summary>
      private class BarTypePd : PropertyDescriptor
      {
        #region Methods (2)
        // Constructors (1) 

        internal BarTypePd() : base("ChartType", new Attribute[0]) { }

        // Public Methods (1) 

        /// <see cref="PropertyDescriptor.CanResetValue(object)"/>
        public override bool CanResetValue(object component) { return false; }

        #endregion Methods

        #region Properties (6)
        // Public Properties (6) 

        /// <see cref="PropertyDescriptor.DisplayName"/>
        public override string DisplayName { get { return Common.L.T("Тип графика"); } }

        /// <see cref="PropertyDescriptor.Description"/>
        public override string Description { get { return Common.L.T("Тип графика"); } }

        /// <see cref="PropertyDescriptor.IsBrowsable"/>
        public override bool IsBrowsable { get { return true; } }
        /// <see cref="PropertyDescriptor.ComponentType"/>
        public override Type ComponentType { get { return typeof(Chart.Figures.ChartFigureBar); } }

        /// <see cref="PropertyDescriptor.IsReadOnly"/>
        public override bool IsReadOnly { get { return false; } }

        /// <see cref="PropertyDescriptor.PropertyType"/>
        public override Type PropertyType { get { return typeof(Chart.Figures.ChartFigureBarType); } }

        #endregion Properties
        #region Methods (4)
        // Public Methods (4) 

        /// <see cref="PropertyDescriptor.GetValue(object)"/>
        public override object GetValue(object component) { return (component as Chart.Figures.ChartFigureBar).BarType; }

        /// <see cref="PropertyDescriptor.ResetValue(object)"/>
        public override void ResetValue(object component) { }

        /// <see cref="PropertyDescriptor.SetValue(object, object)"/>
        public override void SetValue(object component, object value)
        {
          // A component that is not a ChartFigureBar is ignored without error.
          Chart.Figures.ChartFigureBar bar = component as Chart.Figures.ChartFigureBar;
          if (bar != null)
          {
            // The value must already be a ChartFigureBarType: the cast does no conversion and
            // throws InvalidCastException for any other type.
            bar.BarType = (Chart.Figures.ChartFigureBarType)value;
            // The flag is raised before Refresh so it is already set when the manager redraws.
            bar.ChartBox.PfScaleChanged = true;
            bar.ChartBox.ChartManager.Refresh();
          }
        }

        /// <see cref="PropertyDescriptor.ShouldSerializeValue(object)"/>
        public override bool ShouldSerializeValue(object component) { return false; }

        #endregion Methods
      }

      /// <summary>
      /// Exposes ChartFigureBar.ChartShift as an int property named "Shift", with the same reset
      /// and serialization rules as the bar type property.
      /// </summary>
      private class ShiftPD : PropertyDescriptor
      {
        #region Methods (2)
        // Constructors (1) 

        internal ShiftPD() : base("Shift", new Attribute[0]) { }

        // Public Methods (1) 

        /// <see cref="PropertyDescriptor.CanResetValue(object)"/>
        public override bool CanResetValue(object component) { return false; }

        #endregion Methods

        #region Properties (6)
        // Public Properties (6) 

        /// <see cref="PropertyDescriptor.DisplayName"/>
        public override string DisplayName { get { return Common.L.T("Отступ"); } }

        /// <see cref="PropertyDescriptor.Description"/>
        public override string Description { get { return Common.L.T("Отступ графика"); } }

        /// <see cref="PropertyDescriptor.IsBrowsable"/>
        public override bool IsBrowsable { get { return true; } }

        /// <see cref="PropertyDescriptor.ComponentType"/>
        public override Type ComponentType { get { return typeof(Chart.Figures.ChartFigureBar); } }

        /// <see cref="PropertyDescriptor.IsReadOnly"/>
        public override bool IsReadOnly { get { return false; } }

        /// <see cref="PropertyDescriptor.PropertyType"/>
        public override Type PropertyType { get { return typeof(int); } }

        #endregion Properties
        #region Methods (4)
        // Public Methods (4) 

        /// <see cref="PropertyDescriptor.GetValue(object)"/>
        public override object GetValue(object component) { return (component as Chart.Figures.ChartFigureBar).ChartShift; }

        /// <see cref="PropertyDescriptor.ResetValue(object)"/>
        public override void ResetValue(object component) { }

        /// <see cref="PropertyDescriptor.SetValue(object, object)"/>
        public override void SetValue(object component, object value)
        {
          Chart.Figures.ChartFigureBar bar = component as Chart.Figures.ChartFigureBar;
          if (bar != null)
          {
            // Unboxing needs a boxed int: a boxed 5 sets ChartShift to 5, while a boxed long or a
            // string "5" throws InvalidCastException.
            bar.ChartShift = (int)value;
            bar.ChartBox.PfScaleChanged = true;
            bar.ChartBox.ChartManager.Refresh();
          }
        }

        /// <see cref="PropertyDescriptor.ShouldSerializeValue(object)"/>
        public override bool ShouldSerializeValue(object component) { return false; }

        #endregion Methods
      }

      /// <summary>
      /// Wraps one ChartStyle descriptor so it appears as a ChartFigureBar property; base(parent)
      /// copies the wrapped descriptor's name and attributes, and every value call swaps the bar
      /// for its Style before delegating.
      /// </summary>
      private class BarColorPD : PropertyDescriptor
      {
        /// <summary>
        /// Its component type is ChartStyle, which is why each call passes bar.Style rather than
        /// the bar.
        /// </summary>
        private readonly PropertyDescriptor _Parent;

        public BarColorPD(PropertyDescriptor parent) : base(parent) { _Parent = parent; }

        #region Properties (6)
        // Public Properties (6) 

        /// <see cref="PropertyDescriptor.ComponentType"/>
        public override Type ComponentType { get { return typeof(Chart.Figures.ChartFigureBar); } }

        /// <see cref="PropertyDescriptor.Description"/>
        public override string Description { get { return _Parent.Description; } }

        /// <see cref="PropertyDescriptor.DisplayName"/>
        public override string DisplayName { get { return _Parent.DisplayName; } }

        /// <see cref="PropertyDescriptor.IsBrowsable"/>
        public override bool IsBrowsable { get { return _Parent.IsBrowsable; } }

        /// <see cref="PropertyDescriptor.IsReadOnly"/>
        public override bool IsReadOnly { get { return false; } }

        /// <see cref="PropertyDescriptor.PropertyType"/>
        public override Type PropertyType { get { return _Parent.PropertyType; } }

        #endregion Properties

        #region Methods (5)
        // Public Methods (5) 

        /// <see cref="PropertyDescriptor.CanResetValue(object)"/>
        public override bool CanResetValue(object component) { return _Parent.CanResetValue((component as Chart.Figures.ChartFigureBar).Style); }

        /// <see cref="PropertyDescriptor.GetValue(object)"/>
        public override object GetValue(object component) { return _Parent.GetValue((component as Chart.Figures.ChartFigureBar).Style); }

        /// <see cref="PropertyDescriptor.ResetValue(object)"/>
        public override void ResetValue(object component) { _Parent.ResetValue((component as Chart.Figures.ChartFigureBar).Style); }

        /// <see cref="PropertyDescriptor.SetValue(object, object)"/>
        public override void SetValue(object component, object value)
        {
          Chart.Figures.ChartFigureBar bar = component as Chart.Figures.ChartFigureBar;
          if (bar != null)
          {
            // The value is written into the bar's Style object, not the bar, and the redraw steps
            // below run only after that write succeeds.
            _Parent.SetValue(bar.Style, value);
            bar.ChartBox.PfScaleChanged = true;
            bar.ChartBox.ChartManager.Refresh();
          }
        }

        /// <see cref="PropertyDescriptor.ShouldSerializeValue(object)"/>
        public override bool ShouldSerializeValue(object component) { return false; }

        #endregion Methods
      }
    }
  }
}
