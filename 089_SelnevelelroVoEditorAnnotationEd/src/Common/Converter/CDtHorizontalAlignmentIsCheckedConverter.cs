/*
 * Drives the checked state of horizontal-alignment buttons. A button is checked when its
 * TextAlignment converter parameter equals the bound alignment, unless the bound bool is true,
 * which unchecks every button.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	public class CDtHorizontalAlignmentIsCheckedConverter : IMultiValueConverter
	{
        #region Method

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			object bRet = false;

			if ( values == null || values.Length < 2 )
			{
				return bRet;
			}
			
            if ((values[0] == null) || (values[1] == null) ||
                (!( values[0] is TextAlignment )) || (!(values[1] is bool))) 
			{
				return bRet;
			}
			
			TextAlignment alignment = (TextAlignment)values[0];
			
			// Example: with parameter Center, the inputs [Center, false] give true, while [Center,
			// true] or [Left, false] give false.
			if ((bool)values[1])
			{
				bRet = false;
			}
			else if (((TextAlignment)parameter).Equals(alignment))
			{
				bRet = true;
			}
			else
			{
				bRet = false;
			}

			return bRet;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
            if ((parameter == null) || ( !(parameter is TextAlignment) ))
            {
                return new object[] { null, null };
            }
                
			TextAlignment al = (TextAlignment)parameter;
			// The toggle value is ignored: the button's own alignment and false are always written
			// to the two sources.
			return new object[] { al, false };
		}
		#endregion
	}
}
