/*
 * Changes a folder's color on a background worker and applies the result to the held folder
 * wrapper, the search result list and the navigation pane. The constructor keeps the wrapper,
 * hooks the worker's progress and completion events and resolves the agent. Execute copies the
 * wrapper, agent, tree item and callbacks onto the worker before starting it. The completion
 * handler runs after the worker finishes and reads the same wrapper and agent to update color,
 * tree data and focus.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

#endregion

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// フォルダカラー変更コマンド
    /// </summary>
    public class CDtFolderColorCommand : CDtCabinetActionCommandBase, IDtSearchResultActionCommand
    {

        /// <summary>
        /// m_folderItemWrapper
        /// </summary>
        private CDtFolderItemWrapper m_folderItemWrapper;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationPaneTreeItem">親ツリーノードアイテム</param>
        /// <param name="i_folderItemWrapper">wrapperオブジェクト</param>
        public CDtFolderColorCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneTreeItem, CDtFolderItemWrapper i_folderItemWrapper)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneTreeItem, getBusinessWorker())
        {
            // The try/finally pairs the start and end log entries, so the end entry is written
            // even if handler wiring or agent lookup throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //wrapperをフィールドに保持しておく。（css_backgroundWorker_RunWorkerCompletedで不賢なデータを参照しないようにする）
                this.m_folderItemWrapper = i_folderItemWrapper;

                //イベントハンドラ登録
                ((BackgroundWorker)this.Worker).ProgressChanged += new ProgressChangedEventHandler(this.cabinetFolderColorWorkerProgressChangedEventHandler);
                ((BackgroundWorker)this.Worker).RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.cabinetFolderColorWorkerRunWorkerCompletedEventHandler);

                //イメージ取得に必要なエージェントを取得
                this.ExecuteAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 実行するエージェントを保持
        /// </summary>
        public CDtUIAgent ExecuteAgent
        {
            // Set once in the constructor, handed to the worker in Execute, and read again in the
            // completion handler for the browser type, search list and focus checks.
            get;
            set;
        }
        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        public override void Execute()
        {
            // The worker is built by the base constructor and typed as the base worker, so each
            // property assignment casts it to the folder color worker first.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //必要な情報をワーカーに渡す
                ((CDtFolderColorBusinessWorker)this.Worker).FolderItemWrapper = this.m_folderItemWrapper;
                ((CDtFolderColorBusinessWorker)this.Worker).ThumbnailsRequest = base.ThumbnailsRequest;
                ((CDtFolderColorBusinessWorker)this.Worker).UpdateNaviObservableCollection = new UpdateNaviObservableCollectionDelegate(base.UpdateNaviObservableCollection);
                ((CDtFolderColorBusinessWorker)this.Worker).NavigationTreeItem = this.NavigationTreeItem;
                ((CDtFolderColorBusinessWorker)this.Worker).ExecuteAgent = this.ExecuteAgent;

                ((BackgroundWorker)this.Worker).RunWorkerAsync();
            }
            finally
            {
                // RunWorkerAsync returns at once, so this end entry is logged while the worker may
                // still be running; the result arrives later in the completion handler.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Workerスレッドから通知された時に実行される処理を実装
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cabinetFolderColorWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// ワーカースレッドが完了した時のメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cabinetFolderColorWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Results are handled in a fixed order: error, then cancel, then success, and each of
            // the first two leaves early.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //処理結果
                CDtResultData resultData = e.Result as CDtResultData;

                //エラーの場合は
                if (DtResultType.Error.Equals(resultData.Result) == true)
                {
                    //カラーが取得できなかったときはメッセージボックスを表示しない
                    if (DtColorResultType.TargetNotHavingColor.Equals(resultData.DetailData) == true)
                    {
                        // An error whose detail is TargetNotHavingColor ends the command silently,
                        // with no message box and no view updates.
                        return;
                    }

                    //メッセージボックス表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);

                    // Any other error is shown to the user and nothing is updated, so the wrapper
                    // keeps its old color.
                    return;
                }

                //中断の場合は処理しない。
                if (DtResultType.Cancel.Equals(resultData.Result) == true)
                {

                    // A cancelled run leaves the wrapper, lists and navigation pane unchanged.
                    return;
                }

                //結果はオブジェクトで受け取る
                CDtFolderItemWrapper resultObj = resultData.DetailData as CDtFolderItemWrapper;

                //Wrapperのフォルダカラーを設定
                this.m_folderItemWrapper.FolderColor = resultObj.FolderColor;
                // The wrapper is passed to its own UpdateData after its FolderColor is set, so the
                // update runs on data that already holds the new color.
                this.m_folderItemWrapper.UpdateData(this.m_folderItemWrapper);

                // A wrapper from a search result can also appear as a separate item in the search
                // result list, and that item needs its own copy of the color.
                if (this.m_folderItemWrapper.IsSearchResult == true)
                {
                    // Stays null unless the active browser is a search browser with a file list
                    // parent node, which skips the list update in any other browser.
                    CDtTreeItemViewModel targetItem = null;
                    //検索結果一覧タブでフォルダカラー変更したとき、検索結果一覧のリストビューに反映させる
                    if (DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type) == true && this.ExecuteAgent.Browser.Status.FileListData.ParentNode != null)
                    {
                        // The search result item is found by the wrapper's Address under the file
                        // list's parent node.
                        targetItem = this.ExecuteAgent.Browser.Status.FileListData.ParentNode.Search(this.m_folderItemWrapper.Address);
                    }

                    if (targetItem != null && targetItem.ViewItem != null)
                    {
                        CDtFolderItemWrapper searchResultlistItemViewModel = targetItem.ViewItem as CDtFolderItemWrapper;
                        // The found item is updated only if its view item is a folder wrapper
                        // whose location matches the held wrapper's Address ignoring case; for
                        // example, "C:\Data" and "c:\data" count as the same folder.
                        if (searchResultlistItemViewModel != null && this.m_folderItemWrapper.EqualsLocation(searchResultlistItemViewModel.Address, System.StringComparison.OrdinalIgnoreCase) == true)
                        {
                            //フォルダカラーをアイテムにコピー
                            searchResultlistItemViewModel.FolderColor = this.m_folderItemWrapper.FolderColor;
                            //アイテム内のコレクションに新規データを設定し、データバインドで更新（アコーディオンが自動で畳まれないように差分のみ更新される仕組みに修正）
                            searchResultlistItemViewModel.UpdateData(searchResultlistItemViewModel);
                        }
                    }
                }

                //検索一覧でナビゲーションにデータがない場合は更新しない。ただし検索一覧の場合はNavigationTreeItemがヌルになる
                if (!DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type) || this.NavigationTreeItem == null || this.NavigationTreeItem.HasItems)
                {
                    //カラー変更でフォルダが移動しないとフォーカスが消えないので、ナビゲーションペインのデータを更新して現在読込中のフォーカスをつける
                    base.UpdateNaviObservableCollection(this.NavigationTreeItem, true);
                }

                //ナビゲーションペインにフォーカスがなくてリストビューにフォーカスがあるときは、リストビューの方にフォーカスを当てる（ちらつき軽減）
                //新規ナビゲーション用アイテムを更新した後でないとフォーカスが取れないので、ナビゲーション更新の下に書いておく
                if (CDtCabinetGetListCommon.GetNavigationFocusedItem(this.ExecuteAgent) == null && this.ExecuteAgent.Browser.Status.SelectedFileListItems.Count > 0)
                {
                    // For example, with no focused navigation item and two selected list items,
                    // the file list pane becomes current; with no selected items, the current pane
                    // is not changed.
                    CDtLogicViewModelUtility.SetCurrentPane(this.ExecuteAgent, DtPaneType.FileList);
                }
            }
            finally
            {
                // Logged on every path, including the early returns for error and cancel.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コマンド用のワーカークラスを作成
        /// </summary>
        /// <returns></returns>
        private static CDtFolderColorBusinessWorker getBusinessWorker()
        {
            // Static because it is called in the base constructor initializer, where instance
            // members cannot be used yet.
            return new CDtFolderColorBusinessWorker();
        }

        /// <summary>
        /// 処理中カーソル
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            get
            {


                // The wait cursor is returned every time for this command while it runs.
                return Cursors.Wait;
            }
        }
    }
}
