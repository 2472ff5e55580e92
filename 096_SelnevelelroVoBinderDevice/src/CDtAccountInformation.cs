using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Device {
  /// <summary>
  /// Account information
  /// Has "use" account setting/from config
  /// </summary>
  public class CDtAccountInformation {

    /// <summary>
    /// Constructor
    /// </summary>
    public CDtAccountInformation() {
      // Defaults leave accounting off with no password registered, but confirmation and
      // black-and-white-only output on. The ID and password start as empty strings, not null.
      try {
        CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
        this.IsAccountSetting = false;
        this.IsRegistPassword = false;
        this.IsConfirmAccountSetting = true;
        this.IsAccountBwPrint = true;
        this.AccountID = string.Empty;
        this.PassWord = string.Empty;
      }
      finally {
        // This is in finally, so the end entry is logged even when a step above throws.
        CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
      }
    }

    /// <summary>
    /// ToString
    /// </summary>
    /// <returns>Return the value of this object.</returns>
    public override string ToString() {
      // Slots 4 and 5 always receive empty strings, so the ID and password never appear in this
      // text.
      return string.Format(CultureInfo.CurrentCulture, "Base: {0} "
          + "IsAccountSetting: {1} IsRegistPassword: {2} IsAccountBwPrint: {3} "
          + "AccountID: {4} PassWord: {5}", base.ToString(),
          this.IsAccountSetting, this.IsRegistPassword, this.IsAccountBwPrint,
          string.Empty, string.Empty);
    }

    /// <summary>
    /// Whether to enable Account feature
    /// </summary>
    public bool IsAccountSetting {
      get;
      // Setters are internal, so only this assembly can change what callers read.
      internal set;
    }

    /// <summary>
    /// Whether to enable Account password
    /// </summary>
    public bool IsRegistPassword {
      get;
      internal set;
    }

    /// <summary>
    /// Whether to enable device account setting confirm
    /// </summary>
    public bool IsConfirmAccountSetting {
      get;
      internal set;
    }

    /// <summary>
    /// Whether to enable "Black and white only output for accounting units"
    /// </summary>
    public bool IsAccountBwPrint {
      get;
      internal set;
    }

    /// <summary>
    /// Account information for authentication (ID)
    /// </summary>
    public string AccountID {
      get;
      internal set;
    }

    /// <summary>
    /// Account information for authentication (Password)
    /// </summary>
    public string PassWord {
      get;
      internal set;
    }
  }
}
