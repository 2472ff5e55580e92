/*
 * Chooses a sticky note's fill brush. When the bound bool is true it uses the bound
 * SolidColorBrush; otherwise it uses a fallback brush parsed from the converter parameter, or
 * Transparent when there is no parameter.
 */
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	public class CDtStickyNoteFillColorConverter : IMultiValueConverter
	{
        #region Method

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
            SolidColorBrush brush = Brushes.Transparent;

            if (parameter != null)
            {
                try
                {
                    // A parameter string that is not a color throws FormatException. The exception
                    // is swallowed, so the fallback stays Transparent.
                    object col = ColorConverter.ConvertFromString(parameter.ToString());
                    if (col is Color)
                    {
                        brush = new SolidColorBrush((Color)col);
                        // Freezing makes the brush unmodifiable, which also lets WPF share it
                        // across threads.
                        brush.Freeze();
                    }
                }
                catch (FormatException )
                {
                }
            }
            
            if ( values == null || values.Length < 2 )
            {
                return brush;
            }
            
            if ( values[0] == null || values[0].Equals( DependencyProperty.UnsetValue )
                || values[1].Equals( DependencyProperty.UnsetValue ) )
            {
                return brush;
            }
            
            // The fallback is computed first so that every early return still yields a usable
            // brush.
            if ((bool)values[1])
            {
                brush = (SolidColorBrush)values[0];
                
            }
            
            return brush;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
		#endregion
	}
}
