/*
 * Builds command objects for a fixed set of DtCommandList values from execute and can-execute
 * delegates supplied by the caller. It keeps them in a dictionary for later lookup by value.
 * SetRoutedCommand picks the relay command type for each value, and every command is given the
 * common status view model from the constructor. RotatePage wraps both delegates so they receive a
 * DtRotateAngle. Values outside the switch register nothing, a repeated registration keeps the
 * first command, and GetRoutedCommand returns null for any value never registered.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using DtRotateAngle = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtRotateAngle;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// コマンドの登録・管理を行うクラス
    /// </summary>
    class CDtRoutedCommandManager
    {

        /// <summary>
        /// 登録されたコマンドが入っているマップ
        /// </summary>
        private Dictionary<DtCommandList, ICommand> m_routedCommandList;

        /// <summary>
        /// 共通ステータスViewModel
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        #region コンストラクタ

        /// <summary>
        /// コンストラクタはprivateでアクセス不可とする
        /// </summary>
        private CDtRoutedCommandManager()
        {
        }

        /// <summary>
        /// 登録できるコマンドは、イベントを調整するために値の初期化が必要
        /// CDtCommonStatusStatusがpublicメソッドでアクセスできるように値の初期化を可能とする
        /// </summary>
        /// <param name="i_commonStatusViewModel">i_commonStatusViewModel</param>
        internal CDtRoutedCommandManager(CDtCommonStatusViewModel i_commonStatusViewModel)
        {
            this.m_commonStatusViewModel = i_commonStatusViewModel;
            // The map starts empty. Only the constructor that takes a view model creates it.
            this.m_routedCommandList = new Dictionary<DtCommandList, ICommand>();
        }
        #endregion

        /// <summary>
        /// 各コマンドのメソッドを登録するメソッド
        /// </summary>
        /// <param name="i_command">i_command</param>
        /// <param name="i_execute">i_execute</param>
        /// <param name="i_canExecute">i_canExecute</param>
        [CLSCompliant(false)]
        internal void SetRoutedCommand(DtCommandList i_command, Action<object> i_execute, Predicate<object> i_canExecute)
        {
            ICommand command = null;

            // SwitchAnnotationAllDisplayMode, DropNewData and AnnotationReorder get a
            // CDtIntegrateRelayCommand. DisplayProperty and RotatePage get a
            // CDtEditPageRelayCommand.
            switch (i_command)
            {
                case DtCommandList.SwitchAnnotationAllDisplayMode:
                    // 注釈全表示・非表示切り替えコマンド登録処理
                    command = new CDtIntegrateRelayCommand(i_execute, i_canExecute, this.m_commonStatusViewModel);
                    break;
                case DtCommandList.DisplayProperty:
                    // 選択削除コマンド用処理
                    command = new CDtEditPageRelayCommand(i_execute, i_canExecute, this.m_commonStatusViewModel);
                    break;
                case DtCommandList.DropNewData:
                    // ファイルドロップ解析処理
                    command = new CDtIntegrateRelayCommand(i_execute, i_canExecute, this.m_commonStatusViewModel);
                    break;
                case DtCommandList.AnnotationReorder:
                    command = new CDtIntegrateRelayCommand(i_execute, i_canExecute, this.m_commonStatusViewModel);
                    break;
                case DtCommandList.RotatePage:
                    //ページ回転コマンド用処理
                    Action<object> executeWithConvert = parameter =>
                    {
                        // The parameter is converted on every invocation, so the caller's
                        // delegates always receive a DtRotateAngle instead of the raw parameter.
                        var rotateAngle = convertRotateAngle(parameter);
                        i_execute.Invoke(rotateAngle);
                    };

                    Predicate<object> canExecuteWithConvert = parameter =>
                    {
                        var rotateAngle = convertRotateAngle(parameter);
                        return i_canExecute.Invoke(rotateAngle);
                    };
                    command = new CDtEditPageRelayCommand(executeWithConvert, canExecuteWithConvert, this.m_commonStatusViewModel);
                    break;
                default:
                    break;
            }
            if (command != null)
            {
                // A second registration of the same value is ignored. For example, registering
                // RotatePage twice keeps the delegates from the first call.
                if (!this.m_routedCommandList.ContainsKey(i_command))
                {
                    this.m_routedCommandList.Add(i_command, command);
                }
            }
        }

        /// <summary>
        /// 各コマンドのメソッドを取得するメソッド
        /// </summary>
        /// <param name="i_command">i_command</param>
        /// <returns>処理対象</returns>
        internal ICommand GetRoutedCommand(DtCommandList i_command)
        {
            ICommand command = null;

            // An unregistered value, or one outside the switch, returns null.
            if (this.m_routedCommandList.ContainsKey(i_command))
            {
                command = this.m_routedCommandList[i_command];
            }

            return command;
        }

        /// <summary>
        /// Convert rotate angle.
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        /// <returns>rotate angle </returns>
        private static DtRotateAngle convertRotateAngle(object i_parameter)
        {
            // Null, or a parameter of any other type, gives None (no rotation).
            var rotateAngle = DtRotateAngle.None;
            var arg = i_parameter as CDtTriggerActionCommandArgs;
            if (arg != null)
            {
                // This unboxes CommandParameter, which must hold a DtRotateAngle. A null value or
                // one of another type throws here.
                rotateAngle = (DtRotateAngle)(arg.CommandParameter);
            }
            else if (i_parameter is DtRotateAngle)
            {
                rotateAngle = (DtRotateAngle)i_parameter;
            }

            return rotateAngle;
        }
    }
}
