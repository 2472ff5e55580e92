/*
 * Deletes the fax library filter that the command's navigation tree item stands for, and removes
 * its node from the tree. Execute attaches both handlers to base.Worker and starts it. On the
 * worker thread, deleteFilter checks that the item is an editable filter wrapper, finds its
 * position in the stored filter list through getCurrentFilterIndex and removes it; a successful
 * removal is then saved to the settings file. Outcomes are split across two objects. Error results
 * go into the local CDtResultData passed to deleteFilter and from there into e.Result, while
 * success is recorded in the m_resultData field. The completion handler shows the message from
 * e.Result on Failure. When m_resultData is Success, it removes the node from the root's cache and
 * refreshes the root's file list.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// FaxLibraryフィルター削除コマンドクラスです。 
    /// </summary>
    public class CDtFaxLibraryFilterDeleteCommand : CDtCommandBase
    {
        #region メンバ変数

        /// <summary>
        /// Created in the constructor and shared between the worker stage and the completion
        /// handler, to record whether the removal succeeded.
        /// </summary>
        private CDtResultData m_resultData = null;
        /// <summary>
        /// Sentinel that getCurrentFilterIndex returns when no matching filter is found.
        /// </summary>
        private readonly int NOT_FOUND_INDEX = -1;

        // 元になるフィルタデータ一覧
        private IList<CDtFaxLibraryFilterData> m_allFilters = null;

        #endregion メンバ変数

        #region プロパティ

        /// <summary>
        /// Commandがマウスカーソルを取得して、UI的な動作を変更するためのプロパティです。 
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            // A wait cursor is shown while the command runs.
            get { return System.Windows.Input.Cursors.Wait; }
        }

        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// FaxLibraryフィルター削除コマンドクラスの新しいインスタンスを初期化します。 
        /// </summary>
        /// <param name="i_logicViewModel">ビジネスロジックViewModelです。 </param>
        /// <param name="i_commandParameter">コマンドのパラメータ情報です。 </param>
        /// <param name="i_parentNavigationTreeItem">親となるNavigationTreeItemです。 </param>
        public CDtFaxLibraryFilterDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);

                // Must exist before Execute, because the DoWork handler writes to it without a
                // null check.
                m_resultData = new CDtResultData();
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// フィルター削除コマンドを実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);

                // Handlers are attached on each Execute. The completion handler reads both
                // e.Result and m_resultData.
                base.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.deleteFilterWorkerRunWorkerCompletedEventHandler);
                base.Worker.DoWork += new DoWorkEventHandler(this.doDeleteFilterWorkEventHandler);
                base.Worker.RunWorkerAsync();
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// フィルター削除を実行します。
        /// </summary>
        /// <param name="sender">このメソッドで使用しない引数です。</param>
        /// <param name="e">ワーカースレッドのイベントデータです。</param>
        private void doDeleteFilterWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Receives any failure details from deleteFilter and ends up in e.Result.
            CDtResultData resultData = new CDtResultData();

            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);

                // Reset to Cancel on each run, so only a completed RemoveAt turns it into Success.
                m_resultData.Result = DtResultType.Cancel;

                // フィルタ削除の実行
                deleteFilter(resultData);

                // 削除成功の場合はファイルに保存。
                if (DtResultType.Success.Equals(m_resultData.Result))
                {
                    // Only a successful removal is saved; a failed check leaves the file
                    // untouched.
                    CDtUserSettings.SaveFaxLibrarySettingFile();
                }
                return;
            }
            catch (Exception ex)
            {
                // Any exception during deletion or saving is reported as Failure with error code
                // key 001.
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                // 処理結果をWorkerのResultプロパティへ格納
                e.Result = resultData;
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// フィルター削除終了時の処理を行います。
        /// </summary>
        /// <param name="sender">このメソッドで使用しない引数です。</param>
        /// <param name="e">ワーカースレッドのイベントデータです。</param>
        private void deleteFilterWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // Failure details come from e.Result, while success is read from m_resultData
                // below.
                CDtResultData result = e.Result as CDtResultData;
                // 処理結果が失敗の場合
                if (DtResultType.Failure.Equals(result.Result))
                {
                    // Shows the message set by the check in deleteFilter that failed.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(base.OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    return;
                }

                // 削除が成功した場合
                if (DtResultType.Success.Equals(m_resultData.Result))
                {

                    // ツリー更新後、その一つ上のノードでリスト表示の更新を行います。

                    // キャビネットツリーのノード情報を削除
                    CDtTreeItemViewModel selectedTreeItem = base.NavigationTreeItem.RootNode;
                    // Without a root node, nothing is removed or refreshed.
                    if (selectedTreeItem != null)
                    {
                        // Removes the deleted filter's view item from the root node's cached
                        // subfolders.
                        selectedTreeItem.CacheItems.RemoveSubFolderInfo(base.NavigationTreeItem.ViewItem);

                        // ファイルリスト表示を更新する
                        base.UpdateNavigationFileListView(base.NavigationTreeItem.RootNode, null);
                    }
                }
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// フィルター削除を行います。
        /// </summary>
        /// <param name="io_resultData">ResultDataインスタンスです。</param>
        private void deleteFilter(CDtResultData io_resultData)
        {
            // 選択したフィルターを取得します。
            CDtSearchItemWrapper wrapper = base.NavigationTreeItem.ViewItem as CDtSearchItemWrapper;
            // The command's tree item is not a filter node, so error code key 002 is reported.
            if (wrapper == null)
            {
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                return;
            }

            // 削除できない場合はメッセージを表示して処理を抜けます。
            if (!wrapper.FilterData.IsEditable)
            {
                // Filters that cannot be edited are refused with error code key 003 before the
                // list is touched.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("003"));
                return;
            }

            // 元になるフィルタデータ一覧の取得
            m_allFilters = CDtUserSettings.FaxLibraryXmlDocument.FaxLibraryFilterDataList;

            // 現在選択されているフィルターのインデックスの取得
            int currentIndex = getCurrentFilterIndex();

            // 一致するフィルタが見つからない場合は、通知メッセージを表示する
            if (currentIndex == NOT_FOUND_INDEX)
            {
                // Error code key 004 is used when the selected filter has no equal entry in the
                // stored list.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
                return;
            }

            // フィルター削除
            m_allFilters.RemoveAt(currentIndex);
            // Success goes to the m_resultData field rather than io_resultData, because that field
            // is what the DoWork and completion handlers check for success.
            m_resultData.Result = DtResultType.Success;
        }

        /// <summary>
        /// 今現在使っているフィルターデータのインデックスを返します。
        /// </summary>
        /// <returns>インデックス</returns>
        private int getCurrentFilterIndex()
        {
            // Counts positions in step with the foreach, so the matching filter's index can be
            // returned.
            int index = 0;

            // 選択したフィルターを取得します。
            CDtSearchItemWrapper wrapper = base.NavigationTreeItem.ViewItem as CDtSearchItemWrapper;
            if (wrapper == null)
            {
                // This repeats the check in deleteFilter, so when called from there this branch is
                // not reached.
                return NOT_FOUND_INDEX;
            }

            // フィルターリストからデータを探します。
            foreach (CDtFaxLibraryFilterData filter in m_allFilters)
            {
                // EqualsFilter decides the match, and the first equal entry wins. Example: for a
                // list A, B, C where the selected filter equals B, this returns 1 and RemoveAt(1)
                // leaves A, C. If two entries were equal, only the first would be removed.
                if (wrapper.FilterData.EqualsFilter(filter))
                {
                    return index;
                }
                index++;
            }

            // Reached when the loop finishes without a match, including on an empty list.
            return NOT_FOUND_INDEX;

        }

        #endregion メソッド
    }
}
