using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// This class is an argument class for a change of a printer's device capabilities.
    /// </summary>
    public class CDtDeviceCapabilitiesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance for the printer whose capabilities changed.
        /// </summary>
        /// <param name="i_printerName">The printer name</param>
        public CDtDeviceCapabilitiesChangedEventArgs(string i_printerName)
        {
            this.PrinterName = i_printerName;
        }

        /// <summary>
        /// Gets the name of the printer whose capabilities changed
        /// </summary>
        public string PrinterName { get; private set; }
    }
}
