using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Behavior
{
    /// <summary>
    ///  編集画面の可変編集モード、フィールド詳細で項目の値が確定したときの場合のイベントを処理する Trigger Action
    /// </summary>
    public class CDtFieldDetailDecideValueAction : TriggerAction<FrameworkElement>
    {
        #region Command プロパティ
        /// <summary>
        /// Command property to handle item decided value event
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Command.  This enables animation, styling, binding, etc...
        /// <summary>
        /// The Dependency property for the Command dependency property
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CDtFieldDetailDecideValueAction), new UIPropertyMetadata(null));
        #endregion

        /// <summary>
        /// Invoked when the specified trigger event is raised on the current AssociatedObject.
        /// </summary>
        /// <param name="parameter">The EventArgs of the fired event.</param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
                    "Argument1 = {0}", parameter);

                // With no Command bound the trigger does nothing. CanExecute is not checked before
                // Execute.
                if (this.Command != null)
                {
                    // Null when the trigger's event args are not RoutedEventArgs; the null is
                    // still passed on.
                    RoutedEventArgs eventArgs = parameter as RoutedEventArgs;

                    // The command receives an object[] of exactly two items in this order: the
                    // event args, then the element this action is attached to.
                    object[] parameters = { eventArgs, AssociatedObject };
                    this.Command.Execute(parameters);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }
    }
}
