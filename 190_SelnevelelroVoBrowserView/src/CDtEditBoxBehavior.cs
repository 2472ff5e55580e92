/*
 * Attached ICommand properties that route a CDtEditBox's RenameStart and Rename events to
 * commands. Setting either property to a command on a CDtEditBox subscribes the matching static
 * handler; other targets and non-command values are ignored. Each handler looks up the command
 * again on the event's OriginalSource when the event fires, and passes the CDtRenameArgs itself to
 * CanExecute and Execute.
 */
using Selnevel.elroVo.Browser.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.View
{
    public static class CDtEditBoxBehavior
    {
        public static readonly DependencyProperty RenameStartCommandProperty =
            DependencyProperty.RegisterAttached(
            "RenameStartCommand",
            typeof(ICommand),
            typeof(CDtEditBoxBehavior),
            new PropertyMetadata(null, onRenameStartCommandPropertyChanged));

        public static ICommand GetRenameStartCommand(DependencyObject textBox)
        {
            if (null == textBox)
            {
                return null;
            }
            return (ICommand)textBox.GetValue(RenameStartCommandProperty);
        }

        public static void SetRenameStartCommand(DependencyObject textBox, ICommand value)
        {
            if (null == textBox)
            {
                return;
            }
            textBox.SetValue(RenameStartCommandProperty, value);
        }

        private static void onRenameStartCommandPropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            if (null == (dep as CDtEditBox))
            {
                return;
            }

            CDtEditBox textBox = dep as CDtEditBox;

            // Setting the property to null leaves an existing subscription in place; the handler
            // then finds no command and does nothing.
            if (!(e.NewValue is ICommand))
            {
                return;
            }

            // Removing before adding keeps exactly one subscription per edit box, even when the
            // command is reassigned several times.
            textBox.RenameStart -= editBox_RenameStart;
            textBox.RenameStart += editBox_RenameStart;
        }

        private static void editBox_RenameStart(object sender, CDtRenameArgs e)
        {
            // The command is read from e.OriginalSource cast to CDtEditBox, not from sender.
            ICommand command = CDtEditBoxBehavior.GetRenameStartCommand((CDtEditBox)e.OriginalSource);
            if (command != null && command.CanExecute(e))
            {
                command.Execute(e);
            }
        }

        public static readonly DependencyProperty RenameCommandProperty =
            DependencyProperty.RegisterAttached(
            "RenameCommand",
            typeof(ICommand),
            typeof(CDtEditBoxBehavior),
            new PropertyMetadata(null, onCommandPropertyChanged));

        public static ICommand GetRenameCommand(DependencyObject textBox)
        {
            if (null == textBox)
            {
                return null;
            }
            return (ICommand)textBox.GetValue(RenameCommandProperty);
        }

        public static void SetRenameCommand(DependencyObject textBox, ICommand value)
        {
            if (null == textBox)
            {
                return;
            }
            textBox.SetValue(RenameCommandProperty, value);
        }

        /// <summary>
        /// Same subscription pattern as for RenameStartCommand, applied to the Rename event.
        /// </summary>
        private static void onCommandPropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            if (null == (dep as CDtEditBox))
            {
                return;
            }

            CDtEditBox textBox = dep as CDtEditBox;

            if (!(e.NewValue is ICommand))
            {
                return;
            }

            textBox.Rename -= editBox_Rename;
            textBox.Rename += editBox_Rename;
        }

        private static void editBox_Rename(object sender, CDtRenameArgs e)
        {
            // As in editBox_RenameStart, the lookup uses OriginalSource, and the rename args serve
            // as the command parameter.
            ICommand command = CDtEditBoxBehavior.GetRenameCommand((CDtEditBox)e.OriginalSource);
            if (command != null && command.CanExecute(e))
            {
                command.Execute(e);
            }
        }
    }
}
