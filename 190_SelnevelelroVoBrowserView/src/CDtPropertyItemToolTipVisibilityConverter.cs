/*
 * Decides whether a property row's tooltip is Visible or Collapsed, and returns Collapsed wherever
 * the text converter for the same row would give empty or null text. Convert checks the same
 * CDtItemPropertyInfo fields in nearly the same order as CDtPropertyItemToolTipTextConverter and
 * returns at the first match. The plain string branch comes before the file-size branch here, and
 * the last branch shows the tooltip for any non-null value. Conversion back is unsupported.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Tool tip visibility converter of properties.
    /// </summary>
    public class CDtPropertyItemToolTipVisibilityConverter : IValueConverter
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPropertyItemToolTipVisibilityConverter"/> class.
        /// </summary>
        internal CDtPropertyItemToolTipVisibilityConverter()
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Convert the visibility of properties.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The visibility of ToolTip.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // No bound row means no tooltip.
            if (value == null)
            {
                // null value.
                return Visibility.Collapsed;
            }

            // Values that are not CDtItemPropertyInfo are collapsed, matching the empty text the
            // text converter returns for them.
            CDtItemPropertyInfo itemPropertyInfo = value as CDtItemPropertyInfo;

            if (itemPropertyInfo == null)
            {
                return Visibility.Collapsed;
            }

            // Keep these branches in step with CDtPropertyItemToolTipTextConverter. A pending
            // extension property or summary value shows the tooltip, matching the in-acquisition text
            // there.
            if (!itemPropertyInfo.IsCompletedAcquisition)
            {
                // Only pending extension properties return here; other pending values go on to the
                // type checks below.
                if (DtItemProprtyType.EXTENSION_ITEM_PROPERTY.Equals(itemPropertyInfo.ItemProperty.ItemProprtyTypeELROVO))
                {
                    // In the acquisition.
                    return Visibility.Visible;
                }
            }

            // A pending summary value is shown whatever its property kind.
            if (!itemPropertyInfo.IsCompletedAcquisition && ("Selnevel.elroVo.Summary".Equals(itemPropertyInfo.ItemProperty.Item)))
            {
                return Visibility.Visible;
            }

            // This needs both a selection-box row and a Format of DtViewItemInfoType, the same
            // condition the text converter uses to pick the sort labels.
            if (itemPropertyInfo.DisplayItemType == DtDisplayItemType.SelectionBox && typeof(DtViewItemInfoType).Equals(itemPropertyInfo.ItemProperty.Format))
            {
                // This is a direct unboxing cast, so the value must really be a
                // DtViewItemInfoType.
                DtViewItemInfoType viewInfoType = (DtViewItemInfoType)itemPropertyInfo.ItemProperty.Value;

                // Exactly these two sort values have localized text, so only they are shown.
                if (DtViewItemInfoType.Views.Equals(viewInfoType)
                    || DtViewItemInfoType.ViewsFiles.Equals(viewInfoType))
                {
                    // Sort <Views> or <Views, Files>
                    return Visibility.Visible;
                }
                else
                {
                    // Any other sort value has empty text and is hidden.
                    return Visibility.Collapsed;
                }
            }
            else if (typeof(bool).Equals(itemPropertyInfo.ItemProperty.Format))
            {
                // The nullable cast accepts a null value; a null boolean is collapsed here even
                // when acquisition is still pending.
                bool? nullableBoolValue = (bool?)itemPropertyInfo.ItemProperty.Value;

                if (!nullableBoolValue.HasValue)
                {
                    // null bool value.
                    return Visibility.Collapsed;
                }
                else
                {
                    // Both true and false have a localized label, so any set boolean is shown.
                    return Visibility.Visible;
                }
            }
            else if (itemPropertyInfo.ItemProperty.Value is DateTime)
            {
                // DateTime value.
                return Visibility.Visible;
            }
            else if ("Selnevel.elroVo.FileExtension".Equals(itemPropertyInfo.ItemProperty.Item))
            {
                // File extension.
                string extText = (string)itemPropertyInfo.ItemProperty.Value;

                // Null and empty extensions share this branch, but only some kinds of row then
                // show a label.
                if (string.IsNullOrEmpty(extText))
                {
                    // Folder doesn't have extension.
                    DtDisplayItemType displayItemType = itemPropertyInfo.DisplayItemType;

                    // A file or search hit shows its no-extension label only when the value is an
                    // empty string; a null value is hidden.
                    if (displayItemType == DtDisplayItemType.File
                        || displayItemType == DtDisplayItemType.SearchItem)
                    {
                        // No-extension file exist.
                        if (itemPropertyInfo.ItemProperty.Value == null)
                        {
                            return Visibility.Collapsed;
                        }
                        else
                        {
                            return Visibility.Visible;
                        }
                    }
                    else if (displayItemType == DtDisplayItemType.ClosedFolder)
                    {
                        // A closed folder always has a folder label to show.
                        return Visibility.Visible;
                    }
                    else
                    {
                        // Other kinds of row with no extension have no tooltip.
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    // A non-empty extension is shown as it is.
                    return Visibility.Visible;
                }
            }
            else if (itemPropertyInfo.ItemProperty.Value is string)
            {
                // String value.
                string stringValue = (string)itemPropertyInfo.ItemProperty.Value;

                // Empty string values are hidden. Because this branch comes before the file-size
                // check, a string-typed size also ends here.
                if (string.IsNullOrEmpty(stringValue))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            else if ("Selnevel.elroVo.FileSize".Equals(itemPropertyInfo.ItemProperty.Item))
            {
                // Long value.
                long? sizeValue = (long?)itemPropertyInfo.ItemProperty.Value;
                // A null size is hidden; the cast to long? unboxes a boxed long, or gives null for
                // a null value.
                if (!sizeValue.HasValue)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    // The long.MinValue marker hides the size only for FOLDER and DynamicProperty
                    // rows, in step with the text converter.
                    if (itemPropertyInfo.DisplayItemType == DtDisplayItemType.FOLDER
                        || itemPropertyInfo.DisplayItemType == DtDisplayItemType.DynamicProperty)
                    {
                        // invalid size in case of system root, logical root or share root.
                        if (sizeValue.Equals(long.MinValue))
                        {
                            // This matches the empty text given for a folder or dynamic-property
                            // size set to long.MinValue.
                            return Visibility.Collapsed;
                        }
                    }

                    // Every other size has formatted text and is shown.
                    return Visibility.Visible;
                }
            }
            else if (itemPropertyInfo.ItemProperty.Format.Equals(typeof(CDtItemExtensionProperty)))
            {
                // The as-cast gives null for a missing or mismatched value, and that falls through
                // to Collapsed.
                CDtItemExtensionProperty expandProperty = itemPropertyInfo.ItemProperty.Value as CDtItemExtensionProperty;
                if (expandProperty != null)
                {
                    // Both numeric and choice extension properties show only when their value is a
                    // non-empty string.
                    if (expandProperty.PropertyType == DtExtensionPropertyType.CCabDecimal && !string.IsNullOrEmpty(expandProperty.Value as string))
                    {
                        // A numeric extension value is shown only when it is a non-empty string.
                        return Visibility.Visible;
                    }
                    else if (expandProperty.PropertyType == DtExtensionPropertyType.CCabChoice && !string.IsNullOrEmpty(expandProperty.Value as string))
                    {
                        // A choice extension value follows the same non-empty string rule.
                        return Visibility.Visible;
                    }
                }

                // Missing values, other property types and empty values all hide the tooltip.
                return Visibility.Collapsed;
            }
            else
            {
                // In the fallback, any non-null value counts as having text; the text converter
                // turns it into a string with Convert.ToString.
                if (itemPropertyInfo.ItemProperty.Value == null)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    // Non-null fallback values are shown even if their string form is empty.
                    return Visibility.Visible;
                }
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
            // Visibility cannot be mapped back to a property, so this binding is one-way.
            throw new System.NotSupportedException();
        }

        #endregion Public Methods
    }
}
