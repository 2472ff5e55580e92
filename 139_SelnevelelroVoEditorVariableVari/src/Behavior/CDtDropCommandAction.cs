/*
 * Forwards a drop on the page canvas to a bindable ICommand. Invoke passes the command an object
 * array whose first element is the DragEventArgs and whose second is the Canvas named "PageCanvas"
 * under the associated element. It then marks the event handled, so ordinary drop handlers on
 * outer elements are not invoked. When no command is bound, or when the parameter is not a
 * DragEventArgs, nothing is executed and the event stays unhandled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Behavior
{
    /// <summary>
    /// ページキャンバスのドロップイベントに反応するアクションクラス
    /// </summary>
    public class CDtDropCommandAction : System.Windows.Interactivity.TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// ドロップ時に実行されるコマンドのプロパティ
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CDtDropCommandAction), new UIPropertyMetadata(null));

        /// <summary>
        /// ドロップ時に実行されるコマンド
        /// </summary>
        public ICommand Command
        {
            // The property is backed by CommandProperty, so a binding in XAML can supply the
            // command.
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// ドロップ通知
        /// </summary>
        /// <param name="parameter">
        /// the parameter to use when executing the action
        /// </param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                if (this.Command != null)
                {
                    DragEventArgs e = parameter as DragEventArgs;
                    if (e != null)
                    {
                        Canvas parentPanel = AssociatedObject.FindDependencyObjectFromChild<Canvas>("PageCanvas");
                        // The receiving command must unpack this array by position, with index 0
                        // the event and index 1 the canvas. Reordering it here breaks the command.
                        object[] commandParameter = { e, parentPanel };

                        this.Command.Execute(commandParameter);

                        // The event is marked handled only after Execute returns, so an exception
                        // thrown by the command leaves the event unhandled.
                        e.Handled = true;
                    }
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
