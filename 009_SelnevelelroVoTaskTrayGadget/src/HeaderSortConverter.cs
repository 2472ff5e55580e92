/*
 * Decides whether a column header should show one sort direction. The multi-binding gives the
 * header text and the current SortDescription, and the converter parameter names a
 * ListSortDirection. The result is true only when both the name and the direction match, false
 * otherwise, and Binding.DoNothing while an input is missing.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    public class HeaderSortConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
                              CultureInfo culture)       
        {
            // Binding.DoNothing keeps the target's current value while an input is null or not yet
            // set.
            if (values == null)
            {
                return Binding.DoNothing;
            }

            if (values[0] == null || values[0] == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            if (values[1] == null || values[1] == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            // The exact type check returns false for any other type before the unboxing cast
            // below.
            if (values[1].GetType() != typeof(SortDescription))
            {
                return false;
            }

            var columnHeader = values[0] as String;
            var sort = (SortDescription)values[1];

           if (String.IsNullOrEmpty(columnHeader))
           {
                return false;
           }

           // The name match ignores case, and the parameter must be a ListSortDirection name;
           // header "Name", sort ("name", Descending) and parameter "Descending" give true, while
           // parameter "Ascending" gives false.
           if (columnHeader.Equals(sort.PropertyName, StringComparison.OrdinalIgnoreCase) &&
                sort.Direction == (ListSortDirection)Enum.Parse(typeof(ListSortDirection), parameter as String))
           {
               return true;
           }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
