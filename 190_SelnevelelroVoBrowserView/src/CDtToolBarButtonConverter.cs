/*
 * Builds toolbar content from a list of CDtToolBarButtonInfo entries. Entries named "ToolBarItem"
 * become button objects chosen by the ButtonKind string, entries named "Separator" become
 * one-unit-wide WPF Separators, and all other entries are skipped. A new List<object> is returned
 * on each call, in the source order. Conversion back throws.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Selnevel.elroVo.Browser.Common;

using System.Collections;

using System.Collections.Generic;


namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Convert <![CDATA[ObservableCollection<CDtToolBarButtonInfo>]]> to to <![CDATA[ListCollectionView<IDtToolBarButton>]]>
    /// </summary>
    public class CDtToolBarButtonConverter : IValueConverter
    {
        #region IValueConverter[実装]

        /// <summary>
        /// Method for Convert
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>Converted value</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or unset source leaves the toolbar unchanged.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            IList tbButtonInfoColl = new List<object>();
            IDtToolBarButton tbButton = null;
            // The source must be an IList<CDtToolBarButtonInfo>.
            foreach (CDtToolBarButtonInfo cTbinfo in (value as IList<CDtToolBarButtonInfo>))
            {
                // Name is compared ordinally and case-sensitively, so only exact "ToolBarItem" and
                // "Separator" entries are used.
                if (cTbinfo.Name.Equals("ToolBarItem"))
                {
                    // Resetting here keeps a button from an earlier entry from being added again
                    // when ButtonKind is unknown.
                    tbButton = null;
                    // ButtonKind "1" to "5" choose normal, toggle, split, menu and popup buttons;
                    // any other string adds nothing.
                    if (cTbinfo.ButtonKind == "1")
                    {
                        tbButton = new CDtNormalToolButton(cTbinfo);
                    }
                    else if (cTbinfo.ButtonKind == "2")
                    {
                        tbButton = new CDtToggleToolButton(cTbinfo);
                    }
                    else if (cTbinfo.ButtonKind == "3")
                    {
                        tbButton = new CDtSplitToolButton(cTbinfo);
                    }
                    else if (cTbinfo.ButtonKind == "4")
                    {
                        tbButton = new CDtMenuToolButton(cTbinfo);
                    }
                    else if (cTbinfo.ButtonKind == "5")
                    {
                        tbButton = new CDtPopupToolButton(cTbinfo);
                    }

                    // A button whose text is set to show but is empty has its text hidden, so no
                    // blank label area is left.
                    if (tbButton != null && System.Windows.Visibility.Visible.Equals(tbButton.ToolBarTextVisibility) && string.IsNullOrEmpty(tbButton.ToolBarContent.Text))
                    {
                    tbButton.ToolBarTextVisibility = Visibility.Collapsed;
                    }

                    if (tbButton != null)
                    {
                        tbButtonInfoColl.Add(tbButton);
                    }
                }
                else if (cTbinfo.Name.Equals("Separator"))
                {
                    // Separators are built directly as controls and not through IDtToolBarButton,
                    // so the list mixes element types.
                    Separator separator = new System.Windows.Controls.Separator();
                    separator.Width = 1d;
                    tbButtonInfoColl.Add(separator);
                }
            }

            // Entries that match neither name are left out of the result.
            return tbButtonInfoColl;
        }

        /// <summary>
        /// Method for ConvertBack
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>Converted value</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Toolbar content cannot be turned back into the info list.
            throw new System.NotSupportedException();
        }

        #endregion IValueConverter[実装]
    }
}
