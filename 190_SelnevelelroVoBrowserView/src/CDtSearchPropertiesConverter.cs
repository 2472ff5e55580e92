/*
 * Builds the property list offered for a search from three bound values: the full property
 * collection, the search target, and the browser type. Convert makes a new ObservableCollection on
 * each call and filters by target using the DtPropertyOwner flag of each property. A search
 * browser with no properties gets one placeholder entry. Conversion back is unsupported.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Converters matching search target and properties
    /// </summary>
    public class CDtSearchPropertiesConverter : IMultiValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding must supply exactly three values; any other count is a setup error and
            // throws.
            if (null == values || 3 != values.Length)
            {
                throw new System.NotSupportedException();
            }

            // The value order is fixed: [0] properties, [1] search target, [2] browser type. A
            // wrong type at any position becomes null through the as-casts.
            Collection<CDtItemProperty> properties = values[0] as Collection<CDtItemProperty>;

            DtSearchItemType? searchTarget = values[1] as DtSearchItemType?;

            DtBrowserType? browserType = values[2] as DtBrowserType?;

            ObservableCollection<CDtItemProperty> searchProperties = new ObservableCollection<CDtItemProperty>();

            // If any input is missing or of the wrong type, the binding target keeps its current
            // list.
            if (null == properties || !searchTarget.HasValue || !browserType.HasValue)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            // An empty property set in the search browser gets a single placeholder whose only
            // value is its localized display name, so the list is not blank.
            if (DtBrowserType.Search == browserType && 0 == properties.Count)
            {
                CDtItemProperty itemPropertyName = new CDtItemProperty();
                itemPropertyName.DisplayName = CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0015");
                searchProperties.Add(itemPropertyName);
            }

            // Source order is kept; each property is added at most once, since the target branches
            // exclude one another.
            foreach (CDtItemProperty ip in properties)
            {
                // The All target takes every property with no owner check.
                if (DtSearchItemType.All == searchTarget)
                {
                    searchProperties.Add(ip);
                }
                else if (DtSearchItemType.Folder == searchTarget && (ip.Owner & DtPropertyOwner.FOLDER) == DtPropertyOwner.FOLDER)
                {
                    // Folder searches drop properties whose display name equals either of two
                    // localized names, compared ordinally so only exact matches are dropped.
                    if (!ip.DisplayName.Equals(CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0006"), StringComparison.Ordinal) &&
                        !ip.DisplayName.Equals(CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0052"), StringComparison.Ordinal))
                    {
                        searchProperties.Add(ip);
                    }
                }
                else if (DtSearchItemType.File == searchTarget && (ip.Owner & DtPropertyOwner.FILE) == DtPropertyOwner.FILE)
                {
                    // File searches keep each property whose owner flags include FILE.
                    searchProperties.Add(ip);
                }
            }

            // A target other than All, Folder or File leaves only the placeholder, if one was
            // added.
            return searchProperties;
        }

        /// <inheritdoc/>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The filtered list is display-only, so converting back throws.
            throw new System.NotSupportedException();
        }
    }
}
