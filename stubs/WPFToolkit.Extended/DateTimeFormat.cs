// Stand-in for the Extended WPF Toolkit (WPFToolkit.Extended assembly): the formats a DateTimePicker shows
// its value in. Written from the core's calls only.
namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// How a DateTimePicker shows its value.
    /// </summary>
    public enum DateTimeFormat
    {
        /// <summary>With the picker's FormatString.</summary>
        Custom,

        /// <summary>The culture's long time pattern ("T").</summary>
        LongTime,

        /// <summary>The culture's short date pattern ("d").</summary>
        ShortDate,

        /// <summary>The culture's short time pattern ("t").</summary>
        ShortTime,
    }
}
