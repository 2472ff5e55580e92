/*
 * Edits an existing send button on the input bar. The base class gets a
 * CDtUpdateSendButtonBusinessWorker from a static factory, because only static members can be
 * called in the base-constructor argument list. Execute starts that worker with the icon view
 * model stored at construction. When the run ends, the base handler runs first and then this
 * class's handler. On an error result it shows a message box; on success it applies the returned
 * XML detail to the send button and updates the hot folder. Cancelled or failed runs leave the
 * input bar untouched.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;
using System.Xml.XPath;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.iW.Common.Library.Log;
namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// 入力バー 送信ボタン更新コマンドクラス
    /// </summary>
    public class CDtUpdateSendButtonActionCommand : CDtSBSettingActionCommandBase
    {
        /// <summary>
        /// 更新対象アイコンViewModel
        /// </summary>
        private CDtInputIconViewModel m_iconVM;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルクラス</param>
        /// <param name="i_commandParameter">パラメータ</param>
        /// <param name="i_iconVM">更新対象アイコンViewModel</param>
        public CDtUpdateSendButtonActionCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtInputIconViewModel i_iconVM)
            : base(i_logicViewModel, i_commandParameter, CDtUpdateSendButtonActionCommand.getBusinessWorker())
        {
            // Both handlers are attached to the worker the base received, in order: base first,
            // then this class.
            try
            {
                // メソッドの開始ログを出力
                CDtDefines.Logger.LogFunctionStart(GetType().Name + CIwLogger.WORD_DOT
                                                    + CIwLogger.GetMethodName(".ctor"));
                // The same icon is used as the worker argument in Execute and as the button to
                // edit on completion, so both always refer to one icon.
                this.m_iconVM = i_iconVM;

                // ビジネスワーカー完了イベントハンドラ(基底クラス)
                Worker.RunWorkerCompleted += WorkerCompletedEventHandler;

                // ビジネスワーカー完了イベントハンドラ(本クラス)
                Worker.RunWorkerCompleted += updateSendButtonRunWorkerCompletedEventHandler;
            }
            finally
            {
                // メソッドの終了ログを出力
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + CIwLogger.WORD_DOT
                                                    + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #region オーバーライド

        /// <summary>
        /// コマンドの実行
        /// </summary>
        public override void Execute()
        {
            // RunWorkerAsync passes m_iconVM through to the worker's DoWork handler as e.Argument.
            try
            {
                //メソッド開始
                CDtDefines.Logger.LogFunctionStart(base.GetType().Name +
                    CIwLogger.WORD_DOT + CIwLogger.GetMethodName());

                // ビジネスワーカー実行(引数に対象のアイコンを渡す)
                Worker.RunWorkerAsync(this.m_iconVM);
            }
            finally
            {
                //メソッド終了
                CDtDefines.Logger.LogFunctionEnd(base.GetType().Name +
                    CIwLogger.WORD_DOT + CIwLogger.GetMethodName());
            }
        }
        #endregion

        /// <summary>
        /// ビジネスワーカークラスを取得する メソッド
        /// </summary>
        /// <returns>ビジネスワーカークラス</returns>
        private static CDtSBSettingBusinessWorkerBase getBusinessWorker()
        {
            // Each command instance gets its own new worker.
            return new CDtUpdateSendButtonBusinessWorker();
        }

        /// <summary>
        /// 送信ボタン更新ビジネスワーカー処理完了イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void updateSendButtonRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // The handler only reads e.Result after checking that the run was neither cancelled
            // nor faulted.
            try
            {
                // メソッドの開始ログを出力
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + CIwLogger.WORD_DOT
                                                        + CIwLogger.GetMethodName());

                //中止時・例外発生時は結果を参照せずに終了する
                if (e.Cancelled || e.Error != null)
                {
                    // RunWorkerCompletedEventArgs.Result throws when Error is set or Cancelled is
                    // true, so this early return is required before reading it.
                    return;
                }

                // The worker stores a CDtResultData in e.Result from its finally block, so the
                // as-cast matches on a normal completion.
                CDtResultData ret = e.Result as CDtResultData;

                // Cancelled runs have already returned above, so an error result here shows its message.
                if (DtResultType.Error.Equals(ret.Result))
                {
                    // The message box is owned by the agent's owner window, so it opens over the
                    // main window.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, ret.ErrorMessageData);
                    // On an error result the send button and hot folder are left unchanged.
                    return;
                }

                // Results other than Success and Error fall through with no change.
                if (DtResultType.Success.Equals(ret.Result))
                {
                    // On success the worker puts the icon's XmlElement into DetailData, and
                    // XmlNode implements IXPathNavigable, so the cast holds.
                    IXPathNavigable detailData = ret.DetailData as IXPathNavigable;

                    // 送信ボタン更新
                    this.LogicViewModel.InputBarManager.EditSendButton(this.m_iconVM, detailData);

                    // XMLファイルを更新する
                    this.LogicViewModel.HotFolderController.UpdateHotFolder();
                }
            }
            finally
            {
                // メソッドの終了ログを出力
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + CIwLogger.WORD_DOT
                                                        + CIwLogger.GetMethodName());
            }
        }
    }
}
