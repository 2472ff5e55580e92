/*
 * Builds a label from a resource key passed as the converter parameter, adding the keyboard
 * shortcut of a command that is found among the window's input bindings. values[0] must be the
 * Window and values[1] an int naming the command; each RoutedCommand's Name is parsed as an int
 * and compared with it. The first binding whose command matches decides the result, and only a
 * KeyGesture on it adds shortcut text. Conversion back throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Shortcut Key string converter
    /// </summary>
    public class CDtShortcutKeyStringConverter : IMultiValueConverter
    {
        /// <summary>
        /// Convert method
        /// </summary>
        /// <param name="values">values</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>text</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter is a resource key, not display text; it becomes text only after it is
            // looked up on the window.
            string text = parameter as string;

            // A wrong value count or an unset value gives an empty label.
            if (values == null || 2 != values.Length || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            string shortcutKeyString = null;

            // If values[0] is not a Window, none of the lookup below runs and the parameter string
            // itself is returned.
            Window window = values[0] as Window;

            if (window != null)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    // The key is looked up from the window upward; a missing resource or a
                    // non-string one leaves text null.
                    text = window.TryFindResource(text) as string;
                }
                else
                {
                    text = string.Empty;
                }

                InputBindingCollection inputBindings = window.InputBindings;
                // The direct cast requires values[1] to be a boxed int; it is compared with each
                // command name parsed as an int.
                int commandName = (int)values[1];

                // check each input binding and find the match
                if (inputBindings != null && 0 < inputBindings.Count)
                {
                    foreach (InputBinding input in inputBindings)
                    {
                        RoutedCommand cmd = input.Command as RoutedCommand;

                        // int.Parse is run on the name of each RoutedCommand reached before a
                        // match, so those names are expected to be integer strings in the current
                        // culture.
                        if (null != cmd && commandName == int.Parse(cmd.Name, System.Globalization.CultureInfo.CurrentCulture))
                        {
                            KeyGesture ks = input.Gesture as KeyGesture;

                            if (null == ks)
                            {
                                // A matching command with a non-key gesture stops the search and
                                // adds no shortcut text.
                                break;
                            }

                            // DisplayString is the gesture's own text for display, such as
                            // "Ctrl+C".
                            shortcutKeyString = ks.DisplayString;
                            break;
                        }
                    }
                }

                // if a match found, replace the temporary string
                if (!string.IsNullOrWhiteSpace(shortcutKeyString))
                {
                    // The GL_CUC_0001_1000 resource is a format whose {0} receives the shortcut
                    // text.
                    var shortct = window.TryFindResource("GL_CUC_0001_1000") as string;
                    var tempstr = string.Format(System.Globalization.CultureInfo.CurrentCulture, shortct, shortcutKeyString);
                    // The label and the formatted shortcut are joined with one space: if the
                    // resource were "({0})", "Copy" becomes "Copy (Ctrl+C)".
                    text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", text, tempstr);
                }
            }

            return text;
        }

        /// <summary>
        /// Method for ConvertBack
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetTypes">targetTypes</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>Converted value</returns>
        /// <exception cref="System.InvalidProgramException">Invalid program exception occurs</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The label cannot be split back into bindings, so conversion back always throws.
            throw new System.InvalidProgramException();
        }
    }
}
