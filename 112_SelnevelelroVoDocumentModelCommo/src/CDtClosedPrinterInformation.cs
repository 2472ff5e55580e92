using System.Drawing.Printing;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <Summary>
    /// Manage the information of closed job printer
    /// </Summary>
    public class CDtClosedPrinterInformation
    {
        /// <summary>
        /// Gets printer name
        /// </summary>
        public string PrinterName { get; set; }
        /// <summary>
        /// Gets driver name
        /// </summary>
        public string DriverName { get; set; }
        /// <summary>
        /// Gets driver type
        /// </summary>
        public DtDeviceDriverType DriverType { get; set; }


        /// <summary>
        /// Initializes a new instance of the CDtClosedPrinterInformation class.
        /// </summary>
        public CDtClosedPrinterInformation()
        {
            // A new instance holds empty names rather than null, and DriverType None until the
            // caller sets the properties.
            PrinterName = string.Empty;
            DriverName = string.Empty;
            DriverType = DtDeviceDriverType.None;
        }

        /// <summary>
        /// The method is to view this object's inner info
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder returnValue = new StringBuilder();

            // base here is object, so this starts the text with the class's full type name, e.g.
            // "Base: Selnevel.elroVo.DocumentModel.Common.CDtClosedPrinterInformation".
            returnValue.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            returnValue.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PrinterName: {0}", this.PrinterName);
            returnValue.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", DriverName: {0}", this.DriverName);
            // The enum value is written by its member name, e.g. "None".
            returnValue.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", DriverType: {0}", this.DriverType);
            
            return returnValue.ToString();
        }

    }
}
