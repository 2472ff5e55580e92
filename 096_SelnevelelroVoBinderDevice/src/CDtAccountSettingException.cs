using System;
using System.Globalization;

using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Device {
  /// <summary>
  /// Account setting exception class.
  /// </summary>
  [Serializable]
  [CLSCompliant(false)]
  public class CDtAccountSettingException : CIwException {
    /// <summary>
    /// Initializes a new instance of the CDtAccountSettingException class.
    /// </summary>
    /// <param name="i_message">The message that describes the error.</param>
    /// <param name="i_verifyAccountErrorCode">Return the error code if account infomation is invalid.</param>
    public CDtAccountSettingException(string i_message, int i_verifyAccountErrorCode)
        : base(i_message, "BDV", i_verifyAccountErrorCode) {
    }

    /// <summary>
    /// ToString
    /// </summary>
    /// <returns>Return exception ID of iW and error message.</returns>
    public override string ToString() {
      // This only adds a "Base: " prefix. The message, the "BDV" identifier and the verify error
      // code go to CIwException in the constructor.
      return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
    }
  }
}
