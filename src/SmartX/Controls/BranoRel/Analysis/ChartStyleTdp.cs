/*
 * Gives ChartStyleContainer a property list made only of the browsable ChartStyle properties in
 * the "Client" category, the part that BarFigureTdp leaves out. Each is wrapped in ColorPd, which
 * presents it as a container property and forwards reads, resets and writes to the container's
 * Style. A write also raises PfScaleChanged on the manager's first chart box and invalidates the
 * manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SmartX.Controls.BranoRel.Analysis
{
  class ChartStyleTdp : TypeDescriptionProvider
  {
    /// <see cref="TypeDescriptionProvider.GetTypeDescriptor(Type, Object)"/>
    public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, Object instance)
    {
      // Exact type match: subclasses of ChartStyleContainer go to the base provider.
      if (objectType == typeof(Chart.ChartStyleContainer))
        return new ChartStyleTd();
      return base.GetTypeDescriptor(objectType, instance);
    }

    private class ChartStyleTd : CustomTypeDescriptor
    {
      /// <see cref="CustomTypeDescriptor.GetProperties(Attribute[])"/>
      public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
      {
        // The attribute filter is ignored; the same "Client" list is returned for any attributes.
        return GetProperties();
      }
      /// <see cref="CustomTypeDescriptor.GetProperties()"/>
      public override PropertyDescriptorCollection GetProperties()
      {
        List<PropertyDescriptor> properties = new List<PropertyDescriptor>();

        foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(typeof(Chart.ChartStyle)))
        {
          // The category comparison is exact and case-sensitive; only properties with the category
          // "Client" are kept.
          if (pd.IsBrowsable && pd.Category == "Client")
            properties.Add(new ColorPd(pd));
        }

        return new PropertyDescriptorCollection(properties.ToArray());
      }

      /// <summary>
      /// Wraps one ChartStyle descriptor so it appears on the container; base(parent) copies the
      /// name and attributes, and value calls are redirected to the container's Style.
      /// </summary>
      private class ColorPd : PropertyDescriptor
      {
        private readonly PropertyDescriptor parent;

        public ColorPd(PropertyDescriptor parent) : base(parent) { this.parent = parent; }

        #region Properties (6)
        // Public Properties (6) 

        /// <see cref="PropertyDescriptor.ComponentType"/>
        public override Type ComponentType { get { return typeof(Chart.ChartStyleContainer); } }
        /// <see cref="PropertyDescriptor.Description"/>
        public override string Description { get { return parent.Description; } }
        /// <see cref="PropertyDescriptor.DisplayName"/>
        public override string DisplayName { get { return parent.DisplayName; } }
        /// <see cref="PropertyDescriptor.IsBrowsable"/>
        public override bool IsBrowsable { get { return parent.IsBrowsable; } }
        /// <see cref="PropertyDescriptor.IsReadOnly"/>
        public override bool IsReadOnly { get { return false; } }
        /// <see cref="PropertyDescriptor.PropertyType"/>
        public override Type PropertyType { get { return parent.PropertyType; } }

        #endregion Properties
        #region Methods (5)
        // Public Methods (5) 

        /// <see cref="PropertyDescriptor.CanResetValue(object)"/>
        public override bool CanResetValue(object component) { return parent.CanResetValue(component); }
        /// <see cref="PropertyDescriptor.GetValue(object)"/>
        public override object GetValue(object component) { return parent.GetValue((component as Chart.ChartStyleContainer).Style); }
        /// <see cref="PropertyDescriptor.ResetValue(object)"/>
        public override void ResetValue(object component) { parent.ResetValue((component as Chart.ChartStyleContainer).Style); }
        /// <see cref="PropertyDescriptor.SetValue(object, object)"/>
        public override void SetValue(object component, object value)
        {
          Chart.ChartStyleContainer style = component as Chart.ChartStyleContainer;
          if (style != null)
          {
            parent.SetValue(style.Style, value);
            // Only the first chart box is flagged, so the manager must hold at least one box or
            // indexing throws.
            style.Manager.ChartBoxes[0].PfScaleChanged = true;
            // Invalidate is used here, whereas the bar wrappers call ChartManager.Refresh.
            style.Manager.Invalidate();
          }
        }

        /// <see cref="PropertyDescriptor.ShouldSerializeValue(object)"/>
        public override bool ShouldSerializeValue(object component) { return false; }

        #endregion Methods
      }
    }
  }
}
