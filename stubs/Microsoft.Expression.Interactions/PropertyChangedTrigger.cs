// Stand-in for the Blend SDK's Microsoft.Expression.Interactions assembly: PropertyChangedTrigger (fires when
// the value bound to Binding changes), DataTrigger (fires when that value then equals Value) and
// DataStoreChangedTrigger.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Interactivity;

namespace Microsoft.Expression.Interactivity.Core
{
    /// <summary>
    /// A trigger that fires when the value of Binding changes.
    /// </summary>
    public class PropertyChangedTrigger : TriggerBase<DependencyObject>
    {
        /// <summary>The watched value (usually bound).</summary>
        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register("Binding", typeof(object), typeof(PropertyChangedTrigger), new FrameworkPropertyMetadata(null, bindingChanged));

        /// <summary>The watched value (usually bound).</summary>
        public object Binding
        {
            get { return GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        /// <summary>
        /// Called when the watched value changes: runs the actions.
        /// </summary>
        /// <param name="args">the change</param>
        protected virtual void EvaluateBindingChange(object args)
        {
            InvokeActions(args);
        }

        /// <summary>Evaluates the change.</summary>
        private static void bindingChanged(DependencyObject i_obj, DependencyPropertyChangedEventArgs i_e)
        {
            ((PropertyChangedTrigger)i_obj).EvaluateBindingChange(i_e);
        }
    }

    /// <summary>
    /// A trigger that fires when the watched value, after a change of it or of Value, equals Value.
    /// </summary>
    public class DataTrigger : PropertyChangedTrigger
    {
        /// <summary>The value compared with the watched value.</summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(DataTrigger), new FrameworkPropertyMetadata(null, valueChanged));

        /// <summary>The value compared with the watched value.</summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Runs the actions when the watched value equals Value.
        /// </summary>
        /// <param name="args">the change</param>
        protected override void EvaluateBindingChange(object args)
        {
            object bindingValue = GetValue(BindingProperty);
            object value = GetValue(ValueProperty);
            if (bindingValue != null && value != null && !bindingValue.GetType().IsInstanceOfType(value))
            {
                TypeConverter converter = TypeDescriptor.GetConverter(bindingValue.GetType());
                if (converter.CanConvertFrom(value.GetType()))
                {
                    value = converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
                }
            }
            if (Equals(bindingValue, value))
            {
                InvokeActions(args);
            }
        }

        /// <summary>Evaluates the change.</summary>
        private static void valueChanged(DependencyObject i_obj, DependencyPropertyChangedEventArgs i_e)
        {
            ((DataTrigger)i_obj).EvaluateBindingChange(i_e);
        }
    }

    /// <summary>
    /// A PropertyChangedTrigger watching a data store's value.
    /// </summary>
    public class DataStoreChangedTrigger : PropertyChangedTrigger
    {
    }
}
