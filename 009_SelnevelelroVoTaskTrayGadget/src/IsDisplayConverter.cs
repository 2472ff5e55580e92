/*
 * Turns a GadgetObject and a bool from a multi-binding into one of two application string
 * resources, isNoDisp or isDisp. A missing, unset or wrongly typed input yields isNoDisp, as does
 * a true flag. Only a false flag together with a valid object yields isDisp.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    public class IsDisplayConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
                              CultureInfo culture)       
        {
            // Both resources are looked up before the null check, so they must exist even when
            // values is null.
            String isNoDisp = (String)Application.Current.FindResource( "GL_GDT_0026_0015" );
            String isDisp = (String)Application.Current.FindResource( "GL_GDT_0026_0016" );

            if (values == null)
            {
                return Binding.DoNothing;
            }

            // GetType must equal GadgetObject exactly, so an instance of a derived type also
            // yields isNoDisp.
            if (values[0] == null || values[0] == DependencyProperty.UnsetValue || values[0].GetType() != typeof(GadgetObject))
            {
                return isNoDisp;
            }

            if (values[1] == null || values[1] == DependencyProperty.UnsetValue || values[1].GetType() != typeof(bool))
            {
                return isNoDisp;
            }

            if ((bool)values[1])
            {
                return isNoDisp;
            }
            else
            {
                return isDisp;
            }           
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
