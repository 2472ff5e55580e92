using System;
using System.Globalization;
using System.Reflection;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder
{
  /// <summary>
  /// Printing Parameters
  /// </summary>
  [Serializable]
  public class CDtPrintInfo
  {
    #region private

    /// <summary>
    /// Printer name
    /// </summary>
    private string _printerName = null;

    /// <summary>
    /// Print mode
    /// </summary>
    private DtPrintMode _printMode = DtPrintMode.ApplicationMode;

    /// <summary>
    /// Driver type
    /// </summary>
    private DtDriverType _driverType = DtDriverType.NO_TYPE;

    /// <summary>
    /// Driver name
    /// </summary>
    private string _driverName = null;

    #endregion


    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public CDtPrintInfo()
    {
      // The names start as empty strings rather than null, so ToString and callers see empty text
      // until a value is set. The print mode defaults to ApplicationMode and the driver type to NO_TYPE.
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(string.Format(CultureInfo.CurrentCulture, "{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), null);

        PrinterName = string.Empty;
        PrintMode = DtPrintMode.ApplicationMode;
        DriverType = DtDriverType.NO_TYPE;
        DriverName = string.Empty;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(string.Format(CultureInfo.CurrentCulture, "{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), null);
      }
    }
    #endregion

    #region override method

    /// <summary>
    /// Override method that returns string
    /// </summary>
    /// <returns>String of variable</returns>
    public override string ToString()
    {
      return string.Format(CultureInfo.CurrentCulture, "PrinterName: {0} PrintMode: {1} DriverType: {2} DriverName: {3}", this.PrinterName, this.PrintMode, this.DriverType, this.DriverName);
    }

    #endregion

    #region Properites

    /// <summary>
    /// Gets or sets the printer name
    /// </summary>
    /// <value>The printer name.</value>
    public string PrinterName
    {
      get { return _printerName; }
      // Any value, including null, is stored as given; only the constructor guarantees an empty
      // default.
      set { _printerName = value; }
    }

    /// <summary>
    /// Gets or sets the mode of print
    /// </summary>
    public DtPrintMode PrintMode
    {
      get { return _printMode; }
      // Stored without checking; this is the mode the attribute converters judge print settings
      // against.
      set { _printMode = value; }
    }

    /// <summary>
    /// Gets or sets the driver type.
    /// </summary>
    /// <value>The type of the driver.</value>
    public DtDriverType DriverType
    {
      get { return _driverType; }
      set { _driverType = value; }
    }

    /// <summary>
    /// Gets or sets the driver name.
    /// </summary>
    /// <value>The driver name.</value>
    public string DriverName
    {
      get { return _driverName; }
      set { _driverName = value; }
    }

    #endregion
  }
}
