using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// Convert un-boolean value to bool.
    /// </summary>
    public class CDtPdfAVersionToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Convert DtPdfAVersion to bool.
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture info.</param>
        /// <returns>UI check status.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed DtPdfAVersion is converted. Null, unset or any other type returns
            // Binding.DoNothing, so the check box keeps its current state.
            if ((value == null) || (value == DependencyProperty.UnsetValue) || (value.GetType() != typeof(DtPdfAVersion)))
            {
                return Binding.DoNothing;
            }

            // Only PdfA1a shows as checked. None and every other version show as unchecked.
            if (((DtPdfAVersion)value) == DtPdfAVersion.PdfA1a)
                return true;

            return false;
        }

        /// <summary>
        /// Convert back bool to DtPdfAVersion.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture info.</param>
        /// <returns>DtPdfAVersion type.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a bool, because the cast below throws for any other non-null type.
            if ((value == null) || (value == DependencyProperty.UnsetValue))
            {
                return Binding.DoNothing;
            }

            // Unchecking always writes None, so a version other than PdfA1a does not survive a
            // check and uncheck round trip.
            if ((bool)value == true)
                return DtPdfAVersion.PdfA1a;

            return DtPdfAVersion.None;
        }
    }
}
