using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using SmartX.Common;

namespace SmartX.Controls.Helpers
{
    /// <summary>
    /// The text a property grid shows for an enum member (translated).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class EnumDisplayNameAttribute : Attribute
    {
        internal EnumDisplayNameAttribute(string displayName)
        {
            DisplayName = displayName;
        }

        internal string DisplayName { get; }
    }

    /// <summary>
    /// Shows enum members in a property grid by their EnumDisplayName (translated) and reads
    /// them back from it; members without one keep their names.
    /// </summary>
    internal class EnumTypeConverter : EnumConverter
    {
        public EnumTypeConverter(Type type)
            : base(type)
        {
        }

        private static string GetText(Type type, object value)
        {
            string name = Enum.GetName(type, value);
            if (name == null) return Convert.ToString(value, CultureInfo.InvariantCulture);
            var attribute = type.GetField(name)?.GetCustomAttribute<EnumDisplayNameAttribute>();
            return attribute == null ? name : L.T(attribute.DisplayName);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
                return GetText(EnumType, value);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
                foreach (var member in Enum.GetValues(EnumType))
                    if (GetText(EnumType, member) == text)
                        return member;
            return base.ConvertFrom(context, culture, value);
        }
    }
}
