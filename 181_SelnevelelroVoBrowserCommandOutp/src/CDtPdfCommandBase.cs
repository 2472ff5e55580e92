/*
 * Runs PDF operations as background jobs and stores the uploaded results in a cabinet. The DoWork
 * handler runs the cache check and the preparation hook, then the per-file ControlPdf and
 * UploadPdf hooks, then deletes the source files and updates the new-arrival monitor. MainFinally
 * then refreshes the file list and the search window, clears caches and removes the temporary
 * folder. Uploads go through the UploadItem overloads, which rename on duplicates, import into
 * category libraries, ask for check-in, and record each uploaded item for UpdateEmphasis to show.
 * The check-in comment, the all-yes answers, the lock manager and the cancellation state persist
 * across files and calls, so Lock should precede the work and Unlock runs in the completed
 * handler.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Security;
    using System.Security.Permissions;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Windows.Media.Imaging;
    using System.Drawing;
    using System.Threading;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Lock;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Common.Library.Exception;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Dialog;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Common.Utility;
    using CDtTextMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException;
    using CDtAddressMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException;
    using CDtTextRangeOverException = Selnevel.elroVo.Browser.Common.CDtTextRangeOverException;
    using CDtNumberRangeOverException = Selnevel.elroVo.Browser.Common.CDtNumberRangeOverException;
    using CDtNumberDigitOverException = Selnevel.elroVo.Browser.Common.CDtNumberDigitOverException;
    using CDtDateTimeRangeOverException = Selnevel.elroVo.Browser.Common.CDtDateTimeRangeOverException;
    using Selnevel.elroVo.DMS;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
    using Selnevel.elroVo.Library.UI;
    using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

    /// <summary>
    /// CDtPdfCommandBaseクラスです。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtPdfCommandBase : CDtCommandBase, IDisposable
    {
        #region Member

        /// <summary>キャンセル可能になるパーセンテージです。</summary>
        protected const int CANCEL_LIMIT_PERSENTAGE = 40;

        /// <summary>
        /// CategoryImporter
        /// </summary>
        protected CDtCategoryImporter CategoryImporter
        {
            // Created on first use by importCategory and reused for later files, so the check-in
            // comment and the all-yes answer it collected can carry over from one upload to the
            // next. It is replaced by a new importer when the destination library differs from the
            // one it was made for.
            get;
            set;
        }

        #endregion

        #region Private Member

        #region PropertyMember

        /// <summary>PDF変換方法の指定です。</summary>
        private DtPdfConvertType m_convertType;

        /// <summary>対象のアイテムのビュー情報のリストをラップしたリストです。</summary>
        private IList<IDtViewItemInfo> m_targetViewItemInfoList;

        /// <summary>コピーダイアログです。</summary>
        private CDtDialogBase m_progressDialog;

        /// <summary>キャッシュフォルダのパスを保持します。</summary>
        private string m_cacheFolderPath;

        /// <summary>処理の対象となったビュー情報のパスを格納したリストです。</summary>
        private IList<string> m_targetFilePathList;

        /// <summary>処理の対象となったビュー情報の総ページをしたリストです。</summary>
        private IList<int> m_targetFileTotalPageList;

        /// <summary>アップロードされたファイルのリストです＞</summary>
        private IList<CDtItem> m_uploadedItemList;

        /// <summary>ナビゲーションファイル情報を更新するデリゲートです。</summary>
        private UpdateNavigationFileListViewWithSortSettingDelegate m_updateNavigationFileListView;

        /// <summary>ナビゲーションファイル情報を更新するかどうかのフラグです。</summary>
        private bool m_isUpdateFileListView;

        /// <summary>チェックインコメント</summary>
        private string m_checkInComment;

        /// <summary>チェックインダイアログの全はいフラグ</summary>
        private bool m_checkInDialogAllYesFlag;

        /// <summary>チェックインコメント入力ダイアログの全はいフラグ</summary>
        private bool m_fileCommentAllFlag;

        /// <summary>プロパティ(PDFなど)の例外を表示済みかどうかのフラグです。</summary>
        private bool m_displayPropertyException;

        /// <summary>複数ファイルが対象かどうかのフラグです。</summary>
        private bool m_isFilesFlag;

        /// <summary>ロックマネージャーです。</summary>
        private CIwLockManagerImpl m_lockManager;

        /// <summary>アップロード対象のパスのリストです。</summary>
        private IList<string> m_uploadFilePathList;

        /// <summary>サーチウィンドウを更新するデリゲートです。</summary>
        private UpdateSearchWindowDelegate m_updateSearchWindow;

        /// <summary>サーチウィンドウから削除したコピーアイテムのリストです。</summary>
        private IList<CDtCopyItemData> m_deleteCopyItemSearchWindow;

        /// <summary>サーチウィンドウから削除したアイテムのリストです。</summary>
        private IList<CDtItem> m_deleteItemSearchWindow;

        /// <summary>自所有ロックアイテムかどうかのフラグです。</summary>
        private bool m_isOwnLockItem;

        /// <summary>キャンセルトークンソースです。</summary>
        private CancellationTokenSource m_cancelTokenSource;

        /// <summary>プレビュー（Edit）中かどうかのフラグです。</summary>
        private bool m_isEditPreview;

        #region Constant
        /// <summary>作成アプリケーション名です。</summary>
        private readonly string m_InfoCreaterSelnevelDesktop;
        #endregion

        #endregion

        #endregion

        #region MethodMember

        #region Public

        /// <summary>
        /// 処理の実行中に表示するマウスカーソルを取得します。
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            // This is the wait cursor for every command built on this class, because the getter
            // ignores all state.
            get
            {
                return Cursors.Wait;
            }
        }

        #region Protected

        /// <summary>
        /// 作成アプリケーション名を取得します。
        /// </summary>
        protected string InfoCreaterSelnevelDesktop
        {
            // Read once in the constructor from the localized resources. There is no setter, so
            // the value stays fixed for the life of the command.
            get { return this.m_InfoCreaterSelnevelDesktop; }
        }

        /// <summary>
        /// PDFの変換方法（単一ファイルで変換、複数ファイルで変換）を取得または設定する。
        /// </summary>
        protected DtPdfConvertType ConvertType
        {
            get
            {
                // DoControlPdfWorkEventHandler stops after the first target when this is
                // AllDocumentToOnePdf. DeleteFile and DeleteFileFromSearchWindow choose the
                // conversion wording for their rewritten messages whenever it is anything but
                // None.
                return this.m_convertType;
            }

            set
            {
                this.m_convertType = value;
            }
        }

        /// <summary>
        /// 対象のアイテムのビュー情報のリストをラップしたリストを取得します。
        /// </summary>
        protected IList<IDtViewItemInfo> TargetViewItemInfoList
        {
            // Starts as an empty list. InitTargetViewItemInfoList and SetTargetViewItemInfoList
            // replace the whole instance, so a reference taken before either call keeps pointing
            // at the old list.
            get { return this.m_targetViewItemInfoList; }
        }

        /// <summary>
        /// プログレスダイアログを取得または設定します。
        /// </summary>
        protected CDtDialogBase ProgressDialog
        {
            // Holds either a CDtCopyDialog or a CDtProgressDialog. Every handler below casts to
            // both types and acts on whichever one matches, so any other dialog type gets no
            // progress text, no button changes and no close call. The dialog is also passed as the
            // owner of the check-in dialogs and the category importer.
            get { return this.m_progressDialog; }
            set { this.m_progressDialog = value; }
        }

        /// <summary>
        /// キャッシュフォルダのパスをを取得または設定します。
        /// </summary>
        protected string CacheFolderPath
        {
            get
            {
                // CreateTempFolder sets this value with a trailing separator. When a copy into the
                // folder is requested and the value is still empty, GetFileCache throws
                // InvalidOperationException. MainFinally deletes the folder at the end of every
                // run.
                return this.m_cacheFolderPath;
            }

            set
            {
                this.m_cacheFolderPath = value;
            }
        }

        /// <summary>
        /// 処理の対象となったビュー情報のパスを格納したリストです
        /// </summary>
        protected IList<string> TargetFilePathList
        {
            get { return this.m_targetFilePathList; }
        }

        /// <summary>
        /// 処理の対象となったビュー情報の総ページをしたリストを取得します。
        /// </summary>
        protected IList<int> TargetFileTotalPageList
        {
            get { return this.m_targetFileTotalPageList; }
        }

        /// <summary>
        /// アップロードされたアイテムのリストです。
        /// </summary>
        protected IList<CDtItem> UploadedItemList
        {
            // UploadItem and uploadDuplicated append to this list, and UpdateEmphasis reads it
            // after the loop to add or refresh rows in the file list. An item counts as uploaded
            // once its upload call returned, a rename or a conflict happened, even if check-in
            // failed afterwards.
            get { return this.m_uploadedItemList; }
        }

        /// <summary>
        /// 複数ファイルを対象とするかのフラグを取得または設定します。
        /// </summary>
        protected bool IsFilesFlg
        {
            // Defaults to true in the constructor. The value is passed to both check-in dialogs
            // and to the category importer as its multiple-file flag.
            get { return this.m_isFilesFlag; }
            set { this.m_isFilesFlag = value; }
        }

        /// <summary>
        /// プロパティの例外を表示済みかどうかのフラグを取得または設定する。
        /// </summary>
        protected bool DisplayPropertyException
        {
            get { return this.m_displayPropertyException; }
            // Once set, CheckInConfirm stops showing property warnings. On cabinets that do not
            // require checkout, UploadItem and uploadDuplicated also treat each later file as
            // settled and skip check-in for it.
            set { this.m_displayPropertyException = value; }
        }

        /// <summary>
        /// アップロード時にダイアログへ進捗を通知するかのフラグを取得します。
        /// </summary>
        protected virtual bool IsShowCopyDialogBetweenUpload
        {
            get
            {
                // When true, UploadItem reports progress with the current file's name before each
                // upload. A reported percentage of CANCEL_LIMIT_PERSENTAGE also disables Cancel on
                // a copy dialog. Because the property is virtual, a derived command can turn these
                // reports off.
                return true;
            }
        }

        /// <summary>
        /// 予約削除の対象となる予約ファイル種別を取得します。
        /// </summary>
        protected virtual DtReservedType ReservedFileType
        {
            get
            {
                // Clipboard is the default. DeleteFile deletes the source files only when this
                // returns Conversion and returns an untouched result for any other value.
                return DtReservedType.Clipboard;
            }
        }

        /// <summary>
        /// アップロード対象のパスのリストをです。
        /// </summary>
        protected virtual IList<string> UploadFilePathList
        {
            get
            {
                // Created empty in the constructor and handed out by reference.
                // UpdateDocumentMonitor sends the paths to the monitor window only when the list
                // holds at least one entry.
                return this.m_uploadFilePathList;
            }
        }

        /// <summary>
        /// ナビゲーションファイル情報を更新するかどうかのフラグを取得または設定します。
        /// </summary>
        protected bool IsUpdateFileListView
        {
            get
            {
                // UpdateViewItemInfoList sets this flag. MainFinally invokes the navigation
                // refresh delegate only while it is true, so a run that changed no rows does not
                // reload the list.
                return this.m_isUpdateFileListView;
            }

            set
            {
                this.m_isUpdateFileListView = value;
            }
        }

        /// <summary>
        /// 挿入場所のアイテム情報です。
        /// </summary>
        protected IDtViewItemInfo TargetInsertItem
        {
            // Passed as the only anchor item to FileListHelper.InsertItems when commands listed by
            // IsInsertItems add their uploaded items to the file list.
            get;
            set;
        }

        /// <summary>
        /// 上書き保存を行うかのフラグを取得します。
        /// </summary>
        protected bool IsOverwrite
        {
            get
            {
                // True for any non-empty OverwriteFullPath. In that case DeleteFile leaves out the
                // first target whose address matches this path, ignoring case, when it collects
                // the source files to delete.
                return !String.IsNullOrEmpty(this.OverwriteFullPath);
            }
        }

        /// <summary>
        /// 上書き保存対象のフルパスを取得または設定します。
        /// </summary>
        protected string OverwriteFullPath
        {
            get;
            set;
        }

        /// <summary>
        /// 自所有ロックアイテムか
        /// </summary>
        protected bool IsOwnLockItem
        {
            get
            {
                // Passed to RunWorkerSync of the delete-to-recycle command that DeleteFile starts
                // for conversion sources.
                return this.m_isOwnLockItem;
            }

            set
            {
                this.m_isOwnLockItem = value;
            }
        }

        /// <summary>
        /// チェックインコメント入力ダイアログの全はいフラグを取得または設定します。
        /// </summary>
        protected bool IsCheckInDialogAllYes
        {
            get
            {
                // Set when the user answers AllYes in the check-in confirmation dialog. From then
                // on CheckInConfirm skips the confirmation and goes straight to the comment dialog
                // or to the check-in.
                return this.m_checkInDialogAllYesFlag;
            }

            set
            {
                this.m_checkInDialogAllYesFlag = value;
            }
        }

        /// <summary>
        /// チェックインコメント入力ダイアログの全はいフラグを取得または設定します。
        /// </summary>
        protected bool IsFileCommentAll
        {
            get
            {
                // Set by AllYes in the check-in comment dialog. While it is true, the comment
                // dialog is skipped and the stored comment is reused. importCategory passes the
                // flag to the category importer and reads it back.
                return this.m_fileCommentAllFlag;
            }

            set
            {
                this.m_fileCommentAllFlag = value;
            }
        }

        /// <summary>
        /// チェックインコメントを取得または設定します。
        /// </summary>
        protected string CheckInComment
        {
            get
            {
                // Starts as an empty string. After a check-in or import, it is reset to empty when
                // no all-yes answer is in effect and the cabinet cannot show the comment dialog.
                return this.m_checkInComment;
            }

            set
            {
                this.m_checkInComment = value;
            }
        }

        /// <summary>
        /// キャンセルトークン。
        /// </summary>
        protected CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // The source is created lazily on first access. The cancel button handler cancels
                // it only if it already exists, and Dispose(bool) releases it.
                if (this.m_cancelTokenSource == null)
                {
                    this.m_cancelTokenSource = new CancellationTokenSource();
                }

                return this.m_cancelTokenSource;
            }
        }

        /// <summary>
        /// プレビュー（Edit）中かどうかのフラグを取得または設定する。
        /// </summary>
        protected bool IsEditPreview
        {
            get
            {
                return this.m_isEditPreview;
            }

            set
            {
                this.m_isEditPreview = value;
            }
        }
        #endregion
        #endregion

        #region Function

        /// <summary>
        /// 新しいインスタンスを生成する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリーアイテム</param>
        protected CDtPdfCommandBase(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem)
        {
            // Every list starts empty rather than null. With nothing assigned, the loops in
            // DoControlPdfWorkEventHandler, MainFinally, UpdateEmphasis and DeleteFile therefore
            // run zero times instead of failing.
            this.m_targetViewItemInfoList = new List<IDtViewItemInfo>();
            this.m_targetFilePathList = new List<string>();
            this.m_targetFileTotalPageList = new List<int>();
            this.m_uploadedItemList = new List<CDtItem>();
            this.m_checkInComment = String.Empty;
            this.m_isFilesFlag = true;
            // The creator name comes from the localized resources once per command instance.
            this.m_InfoCreaterSelnevelDesktop = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0038_0001");
            this.m_uploadFilePathList = new List<string>();
            // The navigation refresh delegate is bound once here. MainFinally invokes it through
            // the UI agent with the navigation tree item, and only after some row update has set
            // IsUpdateFileListView.
            this.m_updateNavigationFileListView = new UpdateNavigationFileListViewWithSortSettingDelegate(this.UpdateNavigationFileListView);
        }

        /// <summary>
        /// キャッシュの日時チェックを行います。
        /// </summary>
        /// <returns>処理結果</returns>
        protected virtual CDtResultData CheckCacheDateTime()
        {
            // DoControlPdfWorkEventHandler goes on only when the returned Result is Success. This
            // default returns a new CDtResultData unchanged, and the method is virtual so a
            // derived command can return an error and stop the run before any preparation.
            return new CDtResultData();
        }

        /// <summary>
        /// PDF処理の事前準備を行います。
        /// </summary>
        /// <returns>処理結果</returns>
        protected virtual CDtResultData PrepareControlPdf()
        {
            // Runs after the cache check and before the per-file loop. Any non-Success result ends
            // the run, and MainFinally then still refreshes the view, clears caches and removes
            // the temporary folder.
            return new CDtResultData();
        }

        /// <summary>
        /// PDF操作を行います。
        /// </summary>
        /// <param name="i_viewItemInfo">ビュー情報</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>処理の結果</returns>
        protected virtual DtResultLoopType ControlPdf(
            IDtViewItemInfo i_viewItemInfo,
            CDtResultData io_resultData)
        {
            // Returning Proceed sends the file on to UploadPdf, and returning Break ends the run.
            // Any other value skips the upload for this file. This default always returns Proceed.
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// PDFをアップロードします。
        /// </summary>
        /// <param name="i_viewItemInfo">ビュー情報</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>処理の結果</returns>
        protected virtual DtResultLoopType UploadPdf(
            IDtViewItemInfo i_viewItemInfo,
            CDtResultData io_resultData)
        {
            // Called only when ControlPdf returned Proceed. Returning Break ends the whole run
            // without deleting source files and without a monitor update. This default returns
            // Proceed.
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// アップロード後、対象のファイルリストビューの項目を選択状態にします。
        /// </summary>
        /// <param name="i_resultData">処理結果</param>
        protected virtual void SelectFileListViewPaneItems(CDtResultData i_resultData)
        {
        }

        /// <summary>
        /// PDF編集を行います。
        /// </summary>
        /// <returns>処理結果</returns>
        protected virtual CDtResultData EditPdf()
        {
            // Runs on the worker thread inside DoEditPdfWorkEventHandler. The object it returns
            // becomes the worker result, and any exception it throws is turned into a generic edit
            // failure.
            return new CDtResultData();
        }
        #endregion

        #region Public Method

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Follows the standard dispose pattern: Dispose(true) releases the lock manager and
            // the token source, and SuppressFinalize keeps a finalizer from running afterwards.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// サムネイルデータを取得する
        /// </summary>
        /// <param name="i_documentModelWrapper">PDF情報</param>
        /// <param name="i_page">ページ</param>
        /// <param name="i_cabinet">キャビネットデータ</param>
        /// <returns>サムネイルデータ</returns>
        public static CDtPDFThumbnailSet GetThumbnailSet(IDtDesktopDocumentModelWrapper i_documentModelWrapper, int i_page, CDtCabinet i_cabinet)
        {
            try
            {
                // Static, so it needs no command instance. Entry and exit are logged, and every
                // exception is logged and rethrown unchanged, so the caller must handle failures
                // from the document model itself.
                CDtDefines.Logger.LogLocalFunctionStart("CDtPdfCommandBase." + CIwLogger.GetMethodName("GetThumbnailSet"));

                // A null argument is passed to ValidateArgument and replaced by its return value.
                // The code after these checks dereferences both the cabinet and the document
                // model.
                if (i_cabinet == null)
                {
                    i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "largeData");
                }

                if (i_documentModelWrapper == null)
                {
                    i_documentModelWrapper = CDtBrowserUtility.ValidateArgument<IDtDesktopDocumentModelWrapper>(i_documentModelWrapper, "i_documentModelWrapper");
                }

                // Asks for the thumbnails of the target page only. When the cabinet's capability
                // disables large thumbnails, the request also leaves out the large one.
                DtThumbnailSetType type = DtThumbnailSetType.eThumbnails_TargetPageOnly;
                if (i_cabinet.CabinetCapability.DisableLargeThumbnail)
                {
                    // 大サムネイルが無効の場合は、中サムネイルを取得する
                    type = DtThumbnailSetType.eThumbnails_TargetPageOnly_ExcludeLargeThumb;
                }

                return i_documentModelWrapper.GetPDFThumbnailSet(i_page, type);
            }
            catch (CIwAPIException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPdfCommandBase." + CIwLogger.GetMethodName("GetThumbnailSet"));
            }
        }

        /// <summary>
        /// PDF操作のバックグラウンドワーカー、DoWorkイベントハンドラーです。
        /// </summary>
        /// <param name="sender">イベントの送信者</param>
        /// <param name="e">イベントのデータ</param>
        protected void DoControlPdfWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. Performance logging wraps the whole run, and the finally
            // block always stores a result in e.Result for CompletedEventHandler to read. Each
            // early return still passes through MainFinally.
            CDtDefines.Logger.LogPerformanceStart("PDF Operation");

            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DoControlPdfWorkEventHandler"));
            // Created before the try so that every catch block has an object to fill. The pre-step
            // hooks replace it with the objects they return.
            CDtResultData resultData = new CDtResultData();
            try
            {
                // Each pre-step result becomes the result of the run. A non-Success value returns
                // at once, which skips file processing, source deletion and the monitor update.
                resultData = this.CheckCacheDateTime();
                if (DtResultType.Success.Equals(resultData.Result) == false)
                {
                    return;
                }

                resultData = this.PrepareControlPdf();
                if (DtResultType.Success.Equals(resultData.Result) == false)
                {
                    return;
                }

                // Starts as Proceed so that an empty target list counts as finished and still
                // reaches DeleteFile and the monitor update.
                DtResultLoopType result = DtResultLoopType.Proceed;

                // The same resultData object goes to every hook for every file, so all files write
                // into the one result that ends up in e.Result.
                foreach (IDtViewItemInfo file in this.m_targetViewItemInfoList)
                {
                    // Loop results: Proceed goes on to upload this file, Break ends the whole
                    // run, and any other value skips the upload and moves to the next file.
                    result = this.ControlPdf(file, resultData);
                    if (DtResultLoopType.Proceed.Equals(result))
                    {
                        result = this.UploadPdf(file, resultData);
                        if (DtResultLoopType.Break.Equals(result))
                        {
                            return;
                        }
                    }
                    else if (DtResultLoopType.Break.Equals(result))
                    {
                        return;
                    }

                    // With AllDocumentToOnePdf the loop ends after the first target, whatever its
                    // result. With three targets, only the first passes through ControlPdf and
                    // UploadPdf, and the last-result test below sees that file's value.
                    if (DtPdfConvertType.AllDocumentToOnePdf.Equals(this.m_convertType))
                    {
                        break;
                    }
                }

                // Sources are deleted only when the last file ended with Proceed. A delete result
                // replaces the overall result only when it is ScenarioFailed, so a cancelled or
                // otherwise unsuccessful delete still leaves the conversion reported as
                // successful.
                if (result == DtResultLoopType.Proceed)
                {
                    CDtResultData delResultData = this.DeleteFile();
                    if (delResultData.Result == DtResultType.Failure)
                    {
                        resultData = delResultData;
                    }
                }

                // The monitor window is updated even when source deletion failed, but not after
                // any early return.
                this.UpdateDocumentMonitor();
            }
            catch (PathTooLongException ex)
            {
                // Placed before the IOException handler because PathTooLongException derives from
                // IOException. In the reverse order the compiler rejects this handler as
                // unreachable.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData =
                CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0093",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            catch (IOException ex)
            {
                // Any other I/O failure from the hooks, the uploads or DeleteFile ends up here
                // with its own message and error code.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData =
                CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0045",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData =
                CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                CDtMessageData msgData;
                // A positive VersionCommentMaxLength selects the version-comment message together
                // with that limit. Otherwise the message reports the folder-name and file-name
                // limits. An exception with a version-comment limit of 0 therefore always falls
                // through to the name-length message.
                if (ex.VersionCommentMaxLength > 0)
                {
                    msgData = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0094",
                        ex.VersionCommentMaxLength,
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                else
                {
                    msgData = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0049",
                        ex.FolderNameMaxLength,
                        ex.FileNameMaxLength,
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }

                resultData.ErrorMessageData = msgData;
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Address-length overruns share the path-too-long message but carry the error code
                // from the exception's own hexadecimal code.
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData =
                CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0093",
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                // The exceptions for item name, version comment and title already carry their
                // display message, so it is copied as is instead of being built from a message id.
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidVersionCommentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidTitleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData =
                CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0185",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (OutOfMemoryException ex)
            {
                // Memory exhaustion during PDF work uses the same memory message as the allocation
                // error codes of the PDF engine handled in the next block.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData =
                CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_BSR_0006",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
            }
            //CPDFLAPIの例外
            catch (CIwAPIException ex)
            {
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;

                // The inner exception decides the message. The two allocation error codes give the
                // memory message with the inner return code, and every other case, including a
                // missing inner exception, gives the generic message with the outer return code.
                Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException cPdfApiException = ex.InnerException as Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
                if (null != cPdfApiException
                    && (Selnevel.iW.Wrapper.CPDFL.Common.IwErrorCode.DalviniaErrorMemoryAllocationFailed == cPdfApiException.ErrorCode
                    || Selnevel.iW.Wrapper.CPDFL.Common.IwErrorCode.DalviniaErrorNotEnoughMemoryForOperation == cPdfApiException.ErrorCode))
                {
                    resultData.ErrorMessageData =
                        CDtMessageDataCommon.CreateBrowserMessageData(
                            ex,
                            "MG_BSR_0006",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(cPdfApiException._ReturnCode));
                }
                else
                {
                    resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtPdfLockedException ex)
            {
                // The exception carries a complete result object, which replaces resultData
                // outright. Anything written to the earlier object is therefore not shown.
                resultData = ex.PdfLockedResult;
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                // Remaining CIwException types get their message and error type from the shared
                // scenario helper, which also receives this command's cabinet.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, resultData, this.Cabinet);
            }
            //URLやパスが間違っていた場合 UNCにアクセスできない場合に発生する
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The helper fills the fields of resultData for web and UNC access failures. This
                // handler itself assigns nothing.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, resultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Anything not matched above becomes a failure with the generic operation message.
                // ErrorType keeps whatever value it had before.
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData =
                CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // Runs before the result is published, so the refreshes, the cache removal and any
                // cancellation rewrite done by MainFinally are all part of what
                // CompletedEventHandler receives.
                this.MainFinally(resultData);

                // e is needed only to publish the result, so it is checked here, after the work
                // has finished.
                e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                e.Result = resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DoControlPdfWorkEventHandler"), "Result = {0}", resultData.Result);

                CDtDefines.Logger.LogPerformanceEnd("PDF Operation");
            }
        }

        /// <summary>
        /// Backgroundワーカー、ProgressChangedイベントハンドラーです。
        /// Workerの進捗通知が呼ばれるたびに実行されます。
        /// </summary>
        /// <param name="sender">イベントの送信者</param>
        /// <param name="e">イベントのデータ</param>
        protected void ProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            // Runs when the worker reports progress. UserState is either a file name string, which
            // becomes the dialog's current file, or a boolean true, which switches the operation
            // message to a fixed localized text and clears the file name. Other values change no
            // text.
            e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");

            string fileName = e.UserState as string;
            bool? emphasisAll = e.UserState as bool?;

            CDtCopyDialog copyDialog = this.m_progressDialog as CDtCopyDialog;
            CDtProgressDialog progressDialog = this.m_progressDialog as CDtProgressDialog;
            if (copyDialog != null)
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    copyDialog.FileName = fileName;
                }
                else if (emphasisAll != null && emphasisAll == true)
                {
                    copyDialog.OperationMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0030");
                    copyDialog.FileName = string.Empty;
                }

                // UploadItem reports exactly CANCEL_LIMIT_PERSENTAGE only for the last file on a
                // cabinet without check-in management. From that report on, Cancel on a copy
                // dialog is disabled. Any other percentage leaves the button alone.
                if (CANCEL_LIMIT_PERSENTAGE == e.ProgressPercentage)
                {
                    // キャンセル可能なボタンをキャンセル不可能（灰色表示）にする
                    copyDialog.CancelButton.IsEnabled = false;
                }
            }
            else if (progressDialog != null)
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    // A CDtProgressDialog gets the same text updates, but its Cancel button does
                    // not react to the percentage.
                    progressDialog.FileName = fileName;
                }
                else if (emphasisAll != null && emphasisAll == true)
                {
                    progressDialog.OperationMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0030");
                    progressDialog.FileName = string.Empty;
                }
            }
        }

        /// <summary>
        /// RunWorkerCompletedイベントハンドラーです。
        /// </summary>
        /// <param name="sender">イベントの送信者</param>
        /// <param name="e">イベントのデータ</param>
        protected void CompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runs after DoWork finishes. Name editing is enabled again first, then the
                // progress dialog is closed, so message boxes appear over the owner window and not
                // over the dialog.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CompletedEventHandler"));
                e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");

                if (this.LogicViewModel != null && this.LogicViewModel.LogicStatus != null)
                {
                    this.LogicViewModel.LogicStatus.CanNameEditMode = true;
                }

                // モーダレスダイアログを閉じる
                this.CloseCopyDialog();

                // 戻り値を取得
                CDtResultData resultData = e.Result as CDtResultData;

                // メッセージ情報の表示
                CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, resultData);

                // The cast above relies on DoWork having stored a CDtResultData. Cancel and
                // Success both reselect the uploaded items, only Success also reports a file-list
                // overflow, and Failure shows the error box instead.
                if (DtResultType.Cancel.Equals(resultData.Result))
                {
                    this.SelectFileListViewPaneItems(resultData);
                }
                else if (DtResultType.Failure.Equals(resultData.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                }
                else
                {
                    CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, this.NavigationTreeItem);
                    this.SelectFileListViewPaneItems(resultData);
                }
            }
            finally
            {
                // Unlock runs in finally, so a lock taken through Lock is released even when
                // showing messages throws. The performance timer that is ended depends on the
                // command id, and ids not listed here end no timer.
                this.Unlock();
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CompletedEventHandler"));

                if (DtCommandId.PdfOnePageDivide.Equals(this.CommandParameter.Id))
                {
                    CDtDefines.Logger.LogPerformanceEnd("PdfOnePageDivideCommand");
                }
                else if (DtCommandId.PdfConvert.Equals(this.CommandParameter.Id))
                {
                    CDtDefines.Logger.LogPerformanceEnd("PdfConvertCommand");
                }
                else if (DtCommandId.DisplayPDFConvertSetDialog.Equals(this.CommandParameter.Id))
                {
                    CDtDefines.Logger.LogPerformanceEnd("PdfConvertSetDetailsCommand");
                }
                else if (DtCommandId.PdfConvertToOne.Equals(this.CommandParameter.Id))
                {
                    CDtDefines.Logger.LogPerformanceEnd("PdfConvertToOneCommand");
                }
                else if (DtCommandId.WordConvert.Equals(this.CommandParameter.Id))
                {
                    CDtDefines.Logger.LogPerformanceEnd("WordConvertCommand");
                }
                else if (DtCommandId.ExcelConvert.Equals(this.CommandParameter.Id))
                {
                    CDtDefines.Logger.LogPerformanceEnd("ExcelConvertCommand");
                }
                else if (DtCommandId.JpegConvert.Equals(this.CommandParameter.Id))
                {
                    CDtDefines.Logger.LogPerformanceEnd("JpegConvertCommand");
                }
            }
        }

        /// <summary>
        /// PDF編集のバックグラウンドワーカー、DoWorkイベントハンドラーです。
        /// </summary>
        /// <param name="i_sender">イベントの送信者</param>
        /// <param name="i_e">イベントのデータ</param>
        protected void DoEditPdfWorkEventHandler(object i_sender, DoWorkEventArgs i_e)
        {
            // Counterpart of DoControlPdfWorkEventHandler for editing. It runs EditPdf, turns any
            // exception into a failure with the preview error message, and publishes the result in
            // i_e.Result. It does not call MainFinally, so caches and the temporary folder are
            // left as they are.
            CDtDefines.Logger.LogPerformanceStart("PDF Edit");
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DoEditPdfWorkEventHandler"));

            //戻り値用クラスを定義
            CDtResultData resultData = new CDtResultData();

            try
            {
                resultData = this.EditPdf();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_PRV_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            finally
            {
                i_e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(i_e, "i_e");
                i_e.Result = resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DoEditPdfWorkEventHandler"), "Result = {0}", resultData.Result);
                CDtDefines.Logger.LogPerformanceEnd("PDF Edit");
            }
        }

        /// <summary>
        /// PDF編集のバックグラウンドワーカー、CompletedイベントのハンドラーRunWorkerCompletedです。
        /// </summary>
        /// <param name="i_sender">イベントの送信者</param>
        /// <param name="i_e">イベントのデータ</param>
        protected void EditPdfCompletedEventHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            try
            {
                // Shows the result's messages. A failed edit first shows its error box and then
                // queues a preview edit command for the first target item. Exceptions here are
                // logged and not rethrown, so a failure on the UI side never leaves the handler.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("EditPdfCompletedEventHandler"));
                i_e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(i_e, "i_e");

                //戻り値を取得
                CDtResultData resultData = i_e.Result as CDtResultData;

                //メッセージ情報の表示
                CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, resultData);

                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    //エラーメッセージボックスを表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);

                    //プレビュー編集を行う
                    this.ExecutePreviewEdit();
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("EditPdfCompletedEventHandler"));
            }
        }

        /// <summary>
        /// コピーダイアログを表示します。
        /// </summary>
        protected void ShowCopyDialog()
        {
            // コピーダイアログをモーダレスで表示する
            this.m_progressDialog.ShowDialog();
        }

        /// <summary>
        /// コピーダイアログを閉じます。
        /// </summary>
        protected void CloseCopyDialog()
        {
            // Closes whichever of the two supported dialog types is set. The early return keeps a
            // CDtCopyDialog from also being tested as a CDtProgressDialog, and a null or unknown
            // dialog is left open.
            CDtCopyDialog copyDialog = this.m_progressDialog as CDtCopyDialog;
            CDtProgressDialog progressDialog = this.m_progressDialog as CDtProgressDialog;
            if (copyDialog != null)
            {
                copyDialog.Close();
                return;
            }

            if (progressDialog != null)
            {
                progressDialog.Close();
            }
        }

        /// <summary>
        /// Uploads the item.
        /// </summary>
        ///
        /// <param name="i_uploadPath">Path to the upload file.</param>
        /// <param name="i_uploadFileItem">The upload file item.</param>
        /// <param name="i_itemProperties">The item properties.</param>
        /// <param name="io_resultData">Information describing the out result.</param>
        protected DtResultLoopType UploadItem(
            string i_uploadPath,
            CDtFileItem i_uploadFileItem,
            IList<CDtItemProperty> i_itemProperties,
            CDtResultData io_resultData)
        {
            // ループ制御情報
            DtResultLoopType result = DtResultLoopType.Break;

            // Uploads into the navigation tree's current folder on this command's cabinet. Through
            // the overload chain the upload is not forced, is not treated as the last file, and
            // allows the check-in dialog. A null file item or result returns Break and writes
            // nothing.
            if ((i_uploadFileItem != null) && (io_resultData != null))
            {
                result = this.UploadItem(
                    this.Cabinet,
                    i_uploadPath,
                    this.NavigationTreeItem.ViewItem,
                    i_uploadFileItem,
                    i_itemProperties,
                    false,
                    io_resultData);
            }

            return result;
        }

        /// <summary>
        /// Uploads the item.
        /// </summary>
        ///
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_uploadPath">Full pathname of the upload file.</param>
        /// <param name="i_folderItem">フォルダ情報</param>
        /// <param name="i_uploadFileItem">The upload file item.</param>
        /// <param name="i_itemProperties">The item properties.</param>
        /// <param name="i_isForce">Is Force Flag</param>
        /// <param name="io_resultData">Information describing the out result.</param>
        protected DtResultLoopType UploadItem(
            CDtCabinet i_cabinet,
            string i_uploadPath,
            IDtViewItemInfo i_folderItem,
            CDtFileItem i_uploadFileItem,
            IList<CDtItemProperty> i_itemProperties,
            bool i_isForce,
            CDtResultData io_resultData)
        {
            // Passes false for i_isLast, so an upload through this overload never reports the
            // percentage that disables Cancel.
            return this.UploadItem(i_cabinet, i_uploadPath, i_folderItem, i_uploadFileItem, i_itemProperties, i_isForce, false, io_resultData);
        }

        /// <summary>
        /// Uploads the item.
        /// </summary>
        ///
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_uploadPath">Full pathname of the upload file.</param>
        /// <param name="i_folderItem">フォルダ情報</param>
        /// <param name="i_uploadFileItem">The upload file item.</param>
        /// <param name="i_itemProperties">The item properties.</param>
        /// <param name="i_isForce">Is Force Flag</param>
        /// <param name="i_isLast">True if this is the last one, otherwise false.</param>
        /// <param name="io_resultData">Information describing the out result.</param>
        protected DtResultLoopType UploadItem(
            CDtCabinet i_cabinet,
            string i_uploadPath,
            IDtViewItemInfo i_folderItem,
            CDtFileItem i_uploadFileItem,
            IList<CDtItemProperty> i_itemProperties,
            bool i_isForce,
            bool i_isLast,
            CDtResultData io_resultData)
        {
            // Passes true for i_displayCheckInDialog, so the check-in dialogs and the
            // dialog-showing import modes stay available.
            return this.UploadItem(i_cabinet, i_uploadPath, i_folderItem, i_uploadFileItem, i_itemProperties, i_isForce, i_isLast, true, io_resultData);
        }

        /// <summary>
        /// Uploads the item.
        /// </summary>
        ///
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_uploadPath">Full pathname of the upload file.</param>
        /// <param name="i_folderItem">フォルダ情報</param>
        /// <param name="i_uploadFileItem">The upload file item.</param>
        /// <param name="i_itemProperties">The item properties.</param>
        /// <param name="i_isForce">Is Force Flag</param>
        /// <param name="i_isLast">True if this is the last one, otherwise false.</param>
        /// <param name="i_displayCheckInDialog">True DisplayCheckInDialog</param>
        /// <param name="io_resultData">Information describing the out result.</param>
        protected DtResultLoopType UploadItem(
            CDtCabinet i_cabinet,
            string i_uploadPath,
            IDtViewItemInfo i_folderItem,
            CDtFileItem i_uploadFileItem,
            IList<CDtItemProperty> i_itemProperties,
            bool i_isForce,
            bool i_isLast,
            bool i_displayCheckInDialog,
            CDtResultData io_resultData)
        {
            // Returns Break without setting any result when an argument is null. Callers that
            // test only the result type therefore see no failure.
            if (i_uploadFileItem == null || io_resultData == null || i_cabinet == null)
            {
                return DtResultLoopType.Break;
            }

            // isAdded marks the point after which the item counts as uploaded. The finally block
            // adds the item to m_uploadedItemList only once it is set, and loopType starts as
            // Proceed for a plain successful upload.
            bool isAdded = false;
            DtResultLoopType loopType = DtResultLoopType.Proceed;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("UploadItem"));
                // Cancellation is checked once per file, before any progress report or upload. A
                // pending cancel sets Cancel and returns Break, which ends the DoWork loop; the
                // finally block still runs but adds nothing.
                if (this.Worker.CancellationPending)
                {
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                if (this.IsShowCopyDialogBetweenUpload)
                {
                    // For example, on a cabinet without check-in management the last file reports
                    // 40 and so disables Cancel on a copy dialog. Earlier files, and every file on
                    // a check-in managed cabinet, report 0.
                    int percentage = 0;
                    if (!i_cabinet.CheckinManagement &
                        i_isLast)
                    {
                        percentage = CANCEL_LIMIT_PERSENTAGE;
                    }

                    // Commands listed in IsDisplaySummary show the item's display name in the
                    // cabinet. All others show only the file name part of the local upload path.
                    if (this.IsDisplaySummary())
                    {
                        this.Worker.ReportProgress(percentage, i_cabinet.GetDisplayItemName(i_uploadFileItem.Location));
                    }
                    else
                    {
                        this.Worker.ReportProgress(percentage, Path.GetFileName(i_uploadPath));
                    }
                }

                // Becomes true when the check-in step below should be skipped for this file.
                bool isLocationSelected = false;
                try
                {
                    if ((i_cabinet != null) && i_cabinet.IsThereforeLibrary)
                    {
                        // Category libraries go through importCategory, which shows its own
                        // dialogs. A null return, including for a cabinet that is not a
                        // CDtCategory, sets Cancel and returns Break before isAdded is set.
                        CDtFileItem item = this.importCategory(
                            i_cabinet,
                            i_uploadPath,
                            i_uploadFileItem,
                            i_itemProperties,
                            true,
                            null,
                            i_isForce,
                            i_displayCheckInDialog) as CDtFileItem;

                        if (item == null)
                        {
                            io_resultData.Result = DtResultType.Cancel;
                            return DtResultLoopType.Break;
                        }

                        // The imported item replaces the requested one, so m_uploadedItemList and
                        // the cache update below use the item the importer returned. Import counts
                        // as settled, which skips CheckInConfirm.
                        i_uploadFileItem = item;
                        isLocationSelected = true;
                    }
                    else
                    {
                        // Uploads with the caller's force flag. A name clash is handled by the
                        // CDtDuplicatedException handler below, which uploads under a numbered
                        // name instead.
                        i_cabinet.Upload(i_uploadPath, i_uploadFileItem, i_isForce, false, i_itemProperties, true, this.LogicViewModel, true, null);

                        // アップロードやアップロード後の処理でエラーがなかったかどうかを調べる
                        if (i_cabinet.RequireCheckout == false)
                        {
                            // On cabinets that do not require checkout, the file skips
                            // CheckInConfirm when it is not checked out by this user or when a
                            // property warning has already been shown.
                            if (((i_cabinet.GetItem(null, null, i_uploadFileItem) as CDtFileItem).IsMyCheckoutFile == false) ||
                                this.m_displayPropertyException)
                            {
                                isLocationSelected = true;
                            }
                        }
                    }
                }
                catch (CDtDuplicatedAndRenamedException exd)
                {
                    CDtDefines.Logger.LogErrorException(exd);
                    // The cabinet renamed the upload itself. The item is rebuilt from the new
                    // location, so the uploaded list and the cache step refer to the actual name.
                    i_uploadFileItem = CDtCommonDataUtility.CreateFileItem(exd.RenamedItemLocation);
                }
                catch (CDtDuplicatedException)
                {
                    // 強制アップロードフラグが立っている場合は、通常、重複例外は発生しない。
                    // 発生するとすれば、不正なタイミングアクセスが発生した場合のみ。
                    if (i_isForce)
                    {
                        throw;
                    }

                    // uploadDuplicated records its own uploaded item and runs its own check-in, so
                    // this path returns directly with isAdded still false. The finally block still
                    // turns any recorded failure into Break.
                    loopType = this.uploadDuplicated(i_cabinet, i_uploadPath, i_folderItem, i_uploadFileItem, i_itemProperties, io_resultData);

                    return loopType;
                }
                catch (CDtFileConflictException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // Execution falls through to the steps below, so the item is still recorded as
                    // added. Because the result is ScenarioFailed, the finally block returns
                    // Break.
                    loopType = DtResultLoopType.Break;
                    io_resultData.Result = DtResultType.Failure;
                }

                isAdded = true;

                // Check-in runs only on check-in managed cabinets where no earlier step settled
                // the file. Its loop result replaces Proceed, for example Skip when the user
                // answers No, or Break on cancel.
                if (i_cabinet.CheckinManagement && isLocationSelected == false)
                {
                    //チェックインダイアログを表示
                    loopType = this.CheckInConfirm(i_cabinet, i_uploadFileItem, io_resultData, i_displayCheckInDialog);
                }

                // For cabinets that preview from a cache for this path, the cache management data
                // is updated for the newly uploaded item, which is fetched again from the cabinet.
                if (i_cabinet.IsPreviewWithCache(i_uploadPath))
                {
                    CDtItem newFile = (i_cabinet.GetItem(null, null, i_uploadFileItem));
                    i_cabinet.CopyUpdateCacheMngFile(i_uploadPath, newFile);
                }
            }
            catch (PathTooLongException ex)
            {
                // Placed before IOException for the same derivation reason as in the DoWork
                // handler.
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0093",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0045",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
            }
            catch (CDtItemMaxCountOverException ex)
            {
                // Exceeding the item count limit of the destination is reported with the return
                // code of the exception.
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0223",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtTextRangeOverException ex)
            {
                // The four range and digit exceptions for property values share one message and
                // differ only in the hexadecimal error code they carry.
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0252",
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtNumberRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0252",
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtNumberDigitOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0252",
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtDateTimeRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0252",
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                // The message id is chosen per cabinet by CDtCabinetHelper, as for not-found and
                // locked items further down.
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_cabinet),
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtCredentialException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0010",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0040",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(i_cabinet),
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtAccessDeniedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                // A locked item is reported as an error with the lock message chosen for the
                // cabinet. Other access denials get the generic message and keep their existing
                // ErrorType.
                if (ex is CDtItemLockedException)
                {
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData =
                        CDtMessageDataCommon.CreateBrowserMessageData(
                            ex,
                            CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(i_cabinet),
                            CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                else
                {
                    io_resultData.ErrorMessageData =
                        CDtMessageDataCommon.CreateBrowserMessageData(
                            ex,
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtDiskFullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0166",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0185",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtNotSupportedItemException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0226",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtNotSupportedLocationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0227",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtResourceThresholdException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0230",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                // Remaining DMS exceptions are filled by the shared scenario helper. Exception
                // types not caught here leave the method after the finally block has run.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, io_resultData, i_cabinet);
            }
            finally
            {
                // A failure set anywhere above, including inside CheckInConfirm, overrides the
                // loop type with Break. The caller then stops instead of retrying or moving to
                // the next file.
                if (DtResultType.Failure.Equals(io_resultData.Result))
                {
                    // リトライしないで抜ける
                    loopType = DtResultLoopType.Break;
                }

                if (isAdded)
                {
                    this.m_uploadedItemList.Add(i_uploadFileItem);
                }

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UploadItem"), "ImportFileName = {0}", i_uploadPath);
            }

            return loopType;
        }

        /// <summary>
        /// Import categories.
        /// </summary>
        ///
        /// <param name="i_cabinet">The cabinet.</param>
        /// <param name="i_sourceFilePath">Full pathname of the source file.</param>
        /// <param name="i_destFileItem">The destination file item.</param>
        /// <param name="i_properties">The properties.</param>
        /// <param name="i_extractAnnotation">True to extract annotation.</param>
        /// <param name="i_annotationText">The annotation text.</param>
        /// <param name="i_isForce">Is Force Flag</param>
        /// <param name="i_displayCheckInDialog">True DisplayCheckInDialog</param>
        ///
        /// <returns>CDtItem.</returns>
        protected CDtItem importCategory(
            CDtCabinet i_cabinet,
            string i_sourceFilePath,
            CDtItem i_destFileItem,
            IList<CDtItemProperty> i_properties,
            bool i_extractAnnotation,
            string i_annotationText,
            bool i_isForce,
            bool i_displayCheckInDialog)
        {
            try
            {
                // Returns null for a cabinet that is not a CDtCategory or whose IsThereforeLibrary
                // is false. UploadItem treats a null return as a cancel.
                CDtCategory category = i_cabinet as CDtCategory;
                if (category == null)
                {
                    return null;
                }

                if (!category.IsThereforeLibrary)
                {
                    return null;
                }

                // The mode is chosen in steps. Force gives Upload and otherwise
                // PdfHandleShowDialog is used. A hidden check-in dialog overrides both with
                // UploadHiddenDialog. Finally, the listed copy and extract commands writing into a
                // library other than this command's cabinet go back to PdfHandleShowDialog, even
                // when the dialog was meant to be hidden.
                DtCategoryImporterMode mode = i_isForce ? DtCategoryImporterMode.Upload : DtCategoryImporterMode.PdfHandleShowDialog;
                if (!i_displayCheckInDialog)
                {
                    mode = DtCategoryImporterMode.UploadHiddenDialog;
                }

                Type commandType = this.GetType();
                if (commandType.Equals(typeof(CDtPdfCopyCommand))
                 || commandType.Equals(typeof(CDtWorkingFolderItemPdfCopyCommand))
                 || commandType.Equals(typeof(CDtPdfExtractCommand))
                 || commandType.Equals(typeof(CDtWorkingFolderItemPdfExtractCommand)))
                {
                    if (!checkSameLibrary(this.Cabinet, category))
                    {
                        mode = DtCategoryImporterMode.PdfHandleShowDialog;
                    }
                }

                if (this.CategoryImporter == null)
                {
                    // The first importer is created with the owner window's dispatcher and with
                    // the progress dialog as owner of its dialogs. Later calls for the same
                    // library reuse it.
                    this.CategoryImporter = new CDtCategoryImporter(category, this.LogicViewModel.Agent.OwnerWindow.Dispatcher, new CDtBrowserDialogOwnerWindowInfo(this.m_progressDialog));
                }
                else if (!checkSameLibrary(category, this.CategoryImporter.Category))
                {
                    // 保存場所が変わる場合、情報を引き継がない。
                    this.CategoryImporter = new CDtCategoryImporter(category, this.LogicViewModel.Agent.OwnerWindow.Dispatcher, new CDtBrowserDialogOwnerWindowInfo(this.m_progressDialog));
                }

                // The command's comment, all-yes flag and multiple-file flag are pushed into the
                // importer before each upload. The comment and flag are read back in finally, so
                // the command and the importer agree whichever dialogs the importer showed.
                this.CategoryImporter.CheckInComment = this.m_checkInComment;
                this.CategoryImporter.IsSelectedAllYesFileCommentDialog = this.m_fileCommentAllFlag;
                this.CategoryImporter.IsMultipleFile = this.m_isFilesFlag;
                return this.CategoryImporter.Upload(mode, i_sourceFilePath, i_destFileItem, i_properties, i_extractAnnotation, i_annotationText);
            }
            finally
            {
                if (this.CategoryImporter != null)
                {
                    this.m_checkInComment = this.CategoryImporter.CheckInComment;
                    this.m_fileCommentAllFlag = this.CategoryImporter.IsSelectedAllYesFileCommentDialog;
                }

                // メモリにキャッシュされているユーザー設定を読み直す
                CDtUserSettings.LoadSystemSettingSettingFile();
                // For example, when the user did not choose AllYes and the cabinet cannot show the
                // comment dialog, the comment is cleared in both the command and the importer, so
                // the next file does not silently reuse it.
                if (i_cabinet != null &&
                    this.m_fileCommentAllFlag == false &&
                    i_cabinet.CanShowCheckinCommentDialog == false)
                {
                    // コメント標準値が表示されない状態で、処理が終わった場合は、コメントは空を設定しておく
                    this.m_checkInComment = string.Empty;
                    if (this.CategoryImporter != null)
                    {
                        this.CategoryImporter.CheckInComment = this.m_checkInComment;
                    }
                }
            }
        }

        /// <summary>
        /// 同じライブラリかどうかを判定します。
        /// </summary>
        /// <param name="i_sourceCabinet">比較元のキャビネット</param>
        /// <param name="i_destCabinet">比較先の場所</param>
        /// <returns>同じライブラリの場合 true</returns>
        protected static bool checkSameLibrary(CDtAbstractRootItemInfo i_sourceCabinet, IDtLocationData i_destCabinet)
        {
            // Returns false when either side is null. Otherwise the destination compares its
            // location with the source's address ignoring case, so two cabinet objects for the
            // same address count as the same library.
            if (i_destCabinet == null)
            {
                return false;
            }

            if (i_sourceCabinet == null)
            {
                return false;
            }

            if (i_destCabinet.EqualsLocation(i_sourceCabinet.Address, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// アップロードしたアイテムの表示と強調表示状態を更新します。
        /// </summary>
        /// <param name="io_resultData">処理結果</param>
        protected virtual void UpdateEmphasis(CDtResultData io_resultData)
        {
            // First decides whether the current folder is a monitored target, then pushes the
            // uploaded items into the file list, marking them emphasised only in the main browser.
            // Monitor configuration errors and file-list errors become messages on the result
            // instead of exceptions.
            bool doUpdateEmphasisState = false;
            bool isMonitoringTarget = false;
            try
            {
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                isMonitoringTarget = isMonitoringTargetFolder(this.NavigationTreeItem);
            }
            catch (CDtMonitorXmlLoadException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtMessageInformation messageInformation = new CDtMessageInformation();
                messageInformation.MessageType = DtResultErrorType.Error;
                messageInformation.MessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_NTF_0010",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                messageInformation.MessageTrigger = DtMessageTrigger.All;
                io_resultData.AddMessageInformationList(messageInformation);
            }

            // Emphasis needs both a monitored folder and the main browser. In any other browser
            // the rows are refreshed without emphasis.
            if (isMonitoringTarget && this.LogicViewModel != null)
            {
                if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    doUpdateEmphasisState = true;
                }
            }

            try
            {
                // Commands listed in IsInsertItems insert all new rows in one batch beside
                // TargetInsertItem. The other commands update existing rows one at a time.
                if (this.IsInsertItems())
                {
                    if (this.UploadedItemList != null && this.UploadedItemList.Count > 0)
                    {
                        this.UpdateViewItemInfoList(this.UploadedItemList, doUpdateEmphasisState, io_resultData);
                    }
                }
                else
                {
                    foreach (CDtItem uploadedItem in this.UploadedItemList)
                    {
                        // An item is updated only when its parent folder equals the current
                        // navigation folder, compared ignoring case. An item uploaded into a
                        // subfolder or any other folder is passed over.
                        string folderPath = CDtBrowserPathUtility.GetFolderPath(uploadedItem.Location, CDtBrowserPathUtility.EndsWithSeparator(this.NavigationTreeItem.ViewItem.Address));
                        if (folderPath.Equals(this.NavigationTreeItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            this.UpdateViewItemInfoList(uploadedItem, doUpdateEmphasisState, io_resultData);
                        }
                    }
                }
            }
            catch (CIwException ex)
            {
                // File-list errors are turned into a separate message entry on the caller's
                // result, and the main Result of the run stays as it was.
                CDtDefines.Logger.LogErrorException(ex);
                CDtResultData errorResultData = new CDtResultData();
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, errorResultData, this.Cabinet);
                CDtMessageInformation messageInformation = new CDtMessageInformation();
                messageInformation.MessageType = errorResultData.ErrorType;
                messageInformation.MessageData = errorResultData.ErrorMessageData;
                messageInformation.MessageTrigger = DtMessageTrigger.All;
                io_resultData.AddMessageInformationList(messageInformation);
            }
        }

        /// <summary>
        /// 更新対象のアイテムでファイル一覧の情報を更新します。
        /// </summary>
        /// <param name="i_updateItem">更新対象のアイテム</param>
        /// <param name="i_doUpdateEmphasisState">強調表示状態を更新するかどうか</param>
        /// <param name="io_resultData">処理結果</param>
        protected virtual void UpdateViewItemInfoList(CDtItem i_updateItem, bool i_doUpdateEmphasisState, CDtResultData io_resultData)
        {
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            // Reloads the item from the cabinet with extension properties and the thumbnail
            // request, so the row shows the stored state rather than the object that was uploaded.
            CDtFileItem fileItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, i_updateItem) as CDtFileItem;
            CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(fileItem, this.ThumbnailsRequest, this.Cabinet, false);

            // The caller's result is passed on only while it is Success. After a failure a fresh
            // result object takes the update messages, so they do not mix with the recorded
            // failure.
            if (io_resultData.Result == DtResultType.Success)
            {
                this.ViewItemInfoList.UpdateFileInfo(fileItemWrapper, io_resultData);
            }
            else
            {
                this.ViewItemInfoList.UpdateFileInfo(fileItemWrapper, new CDtResultData());
            }

            this.m_isUpdateFileListView = true;

            // Emphasis is applied to the wrapper with false as the last argument, and the row is
            // refreshed again to show it. The same success test chooses the result object.
            if (i_doUpdateEmphasisState)
            {
                CDtMonitorTargetUpdate.UpdateEmphasisState(this.LogicViewModel, this.NavigationTreeItem, fileItemWrapper, false);
                if (io_resultData.Result == DtResultType.Success)
                {
                    this.ViewItemInfoList.UpdateFileInfo(fileItemWrapper, io_resultData);
                }
                else
                {
                    this.ViewItemInfoList.UpdateFileInfo(fileItemWrapper, new CDtResultData());
                }
            }
        }

        /// <summary>
        /// 更新対象のアイテムをファイル一覧に挿入します。
        /// </summary>
        /// <param name="i_updateItems">更新対象のアイテムのリスト</param>
        /// <param name="i_doUpdateEmphasisState">強調表示状態を更新するかどうか</param>
        /// <param name="io_resultData">処理結果</param>
        protected virtual void UpdateViewItemInfoList(IList<CDtItem> i_updateItems, bool i_doUpdateEmphasisState, CDtResultData io_resultData)
        {
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            // A null list is logged and ignored. An empty list still calls InsertItems with no
            // items and sets IsUpdateFileListView, so MainFinally refreshes the navigation list.
            if (i_updateItems == null)
            {
                CDtDefines.Logger.LogWarning("i_updateItems is null.");
                return;
            }

            IList<IDtViewItemInfo> insertItems = new Collection<IDtViewItemInfo>();
            foreach (CDtItem updateItem in i_updateItems)
            {
                // Only items directly inside the current navigation folder are inserted, and an
                // item the cabinet no longer returns as a file item is dropped.
                string folderPath = CDtBrowserPathUtility.GetFolderPath(updateItem.Location, CDtBrowserPathUtility.EndsWithSeparator(this.NavigationTreeItem.ViewItem.Address));
                if (folderPath.Equals(this.NavigationTreeItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                {
                    CDtFileItem fileItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, updateItem) as CDtFileItem;
                    if (fileItem != null)
                    {
                        insertItems.Add(CDtFileItemWrapper.CreateInstance(fileItem, this.ThumbnailsRequest, this.Cabinet, false));
                    }
                }
            }

            if (io_resultData.Result == DtResultType.Success)
            {
                this.InsertItems(insertItems, io_resultData);
            }
            else
            {
                this.InsertItems(insertItems, new CDtResultData());
            }

            this.m_isUpdateFileListView = true;

            // Each inserted row gets emphasis with true as the last argument, unlike the
            // single-item overload, and is then refreshed with the same choice of result object.
            if (i_doUpdateEmphasisState)
            {
                foreach (IDtViewItemInfo insertItem in insertItems)
                {
                    CDtFileItemWrapper fileItemWrapper = insertItem as CDtFileItemWrapper;
                    if (fileItemWrapper != null)
                    {
                        CDtMonitorTargetUpdate.UpdateEmphasisState(this.LogicViewModel, this.NavigationTreeItem, fileItemWrapper, true);
                        if (io_resultData.Result == DtResultType.Success)
                        {
                            this.ViewItemInfoList.UpdateFileInfo(fileItemWrapper, io_resultData);
                        }
                        else
                        {
                            this.ViewItemInfoList.UpdateFileInfo(fileItemWrapper, new CDtResultData());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 新着文書モニターを更新します。
        /// </summary>
        protected virtual void UpdateDocumentMonitor()
        {
            // Sends every upload path to the new-arrival monitor window as additions for this
            // command's browser type. With an empty list nothing is sent.
            if (this.UploadFilePathList.Count > 0)
            {
                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(this.LogicViewModel, this.CommandParameter.BrowserType, this.UploadFilePathList, DtNewArrivalUpdateDataTypes.Add);
            }
        }

        /// <summary>
        /// 処理の終了時に表示の更新と後始末を行います。
        /// </summary>
        /// <param name="i_resultData">処理結果</param>
        protected virtual void MainFinally(CDtResultData i_resultData)
        {
            // Called from the DoWork finally. Row updates happen first, and the navigation and
            // search refreshes are then invoked through the UI agent.
            this.UpdateEmphasis(i_resultData);

            // The navigation refresh happens only when some row update set IsUpdateFileListView.
            // The search refresh happens only when DeleteFileFromSearchWindow ran and assigned its
            // delegate.
            if (this.m_updateNavigationFileListView != null && this.m_isUpdateFileListView)
            {
                this.LogicViewModel.Agent.Invoke(this.m_updateNavigationFileListView, this.NavigationTreeItem, null, false);
            }

            if (this.m_updateSearchWindow != null)
            {
                this.LogicViewModel.Agent.Invoke(this.m_updateSearchWindow);
            }

            // Any result other than Success, Cancel included, removes the cached copies of all
            // target items that are item wrappers. A command without a cabinet uses the static
            // cache utility instead.
            if (i_resultData != null && !DtResultType.Success.Equals(i_resultData.Result))
            {
                // 失敗した場合は対象ファイルのキャッシュを削除する
                foreach (IDtViewItemInfo viewItemInfo in this.m_targetViewItemInfoList)
                {
                    CDtAbstractItemWrapper itemWrapper = viewItemInfo as CDtAbstractItemWrapper;
                    if (itemWrapper != null)
                    {
                        if (this.Cabinet == null)
                        {
                            CDtCabinetFileCacheUtility.RemoveFileCache(itemWrapper, false);
                        }
                        else
                        {
                            this.Cabinet.RemoveFileCache(itemWrapper, false);
                        }
                    }
                }
            }

            // The temporary folder from CreateTempFolder is removed whatever the outcome.
            CDtBrowserUtility.DeleteTempFolder(this.m_cacheFolderPath);

            // A pending cancel hands the result to SetCommandCanceledResultData after every other
            // step, whatever the result held before.
            if (this.Worker.CancellationPending)
            {
                CDtCabinetUtility.SetCommandCanceledResultData(i_resultData);
            }
        }

        /// <summary>
        /// プログレスダイアログの進捗変更イベントハンドラーです。
        /// </summary>
        /// <param name="i_sender">イベントの送信者</param>
        /// <param name="i_args">イベントのデータ</param>
        protected void ProgressDialogProgressChangedEventHandler(object i_sender, CDtProgressChangedArgs i_args)
        {
            if (this.m_progressDialog is CDtProgressDialog)
            {
                // The bar update is marshalled through the UI agent and happens only when the
                // dialog is a CDtProgressDialog. Progress sent to a copy dialog is ignored.
                this.LogicViewModel.Agent.Invoke(new UpdateDialogProgressBarDelegate(this.UpdateDialogProgressBar), i_args);
            }
        }

        /// <summary>
        /// プログレスダイアログの操作メッセージを更新します。
        /// </summary>
        protected virtual void UpdateDialogOperationMessage()
        {
            // Sets a fixed localized operation message on a CDtProgressDialog and does nothing for
            // a copy dialog or a missing dialog.
            CDtProgressDialog progressDialog = this.ProgressDialog as CDtProgressDialog;
            if (progressDialog != null)
            {
                progressDialog.OperationMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0005");
            }
        }

        /// <summary>
        /// プログレスダイアログのプログレスバーを更新します。
        /// </summary>
        /// <param name="i_args">進捗情報</param>
        protected virtual void UpdateDialogProgressBar(CDtProgressChangedArgs i_args)
        {
            CDtProgressDialog progressDialog = this.m_progressDialog as CDtProgressDialog;
            if (i_args != null && progressDialog != null)
            {
                // Progress 0 shows the bar and sets the starting message without moving it, and
                // values from 1 to 100 set the bar value. Negative values and values above 100 are
                // ignored, so the sequence 0, 50, 120 gives a visible bar, a half-filled bar, then
                // no change.
                if (i_args.Progress == 0)
                {
                    progressDialog.ProgressBar.Visibility = Visibility.Visible;
                    progressDialog.OperationMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0004");
                    return;
                }

                if (i_args.Progress > 0 && i_args.Progress <= 100)
                {
                    progressDialog.ProgressBar.Value = i_args.Progress;
                }
            }
        }

        /// <summary>
        /// ダイアログのキャンセルボタンのクリックイベントハンドラーです。
        /// </summary>
        /// <param name="sender">イベントの送信者</param>
        /// <param name="e">イベントのデータ</param>
        protected void CopyDialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Requests cancellation from the worker first. UploadItem, CheckInConfirm,
            // uploadDuplicated and MainFinally all poll CancellationPending. The button is then
            // disabled so the request goes out only once.
            this.Worker.CancelAsync();

            CDtCopyDialog copyDialog = this.m_progressDialog as CDtCopyDialog;
            CDtProgressDialog progressDialog = this.m_progressDialog as CDtProgressDialog;
            if (copyDialog != null)
            {
                copyDialog.CancelButton.IsEnabled = false;
            }
            else if (progressDialog != null)
            {
                progressDialog.CancelButton.IsEnabled = false;
            }

            // The token source is cancelled only if something created it through the
            // CancellationTokenSource property and it is not already cancelled. Exceptions from
            // Cancel, such as one after disposal, are logged and not rethrown.
            if (this.m_cancelTokenSource != null && !this.m_cancelTokenSource.IsCancellationRequested)
            {
                try
                {
                    this.m_cancelTokenSource.Cancel();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }
        }

        /// <summary>
        /// Check In Confirm
        /// </summary>
        ///
        /// <exception cref="CDtDMSPropertyException">
        /// プロパティ変換エラー
        /// </exception>
        /// <exception cref="CDtItemNotFoundException">
        /// アイテムが不明
        /// </exception>
        /// <exception cref="CDtAccessDeniedException">
        /// アクセスエラー（チェックイン権限なし、ロック、サーバー接続エラー、チェックイン済み（チェックインコメントなし））
        /// </exception>
        /// <exception cref="CDtDMSArgumentException">
        /// チェックインコメント、またはプロパティの内容が不正
        /// </exception>
        ///
        /// <param name="i_cabinet">The cabinet.</param>
        /// <param name="i_fileItem">The file item.</param>
        /// <param name="io_resultData">Information describing the io result.</param>
        ///
        /// <returns>ループ制御情報.</returns>
        protected DtResultLoopType CheckInConfirm(CDtCabinet i_cabinet, CDtItem i_fileItem, CDtResultData io_resultData)
        {
            // Same as the four-argument overload with the check-in dialog allowed.
            return this.CheckInConfirm(i_cabinet, i_fileItem, io_resultData, true);
        }

        /// <summary>
        /// Check In Confirm
        /// </summary>
        ///
        /// <exception cref="CDtDMSPropertyException">
        /// プロパティ変換エラー
        /// </exception>
        /// <exception cref="CDtItemNotFoundException">
        /// アイテムが不明
        /// </exception>
        /// <exception cref="CDtAccessDeniedException">
        /// アクセスエラー（チェックイン権限なし、ロック、サーバー接続エラー、チェックイン済み（チェックインコメントなし））
        /// </exception>
        /// <exception cref="CDtDMSArgumentException">
        /// チェックインコメント、またはプロパティの内容が不正
        /// </exception>
        ///
        /// <param name="i_cabinet">The cabinet.</param>
        /// <param name="i_fileItem">The file item.</param>
        /// <param name="io_resultData">Information describing the io result.</param>
        /// <param name="i_displayCheckInDialog">True DisplayCheckInDialog</param>
        ///
        /// <returns>ループ制御情報.</returns>
        protected DtResultLoopType CheckInConfirm(CDtCabinet i_cabinet, CDtItem i_fileItem, CDtResultData io_resultData, bool i_displayCheckInDialog)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            if (i_fileItem == null)
            {
                i_fileItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_fileItem, "i_fileItem");
            }

            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            // Break is the default, so every cancel path returns it. Only a completed CheckIn sets
            // Proceed, and a property error sets Skip.
            DtResultLoopType loopType = DtResultLoopType.Break;
            // CDtPdfConvertCommand ignores a pending cancel here, so files it has already uploaded
            // are still checked in after the user cancels.
            if (this.Worker.CancellationPending &&
                !this.GetType().Equals(typeof(CDtPdfConvertCommand)))
            {
                io_resultData.Result = DtResultType.Cancel;
                return loopType;
            }

            // Both dialogs appear only when the cabinet requires checkout and the caller allowed
            // dialogs. Otherwise the file is checked in directly with the stored comment.
            if (i_cabinet.RequireCheckout && i_displayCheckInDialog)
            {
                //チェックイン全はいの場合は、確認ダイアログは表示しない
                if (!this.m_checkInDialogAllYesFlag)
                {
                    // メッセージフラグを取得する
                    CDtUserSettings.LoadSystemSettingSettingFile();

                    // The settings file is reloaded just before reading the flag. The confirmation
                    // dialog is shown only while IsCheckInDialog is false.
                    if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog.Equals(false))
                    {
                        // チェックイン確認ダイアログを表示する
                        object checkInResult = this.LogicViewModel.Agent.Invoke(
                            this.LogicViewModel.CheckInConfirmDialogDelegate,
                            i_fileItem,
                            this.m_isFilesFlag,
                            this.m_progressDialog,
                            false);

                        // yesが選択されている場合はこのファイルに対してチェックインを行う
                        if (checkInResult.Equals(DtBrowserDialogResult.Yes) || checkInResult.Equals(DtBrowserDialogResult.AllYes))
                        {
                            if (checkInResult.Equals(DtBrowserDialogResult.AllYes))
                            {
                                // yesAllの場合は、以降の確認ダイアログは表示しない
                                this.m_checkInDialogAllYesFlag = true;
                            }
                        }
                        else
                        {
                            if (checkInResult.Equals(DtBrowserDialogResult.No))
                            {
                                // No returns Skip and does not touch the result. Any other
                                // answer, such as closing the dialog, marks the whole operation as
                                // cancelled.
                                return DtResultLoopType.Skip;
                            }

                            io_resultData.Result = DtResultType.Cancel;

                            return loopType;
                        }
                    }
                }

                // チェックイン時にチェックインコメント入力ダイアログを表示する
                CDtUserSettings.LoadSystemSettingSettingFile();
                if (this.Cabinet.CanShowCheckinCommentDialog &&
                    this.m_fileCommentAllFlag == false)
                {
                    bool isVisibleFileName = CDtLogicViewModelUtility.IsVisbleFileName(this.Cabinet);

                    // The comment dialog returns a list whose first element is the dialog result
                    // and whose second is the comment text. Any result other than OK or AllYes
                    // cancels the whole operation and returns Break.
                    List<object> checkInInputResult = this.LogicViewModel.Agent.Invoke(
                        this.LogicViewModel.CheckInDialogDelegate,
                        i_fileItem,
                        this.m_isFilesFlag,
                        this.m_progressDialog,
                        i_cabinet.CheckinCommentManagement,
                        isVisibleFileName,
                        i_cabinet.RestrictData) as List<object>;

                    // OKもしくはyesAllが選択されているときはチェックインコメントを格納する
                    if (checkInInputResult[0].Equals(DtBrowserDialogResult.AllYes) || checkInInputResult[0].Equals(DtBrowserDialogResult.OK))
                    {
                        this.m_checkInComment = checkInInputResult[1] as string;
                        if (checkInInputResult[0].Equals(DtBrowserDialogResult.AllYes))
                        {
                            this.m_fileCommentAllFlag = true;
                        }
                    }
                    else
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return loopType;
                    }
                }
            }

            try
            {
                // チェックインを行う
                i_cabinet.CheckIn(i_fileItem, DtVersionType.MINOR_UP, this.m_checkInComment);
                loopType = DtResultLoopType.Proceed;
            }
            catch (CDtDMSPropertyException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);

                // プロパティに対して予期しない内容が設定されています。
                // 内容を確認して、再度、操作をやり直してください。
                if (!this.m_displayPropertyException)
                {
                    // A property error is shown once per command through the UI agent and then
                    // skipped quietly for later files. The file gets Skip rather than a failure,
                    // so the loop moves on.
                    PropertyExceptionWarningDelegate method = new PropertyExceptionWarningDelegate(CDtMessageDataCommon.PropertyExceptionWarning);
                    this.LogicViewModel.Agent.Invoke(method, exp._ReturnCode, this.m_progressDialog, exp);
                    this.m_displayPropertyException = true;
                }

                loopType = DtResultLoopType.Skip;
            }
            catch (CDtItemNotFoundException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);

                // Item-not-found, access-denied and argument errors are recorded as failures.
                // UploadItem's finally block then turns its loop result into Break, which ends the
                // run.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(exp._ReturnCode));
            }
            catch (CDtAccessDeniedException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;

                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        exp,
                        "MG_FLV_0018",
                        i_cabinet.GetDisplayItemName(i_fileItem.Location),
                        CDtBrowserErrorCodeManager.Instance.GetProperty(exp._ReturnCode));
            }
            catch (CDtDMSArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0042",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            finally
            {
                // メモリにキャッシュされているユーザー設定を読み直す
                CDtUserSettings.LoadSystemSettingSettingFile();
                if (this.m_fileCommentAllFlag.Equals(false) &&
                    i_cabinet.CanShowCheckinCommentDialog == false)
                {
                    // コメント標準値が表示されない状態で、処理が終わった場合は、コメントは空を設定しておく
                    this.m_checkInComment = string.Empty;
                }
            }

            return loopType;
        }

        /// <summary>
        /// 変換元ファイルを削除します。
        /// </summary>
        /// <returns>処理結果</returns>
        protected CDtResultData DeleteFile()
        {
            // Moves the source files to the recycle bin only when ReservedFileType is Conversion.
            // Any other type returns a fresh result untouched. Search-result targets are deleted
            // in a second step, and only after the main delete succeeded.
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteFile"));

                // 予約ファイルを選択し内容を取得する
                if (this.ReservedFileType == DtReservedType.Conversion)
                {
                    IList<CDtCopyItemData> resultItemList = new List<CDtCopyItemData>();
                    IList<CDtCopyItemData> resultSearcgItemList = null;
                    bool resultIsOverwrite = false;
                    
                    if (this.IsOverwrite)
                    {
                        resultIsOverwrite = true;
                    }

                    // The foreach casts every target to CDtFileItemWrapper, so every target must
                    // be of that type here. The overwritten target is left out, and the others are
                    // split between the browser list and the search list.
                    foreach (CDtFileItemWrapper item in this.TargetViewItemInfoList)
                    {
                        if (resultIsOverwrite && this.OverwriteFullPath.Equals(item.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            resultIsOverwrite = false;
                        }
                        else
                        {
                            var adding = new CDtCopyItemData(item.Address, DtFileType.File);

                            if (item.IsSearchResult)
                            {
                                if (resultSearcgItemList == null)
                                {
                                    resultSearcgItemList = new List<CDtCopyItemData>();
                                }
                                resultSearcgItemList.Add(adding);
                            }
                            else
                            {
                                resultItemList.Add(adding);
                            }
                        }
                    }

                    // The delete uses clipboard data built for a copy operation and rooted at the
                    // navigation tree's root and logical root. The delete command runs
                    // synchronously, and the first element of its returned array is taken as the
                    // result.
                    CDtClipboardData clipData = CDtBrowserUtility.CreateDataObject(DragDropEffects.Copy, resultItemList, this.NavigationTreeItem.RootNode.ViewItem.Address, this.NavigationTreeItem.LogicalRootNode.ViewItem.Address, this.NavigationTreeItem.RootNode.ViewItem.PlugInName, null, false).GetData("BrowserDataFormat") as CDtClipboardData;
                    object[] parameters = new object[] { this.CommandParameter, this.NavigationTreeItem, clipData, false };

                    result = ((this.LogicViewModel.GetActionCommand(DTActionCommandType.FileDeleteToRecycleCommand, parameters) as IDtSynchronizableBusinessWorker).RunWorkerSync(this.IsOwnLockItem) as object[])[0] as CDtResultData;

                    // On failure, the message is rewritten by prefix. The text of a known message
                    // before its first brace is compared with the returned message. On a match,
                    // the returned text from that offset on becomes the argument of a replacement
                    // message, which uses conversion wording when ConvertType is not None.
                    if (result != null && !DtResultType.Success.Equals(result.Result))
                    {
                        // 画面ロックで処理できなかった場合はリソースロックに失敗したときのメッセージを取得する
                        CDtMessageData checkMessage = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0099");
                        if (checkMessage != null)
                        {
                            // For example, with the first brace at index 12 the prefix is the
                            // first 11 characters, and the argument is taken from index 12 of the
                            // returned message. A brace at index 0 or 1, or no brace, skips this
                            // rewrite.
                            int offset = checkMessage.Message.IndexOf("{", StringComparison.OrdinalIgnoreCase);
                            if (offset > 1)
                            {
                                string messageID = checkMessage.Message.Substring(0, offset - 1);
                                if (!string.IsNullOrEmpty(messageID) && result.ErrorMessageData.Message.StartsWith(messageID, StringComparison.OrdinalIgnoreCase))
                                {
                                    string overwriteText = result.ErrorMessageData.Message.Substring(offset);
                                    string messageText = "MG_FLV_0151"; // 操作（{0}）に失敗しました。ファイルが更新されているか、削除されている可能性があります。
                                    if (!DtPdfConvertType.None.Equals(this.m_convertType))
                                    {
                                        messageText = "MG_FLV_0228"; // ファイルの出力はできましたが、変換元ファイル（{0}）のクリップボードの削除に失敗しました。ファイルが更新されているか、削除されている可能性があります。
                                    }

                                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, messageText, overwriteText);
                                }
                            }
                        }

                        // 画面ロックで処理できなかった場合は保存先フォルダがロックされているので他のメッセージの置き換えを行う
                        checkMessage = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0010");
                        // The second pass tests the access-denied message against the message as
                        // the first pass left it.
                        if (checkMessage != null)
                        {
                            int offset = checkMessage.Message.IndexOf("{", StringComparison.OrdinalIgnoreCase);
                            if (offset > 1)
                            {
                                string messageID = checkMessage.Message.Substring(0, offset - 1);
                                if (!string.IsNullOrEmpty(messageID) && result.ErrorMessageData.Message.StartsWith(messageID, StringComparison.OrdinalIgnoreCase))
                                {
                                    string overwriteText = result.ErrorMessageData.Message.Substring(offset);
                                    string messageText = "MG_FLV_0190"; // 操作（{0}）の権限がありません。
                                    if (!DtPdfConvertType.None.Equals(this.m_convertType))
                                    {
                                        messageText = "MG_FLV_0229"; // ファイルの出力はできましたが、変換元ファイル（{0}）のクリップボードの削除の権限がありません。
                                    }

                                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, messageText, overwriteText);
                                }
                            }
                        }

                        // 画面ロックで処理できなかった場合は保存先がPDFでロックされているので他のメッセージの置き換えを行う
                        checkMessage = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0133");
                        // The third pass maps the PDF-lock message to the same permission wording
                        // as the second pass.
                        if (checkMessage != null)
                        {
                            int offset = checkMessage.Message.IndexOf("{", StringComparison.OrdinalIgnoreCase);
                            if (offset > 1)
                            {
                                string messageID = checkMessage.Message.Substring(0, offset - 1);
                                if (!string.IsNullOrEmpty(messageID) && result.ErrorMessageData.Message.StartsWith(messageID, StringComparison.OrdinalIgnoreCase))
                                {
                                    string overwriteText = result.ErrorMessageData.Message.Substring(offset);
                                    string messageText = "MG_FLV_0190"; // 操作（{0}）の権限がありません。
                                    if (!DtPdfConvertType.None.Equals(this.m_convertType))
                                    {
                                        messageText = "MG_FLV_0229"; // ファイル出力できましたが、変換元ファイル（{0}）のクリップボードの削除の権限がありません。
                                    }

                                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, messageText, overwriteText);
                                }
                            }
                        }
                    }

                    if (result != null)
                    {
                        // The search-window delete runs only after a successful main delete, and
                        // its result then replaces the main one.
                        if (DtResultType.Success.Equals(result.Result) && (resultSearcgItemList != null))
                        {
                            result = this.DeleteFileFromSearchWindow(resultSearcgItemList);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteFile"), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// 対象ビュー情報のリストを初期化する。
        /// </summary>
        /// <param name="i_array">ビュー情報の配列</param>
        protected void InitTargetViewItemInfoList(IDtViewItemInfo[] i_array)
        {
            if (i_array == null)
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "{0} is null at {1}.", "i_array", this.GetType().Name + "." + CIwLogger.GetMethodName("InitTargetViewItemInfoList"));
            }

            // The array is wrapped rather than copied, so later changes to its elements show
            // through. For a null array the message is logged, and the Collection constructor then
            // throws ArgumentNullException.
            this.m_targetViewItemInfoList = new Collection<IDtViewItemInfo>(i_array);
        }

        /// <summary>
        /// 対象ビュー情報のリストを設定する。
        /// </summary>
        /// <param name="i_WrapperList">ビュー情報のリスト</param>
        protected void SetTargetViewItemInfoList(IList<IDtViewItemInfo> i_WrapperList)
        {
            if (i_WrapperList == null)
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "{0} is null at {1}.", "i_WrapperList", this.GetType().Name + "." + CIwLogger.GetMethodName("SetTargetViewItemInfoList"));
            }

            // Stores the caller's list itself, so the caller and this command share one instance.
            // A null list is logged and stored as is.
            this.m_targetViewItemInfoList = i_WrapperList;
        }

        /// <summary>
        /// アイテムのロック.
        /// </summary>
        ///
        /// <param name="i_filePath">Pathname of the file.</param>
        ///
        /// <returns>エラー情報。</returns>
        protected CDtResultData Lock(string i_filePath)
        {
            // Takes a lock only for cabinets with FileDirectReference and for extensions in the
            // lock list. Everything else returns success without a lock. The manager is kept in
            // m_lockManager for Unlock.
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Lock"));
                if (this.Cabinet != null && this.Cabinet.FileDirectReference)
                {
                    if (!CDtLockFileCommon.IsContainsLockList((new FileInfo(i_filePath)).Extension))
                    {
                        return result;
                    }

                    this.m_lockManager = CDtLockFileCommon.GetLockManagerImpl(i_filePath);

                    // フォルダ共有
                    if (this.Cabinet.AcceptLocationSharing)
                    {
                        // Shared locations take the default lock, and otherwise DtLockMode.None is
                        // passed.
                        this.m_lockManager.Lock();
                    }
                    else
                    {
                        this.m_lockManager.Lock(DtLockMode.None);
                    }
                }
            }
            catch (CIwItemLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // When the lock manager exists, a lock file on a location that accepts sharing
                // gets a detailed message. Other lock failures report the item as locked.
                if (this.m_lockManager != null)
                {
                    //予約可能ロックの場合
                    if (DtLockType.LockFile.Equals(ex.LockType) && this.Cabinet.AcceptLocationSharing)
                    {
                        string lockUserName = string.Empty;
                        string lockMachineName = string.Empty;
                        CDtMessageData lockMoveMessageData = null;

                        //ユーザー情報が取得できるまで繰り返す
                        for (int i = 0; i < 10; ++i)
                        {
                            try
                            {
                                // Up to ten attempts read the lock owner, and the loop stops as
                                // soon as a user name or a move-lock message is found. Generic
                                // errors wait 100 ms before the next attempt, so the worst case
                                // adds about one second.
                                CIwLockInfoData itemLockInfo = this.m_lockManager.ReadLockInfo();
                                lockMoveMessageData = CDtBrowserUtility.GetMoveLockMessage(itemLockInfo, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                                if (lockMoveMessageData == null)
                                {
                                    lockUserName = CDtLockFileCommon.GetUserName(itemLockInfo);
                                    lockMachineName = CDtLockFileCommon.GetMachineName(itemLockInfo);
                                }

                                if (!string.IsNullOrEmpty(lockUserName)
                                    || lockMoveMessageData != null)
                                {
                                    break;
                                }
                            }
                            catch (CIwItemNotFoundException)
                            {
                                // The lock file disappeared while being read. The lock is tried
                                // once more, any error from that try is ignored, and the method
                                // returns success.
                                try
                                {
                                    if (this.Cabinet.AcceptLocationSharing)
                                    {
                                        this.m_lockManager.Lock();
                                    }
                                    else
                                    {
                                        this.m_lockManager.Lock(DtLockMode.None);
                                    }
                                }
                                catch
                                {
                                }

                                CDtDefines.Logger.LogComment(CIwLogLevel.Level6Merge, "CIwItemNotFoundException at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("Lock"));

                                return result;
                            }
                            catch (UnauthorizedAccessException)
                            {
                                CDtDefines.Logger.LogComment(CIwLogLevel.Level6Merge, "UnauthorizedAccessException at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("Lock"));
                                // Raised inside the outer catch block, so the sibling handlers
                                // below do not catch it. The exception leaves Lock after the
                                // finally logging.
                                throw;
                            }
                            catch (Exception)
                            {
                                Thread.Sleep(100);
                                CDtDefines.Logger.LogComment(CIwLogLevel.Level6Merge, "Exception at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("Lock"));
                            }
                        }

                        // 予約可能ロック
                        result.Result = DtResultType.Failure;
                        // After the loop a move-lock message takes priority. Otherwise the message
                        // names the user and machine that were found, which are empty strings if
                        // all ten attempts failed.
                        result.ErrorType = DtResultErrorType.Error;

                        if (lockMoveMessageData != null)
                        {
                            result.ErrorMessageData = lockMoveMessageData;
                        }
                        else
                        {
                            result.ErrorMessageData =
                                CDtMessageDataCommon.CreateBrowserMessageData(
                                    ex,
                                    "MG_FLV_0249",
                                    lockUserName,
                                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode),
                                    lockMachineName);
                        }
                    }
                    else
                    {
                        // 単独で開かれている場合
                        result.Result = DtResultType.Failure;
                        result.ErrorType = DtResultErrorType.Error;
                        result.ErrorMessageData =
                            CDtMessageDataCommon.CreateBrowserMessageData(
                                ex,
                                "MG_FLV_0099",
                                CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    }
                }
                else
                {
                    // 単独で開かれている場合
                    result.Result = DtResultType.Failure;
                    result.ErrorType = DtResultErrorType.Error;
                    result.ErrorMessageData =
                        CDtMessageDataCommon.CreateBrowserMessageData(
                            ex,
                            "MG_FLV_0099",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CIwItemNotFoundException)
            {
                // ロック解除時と同様にロック中に削除された場合は何もしない
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (Exception ex)
            {
                // Item-not-found and access errors from the first lock attempt end quietly with
                // success. Any other exception is a failure with the generic message.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Lock"));
            }

            return result;
        }

        /// <summary>
        /// アンロック
        /// </summary>
        protected void Unlock()
        {
            try
            {
                // Called from the completed handler's finally. Errors while unlocking are only
                // logged, and the manager is disposed and cleared in every case, so a later Lock
                // starts from nothing.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Unlock"));

                // ファイル直接参照フォルダの場合
                if (this.Cabinet.FileDirectReference)
                {
                    if (this.m_lockManager != null)
                    {
                        this.m_lockManager.Unlock();
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                if (this.m_lockManager != null)
                {
                    this.m_lockManager.Dispose();
                    this.m_lockManager = null;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Unlock"));
            }
        }

        /// <summary>
        /// ファイルをキャッシュから取得
        /// </summary>
        /// <param name="i_viewItemInfo">The view item information.</param>
        /// <returns>キャッシュパス</returns>
        protected string GetFileCache(IDtViewItemInfo i_viewItemInfo)
        {
            // Returns the cabinet's cache path directly, without copying it into the cache folder.
            return this.GetFileCache(i_viewItemInfo, false);
        }

        /// <summary>
        /// ビュー情報の実ファイルをキャッシュから取得し、ファイルのパスを取得する。
        /// </summary>
        /// <param name="i_viewItemInfo">ビュー情報</param>
        /// <param name="i_useCacheFolderPath">キャッシュフォルダのパスを使用するかどうか</param>
        /// <returns>ビュー情報の実ファイルのパス</returns>
        protected string GetFileCache(IDtViewItemInfo i_viewItemInfo, bool i_useCacheFolderPath)
        {
            // For a cabinet file wrapper the cache path is returned, copied into CacheFolderPath
            // on request. A working-folder item is always copied there. Any other item type
            // returns an empty string.
            string cachePath = string.Empty;
            CDtFileItemWrapper fileItem = i_viewItemInfo as CDtFileItemWrapper;
            CDtWorkingFolderItem workingFolderItem = i_viewItemInfo as CDtWorkingFolderItem;

            if (fileItem != null)
            {
                cachePath = this.Cabinet.GetFileCache(fileItem, false);

                if (i_useCacheFolderPath)
                {
                    if (string.IsNullOrEmpty(this.CacheFolderPath))
                    {
                        throw new InvalidOperationException("CacheFolderPath is null or empty.");
                    }

                    // 作ったキャッシュフォルダにあるファイルパス
                    string targetFilePath = Path.Combine(this.CacheFolderPath, Path.GetFileName(cachePath));
                    CIwFile.Copy(cachePath, targetFilePath, true);
                    cachePath = targetFilePath;
                }
            }
            else if (workingFolderItem != null)
            {
                string fileName = Path.GetFileName(workingFolderItem.DocumentFilePath);

                if (string.IsNullOrEmpty(this.CacheFolderPath))
                {
                    throw new InvalidOperationException("CacheFolderPath is null or empty.");
                }

                cachePath = Path.Combine(this.CacheFolderPath, fileName);
                CIwFile.Copy(workingFolderItem.DocumentFilePath, cachePath, true);
            }

            return cachePath;
        }

        /// <summary>
        /// PDF描画エンジンのdisposeを行います。
        /// </summary>
        /// <param name="i_documentModelWrapper">IDtDesktopDocumentModelWrapper オブジェクト</param>
        /// <param name="io_resultData">処理結果</param>
        protected static void documentDispose(IDtDesktopDocumentModelWrapper i_documentModelWrapper, CDtResultData io_resultData)
        {
            try
            {
                // Closes an open document and then disposes it. A failure is recorded only while
                // the result is still Success, so an earlier error message is never replaced.
                // Setting the parameter to null affects only the local copy.
                string methodName = "CDtPdfCommandBase." + CIwLogger.GetMethodName("documentDispose");

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                if (i_documentModelWrapper != null)
                {
                    if (i_documentModelWrapper.IsOpen)
                    {
                        CDtDefines.Logger.LogComment(CIwLogLevel.Level6Merge, "{0}:Close at {1}", "IDtDesktopDocumentModelWrapper", methodName);
                        i_documentModelWrapper.Close();
                    }

                    CDtDefines.Logger.LogComment(CIwLogLevel.Level6Merge, "{0}:Dispose at {1}", "IDtDesktopDocumentModelWrapper", methodName);
                    i_documentModelWrapper.Dispose();
                    i_documentModelWrapper = null;
                }
            }
            catch (CIwAPIException ex)
            {
                if (DtResultType.Success.Equals(io_resultData.Result))
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0121", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (WebException ex)
            {
                if (DtResultType.Success.Equals(io_resultData.Result))
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    // URLやパスが間違っていた場合 UNCにアクセスできない場合に発生する
                    CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, io_resultData);
                }
            }
            catch (Exception ex)
            {
                if (DtResultType.Success.Equals(io_resultData.Result))
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0121", CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
                }
            }
        }

        /// <summary>
        /// アップロード時にサブコマンドを呼ぶかを返す。
        /// </summary>
        /// <returns>処理結果</returns>
        protected virtual bool IsInsertItems()
        {
            // Type test by exact match, so a subclass of a listed command returns false unless it
            // overrides this method.
            bool result = false;
            Type commandType = this.GetType();

            if (commandType.Equals(typeof(CDtPdfConvertCommand))
                || commandType.Equals(typeof(CDtPdfConvertSelectedFormCommand))
                || commandType.Equals(typeof(CDtTiffConvertCommand))
                || commandType.Equals(typeof(CDtPdfDivideCommand))
                || commandType.Equals(typeof(CDtPdfExtractCommand))
                || commandType.Equals(typeof(CDtPdfCopyCommand))
                || commandType.Equals(typeof(CDtPdfOnePageDivideCommand))
                || commandType.Equals(typeof(CDtWordConvertCommand))
                || commandType.Equals(typeof(CDtExcelConvertCommand))
                || commandType.Equals(typeof(CDtJpegConvertCommand)))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 進捗表示にキャビネット上の表示名を使用するかを返す。
        /// </summary>
        /// <returns>処理結果</returns>
        protected virtual bool IsDisplaySummary()
        {
            // Delete, reversal and rotate commands report the cabinet display name in progress.
            // The type test is by exact match, as in IsInsertItems.
            bool result = false;
            Type commandType = this.GetType();

            if (commandType.Equals(typeof(CDtPdfDeleteCommand))
                || commandType.Equals(typeof(CDtPdfReversalCommand))
                || commandType.Equals(typeof(CDtPdfRotateCommand)))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// ファイル一覧にアイテムを挿入する。
        /// </summary>
        /// <param name="i_updateItems">更新対象のアイテムのリスト</param>
        /// <param name="io_resultData">処理結果</param>
        protected void InsertItems(IList<IDtViewItemInfo> i_updateItems, CDtResultData io_resultData)
        {
            // Runs through the UI agent. TargetInsertItem is wrapped as the single anchor even
            // when it is null.
            this.LogicViewModel.Agent.Invoke(
                new Action(() =>
                {
                    this.LogicViewModel.Agent.FileListHelper.InsertItems(
                        new Collection<IDtViewItemInfo> { this.TargetInsertItem },
                        i_updateItems,
                        this.ViewItemInfoList,
                        io_resultData);
                }));
        }

        /// <summary>
        /// 生成したPDFを格納するフォルダーを作成する。
        /// </summary>
        /// <returns>処理結果</returns>
        protected CDtResultData CreateTempFolder()
        {
            // On success the path is stored with a trailing separator, which GetFileCache combines
            // with file names and MainFinally deletes. An empty path from the utility gives a
            // failure and leaves CacheFolderPath unchanged.
            CDtResultData resultData = new CDtResultData();

            // フォルダ生成
            string tempFolderPath = CDtAutoCheckInUtility.CreatePdfUniqueFolder();
            if (string.IsNullOrEmpty(tempFolderPath))
            {
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
                return resultData;
            }

            // フォルダ生成に成功したら、名称をメンバーに保持
            this.m_cacheFolderPath = tempFolderPath + Path.DirectorySeparatorChar;

            return resultData;
        }

        /// <summary>
        /// PDF編集を実行する。
        /// </summary>
        protected void ExecutePreviewEdit()
        {
            //プレビュー編集を行う
            var parameters = new object[] { CDtPreviewCommon.CreatePreviewEditParameter(this.CommandParameter, DtPreviewEditType.Pdf, false), this.NavigationTreeItem, this.TargetViewItemInfoList[0] };
            // Uses the first target item, so TargetViewItemInfoList must not be empty. The command
            // is queued on the invoker rather than run here.
            IDtActionCommandInvokable command = this.LogicViewModel.GetActionCommand(DTActionCommandType.PreviewEditCommand, parameters);
            this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
        }

        /// <summary>
        /// 中サムネイルを大サムネイルに変換する 
        /// </summary>
        /// <param name="midiumData">中サムネイル</param>
        /// <param name="largeData">大サムネイル</param>
        protected static void ConvertThumbnailMidiumToLarge(CDtThumbnail midiumData, CDtThumbnail largeData)
        {
            // The result is written into the Thumbnail property of the given large object, so the
            // caller keeps its own instance. A null medium thumbnail, or one that is not a
            // BitmapSource, leaves it untouched.
            if (largeData == null)
            {
                largeData = CDtBrowserUtility.ValidateArgument<CDtThumbnail>(largeData, "largeData");
            }

            if (midiumData == null)
            {
                return;
            }

            var bs = midiumData.Thumbnail as BitmapSource;

            if (bs != null)
            {
                using (var bm = convertImageSourceToBitmap(bs))
                {
                    // The image is scaled by a fixed factor and capped at 256 pixels in each
                    // direction, as computed by convertThumbnailSizeMidiumToLarge.
                    var tagetSize = convertThumbnailSizeMidiumToLarge(bm.Size);
                    using (var bm2 = new Bitmap(bm, tagetSize))
                    {
                        var bsr = CDtBrowserImageUtility.CreateBitmapSourceFromBitmap(bm2);
                        var cth = new CDtThumbnail();
                        cth.Thumbnail = bsr;
                        largeData.Thumbnail = bsr;
                    }
                }
            }
        }

        /// <summary>
        /// 重複時のアップロード
        /// </summary>
        ///
        /// <exception cref="CDtDMSPropertyException">
        /// プロパティ変換エラー 
        /// </exception> 
        /// <exception cref="CDtItemNotFoundException">
        /// アイテムが不明
        /// </exception> 
        /// <exception cref="CDtAccessDeniedException">
        /// アクセスエラー（チェックイン権限なし、ロック、サーバー接続エラー、チェックイン済み（チェックインコメントなし））
        /// </exception> 
        /// <exception cref="CDtDMSArgumentException">
        /// チェックインコメント、またはプロパティの内容が不正
        /// </exception> 
        /// 
        /// <param name="i_cabinet">The cabinet.</param>
        /// <param name="i_uploadPath">Location of the upload file.</param>
        /// <param name="i_parentFolder">The parent folder.</param>
        /// <param name="i_uploadFileItem">The upload file item.</param>
        /// <param name="i_itemProperties">The item properties.</param>
        /// <param name="io_resultData">Information describing the out result.</param>
        ///
        /// <returns>ループ制御情報.</returns>
        private DtResultLoopType uploadDuplicated(
            CDtCabinet i_cabinet,
            string i_uploadPath,
            IDtViewItemInfo i_parentFolder,
            CDtFileItem i_uploadFileItem,
            IList<CDtItemProperty> i_itemProperties,
            CDtResultData io_resultData)
        {
            // Uploads again under numbered names, starting at copy number 2, until one is
            // accepted. Each CDtDuplicatedException raises the number by one. The local file is
            // then renamed to the accepted name, and check-in follows as in UploadItem.
            DtResultLoopType loopType = DtResultLoopType.Proceed;

            // 重複しない名前になるまで連番を付けてアップロードする
            uint copyCount = 2;
            CDtItem uploadItem = CDtCopyMoveCommon.GetReproductionDestItem(i_parentFolder, i_uploadFileItem, copyCount);

            bool isSuccessUpload = false;
            bool isLocationSelected = false;

            try
            {
                do
                {
                    // Cancel is checked before every attempt except for CDtPdfConvertCommand. A
                    // cancel leaves the loop without uploading, so isSuccessUpload stays false and
                    // nothing is recorded.
                    if (this.Worker.CancellationPending &&
                        !this.GetType().Equals(typeof(CDtPdfConvertCommand)))
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        loopType = DtResultLoopType.Break;
                        break;
                    }

                    try
                    {
                        i_cabinet.Upload(i_uploadPath, uploadItem, false, false, i_itemProperties, true, this.LogicViewModel, true, null);
                        // The local upload file is moved within its own folder to the name the
                        // cabinet accepted. A file already at that name is deleted first, and a
                        // path-too-long error from the move is logged and ignored.
                        string fileName = Path.GetFileName(uploadItem.Location);
                        string newName = Path.Combine(Path.GetDirectoryName(i_uploadPath), fileName);
                        if (File.Exists(newName))
                        {
                            CDtDefines.Logger.LogComment(CIwLogLevel.Level6Merge, "DeleteFile:{0} at {1}", newName, this.GetType().Name + "." + CIwLogger.GetMethodName("uploadDuplicated"));
                            File.Delete(newName);
                        }

                        CDtDefines.Logger.LogComment(CIwLogLevel.Level6Merge, "MoveFile:{0} -> {1} at {2}", i_uploadPath, newName, this.GetType().Name + "." + CIwLogger.GetMethodName("uploadDuplicated"));

                        // DL先をリネームに変更
                        try
                        {
                            File.Move(i_uploadPath, newName);
                        }
                        catch (PathTooLongException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                        }

                        // アップロードやアップロード後の処理でエラーがなかったかどうかを調べる
                        if (i_cabinet.RequireCheckout == false)
                        {
                            // Same rule as in UploadItem: on cabinets that do not require
                            // checkout, a file not checked out by this user, or a warning already
                            // shown, skips check-in.
                            if (((i_cabinet.GetItem(null, null, uploadItem) as CDtFileItem).IsMyCheckoutFile == false) ||
                                this.m_displayPropertyException)
                            {
                                isLocationSelected = true;
                            }
                        }

                        isSuccessUpload = true;
                    }
                    catch (CDtDuplicatedException)
                    {
                        // Only duplicates retry. Any other exception leaves the loop and the
                        // method, and the finally block adds nothing.
                        copyCount++;
                        uploadItem = CDtCopyMoveCommon.GetReproductionDestItem(i_parentFolder, i_uploadFileItem, copyCount);
                    }
                }
                while (!isSuccessUpload);

                // Goes through the three-argument CheckInConfirm, so the check-in dialog is always
                // allowed on this path.
                if (i_cabinet.CheckinManagement && isLocationSelected == false)
                {
                    //チェックインダイアログを表示
                    loopType = this.CheckInConfirm(i_cabinet, uploadItem, io_resultData);
                }
            }
            finally
            {
                if (isSuccessUpload)
                {
                    this.m_uploadedItemList.Add(uploadItem);
                }
            }

            return loopType;
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        /// <param name="disposing">マネージリソースを解放するかどうか</param>
        protected virtual void Dispose(bool disposing)
        {
            // When disposing is true, the lock manager and the token source are released. Neither
            // field is cleared, and when disposing is false nothing is freed.
            if (disposing)
            {
                if (this.m_lockManager != null)
                {
                    this.m_lockManager.Dispose();
                }

                if (m_cancelTokenSource != null)
                {
                    m_cancelTokenSource.Dispose();
                }
            }
        }

        /// <summary>
        /// サーチウィンドウの対象ファイルを削除します。
        /// </summary>
        /// <param name="i_items">削除対象のリスト</param>
        /// <returns>処理結果。</returns>
        private CDtResultData DeleteFileFromSearchWindow(IList<CDtCopyItemData> i_items)
        {
            // Deletes search-result items through the search browser's agent and the location of
            // the executed search. Without a search agent or location it returns a fresh result
            // and sets no refresh delegate.
            var resultData = new CDtResultData();

            var targetAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
            var treeItem = this.GetSearchLocation(targetAgent);
            if (targetAgent != null && treeItem != null)
            {
                CDtClipboardData clipData = CDtBrowserUtility.CreateDataObject(DragDropEffects.Copy, i_items, treeItem.RootNode.ViewItem.Address, treeItem.LogicalRootNode.ViewItem.Address, treeItem.RootNode.ViewItem.PlugInName, null, false).GetData("BrowserDataFormat") as CDtClipboardData;
                object[] parameters = new object[] { this.CommandParameter, treeItem, clipData, false };

                // Unlike DeleteFile, this call passes the plug-in data manager to RunWorkerSync.
                resultData = ((this.LogicViewModel.GetActionCommand(DTActionCommandType.FileDeleteToRecycleCommand, parameters) as IDtSynchronizableBusinessWorker).RunWorkerSync(this.LogicViewModel.CabinetPlugInDataManager) as object[])[0] as CDtResultData;

                if (resultData != null)
                {
                    // Applies the same three prefix rewrites as DeleteFile to this result.
                    if (!DtResultType.Success.Equals(resultData.Result))
                    {
                        // 画面ロックで処理できなかった場合はリソースロックに失敗したときのメッセージを取得する
                        var checkMessage = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0099");
                        if (checkMessage != null)
                        {
                            int offset = checkMessage.Message.IndexOf("{", StringComparison.OrdinalIgnoreCase);
                            if (offset > 1)
                            {
                                string messageID = checkMessage.Message.Substring(0, offset - 1);
                                if (!string.IsNullOrEmpty(messageID) && resultData.ErrorMessageData.Message.StartsWith(messageID, StringComparison.OrdinalIgnoreCase))
                                {
                                    string overwriteText = resultData.ErrorMessageData.Message.Substring(offset);
                                    string messageText = "MG_FLV_0151"; // 操作（{0}）に失敗しました。ファイルが更新されているか、削除されている可能性があります。
                                    if (!DtPdfConvertType.None.Equals(this.m_convertType))
                                    {
                                        messageText = "MG_FLV_0228"; // ファイルの出力はできましたが、変換元ファイル（{0}）のクリップボードの削除に失敗しました。ファイルが更新されているか、削除されている可能性があります。
                                    }

                                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, messageText, overwriteText);
                                }
                            }
                        }

                        // 画面ロックで処理できなかった場合は保存先フォルダがロックされているので他のメッセージの置き換えを行う
                        checkMessage = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0010");
                        if (checkMessage != null)
                        {
                            int offset = checkMessage.Message.IndexOf("{", StringComparison.OrdinalIgnoreCase);
                            if (offset > 1)
                            {
                                string messageID = checkMessage.Message.Substring(0, offset - 1);
                                if (!string.IsNullOrEmpty(messageID) && resultData.ErrorMessageData.Message.StartsWith(messageID, StringComparison.OrdinalIgnoreCase))
                                {
                                    string overwriteText = resultData.ErrorMessageData.Message.Substring(offset);
                                    string messageText = "MG_FLV_0190"; // 操作（{0}）の権限がありません。
                                    if (!DtPdfConvertType.None.Equals(this.m_convertType))
                                    {
                                        messageText = "MG_FLV_0229"; // ファイルの出力はできましたが、変換元ファイル（{0}）のクリップボードの削除の権限がありません。
                                    }

                                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, messageText, overwriteText);
                                }
                            }
                        }

                        // 画面ロックで処理できなかった場合は保存先がPDFでロックされているので他のメッセージの置き換えを行う
                        checkMessage = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0133");
                        if (checkMessage != null)
                        {
                            int offset = checkMessage.Message.IndexOf("{", StringComparison.OrdinalIgnoreCase);
                            if (offset > 1)
                            {
                                string messageID = checkMessage.Message.Substring(0, offset - 1);
                                if (!string.IsNullOrEmpty(messageID) && resultData.ErrorMessageData.Message.StartsWith(messageID, StringComparison.OrdinalIgnoreCase))
                                {
                                    string overwriteText = resultData.ErrorMessageData.Message.Substring(offset);
                                    string messageText = "MG_FLV_0190"; // 操作（{0}）の権限がありません。
                                    if (!DtPdfConvertType.None.Equals(this.m_convertType))
                                    {
                                        messageText = "MG_FLV_0229"; // ファイル出力できましたが、変換元ファイル（{0}）のクリップボードの削除の権限がありません。
                                    }

                                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, messageText, overwriteText);
                                }
                            }
                        }
                    }

                    // 削除結果を保持する。
                    var deleteResultData = resultData.DetailData as Object[];
                    // DetailData is taken to hold the removed copy items and the removed items as
                    // its first two elements. UpdateSearchWindow needs both and does nothing when
                    // either is missing.
                    if (deleteResultData != null && 1 < deleteResultData.Length)
                    {
                        this.m_deleteCopyItemSearchWindow = deleteResultData[0] as IList<CDtCopyItemData>;
                        this.m_deleteItemSearchWindow = deleteResultData[1] as IList<CDtItem>;
                    }
                }

                // Assigned even when the delete failed, so MainFinally invokes the search refresh
                // whenever this method reached the search agent.
                this.m_updateSearchWindow = new UpdateSearchWindowDelegate(this.UpdateSearchWindow);
            }

            return resultData;
        }

        /// <summary>
        /// サーチを行った指定場所で指定された位置を取得します。
        /// </summary>
        /// <param name="i_agent">ウィンドウのインスタンス。</param>
        /// <returns>サーチ対象場所</returns>
        private CDtTreeItemViewModel GetSearchLocationDirectoryItem(CDtUIAgent i_agent)
        {
            // Looks up the tree item of the executed search for the given agent.
            return CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem(i_agent);
        }

        /// <summary>
        /// サーチを行った指定場所で指定された位置を取得します。
        /// </summary>
        /// <param name="i_agent">ウィンドウのインスタンス。</param>
        /// <returns>処理結果</returns>
        protected CDtTreeItemViewModel GetSearchLocation(CDtUIAgent i_agent)
        {
            // Returns null unless the agent exists and belongs to the search browser. The lookup
            // itself is marshalled through that agent.
            CDtTreeItemViewModel result = null;
            if (i_agent != null)
            {
                if (i_agent.Browser.Type.Equals(DtBrowserType.Search))
                {
                    GetSearchLocationDirectoryItemDelegate method = new GetSearchLocationDirectoryItemDelegate(this.GetSearchLocationDirectoryItem);
                    result = i_agent.Invoke(method, i_agent) as CDtTreeItemViewModel;
                }
            }

            return result;
        }

        /// <summary>
        /// サーチ結果ダイアログのファイルリストとファイル一覧を更新する。
        /// </summary>
        private void UpdateSearchWindow()
        {
            // Clears the selection in the search window and removes the deleted entries from its
            // list. It does nothing without a search agent or without both delete lists.
            CDtUIAgent agent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
            if (agent != null && m_deleteCopyItemSearchWindow != null && m_deleteItemSearchWindow != null)
            {
                //ファイル一覧から選択状態を解除する
                CDtLogicViewModelUtility.UnselectAllFileList(agent.Browser);
                //不要な項目を整理する
                CDtLogicViewModelUtility.RemoveSearchResultFileListView(this.LogicViewModel, this.CommandParameter.BrowserType, m_deleteCopyItemSearchWindow, m_deleteItemSearchWindow, true);
            }
        }

        /// <summary>
        /// BitmapsourceをBitmapに変換する
        /// </summary>
        /// <param name="i_bs">入力bitmapsource</param>
        /// <returns>
        /// 変換後のBitmap
        /// </returns>
        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        private static Bitmap convertImageSourceToBitmap(BitmapSource i_bs)
        {
            if (i_bs == null)
            {
                return null;
            }

            // Converts through PNG in memory. The decoded Bitmap is copied before the stream
            // closes, because a GDI+ Bitmap built from a stream needs that stream for its whole
            // lifetime.
            var enc = new PngBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(i_bs));
            Bitmap outBm;
            using (var outStream = new MemoryStream())
            {
                enc.Save(outStream);
                outStream.Seek(0, SeekOrigin.Begin);
                using (var streamBm = new Bitmap(outStream))
                {
                    outBm = new Bitmap(streamBm);
                }
            }
            return outBm;
        }

        /// <summary>
        /// Convert thumbnail size midium to large
        /// </summary>
        /// <param name="i_sourceSize">The source size.</param>
        /// <returns>Convert thumbnail size midium to large.</returns>
        private static System.Drawing.Size convertThumbnailSizeMidiumToLarge(System.Drawing.Size i_sourceSize)
        {
            // Each side is multiplied, truncated and capped on its own, so the aspect ratio can
            // change. For example, a height of 40 gives 106 and a width of 50 gives 133, while a
            // width of 100 gives 266 and is capped at 256.
            double coefficient = 2.6666666666666665;

            var targetH = (int)(i_sourceSize.Height * coefficient);
            var targetW = (int)(i_sourceSize.Width * coefficient);

            // 縦横それぞれ256を上限とする
            if (targetH > 256)
            {
                targetH = 256;
            }
            if (targetW > 256)
            {
                targetW = 256;
            }

            return new System.Drawing.Size(targetW, targetH);
        }

        /// <summary>
        /// i_navigationPaneTreeViewModelが監視対象フォルダかどうかを返します
        /// </summary>
        /// <param name="i_navigationPaneTreeViewModel">ナビゲーションツリーモデル情報</param>
        /// <returns>TRUE/FALSE</returns>
        private static bool isMonitoringTargetFolder(CDtTreeItemViewModel i_navigationPaneTreeViewModel)
        {
            // Returns false for a missing tree item, a view item that is not a monitor target, or
            // a missing logical root. Configuration and argument errors from the monitor manager
            // are logged and also give false.
            if (i_navigationPaneTreeViewModel == null)
            {
                return false;
            }

            IDtMonitorTargetViewItem monitorTargetItem = i_navigationPaneTreeViewModel.ViewItem as IDtMonitorTargetViewItem;
            if (monitorTargetItem == null)
            {
                return false;
            }

            if (i_navigationPaneTreeViewModel.LogicalRootNode == null)
            {
                return false;
            }

            try
            {
                CDtDefines.Logger.LogComment(CIwLogLevel.Level6Merge, "CDtMonitorTargetHandler:IsMonitorTarget {0} at {1}", monitorTargetItem.MonitorTargetLocation, "CDtPdfCommandBase." + CIwLogger.GetMethodName("isMonitoringTargetFolder"));
                if (CDtMoniTargetHandlerManager.Instance.IsMonitorTarget(
                    i_navigationPaneTreeViewModel.LogicalRootNode.ViewItem.Address,
                    monitorTargetItem.MonitorTargetLocation))
                {
                    return true;
                }
            }
            catch (CDtMonitorTargetSettingException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }

            return false;
        }
        #endregion

        #endregion

        /// <summary>
        /// Delegate shape used to invoke GetSearchLocationDirectoryItem through a UI agent.
        /// </summary>
        private delegate CDtTreeItemViewModel GetSearchLocationDirectoryItemDelegate(CDtUIAgent i_agent);
        /// <summary>
        /// Delegate shape used to invoke UpdateSearchWindow through the UI agent in MainFinally.
        /// </summary>
        private delegate void UpdateSearchWindowDelegate();
    }
}
