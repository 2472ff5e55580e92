using System;
using System.Globalization;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Device {
  using Convert = System.Convert;
  /// <summary>
  /// Booklet binding-direction key ordered by item value first, then orientation. The defaults are
  /// 0 and the vertical DtDmPaperOrient value.
  /// </summary>
  internal class CDtBookletBindDirectConvertKeyToAttribute : IComparable<CDtBookletBindDirectConvertKeyToAttribute> {
    public uint ItemValue {
      get;
      set;
    }

    public short OrientationValue {
      get;
      set;
    }

    /// <summary>
    /// Initializes a new instance of the CDtBookletBindDirectConvertKeyToAttribute class.
    /// </summary>
    public CDtBookletBindDirectConvertKeyToAttribute() {
      try {
        this.ItemValue = 0;
        // Convert throws OverflowException if the enum value exceeds short range, and the error is
        // logged and rethrown.
        this.OrientationValue = Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture);
      }
      catch (Exception lea) {
        CDtDefines.LOGGER.LogErrorException(lea);
        throw;
      }
    }

    #region IComparable<KeyToValue> Members

    /// <summary>
    /// Implementation of CompareTo of IComparable interface.
    /// </summary>
    /// <param name="i_other">A KeyToValue object to be compared.</param>
    /// <returns>Returns the result of comparison between itself and other KeyToValue object.</returns>
    public int CompareTo(CDtBookletBindDirectConvertKeyToAttribute i_other) {
      int ret = 0;

      // There is no try block here, and a null i_other throws NullReferenceException.
      if (this.ItemValue < i_other.ItemValue) {
        ret = -1;
      }
      else if (this.ItemValue > i_other.ItemValue) {
        ret = 1;
      }
      else {
        if (this.OrientationValue < i_other.OrientationValue) {
          ret = -1;
        }
        else if (this.OrientationValue > i_other.OrientationValue) {
          ret = 1;
        }
        else {
          ret = 0;
        }
      }
      return ret;
    }
    #endregion

    /// <summary>
    /// Overwride ToString().
    /// </summary>
    /// <returns>Returns the properties of this instance.</returns>
    public override string ToString() {
      FormattableString ret = $"{nameof(this.ItemValue)}: {this.ItemValue} {nameof(this.OrientationValue)}: {this.OrientationValue}";

      // Numbers are formatted with the current culture, unlike the invariant formatting in the
      // other keys.
      return ret.ToString(CultureInfo.CurrentCulture);
    }
  }
}
