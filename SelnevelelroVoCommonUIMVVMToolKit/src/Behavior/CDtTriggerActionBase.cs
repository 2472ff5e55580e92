using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior
{
    /// <summary>
    /// コマンドを実行するトリガーアクションの基底クラス
    /// </summary>
    /// <remarks>
    /// When its trigger fires, Command runs (if it can execute) with a CDtTriggerActionCommandArgs holding the
    /// trigger's event arguments, CommandParameter and the element the action is attached to.
    /// </remarks>
    public class CDtTriggerActionBase : System.Windows.Interactivity.TriggerAction<DependencyObject>
    {
        #region 依存関係プロパティ

        /// <summary>実行するコマンド</summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CDtTriggerActionBase), new PropertyMetadata(null));

        /// <summary>コマンドパラメータ</summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(CDtTriggerActionBase), new PropertyMetadata(null));

        #endregion

        #region プロパティ

        /// <summary>
        /// 実行するコマンド
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// コマンドパラメータ
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// トリガー発生時にコマンドを実行する
        /// </summary>
        /// <param name="i_parameter">イベント引数</param>
        protected override void Invoke(object i_parameter)
        {
            ExecuteCommand(Command, CreateCommandArgs(i_parameter));
        }

        /// <summary>
        /// コマンドに渡す引数を生成する
        /// </summary>
        /// <param name="i_parameter">イベント引数</param>
        /// <returns>コマンド引数</returns>
        internal CDtTriggerActionCommandArgs CreateCommandArgs(object i_parameter)
        {
            return new CDtTriggerActionCommandArgs(i_parameter as System.EventArgs, CommandParameter, AssociatedObject as FrameworkElement);
        }

        /// <summary>
        /// コマンドが実行可能なら実行する
        /// </summary>
        /// <param name="i_command">コマンド (null: 何もしない)</param>
        /// <param name="i_args">コマンド引数</param>
        internal static void ExecuteCommand(ICommand i_command, CDtTriggerActionCommandArgs i_args)
        {
            if (i_command != null && i_command.CanExecute(i_args))
            {
                i_command.Execute(i_args);
            }
        }

        #endregion
    }
}
