using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior
{
    /// <summary>
    /// 前処理コマンドとコマンドを続けて実行するトリガーアクション
    /// </summary>
    /// <remarks>
    /// PreCommand runs first and Command after it, both with the same CDtTriggerActionCommandArgs. When
    /// PreCommand sets ContinuingActionSwitch to false, Command does not run.
    /// </remarks>
    public class CDtFusionTriggerAction : CDtTriggerActionBase
    {
        #region 依存関係プロパティ

        /// <summary>先に実行するコマンド</summary>
        public static readonly DependencyProperty PreCommandProperty =
            DependencyProperty.Register("PreCommand", typeof(ICommand), typeof(CDtFusionTriggerAction), new PropertyMetadata(null));

        #endregion

        #region プロパティ

        /// <summary>
        /// 先に実行するコマンド
        /// </summary>
        public ICommand PreCommand
        {
            get { return (ICommand)GetValue(PreCommandProperty); }
            set { SetValue(PreCommandProperty, value); }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// トリガー発生時に前処理コマンド、続けてコマンドを実行する
        /// </summary>
        /// <param name="i_parameter">イベント引数</param>
        protected override void Invoke(object i_parameter)
        {
            CDtTriggerActionCommandArgs args = CreateCommandArgs(i_parameter);
            ExecuteCommand(PreCommand, args);
            if (args.ContinuingActionSwitch)
            {
                ExecuteCommand(Command, args);
            }
        }

        #endregion
    }
}
