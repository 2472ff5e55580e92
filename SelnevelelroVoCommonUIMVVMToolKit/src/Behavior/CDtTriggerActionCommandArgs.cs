using System;
using System.Windows;

namespace Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior
{
    /// <summary>
    /// トリガーアクションがコマンドに渡す引数クラス
    /// </summary>
    /// <remarks>
    /// Carries the event's arguments, the action's CommandParameter and the element the action is attached
    /// to. A command run first by CDtFusionTriggerAction (its PreCommand) sets ContinuingActionSwitch to false
    /// to keep the action's Command from running after it.
    /// </remarks>
    public class CDtTriggerActionCommandArgs
    {
        #region コンストラクタ

        /// <summary>
        /// 引数を生成する
        /// </summary>
        /// <param name="i_eventArgs">イベント引数</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_associatedObject">アクションの関連付け先</param>
        public CDtTriggerActionCommandArgs(EventArgs i_eventArgs, object i_commandParameter, FrameworkElement i_associatedObject)
        {
            EventArgs = i_eventArgs;
            CommandParameter = i_commandParameter;
            AssociatedObject = i_associatedObject;
            ContinuingActionSwitch = true;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// イベント引数
        /// </summary>
        public EventArgs EventArgs { get; private set; }

        /// <summary>
        /// コマンドパラメータ
        /// </summary>
        public object CommandParameter { get; private set; }

        /// <summary>
        /// アクションの関連付け先
        /// </summary>
        public FrameworkElement AssociatedObject { get; private set; }

        /// <summary>
        /// 後続のコマンドを実行するか (初期値 true)
        /// </summary>
        public bool ContinuingActionSwitch { get; set; }

        #endregion
    }
}
