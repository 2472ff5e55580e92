/*
 * Picks the ribbon image for the search pin: the on image when the bound value is a true bool, and
 * the off image in every other case.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Convert between DT close search image source and boolean value.
    /// </summary>
    public class CDtSearchPinImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Both file names go through CDtBrowserImageUtility.CreateRibbonImageSource, which builds
        /// the image source from them.
        /// </summary>
        private const string SEARCH_FRONT_ON_IMAGE_S = "search_front_on-s.png";
        private const string SEARCH_FRONT_OFF_IMAGE_S = "search_front_off-s.png";

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as-cast turns null or any non-bool value into an empty bool?.
            bool? isVisible = value as bool?;

            // Only an actual true shows the on image; null, false and values of other types all
            // show off.
            if (isVisible.HasValue && isVisible.Value)
            {
                return CDtBrowserImageUtility.CreateRibbonImageSource(SEARCH_FRONT_ON_IMAGE_S);
            }
            else
            {
                return CDtBrowserImageUtility.CreateRibbonImageSource(SEARCH_FRONT_OFF_IMAGE_S);
            }
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning DoNothing leaves the bound source unchanged instead of throwing when the
            // image changes.
            return System.Windows.Data.Binding.DoNothing;
        }
    }
}
