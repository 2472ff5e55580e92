using System;
using System.Globalization;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Device {
  using Convert = System.Convert;
  /// <summary>
  /// Sort key that pairs a binding-location attribute value with a paper orientation. The attribute
  /// is compared first, then the orientation.
  /// </summary>
  internal class CDtBindingLocationConvertKeyToItem : IComparable<CDtBindingLocationConvertKeyToItem> {
    private int _attributeValue;
    private int _paperOrient;

    /// <summary>
    /// Initializes a new instance of the CDtBindingLocationConvertKeyToItem class.
    /// </summary>
    public CDtBindingLocationConvertKeyToItem() {
      try {
        // The defaults are DtBindingLocation2324 and the vertical DtPaperOrient value, not the
        // DtDmPaperOrient used by the attribute keys. A value outside the target range makes
        // Convert throw OverflowException, which is logged and rethrown.
        this._attributeValue = Convert.ToInt32(DtBindingLocation.DtBindingLocation2324, CultureInfo.InvariantCulture);
        // The Int16 result widens into the int field, so only values within short range pass here.
        this._paperOrient = Convert.ToInt16(DtPaperOrient.Portrait, CultureInfo.InvariantCulture);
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
    public int CompareTo(CDtBindingLocationConvertKeyToItem i_other) {
      int ret = 0;

      try {
        // A null i_other throws NullReferenceException. Example: attribute 5 with orientation 2
        // sorts before attribute 6 with orientation 0, and equal attributes fall back to
        // orientation.
        if (this._attributeValue < i_other.AttributeValue) {
          ret = -1;
        }
        else if (this._attributeValue > i_other.AttributeValue) {
          ret = 1;
        }
        else {
          if (this._paperOrient < i_other.PaperOrient) {
            ret = -1;
          }
          else if (this._paperOrient > i_other.PaperOrient) {
            ret = 1;
          }
          else {
            ret = 0;
          }
        }
      }
      finally {
      }

      return ret;
    }
    #endregion

    /// <summary>
    /// Overwride ToString().
    /// </summary>
    /// <returns>Returns the properties of this instance.</returns>
    public override string ToString() {
      string ret = null;

      ret = string.Format(NumberFormatInfo.InvariantInfo, "_attributeValue: {0} _paperOrient: {1}",
          this._attributeValue, this._paperOrient);

      return ret;
    }


    /// <summary>
    /// Getter/Setter of _attributeValue.
    /// </summary>
    public int AttributeValue {
      get {
        return this._attributeValue;
      }
      set {
        this._attributeValue = value;
      }
    }

    /// <summary>
    /// Getter/Setter of _paperOrient.
    /// </summary>
    public int PaperOrient {
      get {
        return this._paperOrient;
      }
      set {
        this._paperOrient = value;
      }
    }
  }
}
