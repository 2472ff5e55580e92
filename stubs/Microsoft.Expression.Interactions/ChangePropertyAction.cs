// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: ChangePropertyAction and
// SetDataStoreValueAction. They set the target's property PropertyName to Value (converted to the property's
// type), or add Value to it when Increment is set. Duration is kept but not animated: the value is set at once.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Interactivity;

namespace Microsoft.Expression.Interactivity.Core
{
    /// <summary>
    /// An action that sets a property of its target.
    /// </summary>
    public class ChangePropertyAction : TargetedTriggerAction
    {
        /// <summary>The name of the target's property to set.</summary>
        public static readonly DependencyProperty PropertyNameProperty =
            DependencyProperty.Register("PropertyName", typeof(string), typeof(ChangePropertyAction), new FrameworkPropertyMetadata(null));

        /// <summary>The value to set (or to add, with Increment).</summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(ChangePropertyAction), new FrameworkPropertyMetadata(null));

        /// <summary>The animation time (not animated by the stand-in).</summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(Duration), typeof(ChangePropertyAction), new FrameworkPropertyMetadata(default(Duration)));

        /// <summary>Whether Value is added to the property's current value.</summary>
        public static readonly DependencyProperty IncrementProperty =
            DependencyProperty.Register("Increment", typeof(bool), typeof(ChangePropertyAction), new FrameworkPropertyMetadata(false));

        /// <summary>The name of the property to change.</summary>
        public string PropertyName
        {
            get { return (string)GetValue(PropertyNameProperty); }
            set { SetValue(PropertyNameProperty, value); }
        }

        /// <summary>The value to set.</summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Sets (or increments) the target's property.
        /// </summary>
        /// <param name="parameter">the trigger's parameter (not used)</param>
        protected override void Invoke(object parameter)
        {
            object target = Target;
            string propertyName = (string)GetValue(PropertyNameProperty);
            if (target == null || string.IsNullOrEmpty(propertyName))
            {
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(propertyName);
            if (property == null || !property.CanWrite)
            {
                throw new ArgumentException("No writable property " + propertyName + " on " + target.GetType().FullName + ".");
            }
            object value = GetValue(ValueProperty);
            if (value != null && !property.PropertyType.IsInstanceOfType(value))
            {
                TypeConverter converter = TypeDescriptor.GetConverter(property.PropertyType);
                if (converter.CanConvertFrom(value.GetType()))
                {
                    value = converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
                }
            }
            if ((bool)GetValue(IncrementProperty))
            {
                object current = property.GetValue(target, null);
                value = property.PropertyType == typeof(string)
                    ? (object)(Convert.ToString(current, CultureInfo.InvariantCulture) + Convert.ToString(value, CultureInfo.InvariantCulture))
                    : Convert.ChangeType(Convert.ToDouble(current, CultureInfo.InvariantCulture) + Convert.ToDouble(value, CultureInfo.InvariantCulture), property.PropertyType, CultureInfo.InvariantCulture);
            }
            property.SetValue(target, value, null);
        }
    }

    /// <summary>
    /// A ChangePropertyAction aimed at a data store's property.
    /// </summary>
    public class SetDataStoreValueAction : ChangePropertyAction
    {
    }
}
