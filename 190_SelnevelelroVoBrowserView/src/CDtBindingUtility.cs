using System;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using System.Windows.Data;
using System.Text.RegularExpressions;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtBindingUtility
    /// This class provides static methods relating to Binding.
    /// </summary>
    static public class CDtBindingUtility
    {
        /// <summary>
        /// Matches paths with a bracketed part holding at least one of ^ , [ ] ( ). "Items[a,b]"
        /// matches, "Items[ab]" does not.
        /// </summary>
        static private Regex s_bindingPathRegex = new Regex(".*\\[.*[\\^,\\[\\]\\(\\)]+.*\\].*");		// regex string for escaping

        /// <summary>
        /// Returns Binding object of native initial object.
        /// </summary>
        /// <param name="i_bindingPath">binding target path.</param>
        /// <returns>Binding object.</returns>
        public static Binding CreateBindingObject(string i_bindingPath)
        {
            Binding binding = null;
            // A null path yields a path-less binding to the data context itself. Any other path
            // goes through escaping.
            if (i_bindingPath == null)
            {
                binding = new Binding();
            }
            else
            {
                binding = new Binding(escapeBindingPath(i_bindingPath));
            }

            return binding;
        }

        /// <summary>
        /// Returns Binding object about ToolTip.
        /// </summary>
        /// <param name="i_bindingPath">binding target path.</param>
        /// <returns>Binding object.</returns>
        public static Binding CreateToolTipBindingObject(string i_bindingPath)
        {
            Binding binding = CreateBindingObject(i_bindingPath);
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;

            return binding;
        }

        /// <summary>
        /// Returns the Binding object of ToolTip's Visibility.
        /// </summary>
        /// <param name="i_bindingPath">binding target path.</param>
        /// <returns>Binding object.</returns>
        public static Binding CreateToolTipVisibilityBindingObject(string i_bindingPath)
        {
            Binding binding = CreateBindingObject(i_bindingPath);
            binding.Converter = new CDtToolTipVisibilityConverter();
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;

            return binding;
        }

        /// <summary>
        /// Returns Binding object controlling visibility.
        /// </summary>
        /// <param name="i_bindingPath">binding target path.</param>
        /// <param name="i_source"></param>
        /// <returns>Binding object.</returns>
        public static Binding CreateVisibilityBinding(string i_bindingPath, object i_source)
        {
            // The path is used as given, without the escaping CreateBindingObject applies.
            // NotifyOnTargetUpdated raises TargetUpdated on each transfer to the target.
            return new Binding(i_bindingPath)
            {
                Source = i_source,
                Converter = new CDtVisibilityToBooleanConverter(),
                NotifyOnTargetUpdated = true,
                Mode = BindingMode.OneWay,
            };
        }

        /// <summary>
        /// Returns the Binding object of ListView's DisplayFileListType and Browser type.
        /// </summary>
        /// <param name="i_fileListType">Browser type.</param>
        /// <param name="i_bindingSource">binding source object.</param>
        /// <returns>Binding object.</returns>
        public static Binding CreateDisplayFileListTypeBinding(DtFileListType i_fileListType, object i_bindingSource)
        {
            // TwoWay, with the list type as converter parameter, so checking the element writes
            // that type back to DisplayFileListType.
            return new Binding("DisplayFileListType")
            {
                Source = i_bindingSource,
                Converter = new CDtFileListTypeToIsCheckedConverter(),
                ConverterParameter = i_fileListType,
                Mode = BindingMode.TwoWay,
            };
        }

        /// <summary>
        /// escape string with Regex.Escape().
        /// </summary>
        /// <param name="i_bindingPath"></param>
        /// <returns></returns>
        private static string escapeBindingPath(string i_bindingPath)
        {
            string res = i_bindingPath;

            if (canEscapeBindingPath(i_bindingPath))
            {
                try
                {
                    // Takes the text between the first '[' and the last ']'. The regex match
                    // guarantees a '[' before a later ']', so the range is never negative.
                    int startOfTargetNamePath = i_bindingPath.IndexOf("[", StringComparison.OrdinalIgnoreCase) + 1;
                    int endOfTargetNamePath = i_bindingPath.LastIndexOf("]", StringComparison.OrdinalIgnoreCase);

                    // Expression to be escaped
                    string targetNamePath = i_bindingPath.Substring(startOfTargetNamePath, endOfTargetNamePath - startOfTargetNamePath);

                    // escape ^
                    targetNamePath = targetNamePath.Replace("^", @"^^");

                    // escape ,
                    targetNamePath = targetNamePath.Replace(",", @"^,");

                    // escape [
                    targetNamePath = targetNamePath.Replace("[", @"^[");

                    // escape ]
                    targetNamePath = targetNamePath.Replace("]", @"^]");

                    // escape (
                    targetNamePath = targetNamePath.Replace("(", @"^(");

                    // escape )
                    targetNamePath = targetNamePath.Replace(")", @"^)");

                    // The last ']' stays in the suffix, so "P[x[1]]" becomes "P[x^[1^]]".
                    res = i_bindingPath.Substring(0, startOfTargetNamePath) + targetNamePath + i_bindingPath.Substring(endOfTargetNamePath);
                    CDtDefines.Logger.LogComment((uint)Selnevel.elroVo.Common.UtilityInfo.LogLevel.COMMENT_15, "BindingPath has escaped:{0} -> {1} at {2}",
                                                  i_bindingPath, res, "CDtBindingUtility." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                }
                catch (ArgumentException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    res = i_bindingPath;
                }

            }

            return res;
        }

        /// <summary>
        /// check whether bindingPath is escapable or not.
        /// </summary>
        /// <param name="i_bindingPath"></param>
        /// <returns></returns>
        private static bool canEscapeBindingPath(string i_bindingPath)
        {
            bool res = false;

            try
            {
                // if bindingPaht is not empty and is hit to escape regex.
                if (!string.IsNullOrWhiteSpace(i_bindingPath) && s_bindingPathRegex.Match(i_bindingPath).Success)
                {
                    res = true;
                }
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                res = false;
            }

            return res;
        }

        /// <summary>
        /// The method returns the FrameworkElementFactory to add memo button to GridViewCell.
        /// </summary>
        /// <param name="i_element">list element</param>
        /// <param name="i_browswerType">Browser type.</param>
        /// <returns>Returns FrameworkElementFactory for the Memo Button</returns>
        public static FrameworkElementFactory GetMemoButtonFactory(FrameworkElement i_element, DtBrowserType i_browswerType)
        {
            var buttonFactory = new FrameworkElementFactory(typeof(Button));
            buttonFactory.SetValue(Button.NameProperty, "m_memoButton");
            buttonFactory.SetValue(Button.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            buttonFactory.SetValue(Button.VerticalAlignmentProperty, VerticalAlignment.Center);

            // for View adn Arrangement
            Style memoButtonStyle = null;
            // Only View and Arrange bind the button to the list view's MemoButtonCommand, through
            // the nearest CDtCommonListView ancestor. Every other browser type gets the read-only
            // style and no command.
            if (DtBrowserType.MainBrowser == i_browswerType || DtBrowserType.Arrange == i_browswerType)
            {
                //Button type is normal
                if (i_element != null)
                {
                    memoButtonStyle = i_element.TryFindResource("ButtonStyle_Memo") as Style;
                }

                Binding buttoncommandBinding = CDtBindingUtility.CreateBindingObject("DataContext.MemoButtonCommand");
                buttoncommandBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(CDtCommonListView), 1);
                buttonFactory.SetBinding(Button.CommandProperty, buttoncommandBinding);
            }
            // for Select dialog
            else
            {
                //Button type is readonly
                if (i_element != null)
                {
                    memoButtonStyle = i_element.TryFindResource("ButtonStyle_Memo_Readonly") as Style;
                }
            }

            if (memoButtonStyle != null)
            {
                buttonFactory.SetValue(FrameworkElement.StyleProperty, memoButtonStyle);
            }

            buttonFactory.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("MemoIconVisibility"));

            ToolTip toolTip = createMemoToolTip(i_element);
            buttonFactory.SetValue(FrameworkElement.ToolTipProperty, toolTip);

            return buttonFactory;
        }

        /// <summary>
        /// The method generates the ToolTip binding.
        /// </summary>
        /// <param name="i_listView">The element to get resource.</param>
        /// <returns>The instance of generated ToolTip.</returns>
        private static ToolTip createMemoToolTip(FrameworkElement i_listView)
        {
            if (i_listView == null)
            {
                return null;
            }

            TextBlock textBlock = new TextBlock();
            // Memo text is limited to 500 by 500, wrapping first and trimming with an ellipsis
            // beyond that.
            textBlock.MaxWidth = 500;
            textBlock.MaxHeight = 500;
            textBlock.TextWrapping = TextWrapping.Wrap;
            textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
            textBlock.SetBinding(TextBlock.TextProperty, CDtBindingUtility.CreateBindingObject("Memo"));

            //Memo ToolTip
            var toolTip = new ToolTip();
            // Tooltip visibility follows its own item property, separate from the button's
            // MemoIconVisibility.
            toolTip.SetBinding(FrameworkElement.VisibilityProperty, CDtBindingUtility.CreateBindingObject("MemoToolTipVisibilty"));

            var textBlockStyle = i_listView.TryFindResource("MemoToolTipTextStyle") as Style;
            if (textBlockStyle != null)
            {
                textBlock.SetValue(FrameworkElement.StyleProperty, textBlockStyle);
            }

            var toolTipStyle = i_listView.TryFindResource("MemoToolTipStyle") as Style;
            if (toolTipStyle != null)
            {
                toolTip.SetValue(FrameworkElement.StyleProperty, toolTipStyle);
            }

            toolTip.Content = textBlock;

            return toolTip;
        }
    }
}
