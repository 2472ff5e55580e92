/*
 * Attached properties for combo boxes and their inner text box. TextChangedCommand hooks the
 * template TextBox's TextChanged event and runs the command with that TextBox as parameter.
 * SelectEnd focuses the text box and puts the caret after the last character once rendering has
 * run. The getter and setter of TextChangedCommand redirect a non-ComboBox argument to its nearest
 * ComboBox ancestor, so the handler, which only has the TextBox, reads the command stored on the
 * ComboBox.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.View
{
    public static class CDtComboBoxBehavior
    {
        public static readonly DependencyProperty TextChangedCommandProperty = DependencyProperty.RegisterAttached(
            "TextChangedCommand",
            typeof(ICommand),
            typeof(CDtComboBoxBehavior),
            new PropertyMetadata(null, onTextChangedCommandPropertyChanged));
        /// <summary>
        /// Called by the text-change handler with the inner TextBox, so the visual-ancestor search
        /// is what finds the command set on the owning ComboBox.
        /// </summary>
        public static ICommand GetTextChangedCommand(DependencyObject lv)
        {
            if (lv == null)
            {
                return null;
            }

            // DependencyPropertyの設定を行えば不要となるが調整が必要なためこの場しのぎ。
            ComboBox comboBox = (lv as ComboBox);
            if(comboBox == null)
            {
                comboBox = CDtViewGetUtility.FindVisualAncestorEx<ComboBox>(lv);
            }

            return (ICommand)comboBox.GetValue(TextChangedCommandProperty);
        }
        public static void SetTextChangedCommand(DependencyObject lv, ICommand value)
        {
            if (lv == null)
            {
                return;
            }

            // DependencyPropertyの設定を行えば不要となるが調整が必要なためこの場しのぎ。
            ComboBox comboBox = (lv as ComboBox);
            if(comboBox == null)
            {
                comboBox = CDtViewGetUtility.FindVisualAncestorEx<ComboBox>(lv);
            }

            comboBox.SetValue(TextChangedCommandProperty, value);
        }
        /// <summary>
        /// Runs on the object that actually holds the value, which after the setter's redirect is
        /// the ComboBox, so the TextBox is looked up beneath it.
        /// </summary>
        private static void onTextChangedCommandPropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            Control ctrl = dep as Control;
            if (ctrl == null)
            {
                return;
            }

            // テンプレートが制限されているとき（ReadOnly時等）TextBoxを取得
            // そうでないときComboBox内のTextBoxを取得
            TextBox textBox = ctrl as TextBox;
            if(textBox == null)
            {
                // The TextBox comes from the applied template; if no TextBox is found among the
                // visual children yet, nothing is subscribed.
                textBox = CDtViewGetUtility.FindVisualChildEx<TextBox>(ctrl);
                if(textBox == null)
                {
                    return;
                }
            }

            //already set so return
            if ((e.NewValue is ICommand) == false)
            {
                return;
            }

            if ((ICommand)e.NewValue != null)
            {
                // Removing before adding keeps exactly one subscription when the command is
                // replaced and this callback runs again on the same TextBox.
                textBox.TextChanged -= comboBox_TextChanged;
                textBox.TextChanged += comboBox_TextChanged;
            }
            else
            {
                textBox.TextChanged -= comboBox_TextChanged;
            }
        }
        /// <summary>
        /// The sender is the TextBox; CanExecute and Execute both receive it, so the command can
        /// read the current text directly.
        /// </summary>
        static void comboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                ICommand command = GetTextChangedCommand(textBox);
                if (command != null && command.CanExecute(textBox))
                {
                    command.Execute(textBox);
                }
            }
        }

        public static readonly DependencyProperty SelectEndProperty = DependencyProperty.RegisterAttached(
            "SelectEnd",
            typeof(bool),
            typeof(CDtComboBoxBehavior),
            new UIPropertyMetadata(false, onSelectEndPropertyChanged));
        public static bool GetSelectEnd(DependencyObject obj)
        {
            return (obj != null && (bool)obj.GetValue(SelectEndProperty));
        }
        public static void SetSelectEnd(DependencyObject obj, bool value)
        {
            if (obj != null)
            {
                obj.SetValue(SelectEndProperty, value);
            }
        }
        /// <summary>
        /// A TextBox itself is used directly; for any other element the first TextBox in its visual
        /// tree is used.
        /// </summary>
        static void onSelectEndPropertyChanged(DependencyObject dpObj, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = dpObj as UIElement;
            if (element == null)
            {
                return;
            }

            // TextBox直下の場合
            // 当プロパティを指定するためにTextBoxが継承していること
            // TextBoxに直接bind可能
            TextBox textBox = element as TextBox;
            if(textBox == null)
            {
                // テンプレートが制限されているとき（ReadOnly時等）TextBoxを取得
                textBox = CDtViewGetUtility.FindVisualChildEx<TextBox>(element);
            }

            if(textBox != null)
            {
                Action focusAction = () =>
                {
                    textBox.Focus();
                    textBox.Select(textBox.Text.Length, 0);
                };
                // Render priority defers the work until layout has run, so the text box can take
                // focus. With Text "abc", Select(3, 0) puts the caret after "c" with nothing
                // selected.
                textBox.Dispatcher.BeginInvoke(focusAction, DispatcherPriority.Render);
            }
        }
    }
}
