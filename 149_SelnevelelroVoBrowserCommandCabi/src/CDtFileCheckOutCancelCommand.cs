/*
 * Cancels the check-out of a single file as a background command built on the shared check-in/out
 * base. The constructors keep the wrapped CDtFileItem and select FileCheckOutCancel. Two optional
 * flags control whether the shared item list is refreshed and whether an open preview is canceled.
 * Execute first cancels a preview if asked, then starts the base worker. The worker resolves the
 * cabinet and root, runs the check-out folder step, then this class's ExecuteCheckInOut, and
 * finishes in the base CompletedEventHandler. ExecuteCheckInOut undoes the check-out, re-reads the
 * item, refreshes the list, drops any auto check-in binding and removes file cache that is no
 * longer current.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// チェックアウト取消を実行に必要な処理コマンド
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class CDtFileCheckOutCancelCommand : CDtFileCheckInOutCommandBase
    {
        #region member variables

        /// <summary>
        /// ファイルアイテム
        /// </summary>
        private CDtFileItem m_fileItem;

        /// <summary>
        /// ファイルアイテム
        /// </summary>
        [CLSCompliant(false)]
        protected CDtFileItem FileItem
        {
            get { return m_fileItem; }
            set { m_fileItem = value; }
        }

        #endregion

        #region member data fields
        /// <summary>
        /// 情報リスト更新のフラグ
        /// </summary>
        private bool m_isUpdateFileInfo = true;
        #endregion

        #region construct & destruct

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelクラスのインスタンス。</param>
        /// <param name="i_commandParameter">CDtCommandParameterクラスのインスタンス。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">CDtTreeItemViewModelクラスのインスタンス。</param>
        /// <param name="i_fileItemWrapper">CDtFileItemWrapperクラスのインスタンス。</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "2")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "3")]
        public CDtFileCheckOutCancelCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtFileItemWrapper i_fileItemWrapper)
            : base(
            i_logicViewModel,
            i_commandParameter,
            i_parentNavigationPaneDirectoryItem,
            i_fileItemWrapper)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));

                // With a null wrapper m_fileItem stays null, and the base class also receives the
                // null wrapper as its view item.
                if (null != i_fileItemWrapper)
                {
                    m_fileItem = i_fileItemWrapper.FileItem;
                }

                // Set after the base constructor, which left the default FileCheckOut. This value
                // selects the non-upload branch in executeMain and is passed into error-message
                // building.
                WorkerProcessType = DtWorkerProcessType.FileCheckOutCancel;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 追加コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelクラスのインスタンス。</param>
        /// <param name="i_commandParameter">CDtCommandParameterクラスのインスタンス。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">CDtTreeItemViewModelクラスのインスタンス。</param>
        /// <param name="i_fileItemWrapper">CDtFileItemWrapperクラスのインスタンス。</param>
        /// <param name="i_isUpdateFileInfo"> 情報リスト更新のフラグ</param>
        public CDtFileCheckOutCancelCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtFileItemWrapper i_fileItemWrapper,
            bool i_isUpdateFileInfo) :
            this(
            i_logicViewModel,
            i_commandParameter,
            i_parentNavigationPaneDirectoryItem,
            i_fileItemWrapper)
        {
            // Runs after the four-argument constructor body, so the value overrides the default of
            // true.
            m_isUpdateFileInfo = i_isUpdateFileInfo;
        }

        /// <summary>
        /// 追加コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelクラスのインスタンス。</param>
        /// <param name="i_commandParameter">CDtCommandParameterクラスのインスタンス。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">CDtTreeItemViewModelクラスのインスタンス。</param>
        /// <param name="i_fileItemWrapper">CDtFileItemWrapperクラスのインスタンス。</param>
        /// <param name="i_isUpdateFileInfo"> 情報リスト更新のフラグ</param>
        /// <param name="i_isPreviewCancel"> プレビューのキャンセルのフラグ</param>
        public CDtFileCheckOutCancelCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtFileItemWrapper i_fileItemWrapper,
            bool i_isUpdateFileInfo,
            bool i_isPreviewCancel) :
            this(
            i_logicViewModel,
            i_commandParameter,
            i_parentNavigationPaneDirectoryItem,
            i_fileItemWrapper, i_isUpdateFileInfo)
        {
            // Set after the other constructors have run. Execute and PreviewDownload read it.
            IsPreviewCancel = i_isPreviewCancel;
        }
        #endregion

        #region overrides method
        /// <summary>
        /// ファイルのチェックアウト取消を実行する。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));

                // Only if a preview cancel was requested and the file is previewable.
                // isPreviewItem also records PreviewWindowType, which CancelPreview and
                // PreviewDownload use. CancelPreview's return value replaces the flag, and that
                // value then decides whether PreviewDownload pushes a download after completion.
                if (IsPreviewCancel && isPreviewItem(ExecuteAgent, FileItem.Location))
                {
                    // プレビューキャンセルの場合は、デフォルトはダウンロードしたファイルを削除する方式とする。
                    IsPreviewCancel = CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.ExecuteAgent, DtPreviewCancelType.UndoPreview, this.PreviewWindowType);
                }

                // バックグラウンドで処理を実行
                Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CompletedEventHandler);
                Worker.DoWork += new DoWorkEventHandler(DoFileCheckInOutWorkEventHandler);
                // Both handlers are attached before the worker starts, so the DoWork result always
                // reaches CompletedEventHandler.
                Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// チェックイン/チェックアウトを行う。
        /// </summary>
        /// <returns>結果データ</returns>
        protected override CDtResultData ExecuteCheckInOut()
        {
            // Stays unchanged unless the auto check-in branch replaces it. Exceptions from the
            // cabinet calls are not caught here and reach executeMain's handlers.
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));

                // 対象ファイルのチェックアウト取消
                Cabinet.UndoCheckOut(FileItem);

                // Get the simple property information.
                // ビューの作成
                CDtItem item = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, FileItem);
                // The item is read again after the undo so the list and cache checks use its
                // post-cancel state. fileItem is null if the returned item is not a CDtFileItem.
                CDtFileItem fileItem = item as CDtFileItem;
                CDtFileItemWrapper fileItemWrapper = ViewItemInfo as CDtFileItemWrapper;
                // The shared list is refreshed only when the flag allows it and the view item is a
                // wrapper. The new wrapper keeps the old wrapper's emphasis.
                if ((null != fileItemWrapper) && m_isUpdateFileInfo)
                {
                    CDtFileItemWrapper itemWrapper = CDtFileItemWrapper.CreateInstance(fileItem, this.ThumbnailsRequest, this.Cabinet, fileItemWrapper.GetEmphasis());
                    this.ViewItemInfoList.UpdateFileInfo(itemWrapper);
                }

                // 自動チェックイン対象のファイルか確認する
                bool existFileItemBind = CDtAutoCheckInUtility.ExistFileItemBind(item.Location);

                // クリア対象のファイルのプレビューキャッシュは削除しないようにする
                bool isPreview = false;

                // If the file is the target of automatic check-in,
                if (existFileItemBind)
                {
                    // Remove the info of automatic check-in
                    result =
                        CDtAutoCheckInUtility.RemoveFileItemBind(fileItem.Location, null, DtProcessType.Cancel);

                    // Only for a wrapper whose auto check-in binding was removed successfully.
                    if ((null != fileItemWrapper)
                        && DtResultType.Success.Equals(result.Result))
                    {
                        // PDF and IWB files have their cache removed right away, and isPreview
                        // then skips the freshness check below.
                        if (CDtBrowserCheckUtility.IsPdf(fileItem.Location)
                            || CDtBrowserCheckUtility.IsIwb(fileItem.Location))
                        {
                            this.Cabinet.RemoveFileCache(fileItemWrapper);
                            isPreview = true;
                        }
                    }
                }

                // Every other wrapper item has its cached copy checked and removed only if it no
                // longer matches.
                if ((!isPreview) && (null != fileItemWrapper))
                {
                    // キャビネットのキャッシュのファイルが最新では無くなるため削除
                    string folderPath = string.Empty;
                    // The cache folder path comes from a different utility depending on the
                    // cabinet's library type.
                    if (this.Cabinet.IsThereforeLibrary)
                    {
                        folderPath = CDtCategoryFileCacheUtility.GetFolderPath(this.Cabinet, fileItemWrapper);
                    }
                    else
                    {
                        folderPath = CDtCabinetFileCacheUtility.GetFolderPath(fileItemWrapper);
                    }

                    var chachData = CDtFileCacheManager.GetFileCacheData(
                        folderPath,
                        fileItemWrapper.FileLeafName,
                        this.Cabinet.IsThereforeLibrary);
                    // The cache is removed only when its modified time and size differ from the
                    // FileItem held by the command's own view item wrapper.
                    if (!chachData.EqualModifiedAndSize(fileItemWrapper.FileItem))
                    {
                        // キャビネットのキャッシュのファイルが最新では無くなるため削除
                        this.Cabinet.RemoveFileCache(fileItemWrapper);
                    }
                }

                CDtDefines.Logger.LogComment(15u,
                    "FileCheckOutCancel:{0} at {1}", FileItem.Location, string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Result = {0}", result.Result);
            }

            // The result is Success only if the auto check-in removal set it; otherwise it keeps
            // its initial default.
            return result;
        }
        #endregion
    }
}
