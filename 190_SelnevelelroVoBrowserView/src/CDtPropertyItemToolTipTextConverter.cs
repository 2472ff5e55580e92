/*
 * Turns a property row's CDtItemPropertyInfo into the tooltip text of a one-way WPF binding.
 * Convert walks a fixed chain of checks and returns at the first match: pending acquisition, sort
 * selection boxes, booleans, dates, file size, file extension, extension properties, and finally a
 * plain string form. Localized texts are looked up by key in CDtBrowserLocalizeData, and all
 * formatting uses the current thread culture, not the culture argument.
 * CDtPropertyItemToolTipVisibilityConverter mirrors most of these branches, so a change here
 * usually needs a matching change there.
 */
using System;
using System.Threading;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Tool tip text converter of properties.
    /// </summary>
    public class CDtPropertyItemToolTipTextConverter : IValueConverter
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPropertyItemToolTipTextConverter"/> class.
        /// </summary>
        internal CDtPropertyItemToolTipTextConverter()
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Convert the value of properties.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The string value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A missing or unset binding source gives an empty tooltip rather than an exception.
            if (value == null)
            {
                // null value.
                return string.Empty;
            }

            // Any other bound type also yields empty text, because the as-cast gives null for it.
            CDtItemPropertyInfo itemPropertyInfo = value as CDtItemPropertyInfo;

            if (itemPropertyInfo == null)
            {
                return string.Empty;
            }

            // Checks run in order and the first match wins. A pending value of an extension
            // property or of the summary item shows the in-acquisition text before any
            // type-specific formatting.
            if (!itemPropertyInfo.IsCompletedAcquisition)
            {
                // Only pending values whose property kind is the extension kind return early here;
                // other pending values fall through to the checks below.
                if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(itemPropertyInfo.ItemProperty.ItemProprtyTypeELROVO))
                {
                    // In the acquisition.
                    return CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0043");
                }
            }

            // A pending summary value shows the in-acquisition text whatever its kind, because
            // this check does not look at the property kind.
            if (!itemPropertyInfo.IsCompletedAcquisition && ("Selnevel.elroVo.Summary".Equals(itemPropertyInfo.ItemProperty.Item)))
            {
                return CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0043");
            }

            // The kind of row and the declared Format type must both match; a DtViewItemInfoType
            // value in any other kind of row falls to the later branches.
            if (itemPropertyInfo.DisplayItemType == DtDisplayItemType.SelectionBox && typeof(DtViewItemInfoType).Equals(itemPropertyInfo.ItemProperty.Format))
            {
                // The cast unboxes the value directly, so the value must be a boxed
                // DtViewItemInfoType whenever Format names that type.
                DtViewItemInfoType viewInfoType = (DtViewItemInfoType)itemPropertyInfo.ItemProperty.Value;

                if (DtViewItemInfoType.Views.Equals(viewInfoType))
                {
                    // Sort <Views>
                    return CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0085");
                }
                else if (DtViewItemInfoType.ViewsFiles.Equals(viewInfoType))
                {
                    // Sort <Views>, <Files>
                    return CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0086");
                }
                else
                {
                    // Sort settings other than Views and ViewsFiles have no tooltip.
                    return string.Empty;
                }
            }
            else if (typeof(bool).Equals(itemPropertyInfo.ItemProperty.Format))
            {
                // Casting to bool? lets a null value through as an empty nullable instead of
                // failing on unboxing.
                bool? nullableBoolValue = (bool?)itemPropertyInfo.ItemProperty.Value;

                if (!nullableBoolValue.HasValue)
                {
                    // A null boolean gives a null tooltip once acquisition has completed, and the
                    // in-acquisition text while it is still pending.
                    return itemPropertyInfo.IsCompletedAcquisition ? null : CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0043");
                }
                else if (true.Equals(nullableBoolValue.Value))
                {
                    // true value.
                    return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0015");
                }
                else
                {
                    // false value.
                    return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0016");
                }
            }
            else if (itemPropertyInfo.ItemProperty.Value is DateTime)
            {
                // DateTime value.
                DateTime dt = (DateTime)itemPropertyInfo.ItemProperty.Value;

                // Both date paths convert the stored value to local time before formatting, so the
                // value is treated as universal or unspecified time.
                if (itemPropertyInfo.ItemProperty.DateOnly)
                {
                    // The standard "d" pattern gives the short date of the current culture, with
                    // no time part.
                    return CDtBrowserConvertUtility.ParseToString(dt.ToLocalTime(), "d", Thread.CurrentThread.CurrentCulture);
                }
                else
                {
                    // Milliseconds are rounded by RoundDateTimeMillisecond before the local
                    // conversion; the empty format string leaves the pattern to ParseToString.
                    return CDtBrowserConvertUtility.ParseToString(CDtBrowserConvertUtility.RoundDateTimeMillisecond(dt).ToLocalTime(), string.Empty, Thread.CurrentThread.CurrentCulture);
                }
            }
            else if ("Selnevel.elroVo.FileSize".Equals(itemPropertyInfo.ItemProperty.Item) && typeof(long).Equals(itemPropertyInfo.ItemProperty.Format))
            {
                // Long value.
                if (itemPropertyInfo.ItemProperty.Value == null)
                {
                    return string.Empty;
                }
                else
                {
                    // long.MinValue serves as the marker for a size that cannot be shown, and it
                    // is honoured only for FOLDER and DynamicProperty rows; in any other row it is
                    // formatted like a normal number.
                    if (itemPropertyInfo.DisplayItemType == DtDisplayItemType.FOLDER
                        || itemPropertyInfo.DisplayItemType == DtDisplayItemType.DynamicProperty)
                    {
                        // invalid size in case of system root, logical root or share root.
                        if (itemPropertyInfo.ItemProperty.Value.Equals(long.MinValue))
                        {
                            return string.Empty;
                        }
                    }

                    // Not null.
                    long sizeValue = System.Convert.ToInt64(itemPropertyInfo.ItemProperty.Value, Thread.CurrentThread.CurrentCulture);

                    // The size is formatted with "N" and the number format info from
                    // CDtBrowserUtility, so it gets group separators. That text fills the
                    // GL_PTY_0001_0029 template, and the result passes through string.Format once
                    // more under the thread culture.
                    return string.Format(Thread.CurrentThread.CurrentCulture, CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0029", sizeValue.ToString("N", CDtBrowserUtility.GetNumberFormatInfo())));
                }
            }
            else if ("Selnevel.elroVo.FileExtension".Equals(itemPropertyInfo.ItemProperty.Item))
            {
                // File extension.
                string extText = (string)itemPropertyInfo.ItemProperty.Value;

                // Null and empty extensions both enter this branch; which label appears depends on
                // the kind of row and on which of the two it is.
                if (string.IsNullOrEmpty(extText))
                {
                    // Folder doesn't have extension.
                    DtDisplayItemType displayItemType = itemPropertyInfo.DisplayItemType;

                    // For files and search hits, a null value means no data (empty tooltip), while
                    // an empty string means the file has no extension and shows the
                    // GL_FLV_0012_0014 label.
                    if (displayItemType == DtDisplayItemType.File
                        || displayItemType == DtDisplayItemType.SearchItem)
                    {
                        // No-extension file exist.
                        if (itemPropertyInfo.ItemProperty.Value == null)
                        {
                            return string.Empty;
                        }
                        else
                        {
                            return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0014");
                        }
                    }
                    else if (displayItemType == DtDisplayItemType.ClosedFolder)
                    {
                        // A closed folder shows the GL_FLV_0012_0013 label in place of an
                        // extension.
                        return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0013");
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    // A non-empty extension is shown exactly as stored.
                    return extText;
                }
            }
            else if (itemPropertyInfo.ItemProperty.Format.Equals(typeof(CDtItemExtensionProperty)))
            {
                // Only numeric and choice extension properties produce text. The numeric value
                // (stored with invariant separators) goes through culture conversion; the choice
                // text is converted as it is.
                CDtItemExtensionProperty expandProperty = itemPropertyInfo.ItemProperty.Value as CDtItemExtensionProperty;
                // A missing extension object, or any property type besides CCabDecimal and
                // CCabChoice, gives empty text.
                if (expandProperty != null && expandProperty.PropertyType == DtExtensionPropertyType.CCabDecimal)
                {
                    return CDtBrowserConvertUtility.ParseToCurrentCulture(expandProperty.Value as string);
                }
                else if (expandProperty != null && expandProperty.PropertyType == DtExtensionPropertyType.CCabChoice)
                {
                    return System.Convert.ToString(expandProperty.Value, Thread.CurrentThread.CurrentCulture);
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                // Every other value is shown through Convert.ToString with the thread culture; a
                // null value gives an empty string.
                return System.Convert.ToString(itemPropertyInfo.ItemProperty.Value, Thread.CurrentThread.CurrentCulture);
            }
        }

        /// <summary>
        /// Convert back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Not supported.</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Tooltip text is display-only, so converting back is rejected.
            throw new System.NotSupportedException();
        }

        #endregion Public Methods
    }
}
