/*
 * Fetches a file's version list on a background worker and, if the fetch succeeds, shows the
 * version history dialog for that file. The constructor passes a new worker to the base class and
 * subscribes the completion handler. Execute then gives the worker the wrapped file item and
 * starts it, so it must come after construction. When the worker finishes, the handler either
 * shows the error in a message box or builds the dialog from the worker's version list and the
 * plug-in data manager's restore and download handlers. Before showing the dialog modally, the
 * handler stores this command's parameter on that manager.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ファイルバージョン一覧取得コマンド。
    /// </summary>
    public class CDtFileVersionListGetCommand : CDtCabinetActionCommandBase
    {
        /// <summary>
        /// ファイルアイテムラッパのメンバフィールド
        /// </summary>
        CDtFileItemWrapper m_fileItemWrapper = null;

        /// <summary>
        /// ファイルの Version 一覧取得コマンドの初期化
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_parentNavigationTreeItem"></param>
        /// <param name="i_fileItemWrapper"></param>
        public CDtFileVersionListGetCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            CDtFileItemWrapper i_fileItemWrapper
            )
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, getBusinessWorker())
        {
            // The start and end log calls sit in try/finally, so the end entry is written even if
            // the subscription below throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Both Execute and the completion handler read this wrapper. Its FileItem feeds
                // the worker and the IsMyCheckoutFile argument, and its Location gives the
                // dialog's display name.
                this.m_fileItemWrapper = i_fileItemWrapper;

                // 完了イベントを登録
                this.Worker.RunWorkerCompleted += this.cabinetFileVersionListGetWorkerRunWorkerCompletedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
      
        /// <summary>
        /// コマンドの実行(直接の派生クラスでオーバーライド必須)
        /// </summary>
        public override void Execute()
        {
            //Addedby20201113:v05_00_00以降ではタグ自動付与バージョンでも、バージョン一覧を表示できるように修正
            (this.Worker as CDtFileVersionListGetBusinessWorker).Item = this.m_fileItemWrapper.FileItem;

            // RunWorkerAsync returns at once. The result arrives through the RunWorkerCompleted
            // handler subscribed in the constructor, which BackgroundWorker raises on the
            // synchronization context that started it.
            this.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// ファイルバージョン一覧取得 BGW のコンプリートイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void cabinetFileVersionListGetWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtResultData resultData = e.Result as CDtResultData;
                // An error result replaces the dialog with a message box and returns early; the
                // finally block still logs the end.
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    return;
                }

                // The dialog reads these arguments by position, in this order: display name,
                // version list, restore handler, download handler, a flag slot, and the item's
                // IsMyCheckoutFile. The flag slot holds null when the worker's CanClicked is true
                // and a boxed false otherwise.
                object[] args = new object[] {
                    // パスを渡してバージョン履歴ダイアログのタイトル名を作成する
                    this.Cabinet.GetDisplayItemName(this.m_fileItemWrapper.Location),
                    (this.Worker as CDtFileVersionListGetBusinessWorker).VersionList,
                    this.LogicViewModel.CabinetPlugInDataManager.VersionHistoryDialogRestoreVersionEventHandler,
                    this.LogicViewModel.CabinetPlugInDataManager.VersionHistoryDialogDownloadVersionEventHandler,
                    (this.Worker as CDtFileVersionListGetBusinessWorker).CanClicked ? default(Object) : (Object)false,
                    this.m_fileItemWrapper.FileItem.IsMyCheckoutFile
                    };

                // The owner window, two null slots and the argument array go to the dialog
                // factory. The command parameter is stored on the plug-in data manager before
                // ShowDialog, so it is in place before the modal dialog's restore handler can run.
                CDtDialogData dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, null, null, args);

                // ダイアログ生成
                CDtCabinetFileVersionHistoryDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(
                    typeof(CDtCabinetFileVersionHistoryDialog), dialogData) as CDtCabinetFileVersionHistoryDialog;

                // バージョン情報を戻すコマンドに、「開く」メニュのコマンドパラメータを記憶させる
                // （他の方法だと変更する箇所が結構あって大変そうだったので…）
                this.LogicViewModel.CabinetPlugInDataManager.VersionCommandParameter = this.CommandParameter;

                // ダイアログ表示
                dialog.ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 引数にバージョン情報生成のための各種情報を持ったバージョン情報生成の BGW を生成する。
        /// </summary>
        /// <returns></returns>
        static CDtFileVersionListGetBusinessWorker getBusinessWorker()
        {
            // The method is static because it is called in the base constructor's argument list,
            // before the instance exists. Each command gets its own worker, and Execute and the
            // handler later cast it back to this type.
            CDtFileVersionListGetBusinessWorker worker = new CDtFileVersionListGetBusinessWorker();

            return worker;
        }

        /// <summary>
        /// 実行中のカーソルを取得します
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            // The wait cursor is shown while this command runs.
            get { return Cursors.Wait; }
        }
    }
}
