/*
 * Enables a ribbon split button only when its stamp list has something to choose. Convert needs
 * the list, an integer index and a button type string. It returns false for missing or unset
 * input, a non-positive index, or any button type other than "Annotation"; otherwise it checks the
 * list's element type. ConvertBack returns three UnsetValue entries.
 */
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
    /// <summary>
    /// CDtRibbonSplitButtonIsEnabledConverter
    /// Class
    /// </summary>
    public class CDtRibbonSplitButtonIsEnabledConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="i_values">values</param>
        /// <param name="i_targetType">targetType</param>
        /// <param name="i_parameter">parameter</param>
        /// <param name="i_culture">culture</param>
        /// <returns>object</returns>
        public object Convert(object[] i_values, Type i_targetType, object i_parameter, System.Globalization.CultureInfo i_culture)
        {
            if (i_values == null || i_values.Length < 3)
            {
                return false;
            }
            else if (i_values[0] == null || i_values[1] == null)
            {
                return false;
            }
            else if (i_values[0] == DependencyProperty.UnsetValue ||
                     i_values[1] == DependencyProperty.UnsetValue ||
                     i_values[2] == DependencyProperty.UnsetValue)
            {
                return false;
            }

            ICollection stampList = i_values[0] as ICollection;
            // The cast expects a boxed int. An index of 0 or below disables the button, as does a
            // first value that is not an ICollection.
            int stampIndex = (int)i_values[1];

            if (stampList == null || stampIndex <= 0)
            {
                return false;
            }

            string btnType = i_values[2] as string;
            // The comparison is ordinal, so any difference in case disables the button.
            if (!String.Equals(btnType, "Annotation", StringComparison.Ordinal))
            {
                return false;
            }

            bool isEnable = false;

            // Two list shapes are recognised. A collection of stamp view models is enabled when at
            // least one stamp is visible, and a collection of CDtItemData when it is non-empty;
            // any other collection type leaves the button disabled.
            ICollection<CDtStampDataViewModel> stamps = stampList as ICollection<CDtStampDataViewModel>;
            if (stamps != null)
            {
                // Count with a predicate walks every element, so a list holding only hidden stamps
                // gives 0 and disables the button.
                if (stamps.Count((stampViewModel) => stampViewModel.StampData.IsVisible) > 0)
                {
                    isEnable = true;
                }
            }
            else
            {
                ICollection<CDtItemData> customStamps = stampList as ICollection<CDtItemData>;
                if (customStamps != null && customStamps.Count > 0)
                {
                    isEnable = true;
                }
            }
            return isEnable;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="i_value">value</param>
        /// <param name="i_targetTypes">targetTypes</param>
        /// <param name="i_parameter">parameter</param>
        /// <param name="i_culture">culture</param>
        /// <returns>object</returns>
        public object[] ConvertBack(object i_value, Type[] i_targetTypes, object i_parameter, System.Globalization.CultureInfo i_culture)
        {
            return new object[] { System.Windows.DependencyProperty.UnsetValue, System.Windows.DependencyProperty.UnsetValue, System.Windows.DependencyProperty.UnsetValue };
        }
        #endregion
    }
}
