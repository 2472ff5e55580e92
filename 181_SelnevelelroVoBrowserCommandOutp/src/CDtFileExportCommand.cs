/*
 * Exports the files, folders and cabinets selected in the browser to a local folder on a
 * BackgroundWorker, and in MetaData mode also writes a metadata file with a circular comment next
 * to each file and can delete the source item afterwards. State comes in either through the
 * constructor or through the RunWorkerArgument setter. Execute starts the worker and shows the
 * progress dialog. The worker body runs SetMetaData and then ExportItems, which calls
 * cabinetFileExport. That method builds a sorted item list and sends each entry to folderDownload,
 * which recurses, or to download, which moves to downloadCaseDuplicated when the target already
 * exists. Dialogs run on the UI thread through ExecuteAgent.Invoke. The answers "all yes" and "do
 * not overwrite" are kept in fields and apply to every later item of the run. Each step returns
 * Proceed, Skip or Break to tell its caller whether to go on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Media;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// ツリービューに対して選択されている文書、Favorite、ファイルキャビネットを取り出すコマンド
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtFileExportCommand :
        CDtFileExportCommandBase,
        Common.IDtBrowserBackgroundWorker,
        ViewModel.Logic.IDtSearchResultActionCommand
    {
        /// <summary>
        /// OutputBarのExport時の引数の数
        /// </summary>
        protected const int OUTPUTBAR_EXPORT_ARGUMENT_NUM = 10;
        /// <summary>
        /// ダウンロード対象リスト
        /// </summary>
        private IList m_downLoadTargetList;
        /// <summary>
        /// 回覧コメント
        /// </summary>
        private string m_metaDataCircularComment;
        /// <summary>
        /// アイテムの削除指定フラグ
        /// </summary>
        private bool m_metaDataIsItemDelete;
        /// <summary>
        /// OutputBarが使われているかどうかのフラグ
        /// </summary>
        private bool m_isOutputBarUsed = false;
        /// <summary>
        /// 「すべてはい」が指定されたかどうかのフラグ(ファイル)
        /// </summary>
        private bool m_overwriteFileConfirmFlag;
        /// <summary>
        /// 「すべてはい」が指定されたかどうかのフラグ(フォルダ)
        /// </summary>
        private bool m_overwriteFolderConfirmFlag;
        /// <summary>
        /// 「不要になったら削除」チェックボックスが指定されたかどうかのフラグ
        /// </summary>
        private bool m_isCheckedFileOverwriteDialog;
        /// <summary>
        /// 「不要になったら削除」チェックボックスが指定されたかどうかのフラグ(フォルダ上書き確認ダイアログ)
        /// </summary>
        private bool m_isCheckedFolderOverwriteConfirmDialog;
        /// <summary>
        /// 上書きを行うファイルが複数あるかどうか
        /// </summary>
        private bool m_isOverwriteFilesFlag;
        /// <summary>
        /// 上書きを行うフォルダが複数あるかどうか
        /// </summary>
        private bool m_isOverwriteFoldersFlag;
        /// <summary>
        /// 回覧コメントデリゲート
        /// </summary>
        private CircularCommentDialogDelegate m_circularCommentDialogDelegate;
        /// <summary>
        /// 所属部署済み回覧フロー選択ダイアログから起動されたかどうかのフラグ
        /// </summary>
        private bool m_metaDataIsDeptUniFlow;
        /// <summary>
        /// ドラッグのタイプが検索結果のOutputBarへのドラッグかどうかのフラグ
        /// </summary>
        private bool m_isOutputBarDragFromSearch = false;
        /// <summary>
        /// エクスポートタイプ
        /// </summary>
        private DtExportType m_exportType = DtExportType.Normal;
        /// <summary>
        /// エクスポート対象ファイルアイテム一覧
        /// </summary>
        private IDictionary<string, CDtFileItem> m_fileItemList = new Dictionary<string, CDtFileItem>();
        /// <summary>
        /// Exportを行うフォルダ名
        /// </summary>
        private string m_metaDataExportTargetName = string.Empty;
        /// <summary>
        /// エクスポート先のパス
        /// </summary>
        private string m_metaDataExportPath = string.Empty;
        /// <summary>
        /// 乱数
        /// </summary>
        private string m_randomName = string.Empty;
        /// <summary>
        /// 削除したアイテムのパス一覧
        /// </summary>
        private List<string> m_removeItemPathList = new List<string>();

        #region Property
        /// <summary>
        /// ダウンロード対象リスト
        /// </summary>
        protected IList DownLoadTargetList { get { return this.m_downLoadTargetList; } }

        /// <summary>
        /// エクスポートタイプ
        /// </summary>
        protected DtExportType ExportType
        {
            // Normal unless the RunWorkerArgument setter switches it to MetaData; SetMetaData,
            // getExportItemsList, cabinetFileExport, download, overwriteConfirmDialog and the
            // finally block of the worker body all branch on this value.
            get { return m_exportType; }
            set { m_exportType = value; }
        }

        /// <summary>
        /// 「すべてはい」チェックボックスが指定されたかどうかのフラグ
        /// </summary>
        protected bool IsSelectedAllYesOverwriteFileConfirm
        {
            // Backs the file "all yes" answer. Once it is true, cabinetFileExport forces file
            // downloads unless the no-overwrite box is set, and downloadCaseDuplicated stops
            // showing the file dialog for the rest of the run.
            get { return this.m_overwriteFileConfirmFlag; }
            set { this.m_overwriteFileConfirmFlag = value; }
        }

        /// <summary>
        /// 「不要になったら削除」チェックボックスが指定されたかどうかのフラグ
        /// </summary>
        protected bool IsCheckedFileOverwriteDialog
        {
            // When true, downloadCaseDuplicated does not overwrite. It asks
            // CDtCopyMoveCommon.GetNoOverwriteDestFilePath for another path and retries download
            // without force.
            get { return this.m_isCheckedFileOverwriteDialog; }
            set { this.m_isCheckedFileOverwriteDialog = value; }
        }

        /// <summary>
        /// 「不要になったら削除」チェックボックスが指定されたかどうかのフラグ(フォルダ上書き確認ダイアログ)
        /// </summary>
        protected bool IsCheckedFolderOverwriteConfirmDialog
        {
            // When true, folderDownload does not merge into an existing folder of the same name.
            // It creates a numbered sibling such as "name (2)".
            get { return this.m_isCheckedFolderOverwriteConfirmDialog; }
            set { this.m_isCheckedFolderOverwriteConfirmDialog = value; }
        }

        /// <summary>
        /// 上書きを行うファイルが複数あるかどうか
        /// </summary>
        protected bool IsOverwriteFilePlural
        {
            // Set by getExportItemsList when more than one file is counted across the selection
            // and its subfolders. overwriteConfirmDialog writes false into argument slots 1 and 3
            // only while this flag is false.
            get { return this.m_isOverwriteFilesFlag; }
            set { this.m_isOverwriteFilesFlag = value; }
        }

        /// <summary>
        /// OutputBarが使われているかどうか
        /// </summary>
        protected bool IsOutputBarUsed
        {
            // Turned on by the RunWorkerArgument setter. With the delete flag it triggers the
            // navigation list refresh in the worker's finally block, and with
            // m_isOutputBarDragFromSearch it changes how itemDelete removes search results.
            get { return this.m_isOutputBarUsed; }
            set { this.m_isOutputBarUsed = value; }
        }

        /// <summary>
        /// 回覧コメントデリゲート
        /// </summary>
        protected CircularCommentDialogDelegate ExportCircularCommentDialogDelegate
        {
            // Both constructors point this at circularCommentDialog. SetMetaData invokes the field
            // directly, so replacing the delegate through this property changes which dialog
            // SetMetaData shows.
            get { return this.m_circularCommentDialogDelegate; }
            set { this.m_circularCommentDialogDelegate = value; }
        }

        /// <summary>
        /// 所属部署済み回覧フロー選択ダイアログから起動されたかどうかのフラグ
        /// </summary>
        protected bool MetaDataIsDeptUniFlow
        {
            // When true, the worker's finally block keeps DestPath after an error or cancel
            // instead of passing it to DeleteDirectory.
            get { return this.m_metaDataIsDeptUniFlow; }
            set { this.m_metaDataIsDeptUniFlow = value; }
        }

        /// <summary>
        /// Exportを行うフォルダ名
        /// </summary>
        protected string MetaDataExportTargetName
        {
            // Shown to the user as argument slot 2 of the circular comment dialog.
            get { return this.m_metaDataExportTargetName; }
            set { this.m_metaDataExportTargetName = value; }
        }

        /// <summary>
        /// エクスポート先のパス
        /// </summary>
        protected string MetaDataExportPath
        {
            // Root folder for MetaData exports. SetMetaData requires it to exist. For each file,
            // cabinetFileExport creates a random subfolder under it, and download writes the
            // matching .iwc file beside that subfolder.
            get { return this.m_metaDataExportPath; }
            set { this.m_metaDataExportPath = value; }
        }

        /// <summary>
        /// 回覧コメント
        /// </summary>
        protected string MetaDataCircularComment
        {
            // Stays at its previous value unless the circular comment dialog closes with OK and
            // reports IsCommentRenew. It is written into every .iwc file of the run by
            // CDtMetaDataExporter.Export.
            get { return this.m_metaDataCircularComment; }
            set { this.m_metaDataCircularComment = value; }
        }

        /// <summary>
        /// アイテムの削除指定フラグ
        /// </summary>
        protected bool MetaDataIsItemDelete
        {
            // Comes from argument slot 7. When true, download runs the checkout checks and
            // CanRemoveItem before copying, and calls itemDelete after the metadata is written.
            get { return this.m_metaDataIsItemDelete; }
            set { this.m_metaDataIsItemDelete = value; }
        }

        #region メタデータのファイル名情報
        /// <summary>
        /// 乱数
        /// </summary>
        protected string RandomName
        {
            // cabinetFileExport reassigns this for every file. download builds the .iwc path from
            // it, so the two must stay paired: the folder P\N gets the file and P\N.iwc gets its
            // metadata.
            get { return m_randomName; }
            set { m_randomName = value; }
        }
        #endregion

        #endregion

        #region メタデータを使用してドラッグアンドドロップしている場合はXMLを作る
        /// <summary>
        /// XMLを使用してドラッグアンドドロップしている場合はXMLを作る。
        /// </summary>
        public virtual object RunWorkerArgument
        {
            // The getter returns null in every case; the property exists so a caller can hand the
            // worker argument to the setter.
            get
            {
                return null;
            }
            set
            {
                // Set before the argument is checked, so even an argument of the wrong shape marks
                // the command as started from the output bar.
                this.IsOutputBarUsed = true;
                // ワーカーに渡す argument の処理
                object[] argumentValues = value as object[];
                // Only an object array of exactly OUTPUTBAR_EXPORT_ARGUMENT_NUM (10) elements is
                // unpacked; any other value leaves the rest of the state untouched. Slot layout
                // read below: 0 cabinet, 1 target list, 2 target name, 3 export path, 4 progress
                // window, 5 owner window, 7 delete flag, 8 navigation tree item, 9
                // drag-from-search flag; slot 6 is not read.
                if (argumentValues != null && argumentValues.Length == OUTPUTBAR_EXPORT_ARGUMENT_NUM)
                {
                    // The agent taken from the logic view model is used for every later UI call
                    // (dialogs, message boxes, list refresh) made from the worker thread.
                    this.ExecuteAgent = LogicViewModel.Agent;
                    // Switching to MetaData here is what makes SetMetaData show the comment dialog
                    // and what gives each exported file its own random subfolder and .iwc file.
                    ExportType = DtExportType.MetaData;
                    Cabinet = argumentValues[0] as CDtCabinet;

                    // ダウンロード対象リストを取得 [リストビュー(下のペイン)で選択されているアイテム] 
                    SetDownLoadTargetList(argumentValues[1] as IList);

                    // The as-casts give null when a slot holds another type; a null export path
                    // later fails the Directory.Exists check in SetMetaData.
                    m_metaDataExportTargetName = argumentValues[2] as string;
                    this.m_metaDataExportPath = argumentValues[3] as string;
                    // The progress window must be a CDtCopyDialog for Execute to show it, and it
                    // becomes the owner of the comment dialog and of the message boxes in
                    // download.
                    ProgressDialog = argumentValues[4] as Window;
                    OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(argumentValues[5] as Window);
                    // An unboxing cast, so slot 7 must hold a boxed bool; null or another type
                    // throws here. Slot 9 below follows the same rule.
                    this.m_metaDataIsItemDelete = (bool)argumentValues[7];

                    // ナビゲーションツリー取得
                    NavigationTreeItem = argumentValues[8] as CDtTreeItemViewModel;
                    // OutputBarのドラック元
                    this.m_isOutputBarDragFromSearch = (bool)argumentValues[9];
                    // Slot 8 must be non-null, because its ChildNodes are read immediately. The
                    // list stored here is later handed to updateNavigationFileListViewFromOuter.
                    ViewItemInfoList = NavigationTreeItem.ChildNodes.ViewItemInfoList;

                    // サムネイル要求指定
                    if (DtFileListType.Large.Equals(ExecuteAgent.Browser.Status.FileListData.DisplayFileListType))
                    {
                        // The thumbnail request follows the current file list display size. If the
                        // size is none of Large, Middle or Small, ThumbnailsRequest keeps its
                        // previous value. The request is passed to Cabinet.GetItem in getItem and
                        // downloadCaseDuplicated.
                        ThumbnailsRequest = CDtProtocolHandlerHelper.LargeThumbnailRequest;
                    }
                    else if (DtFileListType.Middle.Equals(ExecuteAgent.Browser.Status.FileListData.DisplayFileListType))
                    {
                        ThumbnailsRequest = CDtProtocolHandlerHelper.MiddleThumbnailRequest;
                    }
                    else if(DtFileListType.Small.Equals(ExecuteAgent.Browser.Status.FileListData.DisplayFileListType))
                    {
                        ThumbnailsRequest = CDtProtocolHandlerHelper.SmallThumbnailRequest;
                    }
                }
            }
        }

        /// <summary>
        /// バックグラウンド処理
        /// </summary>
        public BackgroundWorker BrowserBackgroundWorker
        {
            // Exposes the base class worker so the owner can watch progress or request
            // cancellation; every loop in this class polls Worker.CancellationPending.
            get { return this.Worker; }
        }

        /// <summary>
        /// Agent
        /// </summary>
        public CDtUIAgent ExecuteAgent { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFileExportCommand()
        {
            // Parameterless path used together with the RunWorkerArgument setter; the setter
            // supplies the cabinet, target list and windows that the other constructor gets from
            // its arguments.
            m_circularCommentDialogDelegate = new CircularCommentDialogDelegate(circularCommentDialog);

            // Attaches the export body to the worker so it runs on the worker thread when the
            // worker is started.
            Worker.DoWork += DoExportItemWorkEventHandler;
        }

        /// <summary>
        /// ファイルエクスポート初期化
        /// </summary>
        /// <param name="i_logicViewModel">論理VM</param>
        /// <param name="i_commandParameter">コマンドのパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ビューアイテム情報</param>
        /// <param name="i_list">ダウンロード対象リスト</param>
        /// <param name="i_destPath">出力先フォルダのパス</param>
        public CDtFileExportCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, IList i_list, string i_destPath)
            :
            base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_destPath)
        {
            // The base constructor receives the destination path, which becomes DestPath.
            // ExportType stays Normal on this path unless a subclass changes it.
            this.m_circularCommentDialogDelegate = new CircularCommentDialogDelegate(circularCommentDialog);

            // リストビューで選択されているダウンロードアイテムリスト取得
            this.m_downLoadTargetList = i_list;

            // The agent is resolved from the command parameter rather than taken from
            // LogicViewModel.Agent as in the RunWorkerArgument setter.
            this.ExecuteAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);
        }
        #endregion

        #region ドキュメント操作系で使われているバックグラウンドワーカーの値を使って処理を行う
        /// <summary>
        /// ドキュメント操作系で使われているバックグラウンドワーカーの値を使って処理を行う
        /// </summary>
        /// <reference>
        /// Ref Id="R_CS_ADL_IB_FileOperate" />
        /// Ref Id="R_CS_ADL_IB_FileOperate_Cancel" />
        /// </reference>
        public override void Execute()
        {
            // The order matters. Handlers are attached and the worker is started before
            // ShowDialog, because ShowDialog blocks this thread until the dialog closes.
            // ProgressDialog must be a CDtCopyDialog here.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));

                // プログレスバー処理 バックグラウンド処理開始
                Worker.ProgressChanged += ExportItemWorkerRunWorkerProgressChangedEventHandler;

                //完了イベント
                Worker.RunWorkerCompleted += ExportItemWorkerRunWorkerCompletedEventHandler;
                Worker.DoWork += DoExportItemWorkEventHandler;

                // BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the worker
                // is already busy, so Execute can start one run per worker at a time.
                Worker.RunWorkerAsync();

                // プログレスバーダイアログ表示
                (ProgressDialog as CDtCopyDialog).ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// SetDownLoadTargetList
        /// </summary>
        /// <param name="i_targetList">IViewItemInfoのコレクション</param>
        public void SetDownLoadTargetList(IList i_targetList)
        {
            // A null argument clears the list. The export paths enumerate DownLoadTargetList
            // directly, and circularCommentDialog reads its first element, so a run expects a
            // non-null list.
            if (i_targetList == null)
            {
                this.m_downLoadTargetList = null;
                return;
            }

            this.m_downLoadTargetList = i_targetList;
        }
        #endregion

        #region ファイル処理実行部分を抜き出した処理
        /// <summary>
        /// ファイル処理実行部分を抜き出した処理
        /// </summary>
        /// <param name="sender">送信オブジェクト</param>
        /// <param name="e">ドキュメント処理時のイベントハンドラ</param>
        protected void DoExportItemWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Created before the try so every catch block and the finally block have an object to
            // fill, even when SetMetaData throws before its result is assigned.
            var l_resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("DoExportItemWorkEventHandler"));

                // e.Result is written in the finally block, so e must be non-null by then; the
                // helper's return value replaces a null argument.
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                }

                // メタデータの設定
                l_resultData = SetMetaData();

                // メタデータの設定が成功した場合のみ先に進む
                if (!DtResultType.Success.Equals(l_resultData.Result))
                {
                    // A cancelled comment dialog or a failed check stops here with Result Cancel
                    // or Error. The finally block still runs, so in MetaData mode such a result
                    // also reaches DeleteDirectory.
                    return;
                }

                // ファイル処理
                l_resultData = ExportItems();
            }
            catch (UnauthorizedAccessException exception)
            {
                // Each catch logs the exception, sets Error and pairs a message ID with a code
                // from CDtBrowserErrorCodeManager. PathTooLongException derives from IOException,
                // so it has to be caught before the IOException handler for its own message to be
                // used.
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("102"));
            }
            catch (PathTooLongException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty("103"));
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                // IOException is split in two: a full disk gets its own message and code, and
                // every other I/O failure falls to the general I/O message.
                if (CDtExceptionUtility.IsDiskFullError(exception))
                {
                    l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0167", CDtBrowserErrorCodeManager.Instance.GetProperty("105"));
                }
                else
                {
                    l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("104"));
                }
            }

            catch (WebException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // For web failures the helper fills in both the result and the message from the
                // WebException; this handler sets neither itself.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exception, l_resultData);
            }
            catch (CDtInvalidItemNameException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorMessageData = exception.DisplayMessageData;
            }
            catch (CDtItemNotFoundException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                // The message ID depends on the cabinet, through CDtCabinetHelper, so the same
                // missing-item failure can show different texts for different cabinets.
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty("141"));
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                // Any remaining CIwException gets the scenario-wide message chosen from the
                // exception and the cabinet.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(exception, l_resultData, Cabinet);
            }

            catch (Exception exception)
            {
                // Last resort for any other exception type, so the worker always ends with a
                // result object instead of an unhandled exception.
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            finally
            {
                // A pending cancel rewrites the result data whatever was reached before, so a
                // cancel that arrives after the last file still reports through the cancel result.
                if (Worker.CancellationPending)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(l_resultData);
                }

                // The clean-up below applies to MetaData exports only; a Normal export leaves its
                // output in place whatever the result.
                if(ExportType == DtExportType.MetaData)
                {
                    if (this.m_metaDataIsItemDelete && m_isOutputBarUsed)
                    {
                        // Runs even after an error, because files processed before the failure may
                        // already be deleted. The refresh is marshalled to the UI thread through
                        // the agent with no selection and no sorting.
                        ExecuteAgent.Invoke(new UpdateNavigationFileListViewWithSortSettingDelegate(updateNavigationFileListViewFromOuter),
                                                                                                    NavigationTreeItem,
                                                                                                    null,
                                                                                                    false);
                    }

                    if(!m_metaDataIsDeptUniFlow)
                    {
                        if (DtResultType.Error == l_resultData.Result
                            || DtResultType.Cancel == l_resultData.Result)
                        {
                            // DestPath is reassigned for every file in MetaData mode, so only the
                            // folder of the file being handled is removed. Example: with three
                            // files, a failure on the third removes the third random folder; the
                            // first two folders and their .iwc files stay.
                            DeleteDirectory(DestPath, false);
                        }
                    }
                }

                // Assigned last so the RunWorkerCompleted handler receives the final
                // CDtResultData, including any cancel rewrite above.
                e.Result = l_resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("DoExportItemWorkEventHandler"), "Result = {0}",
                                                      l_resultData.Result);
            }
        }

        /// <summary>
        /// プレビュー解除操作
        /// </summary>
        /// <reference>
        /// Ref Id="R_CS_ADL_IB_FileOperate_PrevCancel" />
        /// </reference>
        protected void CancelPreview()
        {
            // CDtPreviewCommon.CancelPreview needs a typed list, so the untyped target list is
            // copied entry by entry. SetMetaData calls this through the agent, so it runs on the
            // UI thread.
            IList<IDtViewItemInfo> l_targetItems = new List<IDtViewItemInfo>();
            foreach(object l_item in DownLoadTargetList)
            {
                IDtViewItemInfo l_itemViewModel = l_item as IDtViewItemInfo;
                l_targetItems.Add(l_itemViewModel);
            }
            // プレイビュー解除
            CDtPreviewCommon.CancelPreview(LogicViewModel, ExecuteAgent, DtPreviewCancelType.PreviewCancelExceptForMainWindow, l_targetItems);
        }
        #endregion

        #region メタデータ設定
        /// <summary>
        /// メタデータ設定
        /// </summary>
        /// <returns>ResultData</returns>
        protected virtual CDtResultData SetMetaData()
        {
            // In Normal mode the fresh result is returned untouched; the worker body goes on to
            // ExportItems only when that result's Result equals Success.
            var l_resultData = new CDtResultData();
            if (m_exportType == DtExportType.MetaData)
            {
                // Deletion is refused before any dialog when the cabinet does not allow it. A null
                // Cabinet skips this check.
                if (this.m_metaDataIsItemDelete && Cabinet != null && !Cabinet.CanMoveDelete)
                {
                    l_resultData.Result = DtResultType.Error;
                    l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0275", CDtBrowserErrorCodeManager.Instance.GetProperty("151"));   // 削除権限がないキャビネットですのでアイテムを削除出来ませんした。
                    return l_resultData;
                }
                // The comment dialog is shown on the UI thread and its answer comes back boxed. It
                // is shown before the export path is checked, so the user answers it even when the
                // path turns out to be missing.
                object l_retCircularCommentDialog = ExecuteAgent.Invoke(m_circularCommentDialogDelegate, null);
                if (DtBrowserDialogResult.Cancel.Equals(l_retCircularCommentDialog))
                {
                    l_resultData.Result = DtResultType.Cancel;
                    return l_resultData;
                }
                else if (Directory.Exists(this.m_metaDataExportPath) == false)
                {
                    // エクスポート先のパスが無効。
                    l_resultData.Result = DtResultType.Error;
                    // A missing export root stops the run before any folder or file is created
                    // under it.
                    l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_OTB_0099", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));       // ファイルの参照に失敗しました。
                    return l_resultData;
                }

                // 処理中のアイテムには回覧可・不可マークが付かないようにします。
                if (m_metaDataIsItemDelete)
                {
                    // Preview is released only when items will be deleted, and before the first
                    // file is exported.
                    CancelSetPreviewDelegate cancelSetPreviewDelegate = new CancelSetPreviewDelegate(CancelPreview);
                    ExecuteAgent.Invoke(cancelSetPreviewDelegate);
                }
            }

            return l_resultData;
        }
        #endregion

        #region エクスポート処理
        /// <summary>
        /// エクスポート処理
        /// </summary>
        /// <returns>ResultData</returns>
        protected virtual CDtResultData ExportItems()
        {
            // The monitor window is told about deletions even when the export stopped partway,
            // because the files recorded by itemDelete before a Break are already gone from the
            // cabinet.
            var l_resultData = cabinetFileExport();

            if (m_removeItemPathList.Count > 0)
            {
                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(LogicViewModel, ExecuteAgent.Browser.Type, m_removeItemPathList, DtNewArrivalUpdateDataTypes.Deleted);
            }

            return l_resultData;
        }

        /// <summary>
        /// NavigationFileListViewWithSortSettingを呼び出す用(デリゲート呼び出し用)
        /// </summary>
        /// <param name="i_navigationPaneDirectoryItem">NavigationTreeItemViewModel</param>
        /// <param name="i_isSelect">リストビューでアイテムを選択しているかどうか</param>
        /// <param name="i_doSort">ソートするかどうか</param>
        private void updateNavigationFileListViewFromOuter(CDtTreeItemViewModel i_navigationPaneDirectoryItem, bool? i_isSelect, bool i_doSort)
        {
            // Matches the delegate signature used by the worker's finally block and adds the
            // stored ViewItemInfoList and LogicViewModel that the utility also needs.
            CDtCabinetUtility.UpdateNavigationFileListViewFromOuter(i_navigationPaneDirectoryItem, i_isSelect, i_doSort, this.ViewItemInfoList, this.LogicViewModel);
        }

        /// <summary>
        /// キャビネットのファイルダウンロード処理
        /// </summary>
        /// <returns>CDtResultData</returns>
        private CDtResultData cabinetFileExport()
        {
            var l_resultData = new CDtResultData();
            // The item list is built first, and building it can already call the cabinet for
            // folder contents, hence the cancel check right after it.
            List<CDtCopyItemData> l_exportItemsList = getExportItemsList();

            if (Worker.CancellationPending)
            {
                l_resultData.Result = DtResultType.Cancel;
                return l_resultData;
            }
            // A check pass over the raw selection before any copy: one entry whose address ends
            // with a path separator fails the whole export, so nothing is written.
            foreach (object l_object in DownLoadTargetList)
            {
                IDtViewItemInfo l_sourceItemData = l_object as IDtViewItemInfo;

                if (l_sourceItemData != null && CDtBrowserPathUtility.EndsWithSeparator(l_sourceItemData.Address))
                {

                    l_resultData.Result = DtResultType.Error;
                    l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("131"));       // キャビネットでファイル以外はエクスポートできません。
                    return l_resultData;
                }
                
                //所属部署回覧フローダイアログのツリーの対象
                else if(l_sourceItemData == null)
                {
                    // Entries that are not view items are taken to be tree items from the
                    // department flow dialog; there only folder wrappers are checked for the
                    // trailing separator.
                    CDtTreeItemViewModel l_divisionUniFlowTreeView = l_object as CDtTreeItemViewModel;

                    if((l_divisionUniFlowTreeView.ViewItem is CDtFolderItemWrapper) && CDtBrowserPathUtility.EndsWithSeparator(l_divisionUniFlowTreeView.ViewItem.Address))
                    {
                        l_resultData.Result = DtResultType.Error;
                        l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("132"));       // キャビネットでファイル以外はエクスポートできません。
                        return l_resultData;
                    }
                }
            }

            // The two name lists live for the whole top-level loop and go to
            // CDtIwePdfManager.CheckFileNameWithoutExtension for every file; a true result stops
            // the export with MG_FLV_0274. folderDownload keeps its own pair for each folder
            // level.
            List<string> l_wordFileNamesWithoutExtension = new List<string>();
            List<string> l_excelFileNamesWithoutExtension = new List<string>();
            DtResultLoopType l_downloadResult = DtResultLoopType.Proceed;

            foreach (CDtCopyItemData l_exportItemInfo in l_exportItemsList)
            {
                // Force is decided per item from the shared flags, so an "all yes" given during
                // one item affects only the items after it.
                bool l_isForce = false;

                if (l_exportItemInfo.FileType == DtFileType.Folder)
                {
                    // Folders are forced only when "all yes" was given for folders and the
                    // no-overwrite box is clear.
                    if (m_overwriteFolderConfirmFlag && !this.IsCheckedFolderOverwriteConfirmDialog)
                    {
                        l_isForce = true;
                    }
                    // i_isFirstFolder is true, so folderDownload first creates the selected folder
                    // itself under DestPath and then descends into it.
                    l_downloadResult = folderDownload(l_exportItemInfo.FilePath, DestPath, true, l_isForce, l_exportItemInfo, l_resultData);
                }
                else
                {
                    string destFilePath;
                    if (m_exportType == DtExportType.MetaData)
                    {
                        // Every file gets its own random folder. With export root P and random
                        // name N, the file goes to P\N\<leaf>, and download later writes P\N.iwc,
                        // so download must run before m_randomName changes again.
                        m_randomName = CDtMetaDataExporter.GetRandomMetadataFileName(m_metaDataExportPath);
                        DestPath = m_metaDataExportPath + Path.DirectorySeparatorChar + m_randomName;

                        if (!Directory.Exists(DestPath))
                        {
                            CDtDefines.Logger.LogComment(CIwLogLevel.LOG_LEVEL_15,
                                                         "CreateDirectory:{0} at {1}",
                                                         DestPath,
                                                         GetType().Name + "." + CIwLogger.GetMethodName("cabinetFileExport"));
                            // The folder is created only when missing, and the creation is logged
                            // at level 15 with the calling method's name.
                            Directory.CreateDirectory(DestPath);
                        }
                    }

                    // 全ての上書きを行うかどうかのチェック
                    if (m_overwriteFileConfirmFlag && !this.IsCheckedFileOverwriteDialog)
                    {
                        l_isForce = true;
                    }

                    // The destination uses only the leaf name of the source address, so every file
                    // of a Normal export lands directly in DestPath.
                    destFilePath = DestPath + Path.DirectorySeparatorChar + Path.GetFileName(l_exportItemInfo.FilePath);
                    // getExportItemsList keyed this dictionary by the same address it stored in
                    // FilePath (Location in MetaData mode, wrapper Address otherwise), and only
                    // file wrappers get the File type, so every File entry here has a key.
                    CDtFileItem l_sourceItem = m_fileItemList[l_exportItemInfo.FilePath];
                    if (CDtIwePdfManager.CheckFileNameWithoutExtension(l_sourceItem.FileLeafName, l_wordFileNamesWithoutExtension, l_excelFileNamesWithoutExtension))
                    {
                        l_resultData.Result = DtResultType.Error;
                        l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0274", CDtBrowserErrorCodeManager.Instance.GetProperty("171"));
                        return l_resultData;
                    }
                    // download writes errors into l_resultData and returns Proceed, Skip or Break;
                    // Skip moves on to the next item.
                    l_downloadResult = download(l_sourceItem, destFilePath, l_isForce, l_exportItemInfo, l_resultData);
                }

                // Break is the stop signal. download and folderDownload return it after an
                // error or cancel, with the reason already written into l_resultData, and the loop
                // ends here. Skip and Proceed fall through to the next item.
                if (DtResultLoopType.Break.Equals(l_downloadResult))
                {
                    return l_resultData;
                }
                // Cancellation is polled between items, so an item that has started is finished
                // before the loop reacts.
                if (Worker.CancellationPending)
                {
                    l_resultData.Result = DtResultType.Cancel;
                    return l_resultData;
                }
            }

            // If every item returned Proceed or Skip, the result carries whatever download wrote
            // into it, such as the result of a successful itemDelete, or its initial state.
            return l_resultData;
        }

        /// <summary>
        /// エクスポート対象アイテム一覧の取得
        /// </summary>
        /// <returns>エクスポート対象アイテム一覧</returns>
        private List<CDtCopyItemData> getExportItemsList()
        {
            // Turns the mixed selection into address and type pairs. It also fills m_fileItemList
            // and may set Cabinet from the first selected cabinet.
            List<CDtCopyItemData> l_exportItemsList = new List<CDtCopyItemData>();

            foreach (object l_object in DownLoadTargetList)
            {
                IDtViewItemInfo l_viewItemInfo = l_object as IDtViewItemInfo;
                DtFileType l_fileType = DtFileType.None;
                string l_address = string.Empty;

                if (l_viewItemInfo != null)
                {
                    CDtFileItemWrapper l_fileItemWrapper = l_viewItemInfo as CDtFileItemWrapper;
                    if (l_fileItemWrapper != null)
                    {
                        l_fileType = DtFileType.File;
                        if (m_exportType == DtExportType.MetaData)
                        {
                            // In MetaData mode the file is fetched again from the cabinet so the
                            // metadata reflects the latest state, and the key becomes the fresh
                            // item's Location.
                            CDtFileItem l_fileItem = getItem(l_fileItemWrapper.FileItem);
                            l_address = l_fileItem.Location;
                            // Dictionary.Add throws ArgumentException on a duplicate key, so the
                            // same file address may appear only once in the selection.
                            m_fileItemList.Add(l_address, l_fileItem);
                        }
                        else
                        {
                            l_address = l_fileItemWrapper.Address;
                            m_fileItemList.Add(l_address, l_fileItemWrapper.FileItem);
                        }
                    }

                    // The type checks are not exclusive; if an entry matched more than one, the
                    // later check would overwrite the type and address.
                    CDtFolderItemWrapper l_folderItemWrapper = l_viewItemInfo as CDtFolderItemWrapper;
                    if (l_folderItemWrapper != null)
                    {
                        l_fileType = DtFileType.Folder;
                        l_address = l_folderItemWrapper.Address;
                    }

                    CDtCabinet l_cabinet = l_viewItemInfo as CDtCabinet;
                    if (l_cabinet != null)
                    {
                        l_fileType = DtFileType.Folder;
                        l_address = l_cabinet.Address;
                        if (Cabinet == null)
                        {
                            // The first selected cabinet becomes Cabinet only if none was set;
                            // later code such as getItemList and download requires a non-null
                            // Cabinet.
                            Cabinet = l_cabinet;
                        }
                    }
                }
                else
                {
                    // 所属部署回覧フローダイアログのツリーの対象
                    CDtTreeItemViewModel l_treeItem = l_object as CDtTreeItemViewModel;
                    // Tree items come from the department flow dialog; only their folder or
                    // cabinet view item is used, and they never add to m_fileItemList.
                    if (l_treeItem != null)
                    {
                        CDtFolderItemWrapper l_folderItemWrapper = l_treeItem.ViewItem as CDtFolderItemWrapper;
                        if (l_folderItemWrapper != null)
                        {
                            l_fileType = DtFileType.Folder;
                            l_address = l_folderItemWrapper.Address;
                        }

                        CDtCabinet l_cabinet = l_treeItem.ViewItem as CDtCabinet;
                        if (l_cabinet != null)
                        {
                            l_fileType = DtFileType.Folder;
                            l_address = l_cabinet.Address;
                        }
                    }
                }

                // Entries with an empty address, such as objects of an unrecognised type, are
                // dropped silently instead of failing the export.
                if (!string.IsNullOrEmpty(l_address))
                {
                    CDtCopyItemData l_copyItemData = new CDtCopyItemData(l_address, l_fileType);
                    l_exportItemsList.Add(l_copyItemData);
                }
            }

            // 同一階層でのファイルの数
            var l_fileCount = 0;
            // 同一階層でのフォルダの数
            var l_folderCount = 0;
            // Counts files and top-level folders, descending into folders. The counts decide
            // whether the overwrite dialogs get the plural settings.
            checkMultipleFileFolders(l_exportItemsList, 0, ref l_fileCount, ref l_folderCount);
            if (Worker.CancellationPending)
            {
                // On cancel the unsorted list is returned; cabinetFileExport checks cancellation
                // right after and stops.
                return l_exportItemsList;
            }
            // Example: selecting one folder that holds two files gives a file count of 2, so
            // IsOverwriteFilePlural becomes true even though only one folder was picked.
            if (l_fileCount > 1)
            {
                this.m_isOverwriteFilesFlag = true;
            }
            if (l_folderCount > 1)
            {
                this.m_isOverwriteFoldersFlag = true;
            }
            // The sort result is cast with as, so the helper must return a List<CDtCopyItemData>
            // for the cast to succeed.
            l_exportItemsList = CDtItemSortCommon.SortCopyItemDataList(l_exportItemsList) as List<CDtCopyItemData>;

            return l_exportItemsList;
        }

        /// <summary>
        /// キャビネットから最新のファイルアイテムを取得
        /// </summary>
        /// <param name="i_fileItem">ファイルアイテム</param>
        /// <returns>取得したファイルアイテム(取得できない場合は引数のアイテム)</returns>
        private CDtFileItem getItem(CDtFileItem i_fileItem)
        {
            try
            {
                // Asks the cabinet for the current version of the item with the chosen thumbnail
                // request.
                CDtFileItem l_fileItem = Cabinet.GetItem(Cabinet.ExtensionProperties, ThumbnailsRequest, i_fileItem) as CDtFileItem;
                if (l_fileItem != null)
                {
                    return l_fileItem;
                }
            }
            catch (CDtItemNotFoundException)
            {
            }

            // Falls back to the passed item when the cabinet returns nothing of type CDtFileItem
            // or reports the item as not found; any other exception propagates to the worker's
            // catch blocks.
            return i_fileItem;
        }

        /// <summary>
        /// 同階層でファイルとフォルダが複数個あるかの確認
        /// </summary>
        /// <param name="i_exportFileFolderList">エクスポートしたいファイルまたはフォルダの一覧</param>
        /// <param name="i_hierarchical">エクスポートしたいファイルまたはフォルダの一覧の階層</param>
        /// <param name="io_fileCount">階層内のファイル個数</param>
        /// <param name="io_folderCount">階層内のフォルダ個数</param>
        private void checkMultipleFileFolders(List<CDtCopyItemData> i_exportFileFolderList, int i_hierarchical, ref int io_fileCount, ref int io_folderCount)
        {
            foreach (CDtCopyItemData l_exportFileFolder in i_exportFileFolderList)
            {
                // ファイルもフォルダも2個以上見つかった場合は処理を抜ける
                // リネーム処理が走効になり手間になるためファイルとフォルダ個数チェック
                if ((io_fileCount > 1 && io_folderCount > 1)
                    || (io_fileCount > 1 && i_hierarchical > 0))
                {
                    // Stops counting once the answer cannot change. Trace for [folderA with f1 and
                    // f2, fileB]: folderA gives folders 1, f1 and f2 give files 2 at level 1 and
                    // end that level, and fileB gives files 3; the result is files plural and
                    // folders not.
                    return;
                }
                if (DtFileType.File.Equals(l_exportFileFolder.FileType))
                {
                    io_fileCount++;
                }
                else if (DtFileType.Folder.Equals(l_exportFileFolder.FileType))
                {
                    // Only level-0 folders count, so subfolders never make IsOverwriteFoldersFlag
                    // true, while files at every depth add to the file count.
                    if(i_hierarchical == 0)
                    {
                        io_folderCount++;
                    }
                    // Folders whose path ends with a separator are counted but not descended into.
                    if (!CDtBrowserPathUtility.EndsWithSeparator(l_exportFileFolder.FilePath))
                    {
                        // Fetching children can be slow, because it pages through the cabinet, so
                        // cancellation is polled right after.
                        IList<CDtItem> l_childItemList = getItemList(l_exportFileFolder.FilePath);
                        if (Worker.CancellationPending)
                        {
                            return;
                        }
                        // Foldersリストのコピーを作成
                        List<CDtCopyItemData> l_childExportFileFolders = new List<CDtCopyItemData>();
                        foreach (CDtItem l_childItem in l_childItemList)
                        {
                            // Every child whose type is not FILE is treated as a folder, and the
                            // recursion will descend into it.
                            DtFileType l_childFileType = DtFileType.Folder;
                            if (l_childItem.FileType.Equals(DtItemType.FILE))
                            {
                                l_childFileType = DtFileType.File;
                            }
                            CDtCopyItemData l_childExportFileFolder = new CDtCopyItemData(l_childItem.Location, l_childFileType);

                            l_childExportFileFolders.Add(l_childExportFileFolder);
                        }

                        // 子フォルダのファイルとフォルダの階層を数える
                        checkMultipleFileFolders(l_childExportFileFolders, i_hierarchical + 1, ref io_fileCount, ref io_folderCount);
                    }
                }
            }
        }

        /// <summary>
        /// キャビネットアイテムのための下位ファイルリストを取得
        /// </summary>
        /// <param name="i_urlString">URL文字列</param>
        /// <returns>アイテム一覧</returns>
        private IList<CDtItem> getItemList(string i_urlString)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("getItemList"));
                // Builds a folder item from the address so the cabinet can list its children.
                CDtItem l_item = CDtCommonDataUtility.CreateItem(i_urlString, DtItemType.FOLDER);
                var l_itemListMaxCount = Cabinet.ItemListMaxCount;
                string l_lastItemName = null;
                IList<CDtItem> l_itemList = new List<CDtItem>();
                do
                {
                    IList<CDtItem> l_sortedChildItems = new Collection<CDtItem>();
                    // Paging loop. l_lastItemName is the cursor that GetItemList updates by
                    // reference, and each call asks for at most ItemListMaxCount items. The loop
                    // ends only when the cabinet leaves the cursor null.
                    IList<CDtItem> l_childItemList = Cabinet.GetItemList(l_item, Cabinet.ExtensionProperties, null, l_itemListMaxCount, ref l_lastItemName, ref l_sortedChildItems);
                    for (int l_ctr = 0; l_ctr < l_childItemList.Count; l_ctr++)
                    {
                        l_itemList.Add(l_childItemList[l_ctr]);
                    }
                    // After a cancel, the items gathered so far are returned, and the callers
                    // check CancellationPending themselves.
                    if (Worker.CancellationPending)
                    {
                        return l_itemList;
                    }
                }
                while (l_lastItemName != null);

                return l_itemList;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("getItemList"));
            }
        }

        /// <summary>
        /// ダウンロード
        /// </summary>
        /// <param name="i_sourceItem">ダウンロード対象アイテムのURLシステムアドレス</param>
        /// <param name="i_destPath">書き込むパス</param>
        /// <param name="i_isForce">強制フラグ</param>
        /// <param name="i_copyItemData">エクスポートを行うファイルの情報</param>
        /// <param name="io_resultData">エクスポート結果情報</param>
        /// <returns>ダウンロードの可否</returns>
        private DtResultLoopType download(CDtFileItem i_sourceItem, string i_destPath, bool i_isForce, CDtCopyItemData i_copyItemData, CDtResultData io_resultData)
        {
            // l_convertedFilePath holds the temporary PDF made from an Iwe source; the finally
            // block deletes it on every exit path. l_fileNameWithEditors is the text shown in the
            // progress dialog.
            string l_convertedFilePath = string.Empty;
            string l_fileNameWithEditors = i_sourceItem.FileLeafName;
            string l_destPath = i_destPath;
            // IsCopyOriginal is the default naming mode handed to SetFileFromCache; only the
            // IsThereforeLibrary branch changes it.
            DtExportFileNameType l_exportFileNameType = DtExportFileNameType.IsCopyOriginal;

            try
            {
                // Export : エクスポート処理で使用する情報の拡張
                if (Cabinet.IsThereforeLibrary)
                {
                    // 2014/12/10 [不具合No.27488] THEREFOREライブラリの受取方法は、プロパティ表示に表示されている名称を使用する
                    // Ref Id="R_CB_ADL_IB_FileOperate_THE_Category" />
                    l_fileNameWithEditors = ((CDtCategory)Cabinet).GetSummary(i_sourceItem);
                    // 2014/12/10 [不具合No.27488] 「THEREFOREライブラリインテグレーションするかどうか」がFalseである文書操作ノードのエクスポート時は、プロパティ表示に表示されている文書名称を使用する
                    l_exportFileNameType = CDtUserSettings.SystemSettingXmlDocument.ThereforeExportFileNameType;
                    // With a document ID in the destination and the summary setting, the file
                    // keeps its folder but takes the summary-based leaf name from
                    // CDtCabinetPropertyCommon.
                    if(CDtCommonDataUtility.HasQueryParameterDocumentID(l_destPath))
                    {
                        if(l_exportFileNameType == DtExportFileNameType.DtExportExportSummary)
                        {
                            // 参照解決型で抽出オプションが「文書名称を受取」の場合、サマリー情報のファイル名の選択ルールに従ってサマリー情報を生成し、ファイル名を置換えた結果を出力先フォルダに保存します
                            string l_summaryFileLeafName = CDtCabinetPropertyCommon.CreateSummaryFileLeafName(Cabinet, CDtFileItemWrapper.CreateInstance(i_sourceItem, Cabinet), DestPath);
                            l_destPath = Path.Combine(Path.GetDirectoryName(i_destPath), l_summaryFileLeafName);
                        }
                    }
                    else if(l_exportFileNameType == DtExportFileNameType.DtExportOriginalDocument)
                    {
                        // Ｒファイル名の場合、ファイル名選択なし(従来通りの処理)とします。
                        l_exportFileNameType = DtExportFileNameType.IsCopyOriginal;
                    }
                }

                // Progress is reported with the name before any work and again after success.
                // BackgroundWorker.ReportProgress throws InvalidOperationException unless
                // WorkerReportsProgress is enabled.
                Worker.ReportProgress(100, l_fileNameWithEditors);

                // メタデータの時はファイルの単体削除を行う
                if (m_exportType == DtExportType.MetaData && m_metaDataIsItemDelete)
                {
                    // Checkinが必要なキャビネットかどうか
                    if (Cabinet.CheckinManagement)
                    {
                        // A file checked out by someone else cannot be deleted after export. The
                        // result is set to Cancel, a message box opens on the UI thread owned by
                        // the progress window, and Break stops the whole run.
                        if (i_sourceItem.IsCheckout && !i_sourceItem.IsMyCheckoutFile)
                        {
                            io_resultData.Result = DtResultType.Cancel;
                            CDtMessageData l_messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0099", CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
                            ExecuteAgent.Invoke(new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), ProgressDialog, l_messageData);       // 自分以外がチェックアウトしているファイルのため、回覧できませんでした。
                            return DtResultLoopType.Break;
                        }
                        // テンポラリーファイルだったら
                        else if (i_sourceItem.IsMyCheckoutFile)
                        {
                            // A file checked out by the current user also stops the run with
                            // Cancel; the two cases differ only in the message shown.
                            io_resultData.Result = DtResultType.Cancel;
                            CDtMessageData l_messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0206", CDtBrowserErrorCodeManager.Instance.GetProperty("181"));   // エクスポート対象ファイルがチェックアウト中のため、回覧できませんでした。
                            ExecuteAgent.Invoke(new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), ProgressDialog, l_messageData);
                            return DtResultLoopType.Break;
                        }

                    }

                    try
                    {
                        // The helper fills io_resultData and throws
                        // CDtCabinetBusinessWorkerException when the item cannot be removed; the
                        // handler below shows the message the helper wrote.
                        CDtCabinetCheckCommon.CanRemoveItem(Cabinet, i_sourceItem, io_resultData);
                    }
                    catch (CDtCabinetBusinessWorkerException)
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        ExecuteAgent.Invoke(new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), ProgressDialog, io_resultData.ErrorMessageData);
                        return DtResultLoopType.Break;
                    }
                }

                // ファイルの種類がIweファイルであり
                if (i_sourceItem != null && CDtBrowserCheckUtility.IsIwe(i_sourceItem.FileLeafName)
                    // 保存先のファイルの拡張子がIweであれば
                    && CDtBrowserCheckUtility.IsIwe(l_destPath))
                {
                    // Iwe sources are saved as PDF. Example: a destination of "x\doc.iwe" becomes
                    // "x\doc.pdf", and the existence check below uses that new path.
                    l_destPath = getDestPdfFilePath(l_destPath);
                }

                // 上書きなし、ファイルが存在する場合、上書きの確認ダイアログを表示
                if (!i_isForce && File.Exists(l_destPath))
                {
                    // An existing target without force goes to the overwrite handling, which may
                    // call download again with an adjusted path or force.
                    return downloadCaseDuplicated(i_sourceItem, l_destPath, i_copyItemData, io_resultData);
                }

                // Direct reference cabinets expose a file path, so the file is copied straight
                // from there instead of through the cabinet cache.
                if (this.Cabinet.FileDirectReference)
                {
                    string l_directReferencePath = this.Cabinet.GetDirectReferencePath(i_sourceItem);
                    if (CDtBrowserCheckUtility.IsIwe(l_directReferencePath))
                    {
                        // Iwe files are converted first. A successful conversion with no output
                        // path skips this file only, while a failed conversion copies its result
                        // and stops the run.
                        CDtResultData l_result = CDtIwePdfManager.Instance.Convert(l_directReferencePath);
                        if (DtResultType.Success.Equals(l_result.Result))
                        {
                            l_convertedFilePath = l_result.DetailData as string;
                            if (string.IsNullOrEmpty(l_convertedFilePath))
                            {
                                return DtResultLoopType.Skip;
                            }
                            l_directReferencePath = l_convertedFilePath;
                        }
                        else
                        {
                            io_resultData.SetResultData(l_result);
                            return DtResultLoopType.Break;
                        }
                    }

                    Selnevel.iW.Common.Library.IO.CIwFile.Copy(l_directReferencePath, l_destPath, i_isForce);
                    // The read-only attribute is removed only when the cabinet does not allow
                    // uploads; the cache branch below removes it after every Iwe copy.
                    if (!Cabinet.CanUpload)
                    {
                        CDtBrowserUtility.RemoveReadonlyAttribute(l_destPath);
                    }
                }
                else
                {
                    try
                    {
                        if (CDtBrowserCheckUtility.IsIwe(i_sourceItem.FileLeafName))
                        {
                            // The cache copy is fetched, with i_isForce passed along, and
                            // converted to PDF; the temporary PDF path is recorded so the finally
                            // block deletes it.
                            string l_retPath = Cabinet.GetFileCache(CDtFileItemWrapper.CreateInstance(i_sourceItem, Cabinet), i_isForce);
                            CDtResultData l_result = CDtIwePdfManager.Instance.Convert(l_retPath);
                            if (DtResultType.Success.Equals(l_result.Result))
                            {
                                string l_pdfPath = l_result.DetailData as string;
                                if (string.IsNullOrEmpty(l_pdfPath))
                                {
                                    return DtResultLoopType.Skip;
                                }
                                l_retPath = l_pdfPath;
                                l_convertedFilePath = l_pdfPath;

                                if (Cabinet.IsThereforeLibrary)
                                {
                                    // Export : 分割文書以外は、出力先にも.iweファイルが保存される
                                    if (l_exportFileNameType == DtExportFileNameType.DtExportOriginalDocument)
                                    {
                                        // For original-document naming, the file name comes from
                                        // the converted PDF while the destination folder stays the
                                        // same.
                                        string l_path = Path.GetDirectoryName(l_destPath);
                                        string l_fileName = Path.GetFileName(l_convertedFilePath);
                                        l_destPath = l_path + Path.DirectorySeparatorChar + l_fileName;
                                    }

                                    // The target name has just changed, so the earlier existence
                                    // check no longer covers it; a clash is raised as
                                    // CDtDuplicatedException and handled by the catch below.
                                    if (!i_isForce && File.Exists(l_destPath))  // 260桁以上ファイルパス対応
                                    {
                                        throw CDtDuplicatedException.NewInstance("destFilePath is Duplicated.", l_destPath);
                                    }
                                }

                                Selnevel.iW.Common.Library.IO.CIwFile.Copy(l_retPath, l_destPath, i_isForce);
                                CDtBrowserUtility.RemoveReadonlyAttribute(l_destPath);
                            }
                            else
                            {
                                io_resultData.SetResultData(l_result);
                                return DtResultLoopType.Break;
                            }
                        }
                        else
                        {
                            // SetFileFromCache returns the path it really wrote, which may differ
                            // from the requested one; that path is used for logging, metadata and
                            // timestamps.
                            l_destPath = Cabinet.SetFileFromCache(i_sourceItem, l_destPath, i_isForce, l_exportFileNameType);   // Export
                        }
                    }
                    catch (CDtDuplicatedException exception)
                    {
                        // Clashes found inside the cache path are reported with the clashing path
                        // and handled like the early existence check. This call's finally block
                        // still deletes its own temporary PDF.
                        return downloadCaseDuplicated(i_sourceItem, exception.Path, i_copyItemData, io_resultData);
                    }
                }

                CDtDefines.Logger.LogComment(CIwLogLevel.LOG_LEVEL_15,
                                             "FileExport:{0} -> {1} at {2}",
                                             i_sourceItem.Location, l_destPath,
                                             GetType().Name + "." + CIwLogger.GetMethodName("download"));

                // メタデータの時は回覧用メタデータを出力する
                if (m_exportType == DtExportType.MetaData)
                {
                    string l_tempTargetExportName = string.Empty;

                    try
                    {
                        // The .iwc file sits beside the random folder, not inside it: root P and
                        // name N give P\N.iwc.
                        l_tempTargetExportName = m_metaDataExportPath + Path.DirectorySeparatorChar + m_randomName + ".iwc";

                        // 回覧用メタデータのエクスポート
                        string l_convertedFileName = null; // Export
                        // The metadata records the converted PDF name when conversion happened.
                        // For IsThereforeLibrary cabinets the written file's leaf name overrides
                        // it.
                        if (!string.IsNullOrEmpty(l_convertedFilePath))
                        {
                            l_convertedFileName = Path.GetFileName(l_convertedFilePath); // Export
                        }
                        if (this.Cabinet.IsThereforeLibrary)
                        {
                            l_convertedFileName = Path.GetFileName(l_destPath); // Export
                        }

                        CDtMetaDataExporter.Export(i_sourceItem,
                                                   l_convertedFileName, // Export
                                                   l_tempTargetExportName,
                                                   l_destPath,
                                                   m_metaDataCircularComment);
                    }
                    catch (Exception)
                    {
                        // Mantis.43247 .iwcがロックされているため削除失敗。GC対応
                        if (File.Exists(l_destPath))
                        {
                            // On any metadata failure the exported file and the partial .iwc file
                            // are removed, and the exception is rethrown to the worker's catch
                            // blocks. The garbage collection and finalizer wait run before
                            // deleting the .iwc so handles held by unreleased objects are closed
                            // first.
                            File.Delete(l_destPath);
                        }

                        if (File.Exists(l_tempTargetExportName))
                        {
                            System.GC.Collect();               
                            System.GC.WaitForPendingFinalizers();

                            File.Delete(l_tempTargetExportName);
                        }

                        throw;
                    }

                    try
                    {
                        //ここでEditersFileの時刻を書き換えています。Modify した人の時刻になるのはよろしくないため、Modify はメタデータ側に入れておく
                        File.SetLastWriteTime(l_destPath, i_sourceItem.Modified);
                        File.SetLastWriteTime(l_tempTargetExportName, i_sourceItem.Modified);
                    }
                    catch (ArgumentException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (IOException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (UnauthorizedAccessException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (NotSupportedException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }

                    if (m_metaDataIsItemDelete)
                    {
                        // Deletion happens only after the copy and metadata have succeeded. The
                        // result of itemDelete is copied into the shared result, and an Error
                        // stops the run.
                        io_resultData.SetResultData(itemDelete(i_sourceItem, i_copyItemData));
                        if (DtResultType.Error.Equals(io_resultData.Result))
                        {
                            return DtResultLoopType.Break;
                        }
                    }
                }

                Worker.ReportProgress(100, l_fileNameWithEditors);

                // キャンセルボタンがクリックされている場合処理を抜ける
                if (Worker.CancellationPending)
                {
                    return DtResultLoopType.Break;
                }

            }
            catch (CDtAddressMaxLengthOverException exception)   // 260桁以上ファイルパス対応
            {
                // Long path failures are reported with a code looked up from the exception's
                // hexadecimal error code, and the run stops.
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode));
                return DtResultLoopType.Break;
            }
            catch (CIwException exception)
            {
                // Other CIwException types stop the run here; exceptions of other types pass up
                // through cabinetFileExport to the worker's catch blocks.
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(exception, io_resultData, Cabinet);
                return DtResultLoopType.Break;
            }
            finally
            {
                // Runs on every exit, including Skip, Break, rethrown exceptions and returns
                // through downloadCaseDuplicated, so no temporary PDF is left behind.
                if (!string.IsNullOrEmpty(l_convertedFilePath))
                {
                    CDtIwePdfManager.DeleteTempFile(l_convertedFilePath);
                }
            }
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// 上書き時の処理
        /// </summary>
        /// <param name="i_sourceItem">ダウンロード対象アイテムのURLシステムアドレス</param>
        /// <param name="i_destPath">書き込むパス</param>
        /// <param name="i_copyItemData">エクスポートを行うファイルの情報</param>
        /// <param name="io_resultData">エクスポート結果情報</param>
        /// <returns>ダウンロードの可否</returns>
        private DtResultLoopType downloadCaseDuplicated(CDtFileItem i_sourceItem, string i_destPath, CDtCopyItemData i_copyItemData, CDtResultData io_resultData)
        {
            //通常のエクスポートで上書き保存モードでない場合は確認ダイアログなしで別名保存する
            if(ExportType != CDtFileExportCommand.DtExportType.MetaData
               && !CDtUserSettings.SystemSettingXmlDocument.IsOverwriteSaveMode)
            {
                // In a Normal export outside overwrite-save mode, all four flags are set at once.
                // No dialog is shown for the rest of the run, and every later clash, file or
                // folder, is saved under a new name.
                this.m_overwriteFileConfirmFlag = true;
                this.m_overwriteFolderConfirmFlag = true;
                this.IsCheckedFileOverwriteDialog = true;
                this.IsCheckedFolderOverwriteConfirmDialog = true;
            }

            if (!m_overwriteFileConfirmFlag)
            {
                List<object> l_windowResult = null;
                // A destination with no file name part is treated as a folder, and the folder
                // dialog is shown with its parent directory name.
                if (!string.IsNullOrEmpty(Path.GetFileName(i_destPath)))
                {
                    // The source is fetched again for the dialog. For IsThereforeLibrary cabinets
                    // its size and date come from the cached file instead of the item properties.
                    CDtItem l_updateSourceItem = Cabinet.GetItem( Cabinet.ExtensionProperties
                                                                , ThumbnailsRequest
                                                                , i_sourceItem);
                    FileInfo l_sourceFileInfo = null;
                    if (Cabinet.IsThereforeLibrary)
                    {
                        // Ｒファイルのファイル情報。
                        l_sourceFileInfo = new FileInfo(Cabinet.GetFileCache(CDtFileItemWrapper.CreateInstance((CDtFileItem)l_updateSourceItem, (IDtRootItemInfo)Cabinet), false));
                    }

                    FileInfo l_destFileInfo = new FileInfo(i_destPath);
                    OverwriteConfirmDialogDelegate l_overwrite = new OverwriteConfirmDialogDelegate(overwriteConfirmDialog);
                    // The dialog runs on the UI thread and returns a two-element list: the button
                    // result and the checkbox state.
                    l_windowResult = ExecuteAgent.Invoke(l_overwrite, l_updateSourceItem, l_sourceFileInfo, l_destFileInfo, i_destPath, IsCheckedFileOverwriteDialog) as List<object>;
                }
                else
                {
                    string l_folderName = Path.GetDirectoryName(i_destPath);
                    FolderOverwriteConfirmDialogDelegate l_overwrite = new FolderOverwriteConfirmDialogDelegate(folderOverwriteConfirmDialog);
                    l_windowResult = ExecuteAgent.Invoke(l_overwrite, l_folderName, IsCheckedFolderOverwriteConfirmDialog) as List<object>;
                }

                // Yes and AllYes both continue; AllYes also suppresses the file dialog for every
                // later clash. The checkbox value becomes the shared no-overwrite choice.
                if (l_windowResult[0].Equals(DtBrowserDialogResult.Yes) || l_windowResult[0].Equals(DtBrowserDialogResult.AllYes))
                {
                    if (l_windowResult[0].Equals(DtBrowserDialogResult.AllYes))
                    {
                        this.m_overwriteFileConfirmFlag = true;
                    }
                    bool? l_noOverWriteCheckBox = l_windowResult[1] as bool?;

                    if (l_noOverWriteCheckBox.HasValue)
                    {
                        IsCheckedFileOverwriteDialog = l_noOverWriteCheckBox.Value;
                    }
                }
                else
                {
                    if (l_windowResult[0].Equals(DtBrowserDialogResult.No))
                    {
                        // "No" skips only this item. Skip lets the calling loop carry on with
                        // the next one.
                        return DtResultLoopType.Skip;
                    }
                    else
                    {
                        // Any other answer, such as closing the dialog, cancels the whole export.
                        // Break is the value that makes every calling loop return at once.
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }
                }
            }

            DtResultLoopType l_Result = DtResultLoopType.Proceed;
            if (IsCheckedFileOverwriteDialog)
            {
                // Re-entering download repeats the whole pipeline on the new path, including the
                // Iwe-to-PDF extension change. With force off, a clash on the new path comes back
                // here until a free path is found.
                i_destPath = CDtCopyMoveCommon.GetNoOverwriteDestFilePath(i_destPath);
                l_Result = download(i_sourceItem, i_destPath, /* force */false, i_copyItemData, io_resultData);
            }
            else
            {
                // With the box clear the same path is downloaded again with force on, so the
                // existing file is overwritten.
                l_Result = download(i_sourceItem, i_destPath, /* force */true, i_copyItemData, io_resultData);
            }
            return l_Result;

        }

        /// <summary>
        /// キャビネット削除処理
        /// </summary>
        /// <param name="i_fileItem">JackItemに変換できるオブジェクト</param>
        /// <param name="i_copyItemData">エクスポートを行うファイルの情報</param> 
        /// <returns>削除したファイル情報</returns>
        private CDtResultData itemDelete(CDtFileItem i_fileItem, CDtCopyItemData i_copyItemData)
        {
            // Each step runs only after the cabinet delete succeeds; an Error from deleteItem
            // returns before caches and views are touched.
            CDtResultData l_result = new CDtResultData();
            // 引数のアイテムを削除
            l_result = deleteItem(i_fileItem);
            if (DtResultType.Error.Equals(l_result.Result))
            {
                return l_result;
            }

            // After deletion the cached copy is removed, and the item is taken out of the
            // navigation cache and the search result views.
            CDtFileItemWrapper l_removeItem = CDtFileItemWrapper.CreateInstance(i_fileItem, Cabinet);

            // キャッシュファイルの削除
            Cabinet.RemoveFileCache(l_removeItem);

            removeItemSourceViewItemInfoList(i_fileItem);

            IList<CDtCopyItemData> l_selectedAddressList = new Collection<CDtCopyItemData>();
            l_selectedAddressList.Add(i_copyItemData);
            IList<CDtItem> l_deleteItemList = new Collection<CDtItem>();
            l_deleteItemList.Add(i_fileItem);
            // Mantis：14823（対応区分：仕様外）
            //    (部分的に）解決するだけで、あるべき姿にならない。
            //    やはり、正しい修正を行うには大掛かりな改修が必要。
            bool l_isOutputBarUsed = false;
            // Search result views are updated in output-bar mode only when the drag came from a
            // search.
            if (this.IsOutputBarUsed && this.m_isOutputBarDragFromSearch)
            {
                l_isOutputBarUsed = true;
            }
            CDtLogicViewModelUtility.RemoveSearchResultFileListView(LogicViewModel, ExecuteAgent.Browser.Type, l_selectedAddressList, l_deleteItemList, l_isOutputBarUsed);

            // The recorded location is reported as deleted to the monitor window by ExportItems
            // after the loop ends.
            m_removeItemPathList.Add(i_fileItem.Location);

            return l_result;
        }
        #endregion

        #region 削除系OutputBarに関する処理
        /// <summary>
        /// アイテム削除
        /// </summary>
        /// <param name="deleteItem">削除したいファイル</param>
        /// <returns>ResultData</returns>
        private CDtResultData deleteItem(CDtItem deleteItem)
        {
            CDtResultData l_resultData = new CDtResultData();
            try
            {
                // default(CancellationToken) can never be cancelled, so a deletion that has
                // started is not stopped by the worker's cancel request.
                Cabinet.Delete(deleteItem, true, DtRecycleBinOperation.User, LogicViewModel, true, null, default(CancellationToken));
            }
            catch (CDtDMSNotFoundException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorType = DtResultErrorType.Error;

                // Each DMS exception type maps to a message ID, and the error code comes from the
                // exception's own return code; only some handlers also set ErrorType.
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0181", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtItemNotFoundException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0181", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtItemMaxCountOverException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0222", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0181", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtItemLockedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorType = DtResultErrorType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0181", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtAccessDeniedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtOperationDeniedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorType = DtResultErrorType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0254", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtResourceThresholdException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtDiskFullException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtDMSException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0181", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtPdfLockedException exception)
            {
                // A locked PDF supplies its own prepared result, which replaces the local one;
                // this handler does not log.
                l_resultData = exception.PdfLockedResult;
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                l_resultData.Result = DtResultType.Error;
                // A .NET access failure uses a fixed code, unlike the DMS handlers above.
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("191"));
            }

            return l_resultData;
        }

        /// <summary>
        /// ナビゲーションツリー上にあるListViewItemInfo一覧から削除したものを削除する
        /// </summary>
        /// <param name="i_removeItem">削除するファイルの情報(URL絶対パス)</param>
        private void removeItemSourceViewItemInfoList(CDtItem i_removeItem)
        {
            // The navigation tree item must be set, from the RunWorkerArgument setter or the base
            // constructor, because its cache is changed directly.
            CDtFileItemWrapper l_iViewItemInfo = CDtFileItemWrapper.CreateInstance(i_removeItem as CDtFileItem);
            NavigationTreeItem.CacheItems.RemoveFileInfo(l_iViewItemInfo);
        }
        #endregion

        #region ユーティリティ
        /// <summary>
        /// 保存先Pdfファイルパスの取得
        /// </summary>
        /// <param name="i_baseDestFilePath">保存先Iweファイルパス</param>
        /// <returns>Pdfファイルパス</returns>
        private static string getDestPdfFilePath(string i_baseDestFilePath)
        {
            // Path.ChangeExtension swaps only the last extension: "dir\a.b.iwe" becomes
            // "dir\a.b.pdf".
            return Path.ChangeExtension(i_baseDestFilePath, ".pdf");
        }
        #endregion

        #region フォルダ処理
        /// <summary>
        /// フォルダプロセス
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <param name="i_destPath">出力先のフォルダパス</param>
        /// <param name="i_isFirstFolder">初回処理に出てきたフォルダかどうかのフラグ</param>
        /// <param name="i_isForce">強制フラグ</param>
        /// <param name="i_copyItemData">コピーしようとしているアイテムのデータ</param>
        /// <param name="io_resultData">結果データ</param>
        /// <returns>処理終了したかどうか</returns>
        private DtResultLoopType folderDownload(string i_folderPath, string i_destPath, bool i_isFirstFolder, bool i_isForce, CDtCopyItemData i_copyItemData, CDtResultData io_resultData)
        {
            // Holds the items this call processes: the children of a subfolder, or the top folder
            // alone on the first call.
            IList<CDtItem> l_fileList = new List<CDtItem>();

            if (!i_isFirstFolder)
            {
                try
                {
                    // Subfolder contents are fetched page by page; a cancel during fetching stops
                    // the run with Cancel.
                    l_fileList = getItemList(i_folderPath);
                    if (Worker.CancellationPending)
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }

                    foreach (CDtItem l_childFile in l_fileList)
                    {
                        CDtFolderItem l_childFolder = l_childFile as CDtFolderItem;
                        // As in cabinetFileExport, a child folder whose location ends with a
                        // separator makes the whole export fail.
                        if (l_childFolder != null && CDtBrowserPathUtility.EndsWithSeparator(l_childFolder.Location))
                        {
                            io_resultData.Result = DtResultType.Error;
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("106"));       // キャビネットでファイル以外はエクスポートできません。
                            return DtResultLoopType.Break;
                        }
                    }
                }
                catch (CDtAddressMaxLengthOverException exception)       // 260桁以上ファイルパス対応
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    // This handler records the error and lets execution continue past the try,
                    // while the CIwException handler below returns Break.
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode));
                }
                catch (CIwException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    io_resultData.Result = DtResultType.Error;
                    CDtMessageDataCommon.SetScenarioCommonErrorMessage(exception, io_resultData, Cabinet);
                    return DtResultLoopType.Break;
                }
            }
            else
            {
                // On the first call the selected folder itself becomes the only entry, so the loop
                // below creates it under the destination and recurses into its contents.
                CDtFolderItem l_folder = CDtCommonDataUtility.CreateFolderItem(i_folderPath);
                // The name is the last "/"-separated segment; an empty result means the address
                // has no segment of its own, so the name is taken from elsewhere below.
                l_folder.FileLeafName = CDtBrowserPathUtility.GetFolderName(i_folderPath, "/");

                //parentFolderPath以下が空白の場合、parentFolderPathがキャビネットのパスである可能性が高い為
                //キャビネットの名称を元にパスを作る。
                if (string.IsNullOrEmpty(l_folder.FileLeafName))
                {
                    //[Mantis:13031] フォルダの直接参照をした場合のみ、取得したパスからファイル名を取る。
                    bool l_done = false;
                    // For a direct reference folder, the first character of its path goes to
                    // CDtShellApiConstants.GetAttachedRemotePath, and the leaf of the returned
                    // path becomes the folder name.
                    string l_getDirectReferencePath = this.Cabinet.GetDirectReferencePath(l_folder);
                    if (!string.IsNullOrEmpty(l_getDirectReferencePath))
                    {
                        //CIFS、WebDAVキャビネットの直接参照
                        string l_getAttachedRemotePath = CDtShellApiConstants.GetAttachedRemotePath(l_getDirectReferencePath.ToCharArray()[0]);
                        if (!string.IsNullOrEmpty(l_getAttachedRemotePath))
                        {
                            l_done = true;
                            l_folder.FileLeafName = Path.GetFileName(l_getAttachedRemotePath);
                        }
                    }
                    
                    if (!l_done)
                    {
                        // Otherwise the cabinet's own leaf name names the top folder.
                        l_folder.FileLeafName = this.Cabinet.FileLeafName;
                    }
                }

                l_fileList.Add(l_folder);
            }

            // A fresh pair of name lists for each folder level, so the name check compares only
            // files in the same folder.
            List<string> l_wordFileNamesWithoutExtension = new List<string>();
            List<string> l_excelFileNamesWithoutExtension = new List<string>();

            DtResultLoopType l_downloadResult = DtResultLoopType.Proceed;

            foreach (CDtItem l_cabinetItem in l_fileList)
            {
                CDtFileItem l_childFile = l_cabinetItem as CDtFileItem;
                if (l_childFile == null)
                {
                    // Any item that is not a file is taken to be a folder; its leaf name becomes
                    // the next level's destination folder.
                    CDtFolderItem l_childFolder = l_cabinetItem as CDtFolderItem;

                    string l_destFolderPath = i_destPath + Path.DirectorySeparatorChar + l_childFolder.FileLeafName;
                    // エクスポートファイル進捗ダイアログ更新
                    Worker.ReportProgress(100, l_childFolder.FileLeafName);

                    // Defaults to Yes with the stored checkbox value, so when no dialog is needed
                    // the Yes branch below runs with the current shared choice.
                    object l_windowResult = DtBrowserDialogResult.Yes;

                    bool? l_noOverWriteCheckBox = IsCheckedFolderOverwriteConfirmDialog;

                    if (Directory.Exists(l_destFolderPath))
                    {
                        //通常のエクスポートで上書き保存モードでない場合は確認ダイアログなしで別名保存する
                        if(ExportType != CDtFileExportCommand.DtExportType.MetaData
                           && !CDtUserSettings.SystemSettingXmlDocument.IsOverwriteSaveMode)
                        {
                            // The silent rename rule of downloadCaseDuplicated applies here too:
                            // all flags are set, and this folder goes to a numbered name.
                            i_isForce = false;
                            this.m_overwriteFileConfirmFlag = true;
                            this.m_overwriteFolderConfirmFlag = true;
                            this.IsCheckedFileOverwriteDialog = true;
                            this.IsCheckedFolderOverwriteConfirmDialog = true;
                            l_noOverWriteCheckBox = true;
                        }

                        // The folder dialog is skipped when "all yes" was given for folders or
                        // when this level is already forced.
                        if (!m_overwriteFolderConfirmFlag && !i_isForce)
                        {
                            var l_windowResult2 = new List<object>();

                            FolderOverwriteConfirmDialogDelegate l_overwrite = new FolderOverwriteConfirmDialogDelegate(folderOverwriteConfirmDialog);
                            l_windowResult2 = ExecuteAgent.Invoke(l_overwrite, l_childFolder.FileLeafName, IsCheckedFolderOverwriteConfirmDialog) as List<object>;

                            l_windowResult = l_windowResult2[0];
                            l_noOverWriteCheckBox = l_windowResult2[1] as bool?;
                        }

                        if (l_windowResult.Equals(DtBrowserDialogResult.Yes) || l_windowResult.Equals(DtBrowserDialogResult.AllYes))
                        {
                            if (l_windowResult.Equals(DtBrowserDialogResult.AllYes))
                            {
                                m_overwriteFolderConfirmFlag = true;
                            }

                            if (l_noOverWriteCheckBox.HasValue)
                            {
                                IsCheckedFolderOverwriteConfirmDialog = l_noOverWriteCheckBox.Value;
                            }

                            if (IsCheckedFolderOverwriteConfirmDialog)
                            {
                                // Numbering starts at 2 and goes up until no folder has that name.
                                // Example: with "Docs" and "Docs (2)" present, "Docs (3)" is
                                // created.
                                var l_count = 2u;
                                string l_destFolderWithCount = null;
                                do
                                {
                                    l_destFolderWithCount = string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0} ({1})", l_destFolderPath, l_count);

                                    ++l_count;

                                } while (Directory.Exists(l_destFolderWithCount));

                                l_destFolderPath = l_destFolderWithCount;

                                CDtDefines.Logger.LogComment(CIwLogLevel.LOG_LEVEL_15,
                                                             "CreateDirectory:{0} at {1}",
                                                             l_destFolderPath,
                                                             GetType().Name + "." + CIwLogger.GetMethodName("folderDownload"));

                                // パスのチェック
                                CDtBrowserCheckUtility.CheckItemName(l_destFolderPath);

                                Directory.CreateDirectory(l_destFolderPath);
                                // i_isForce is a parameter, so the value set here also applies to
                                // later items in this same loop.
                                i_isForce = false;
                            }
                            else
                            {
                                CDtDefines.Logger.LogComment(CIwLogLevel.LOG_LEVEL_15,
                                                             "CreateDirectory:{0} at {1}",
                                                             l_destFolderPath,
                                                             GetType().Name + "." + CIwLogger.GetMethodName("folderDownload"));

                                // パスのチェック
                                CDtBrowserCheckUtility.CheckItemName(l_destFolderPath);

                                // Directory.CreateDirectory does nothing when the folder exists,
                                // so this merges into it, and force on lets the files inside
                                // overwrite existing ones.
                                Directory.CreateDirectory(l_destFolderPath);
                                i_isForce = true;
                            }
                        }
                        else
                        {
                            if (l_windowResult.Equals(DtBrowserDialogResult.No))
                            {
                                // Returning ends this call, so items after this one in the same
                                // list are not visited; the caller treats Skip as go on.
                                return DtResultLoopType.Skip;
                            }
                            else
                            {
                                // Any answer other than Yes, AllYes or No cancels the whole run.
                                io_resultData.Result = DtResultType.Cancel;
                                return DtResultLoopType.Break;
                            }
                        }
                    }
                    else
                    {
                        CDtDefines.Logger.LogComment(CIwLogLevel.LOG_LEVEL_15,
                                                     "CreateDirectory:{0} at {1}",
                                                     l_destFolderPath,
                                                     GetType().Name + "." + CIwLogger.GetMethodName("folderDownload"));

                        // パスのチェック
                        CDtBrowserCheckUtility.CheckItemName(l_destFolderPath);

                        // A new empty folder cannot clash, so its contents are copied with force
                        // on.
                        Directory.CreateDirectory(l_destFolderPath);
                        i_isForce = true;
                    }
                    CDtDefines.Logger.LogComment(CIwLogLevel.LOG_LEVEL_15,
                                                 "FileExport:{0} -> {1} at {2}",
                                                 l_childFolder.Location, l_destFolderPath,
                                                 GetType().Name + "." + CIwLogger.GetMethodName("folderDownload"));
                    // Recursion with i_isFirstFolder false, so the next call lists the child
                    // folder's contents from the cabinet.
                    l_downloadResult = folderDownload(l_childFolder.Location, l_destFolderPath, false, i_isForce, i_copyItemData, io_resultData);
                }
                else
                {
                    // The check uses this level's lists, so a clash is found only among files of
                    // the same folder.
                    if (CDtIwePdfManager.CheckFileNameWithoutExtension(l_childFile.FileLeafName, l_wordFileNamesWithoutExtension, l_excelFileNamesWithoutExtension))
                    {
                        io_resultData.Result = DtResultType.Error;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0274", CDtBrowserErrorCodeManager.Instance.GetProperty("161"));
                        return DtResultLoopType.Break;
                    }

                    string l_destFilePath = i_destPath + Path.DirectorySeparatorChar + Path.GetFileName(l_childFile.Location);
                    // The destination is this level's folder plus the source's leaf name; force
                    // comes from how the folder was created or merged.
                    l_downloadResult = download(l_childFile, l_destFilePath, i_isForce, i_copyItemData, io_resultData);
                }

                // エクスポート結果がfalseの場合は、プロセスを抜ける
                if (DtResultLoopType.Break.Equals(l_downloadResult))
                {
                    // Break from any depth returns at once through every level, with the reason
                    // already in io_resultData.
                    return l_downloadResult;
                }

                // キャンセルボタンがクリックされている場合処理を抜ける
                if (Worker.CancellationPending)
                {
                    // Cancel is polled after each child, so a large folder stops between files.
                    return DtResultLoopType.Break;
                }

            }
            return DtResultLoopType.Proceed;
        }
        #endregion

        #region ウィンドウ呼び出し系
        /// <summary>
        /// 上書き確認ダイアログ呼び出し
        /// </summary>
        /// <param name="i_updateSourceItem">キャビネットアイテムのFileItem</param>
        /// <param name="i_sourceFileInfo">キャッシュファイルのファイル情報</param>
        /// <param name="i_destFileInfo">コピー先のファイル情報</param>
        /// <param name="i_destFilePath">コピー先絶対パス</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">「不要になったら削除」チェックボックスがチェックされているかどうかのフラグ</param>
        private IList<object> overwriteConfirmDialog(CDtItem i_updateSourceItem, FileInfo i_sourceFileInfo, FileInfo i_destFileInfo, string i_destFilePath, bool i_isCheckedNoOverwriteCheckBox)
        {
            // The dialog reads a fixed 13-slot array: 0 name, 1 and 3 plural settings, 5 and 8
            // icons, 6 and 7 destination size and date, 9 and 10 source size and date, 11
            // checkbox, 12 Iwe flag. Slots 2 and 4 are left null.
            var l_arguments = new object[13];
            l_arguments[0] = Path.GetFileName(i_destFilePath);
            if (!m_isOverwriteFilesFlag)
            {
                l_arguments[1] = false;
                l_arguments[3] = false;
            }
            // 変更先のファイルアイコン or アイコンファイル
            ImageSource firstIconFile = CDtIconManager.Instance.GetFolderShortcutIcon(i_destFilePath, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
            // フォルダショートカットアイコンの取得
            if (firstIconFile != null)
            {
                // The folder shortcut icon, when one is found for the path, is used in both icon
                // slots; otherwise the large icon for the path is used.
                l_arguments[5] = firstIconFile;
            }
            else
            {
                l_arguments[5] = CDtIconManager.Instance.GetLargeIconFromFilePath(i_destFilePath);
            }

            // 変更先のファイル容量
            l_arguments[6] = i_destFileInfo.Length;
            // 選択されている日付の小さい表記にする
            l_arguments[7] = i_destFileInfo.LastWriteTime;

            // 変更元のファイルアイコン or Rファイルアイコン
            if (firstIconFile != null)
            {
                l_arguments[8] = firstIconFile;
            }
            else
            {
                l_arguments[8] = CDtIconManager.Instance.GetLargeIconFromFilePath(i_destFilePath);
            }

            // Only IsThereforeLibrary cabinets pass a FileInfo; other cabinets show the item's
            // FileSize and its Modified value parsed for the current culture.
            if (i_sourceFileInfo != null)
            {
                // 変更元のファイル容量
                l_arguments[9] = i_sourceFileInfo.Length;
                // 変更元の更新日
                l_arguments[10] = i_sourceFileInfo.LastWriteTime;
            }
            else
            {
                // 変更元のファイル容量
                l_arguments[9] = i_updateSourceItem.FileSize;
                // 変更元の更新日
                l_arguments[10] = CDtBrowserConvertUtility.ParseToCurrentCultureDateTime(i_updateSourceItem.Modified);
            }

            // 「不要になったら削除」チェックボックスがクリックされてるかどうかのフラグ
            l_arguments[11] = i_isCheckedNoOverwriteCheckBox;

            //メタデータの時は「不要になったら削除」チェックボックスを非表示にします
            if (m_exportType == DtExportType.MetaData)
            {
                l_arguments[11] = null;
            }

            //IweファイルだったらPdfファイルにリネームしたことを表示
            l_arguments[12] = false;
            if (CDtBrowserCheckUtility.IsIwe(i_updateSourceItem.FileLeafName))
            {
                // Marks Iwe sources so the dialog can show that the file is saved as PDF.
                l_arguments[12] = true;
            }

            var l_dialogData = new CDtDialogData(OwnerWindowInfo.OwnerWindow, null, null, l_arguments);
            // リネームダイアログ処理
            CDtCabinetFileOverwriteConfirmDialog l_dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileOverwriteConfirmDialog), l_dialogData) as CDtCabinetFileOverwriteConfirmDialog;
            // Shown modally on the UI thread, because downloadCaseDuplicated calls this through
            // ExecuteAgent.Invoke.
            DtBrowserDialogResult l_dialogResult = l_dialog.ShowDialog();
            if (l_dialog.NoOverwriteCheckBox.IsChecked.HasValue)
            {
                i_isCheckedNoOverwriteCheckBox = l_dialog.NoOverwriteCheckBox.IsChecked.Value;
            }

            // Callers index the result: [0] is the DtBrowserDialogResult, and [1] is the checkbox
            // state read from the dialog, or the passed-in value when IsChecked is null.
            return new List<object> { l_dialogResult, i_isCheckedNoOverwriteCheckBox };
        }

        /// <summary>
        /// フォルダ上書き確認ダイアログ呼び出し
        /// </summary>
        /// <param name="i_folderName">フォルダ名</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">「不要になったら削除」チェックボックスがチェックされているかどうかのフラグ</param>
        private IList<object> folderOverwriteConfirmDialog(string i_folderName, bool i_isCheckedNoOverwriteCheckBox)
        {
            // The folder dialog reads 4 slots: name, two settings that are false unless several
            // top-level folders were selected, and the checkbox state.
            var l_arguments = new object[4];
            l_arguments[0] = i_folderName;
            // 「全てはい」チェックボックスを非表示にします
            l_arguments[1] = null;
            l_arguments[2] = null;
            if (!m_isOverwriteFoldersFlag)
            {
                l_arguments[1] = false;
                l_arguments[2] = false;
            }
            // 「不要になったら削除」チェックボックスの状態
            l_arguments[3] = i_isCheckedNoOverwriteCheckBox;

            var l_dialogData = new CDtDialogData(OwnerWindowInfo.OwnerWindow, null, null, l_arguments);

            // リネームダイアログ処理
            CDtCabinetFolderOverwriteConfirmDialog l_dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFolderOverwriteConfirmDialog), l_dialogData) as CDtCabinetFolderOverwriteConfirmDialog;
            DtBrowserDialogResult l_dialogResult = l_dialog.ShowDialog();
            if (l_dialog.NoOverwriteCheckBox.IsChecked.HasValue)
            {
                i_isCheckedNoOverwriteCheckBox = l_dialog.NoOverwriteCheckBox.IsChecked.Value;
            }

            // Same two-element shape as overwriteConfirmDialog, so both dialog results can be read
            // by index in the same way.
            return new List<object> { l_dialogResult, i_isCheckedNoOverwriteCheckBox };
        }

        /// <summary>
        /// 回覧コメントダイアログ呼び出し
        /// </summary>
        /// <returns>回覧コメントダイアログの答え</returns>
        private DtBrowserDialogResult circularCommentDialog()
        {
            object[] l_arguments;
            // For several targets the dialog shows their count. For one target it shows the
            // cabinet's display name for its location, which requires at least one entry in the
            // list; a null Cabinet gives a null name.
            if (DownLoadTargetList.Count > 1)
            {
                l_arguments = new object[4];
                l_arguments[0] = string.Empty;
                l_arguments[1] = DownLoadTargetList.Count;
                l_arguments[2] = m_metaDataExportTargetName;
                l_arguments[3] = false;
            }
            else
            {
                l_arguments = new object[3];
                IDtViewItemInfo l_selectItem = DownLoadTargetList[0] as IDtViewItemInfo;
                l_arguments[0] = string.Empty;
                l_arguments[1] = Cabinet?.GetDisplayItemName(l_selectItem.Location); // #45432対応 ※l_selectItem.Location から Cabinet モデルの実装メソッドで名称変換を行います。
                l_arguments[2] = m_metaDataExportTargetName;
            }

            // The progress window owns this dialog, so it opens above the running export.
            var l_dialogData = new CDtDialogData(this.ProgressDialog, null, null, l_arguments);

            CDtCircularCommentDialog l_dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCircularCommentDialog), l_dialogData) as CDtCircularCommentDialog;
            DtBrowserDialogResult l_dialogResult = l_dialog.ShowDialog();
            // The comment changes only on OK with a renewed comment; otherwise the previous value,
            // possibly null, goes into the .iwc files.
            if (DtBrowserDialogResult.OK.Equals(l_dialogResult) && l_dialog.IsCommentRenew)
            {
                m_metaDataCircularComment = l_dialog.Comment;
            }

            return l_dialogResult;
        }
        #endregion

        /// <summary>
        /// 回覧コメントデリゲート
        /// </summary>
        /// <returns>回覧コメントダイアログの答え</returns>
        protected delegate DtBrowserDialogResult CircularCommentDialogDelegate();

        /// <summary>
        /// エクスポートタイプ
        /// </summary>
        protected enum DtExportType : int
        {
            None = 0,
            /// <summary>
            /// Normal is the initial value of m_exportType; the RunWorkerArgument setter switches a
            /// run to MetaData.
            /// </summary>
            Normal = 1,
            MetaData = 2,
        }

        /// <summary>
        /// 対象チェックボックス確認ダイアログ用
        /// </summary>
        /// <param name="i_folderName">フォルダ名</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">「不要になったら削除」チェックボックスがチェックされているかどうかのフラグ</param>
        /// <returns>ダイアログにた操作結果</returns>
        private delegate IList<object> FolderOverwriteConfirmDialogDelegate(string i_folderName, bool i_isCheckedNoOverwriteCheckBox);

        /// <summary>
        /// 対象チェックボックス確認ダイアログ用
        /// </summary>
        /// <param name="i_updateSourceItem">対象アイテム</param>
        /// <param name="i_sourceFileInfo">ForceCacheLatestを行う前のファイル情報</param>
        /// <param name="i_destFileInfo">既存ダウンロード対象のファイルの情報</param>
        /// <param name="i_destFilePath">ダウンロードを行うダウンロードフォルダパス+システムアドレス</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">「不要になったら削除」チェックボックスがチェックされているかどうかのフラグ</param>
        /// <returns>ダイアログにた操作結果</returns>
        private delegate IList<object> OverwriteConfirmDialogDelegate(CDtItem i_updateSourceItem, FileInfo i_sourceFileInfo, FileInfo i_destFileInfo, string i_destFilePath, bool i_isCheckedNoOverwriteCheckBox);
    }
}
