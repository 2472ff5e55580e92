// Stand-in for the Extended WPF Toolkit (WPFToolkit.Extended assembly): the time part of a DateTimePicker's
// popup. It has no face of its own; it holds the picker's value, which the core hides or shows.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// The time part of a DateTimePicker's popup.
    /// </summary>
    public class TimePicker : Control
    {
        /// <summary>The date and time shown.</summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(TimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The date and time shown, or null.
        /// </summary>
        public DateTime? Value
        {
            get { return (DateTime?)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }
    }
}
