// Stand-in for the Blend SDK's System.Windows.Interactivity assembly: InvokeCommandAction, which runs its
// Command with its CommandParameter when the command can execute.
using System.Windows.Input;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// An action that executes a command.
    /// </summary>
    public sealed class InvokeCommandAction : TriggerAction<DependencyObject>
    {
        /// <summary>The command to execute.</summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandAction), new FrameworkPropertyMetadata(null));

        /// <summary>The parameter handed to the command.</summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandAction), new FrameworkPropertyMetadata(null));

        /// <summary>The command to execute.</summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>The parameter handed to the command.</summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Executes Command with CommandParameter when it can execute.
        /// </summary>
        /// <param name="parameter">the trigger's parameter (not used)</param>
        protected override void Invoke(object parameter)
        {
            ICommand command = Command;
            object commandParameter = CommandParameter;
            if (command != null && command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }
    }
}
