/*
 * Turns a RoutedCommand into display text listing its key gestures, so a binding can show a
 * command's shortcut keys. Each gesture's DisplayString is followed by one space. A null value, or
 * a command with no gestures, gives an empty string, and conversion goes only from source to
 * target.
 */
using System;
using System.Windows.Data;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Converter
{
    /// <summary>
    /// CDtCommandInputGestureConverterの定義
    /// </summary>
    public class CDtCommandInputGestureConverter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>identifier</returns>
        public Object Convert(Object value, Type targetType, Object parameter,
                                                 System.Globalization.CultureInfo culture)
        {
            String shortcutKeyName = String.Empty;
            if (value != null)
            {
                // Any non-null value that is not a RoutedCommand makes this cast throw
                // InvalidCastException.
                var command = (RoutedCommand)value;
                if (command != null)
                {
                    // The order follows InputGestures; two gestures whose DisplayString values are
                    // "A" and "B" give "A B ", with the trailing space kept.
                    foreach (KeyGesture gesture in command.InputGestures)
                    {
                        //ショートカットキー
                        shortcutKeyName += gesture.DisplayString;
                        //すべてのコマンドミコの区切り
                        shortcutKeyName += " ";
                    }
                }
            }

            return shortcutKeyName;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>null</returns>
        public Object ConvertBack(Object value, Type targetType, Object parameter,
                                                     System.Globalization.CultureInfo culture)
        {
            // Returning null gives a two-way binding no source value, so only the source-to-target
            // direction works.
            return null;
        }
    }
}
