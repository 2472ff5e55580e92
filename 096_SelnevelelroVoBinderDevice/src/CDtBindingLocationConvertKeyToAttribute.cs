using System;
using System.Globalization;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Device {
  using Convert = System.Convert;
  /// <summary>
  /// Sort key that pairs an item value with a paper orientation. Keys are ordered by item value
  /// first and orientation second.
  /// </summary>
  internal class CDtBindingLocationConvertKeyToAttribute : IComparable<CDtBindingLocationConvertKeyToAttribute> {
    private uint _itemValue;
    private short _orientation;

    /// <summary>
    /// Initializes a new instance of the CDtBindingLocationConvertKeyToAttribute class.
    /// </summary>
    public CDtBindingLocationConvertKeyToAttribute() {
      try {
        this._itemValue = 0;
        // Orientation defaults to the vertical DtDmPaperOrient value. Convert throws
        // OverflowException if that value does not fit a short, and the error is logged before
        // being rethrown.
        this._orientation = Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture);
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
    public int CompareTo(CDtBindingLocationConvertKeyToAttribute i_other) {
      int ret = 0;

      try {
        // A null i_other throws NullReferenceException. Example: (2, 1) sorts before (3, 0)
        // because the item value decides first, and (3, 0) sorts before (3, 1) on orientation.
        if (this._itemValue < i_other.ItemValue) {
          ret = -1;
        }
        else if (this._itemValue > i_other.ItemValue) {
          ret = 1;
        }
        else {
          if (this._orientation < i_other.Orientation) {
            ret = -1;
          }
          else if (this._orientation > i_other.Orientation) {
            ret = 1;
          }
          else {
            ret = 0;
          }
        }
      }
      finally {
      }

      // The result is always -1, 0 or 1, never a raw difference.
      return ret;
    }
    #endregion

    /// <summary>
    /// Overwride ToString().
    /// </summary>
    /// <returns>Returns the properties of this instance.</returns>
    public override string ToString() {
      string ret = null;

      ret = string.Format(NumberFormatInfo.InvariantInfo, "_itemValue: {0} _paperOrient: {1}",
          this._itemValue, this._orientation);

      return ret;
    }


    /// <summary>
    /// Getter/Setter of _itemValue.
    /// </summary>
    public uint ItemValue {
      get {
        return this._itemValue;
      }
      set {
        this._itemValue = value;
      }
    }

    /// <summary>
    /// Getter/Setter of _orientation.
    /// </summary>
    public short Orientation {
      get {
        return this._orientation;
      }
      set {
        this._orientation = value;
      }
    }
  }
}
