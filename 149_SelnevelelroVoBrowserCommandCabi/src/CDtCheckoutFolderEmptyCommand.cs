/*
 * Empties the checkout folder while a delete progress dialog is shown. The base class receives a
 * new CDtCheckoutFolderEmptyBusinessWorker, and this class adds progress and completion handlers
 * to it. Execute passes the navigation tree item to the worker, builds the dialog with the cancel
 * handler and the worker, starts the worker and shows the dialog. Progress events put the current
 * file name on the dialog, and the cancel button requests cancellation. On completion the dialog
 * is closed and a CDtCheckoutFolderFileListGetCommand for the same tree item is queued.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 【機能説明】
    /// ブラウザ内のJonbFoldarを空にする。
    /// ナビゲーションパネルのCheckoutFolderの子から実施した場合のみ　Ordinal
    /// </summary>
    public class CDtCheckoutFolderEmptyCommand : CDtCabinetActionCommandBase
    {
        #region Field
        /// <summary>
        /// 削除用処理中ダイアログ
        /// </summary>
        private CDtDeleteDialog m_deleteDialog;
        #endregion

        #region Constructor

        /// <summary>
        /// CDtCheckoutFolderEmptyCommandクラスの初期化を行います。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">ナビゲーションパネルのディレクトリ用TreeViewItem</param>
        public CDtCheckoutFolderEmptyCommand(CDtLogicViewModel i_logicViewModel,
                                     CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, (CDtCabinetBusinessWorkerBase)getBusinessWorker())
        {
            try
            {
                // The progress and completion handlers must be attached before Execute starts the
                // worker; otherwise early events would be missed.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //----------
                // ワーカーイベントハンドラ設定
                //----------
                this.Worker.ProgressChanged  += this.checkoutFolderEmptyWorkerProgressChangedEventHandler;     // プログレス発動時
                this.Worker.RunWorkerCompleted += this.checkoutFolderEmptyWorkerRunWorkerCompletedEventHandler; // ワーカー完了後
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region CDtActionCommandBase member

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Worker情報設定
                ((CDtCheckoutFolderEmptyBusinessWorker)this.Worker).NavigationPaneDirectoryItem = this.NavigationTreeItem;

                //----------
                //  プログレスダイアログ設定
                //----------
                object[] ownerBrowserInformation = new object[] { null
                                                                , new RoutedEventHandler(this.deleteDialogCancelButtonClickEventHandler)
                                                                , this.Worker
                                                                };

                // The array passes null, the cancel click handler and the worker to the dialog, in
                // that order.
                CDtDialogData dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, null, null
                                                            , ownerBrowserInformation);

                // The as-cast yields null if the helper returns an object of any other type.
                this.m_deleteDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtDeleteDialog)
                                                                              , dialogData) as CDtDeleteDialog;

                // The worker is started before ShowDialog is called; the dialog is closed only
                // from the completion handler, through CloseBrowserDialog.
                this.Worker.RunWorkerAsync();

                this.m_deleteDialog.ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        //---
        #region CDtCheckoutFolderEmpty プライベートハンドラ

        /// <summary>
        /// 削除ダイアログキャンセルボタン押下時に発生するイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベントハンドラ引数</param>
        private void deleteDialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // The worker sees the request through CancellationPending, which it checks before each
            // entry, folder and file, so a delete already in progress still finishes. The button
            // is disabled so it cannot be pressed again while the worker winds down.
            this.Worker.CancelAsync();
            this.m_deleteDialog.CancelButton.IsEnabled = false;
        }

        /// <summary>
        /// 削除ダイアログのチェックアウトフォルダ関連プログレス情報更新時に発生するイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">プログレス情報</param>
        private void checkoutFolderEmptyWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            // UserState carries the file name passed to ReportProgress; the percentage is always 0
            // and is not used.
            String fileName = e.UserState as String;
            this.m_deleteDialog.FileName = fileName;
        }

        /// <summary>
        /// 編集保留解除Work完了後に発生するイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">完了イベント情報</param>
        private void checkoutFolderEmptyWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // This is the CDtResultData from the worker's finally block; a Cancel result takes
                // the else branch, just as success does.
                CDtResultData resultData = e.Result as CDtResultData;
                // The as-cast gives null when the tree item's ViewItem is not a
                // CDtFolderItemWrapper; the value is passed to the queued command either way.
                CDtFolderItemWrapper viewItemWrapper = this.NavigationTreeItem.ViewItem as CDtFolderItemWrapper;

                //エラー発生時はメッセージボックス表示
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    //メッセージボックス表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    // The error branch closes the dialog after the message box and skips the
                    // navigation pane update before queuing the command.
                    this.m_deleteDialog.CloseBrowserDialog();

                    // ブラウザ再取得コマンド
                    var getCommand = new CDtCheckoutFolderFileListGetCommand(this.LogicViewModel, this.CommandParameter,
                                                                            this.NavigationTreeItem, viewItemWrapper);

                    // 待機キューにアクションコマンドをプッシュ
                    this.LogicViewModel.ActionCommandInvoker.PushActionCommand(getCommand);

                }
                else
                {
                    //ナビゲーションパネルに更新通知
                    this.UpdateNaviFileListObservableCollection(this.NavigationTreeItem, true);
                    // On success or cancel the navigation pane is updated first, and then the
                    // dialog is closed.
                    this.m_deleteDialog.CloseBrowserDialog();

                    // ブラウザ再取得コマンド
                    var getCommand = new CDtCheckoutFolderFileListGetCommand(this.LogicViewModel, this.CommandParameter,
                                                                            this.NavigationTreeItem, viewItemWrapper);

                    // 待機キューにアクションコマンドをプッシュ
                    this.LogicViewModel.ActionCommandInvoker.PushActionCommand(getCommand);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region static メソッド

        /// <summary>
        /// BusinessWorkerを生成する
        /// </summary>
        /// <returns>
        /// BusinessWorker
        /// </returns>
        private static CDtCheckoutFolderEmptyBusinessWorker getBusinessWorker()
        {
            // Static because it is called from the constructor's base initializer, where instance
            // members cannot be used. Every command instance gets its own new worker.
            return new CDtCheckoutFolderEmptyBusinessWorker();
        }

        #endregion
    }
}
