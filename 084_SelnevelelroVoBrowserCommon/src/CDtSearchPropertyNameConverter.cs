using System;
using System.Globalization;
using System.Windows.Data;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Convert Class DtSearchPropertyName to CommonIndex
    ///
    /// </summary>
    public class CDtSearchPropertyNameConverter : IValueConverter
    {
        /// <summary>
        /// Converted to source value.
        /// Convert DtSearchPropertyName to CommonIndex
        /// </summary>
        /// <param name="i_value">Source value.</param>
        /// <param name="i_targetType">The type of the binding target property.</param>
        /// <param name="i_parameter">The converter parameter to use.</param>
        /// <param name="i_culture">The culture to use in the converter.</param>
        /// <returns>Target value.</returns>
        public object Convert(object i_value, Type i_targetType, object i_parameter,
            CultureInfo i_culture)
        {
            // A null or non-string value becomes an empty string, so the binding never shows the
            // raw object's text.
            string name = i_value as string;
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            // The match is an ordinal comparison against one localized property name. Only an
            // exact match is swapped for the other localized label, and every other name passes
            // through unchanged.
            if (name.Equals(CDtBrowserLocalizeData.Instance.GetProperty(
                "GL_PTY_0001_0006"), StringComparison.Ordinal))
            {
                return CDtBrowserLocalizeData.Instance.GetProperty(
                    "GL_PTY_0001_0052");
            }

            return name;
        }

        /// <summary>
        /// It doesn't use at this time
        /// </summary>
        /// <param name="i_value">The value that is produced by the binding target.</param>
        /// <param name="i_targetType">The type to convert to.</param>
        /// <param name="i_parameter">The converter parameter to use.</param>
        /// <param name="i_culture">The culture to use in the converter.</param>
        /// <returns>It doesn't use at this time</returns>
        public object ConvertBack(object i_value, Type i_targetType, object i_parameter,
            CultureInfo i_culture)
        {
            // One-way only: a two-way binding that writes back through this converter throws here.
            throw new NotSupportedException();
        }
    }
}
