using System.Windows;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Type for event handler for DtCleanup event.
    /// </summary>
    public class DtCleanupEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DtCleanupEventArgs" /> class.
        /// </summary>
        /// <param name="value">value passed.</param>
        public DtCleanupEventArgs(object value)
            : base(CDtVirtualizingTilePanel.CleanupEvent)
        {
            // These args always route as CDtVirtualizingTilePanel.CleanupEvent, and Value is
            // stored as given, null included.
            this.Value = value;
        }

        /// <summary>
        /// Gets the cleaned up child's binding context object.
        /// </summary>
        public object Value { get; private set; }
    }
}
