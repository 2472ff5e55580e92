/*
 * Adds a fax library filter chosen by the user and shows it under the selected navigation node.
 * Execute attaches both handlers to base.Worker and starts it. On the worker thread, the stored
 * filter list and the selectable filters are read, two preconditions are checked, and addFilter
 * runs through Agent.Invoke to show the settings dialog and append the new filter. A successful
 * add is saved to the settings file. The completion handler then either shows the stored error
 * message or wraps the new filter for the tree and refreshes the file list. The fields carry data
 * from the worker stage to the dialog and on to the completion handler, so they only hold values
 * once a run has reached them.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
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
    /// FaxLibraryフィルター追加コマンドクラスです。
    /// </summary>
    public class CDtFaxLibraryFilterAddCommand : CDtCommandBase
    {
        #region メンバ変数

        // 元になるフィルタデータ一覧
        private IList<CDtFaxLibraryFilterData> m_allFilters = null;

        // 追加するフィルタデータ
        private CDtFaxLibraryFilterData m_addFilter = null;

        // 選択可能であるすべてのフィルタデータ
        private IList<CDtFaxLibraryFilterData> m_availableFilters = null;

        /// <summary>
        /// フィルターできる最大数
        /// </summary>
        private const int MAX_FILTER_COUNT = 30;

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
        /// FaxLibraryフィルター追加コマンドクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">ビジネスロジックViewModelです。</param>
        /// <param name="i_commandParameter">コマンドのパラメータ情報です。</param>
        /// <param name="i_parentNavigationTreeItem">親となるNavigationTreeItemです。</param>
        public CDtFaxLibraryFilterAddCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            // Only logging happens here; filter data is read later on the worker thread.
            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// フィルター追加コマンドを実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." +
                    CIwLogger.GetMethodName(), null);

                // Handlers are attached at execution time rather than in the constructor. The
                // completion handler runs after DoWork has stored its result.
                base.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.addFilterWorkerRunWorkerCompletedEventHandler);
                base.Worker.DoWork += new DoWorkEventHandler(this.doAddFilterWorkEventHandler);
                base.Worker.RunWorkerAsync();

            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." +
                    CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// フィルター追加を実行します。
        /// </summary>
        /// <param name="sender">このメソッドで使用しない引数です。</param>
        /// <param name="e">ワーカースレッドのイベントデータです。</param>
        private void doAddFilterWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Created before the try so the finally block always stores an object in e.Result,
            // including after an early return or an exception.
            CDtResultData resultData = new CDtResultData();

            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // 元になるフィルタデータ一覧の取得
                m_allFilters = CDtUserSettings.FaxLibraryXmlDocument.FaxLibraryFilterDataList;

                // 選択可能であるフィルタデータ一覧の取得
                m_availableFilters = base.LogicViewModel.CabinetPlugInDataManager.FaxLibraryFilterDataList;

                // 選択可能であるフィルタデータがない場合、
                // MG_FLV_0019 処理に失敗しました。エラーコード:{0}
                if (m_availableFilters == null || m_availableFilters.Count == 0)
                {
                    // With no selectable filters, the dialog is never shown. The return still
                    // passes through the finally block.
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    return;
                }

                // フィルター上限数チェック
                // MG_FHL_0013 追加できるフィルタの上限に達しています。フィルターの追加はできません。 エラーコード:{0}
                if (m_allFilters != null && MAX_FILTER_COUNT <= m_allFilters.Count)
                {
                    // Reached when the stored list is non-null and already holds 30 or more
                    // filters. At 29 the add goes ahead and the list ends at 30. A null list skips
                    // this check.
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FHL_0013", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                    return;
                }

                // フィルター追加
                addFilterDelegate addFilterMethod = addFilter;
                // addFilter writes its outcome into this same resultData object, so nothing is
                // taken from the return value of Invoke.
                base.LogicViewModel.Agent.Invoke(addFilterMethod, resultData);

                // 追加成功の場合はファイルに保存。
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    // Cancel and Failure leave the settings file untouched.
                    CDtUserSettings.SaveFaxLibrarySettingFile();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including the save, ends as Failure with
                // error code key 011.
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // The completion handler reads this value from e.Result.
                e.Result = resultData;
                // 終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// フィルター追加終了時の処理を行います。
        /// </summary>
        /// <param name="sender">このメソッドで使用しない引数です。</param>
        /// <param name="e">ワーカースレッドのイベントデータです。</param>
        private void addFilterWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // 開始ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // Holds the object assigned in the DoWork handler's finally block.
                CDtResultData result = e.Result as CDtResultData;
                // 処理結果が失敗の場合
                if (DtResultType.Failure.Equals(result.Result))
                {
                    // Failure shows the message prepared by whichever check failed. Cancel matches
                    // neither branch and does nothing.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(base.OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    return;
                }

                // 処理結果が成功だった場合
                if (DtResultType.Success.Equals(result.Result))
                {
                    // The node used is the currently selected navigation node, not the command's
                    // own tree item.
                    CDtTreeItemViewModel selectedTreeItem = base.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    if (selectedTreeItem != null)
                    {
                        IList<IDtViewItemInfo> viewItemInfos = new List<IDtViewItemInfo>();

                        // フィルター追加によるツリーへの反映
                        CDtSearchItemWrapper wrapper = CDtSearchItemWrapper.CreateInstance(selectedTreeItem.ViewItem as CDtCabinet, m_addFilter);
                        // m_addFilter was set by addFilter on success. The wrapper pairs it with
                        // the selected node's cabinet, which is null if that node's view item is
                        // not a CDtCabinet.
                        viewItemInfos.Add(wrapper);
                        selectedTreeItem.CacheItems.AddSubFolderInfos(viewItemInfos, true, result);

                        // ファイルリスト表示を更新する
                        base.UpdateNavigationFileListView(selectedTreeItem, null);
                    }
                }
                return;

            }
            catch (Exception ex)
            {
                // Errors here are only logged; no message box is shown.
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                // 終了ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." +
                    Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }


        /// <summary>
        /// Delegate type that lets addFilter be passed to Agent.Invoke with the result object as
        /// its single argument.
        /// </summary>
        private delegate void addFilterDelegate(CDtResultData io_resultData);

        /// <summary>
        /// フィルター追加を行います。
        /// </summary>
        /// <param name="io_resultData"></param>
        private void addFilter(CDtResultData io_resultData)
        {
            // フィルター追加ダイアログ表示
            CDtFaxLibraryFilterSettingDialog dialog = new CDtFaxLibraryFilterSettingDialog(new CDtDialogData(
                base.OwnerWindowInfo.OwnerWindow,
                string.Empty,
                null,
                new object[] { CDtFaxLibraryFilterSettingDialog.DtFilterSettingMode.Create, m_allFilters, CDtFaxLibraryFilterSettingDialog.CREATE_INDEX, m_availableFilters }));

            try
            {
                // The dialog is opened in Create mode with the current list, the create index and
                // the selectable filters.
                if (dialog.ShowDialog() == DtBrowserDialogResult.OK)
                {
                    // 作成成功
                    io_resultData.Result = DtResultType.Success;

                    // Stored so the completion handler can build the tree node for the new filter.
                    m_addFilter = dialog.EditItem;

                    // 一覧に追加
                    m_allFilters.Add(m_addFilter);
                }
                else
                {
                    // Any dialog result other than OK counts as Cancel: nothing is added and
                    // nothing is saved.
                    io_resultData.Result = DtResultType.Cancel;

                }
            }
            catch (Exception e)
            {
                // Failures while showing the dialog or adding the filter use error code key 021.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        #endregion メソッド
    }
}
