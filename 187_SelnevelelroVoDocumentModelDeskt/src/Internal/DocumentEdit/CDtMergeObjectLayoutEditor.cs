/*
 * Runs a margin-tightening layout merge over a set of pages and then deletes from the document the
 * pages that the merge result marks for deletion, with progress reporting, cancellation, undo and
 * rollback. EditPdf passes PdfEditIF.MergeObjectLayout the target and skip lists, the cancellation
 * token and two callbacks. The first, executeMergeLayoutHandler, runs the merge in PdfBlockIF and
 * returns the modified and blank pages. The second, mergeLayoutResultCallback, records the old
 * index of each page marked Delete. EditDocument then deletes those pages and stores each position
 * and page for the undo/redo command. m_canCancel decides whether the token's cancel handler acts,
 * and m_isPdfEditSuccess decides whether RestoreException rolls back the PDF edit.
 */
using System.Linq;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// 余白詰め編集を行うエディタクラス
    /// </summary>
    internal class CDtMergeObjectLayoutEditor : CDtEditor
    {
        /// <summary>
        /// ログのクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtMergeObjectLayoutEditor";

        /// <summary>
        /// 削除されたページを表す値
        /// </summary>
        private const int DELETED_PAGE = -1;

        #region メンバ変数

        /// <summary>
        /// 進捗を通知するコールバック
        /// </summary>
        private System.Action<int, bool> m_updateProgressCallback;

        /// <summary>
        /// 余白詰め対象ページインデックスリスト
        /// </summary>
        private System.Collections.Generic.IList<int> m_sourceTargetPageIDList;

        /// <summary>
        /// 余白詰め除外ページインデックスリスト
        /// </summary>
        private System.Collections.Generic.IList<int> m_sourceSkippedPageIDList;

        /// <summary>
        /// ヘッダ・フッダ設定
        /// </summary>
        private PDFModel.PDFModelCommon.CDtHFSettings m_hfSettings;

        /// <summary>
        /// キャンセル
        /// </summary>
        private System.Threading.CancellationToken m_cancellationToken;

        /// <summary>
        /// 削除ページインデックス列
        /// </summary>
        private System.Collections.Generic.List<int> m_deletedPageIndexList;

        /// <summary>
        /// 停止メソッド実行可否
        /// </summary>
        private bool m_canCancel;

        /// <summary>
        /// PDF編集成功判定
        /// </summary>
        private bool m_isPdfEditSuccess;

        /// <summary>
        /// undo／redo用ページ情報リスト
        /// </summary>
        private System.Collections.Generic.IDictionary<CDtCompositionPlace, CDtPageComposition> m_undoRedoPageInfoList;
        #endregion

        /// <summary>
        /// コンストラクタ(デフォルト引数なし用)
        /// </summary>
        private CDtMergeObjectLayoutEditor()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_mergeObjectLayoutInfo">余白詰め編集情報</param>
        /// <param name="i_hfSettings">ヘッダフッダ設定</param>
        /// <param name="i_cancellationToken">キャンセレーショントークン</param>
        /// <param name="i_documentDataAccessObject">ドキュメントデータアクセスクラス</param>
        /// <param name="i_pdfEditIF">中間ドキュメント編集インターフェース</param>
        /// <param name="i_pdfBlockIF">ユーティリティブロック</param>
        internal CDtMergeObjectLayoutEditor(CDtMergeObjectLayoutInfo i_mergeObjectLayoutInfo, PDFModel.PDFModelCommon.CDtHFSettings i_hfSettings, System.Threading.CancellationToken i_cancellationToken, IDtDocumentDataAccessObject i_documentDataAccessObject, PDFModel.CDtPdfPageEditIF i_pdfEditIF, PDFModel.CDtPdfBlockIF i_pdfBlockIF)
            : base(i_documentDataAccessObject, i_pdfEditIF, i_pdfBlockIF)
        {
            // The finally block logs the end of the constructor even when a check below throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtMergeObjectLayoutEditor.CDtMergeObjectLayoutEditor", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_mergeObjectLayoutInfo, i_hfSettings, i_cancellationToken);

                if( null == i_mergeObjectLayoutInfo )
                {
                    throw new System.ArgumentNullException( "i_mergeObjectLayoutInfo" );
                }

                // An info object without UpdateProgressMethod is rejected at once, because later
                // steps call m_updateProgressCallback without checking it for null.
                if (null == i_mergeObjectLayoutInfo.UpdateProgressMethod)
                {
                    throw new System.ArgumentException("余白詰め進捗通知先メソッドの登録がありません", "i_mergeObjectLayoutInfo");
                }
                this.m_updateProgressCallback = i_mergeObjectLayoutInfo.UpdateProgressMethod;

                // The target and skip lists are kept as given, not copied, and are passed on
                // unchanged to the merge in EditPdf. The target list's Count is also reported as
                // the final progress value.
                this.m_sourceTargetPageIDList = i_mergeObjectLayoutInfo.TargetPageIndexList;

                this.m_sourceSkippedPageIDList = i_mergeObjectLayoutInfo.SkipPageIndexList;

                this.m_hfSettings = i_hfSettings;
                this.m_cancellationToken = i_cancellationToken;
                // Cancelling the token runs cancelMergeLayoutHandler. If the token is already
                // cancelled, Register runs the handler at once, while m_canCancel is still false,
                // so nothing is stopped at that point.
                this.m_cancellationToken.Register( this.cancelMergeLayoutHandler );
                // mergeLayoutResultCallback fills this list during EditPdf, and EditDocument reads
                // it.
                this.m_deletedPageIndexList = new System.Collections.Generic.List<int>();

                // The dictionary is keyed by the page's composition position and stays empty until
                // EditDocument deletes a page. RestoreException checks whether it is empty to
                // choose between an undo and a plain PDF rollback.
                this.m_undoRedoPageInfoList = new System.Collections.Generic.Dictionary<CDtCompositionPlace, CDtPageComposition>();
                this.m_isPdfEditSuccess = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMergeObjectLayoutEditor.CDtMergeObjectLayoutEditor", null);
            }
        }

        /// <summary>
        /// 編集準備処理のメソッド
        /// </summary>
        protected override void InitializeEdit()
        {
            //編集準備処理はここには記述しない
        }

        /// <summary>
        /// PDFの編集を行うメソッド
        /// </summary>
        protected override void EditPdf()
        {
            // MergeObjectLayout receives both callbacks. m_isPdfEditSuccess is set only if the
            // call returns without throwing.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtMergeObjectLayoutEditor.EditPdf", null);

                //PDFブロック余白詰め処理を実行する
                PdfEditIF.MergeObjectLayout(new CDtMergeObjectLayoutExecuteData(this.m_sourceTargetPageIDList, this.m_sourceSkippedPageIDList, this.m_cancellationToken, this.executeMergeLayoutHandler, this.mergeLayoutResultCallback));

                //PDF編集に成功
                this.m_isPdfEditSuccess = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMergeObjectLayoutEditor.EditPdf", null);
            }
        }
        /// <summary>
        /// ドキュメントの編集を行うメソッド
        /// </summary>
        protected override void EditDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtMergeObjectLayoutEditor.EditDocument", null);

                // A cancel that arrives after the PDF merge still stops here, before the document
                // is changed. The exception leaves m_undoRedoPageInfoList empty, so
                // RestoreException rolls back the PDF edit instead of running an undo.
                if (!this.m_cancellationToken.IsCancellationRequested)
                {
                    // Sorting and then reversing deletes pages from the highest index down, so
                    // each deletion leaves the lower indexes still to be processed where they
                    // were. For recorded indexes 5, 2 and 8, the order is 8, 5, 2.
                    this.m_deletedPageIndexList.Sort();
                    this.m_deletedPageIndexList.Reverse();
                    // Each page is read before DeletePage so that the dictionary keeps the page
                    // object. An entry is added only after its deletion succeeds, so if a deletion
                    // fails part-way, the dictionary lists exactly the pages already removed.
                    foreach (var deletedPageIndex in this.m_deletedPageIndexList)
                    {
                        //段組位置の取得
                        CDtCompositionPlace deletedPagePosition = this.DocumentDataAccessObject.GetPositionFromPageIndex(deletedPageIndex);
                        //削除対象のページを取得する
                        CDtPageComposition target = this.DocumentDataAccessObject.GetPage(deletedPagePosition);
                        //ドキュメント中のページを削除する
                        //引数もしくは意図のない処理等から発生した例外はエディタ外部へ通知する
                        this.DocumentDataAccessObject.DeletePage(deletedPagePosition);
                        //undo/redo用辞書に追加
                        this.m_undoRedoPageInfoList.Add(deletedPagePosition, target);
                    }
                }
                else
                {
                    string message = "余白詰めが停止されました.";
                    string location = "DDM";
                    CDtDefines.DtErrorCode errorCode = CDtDefines.DtErrorCode.OperationCanceled;
                    // The cancellation is reported as CDtCommandCanceledException carrying the
                    // OperationCanceled error code.
                    throw new Common.Exceptions.CDtCommandCanceledException(message, null, location, (int)errorCode);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMergeObjectLayoutEditor.EditDocument", null);
            }
        }
        /// <summary>
        /// Undo/Redo用のコマンド生成メソッド
        /// </summary>
        /// <returns>Undo/Redoのコマンドクラス</returns>
        protected override IDtEditUndoRedoCommand CreateUndoRedoCommand()
        {
            IDtEditUndoRedoCommand result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtMergeObjectLayoutEditor.CreateUndoRedoCommand", null);

                // The token is checked again here because it can be cancelled after EditDocument.
                // A cancel at this point throws before any command is returned.
                if (!this.m_cancellationToken.IsCancellationRequested)
                {
                    result = new Internal.DocumentEdit.UndoRedo.CDtMergeObjectLayoutUndoRedoCommand(
                        this.m_undoRedoPageInfoList, PdfEditIF, DocumentDataAccessObject);
                }
                else
                {
                    string message = "余白詰めが停止されました.";
                    string location = "DDM";
                    CDtDefines.DtErrorCode errorCode = CDtDefines.DtErrorCode.OperationCanceled;
                    throw new Common.Exceptions.CDtCommandCanceledException(message, null, location, (int)errorCode);
                }

                // Once the command exists, the merge can no longer be cancelled. m_canCancel is
                // cleared so a later token cancel does nothing, progress is reported as complete
                // with the full target count, and the PdfBlockIF thread is disposed. These steps
                // are skipped when the cancel exception is thrown above; RestoreException does the
                // same three steps.
                this.m_canCancel = false;
                this.m_updateProgressCallback(this.m_sourceTargetPageIDList.Count, m_canCancel);

                PdfBlockIF.DisposeThread();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMergeObjectLayoutEditor.CreateUndoRedoCommand", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// IWB用の変更イベント引数を生成する
        /// </summary>
        /// <returns>変更イベント引数</returns>
        protected override CDtChangeEventArgs GetChangeEventArgs()
        {
            CDtChangeEventArgs result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtMergeObjectLayoutEditor.GetChangeEventArgs", null);

                // The event args are returned without any chapter or page settings filled in here.
                CDtChangeIwbEventArgs changeIwbEventArgs = new CDtChangeIwbEventArgs();
                result = changeIwbEventArgs;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMergeObjectLayoutEditor.GetChangeEventArgs", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 例外発生時の復帰用のメソッド
        /// </summary>
        public override void RestoreException()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtMergeObjectLayoutEditor.RestoreException", null);

                // The flag is cleared first so that a cancel arriving during the restore no longer
                // calls CancelMergeAll. The final progress report and DisposeThread match the end
                // of CreateUndoRedoCommand.
                this.m_canCancel = false;
                this.m_updateProgressCallback(this.m_sourceTargetPageIDList.Count, m_canCancel);

                PdfBlockIF.DisposeThread();

                //余白詰め編集でドキュメントオブジェクトが変更されている場合はUndoを実行する
                if (this.m_undoRedoPageInfoList.Count > 0)
                {
                    // The command gets the same dictionary, so its Undo covers only the pages
                    // EditDocument had deleted before the failure.
                    Internal.DocumentEdit.UndoRedo.CDtMergeObjectLayoutUndoRedoCommand undoRedoCommand = 
                        new Internal.DocumentEdit.UndoRedo.CDtMergeObjectLayoutUndoRedoCommand(this.m_undoRedoPageInfoList, PdfEditIF, DocumentDataAccessObject);
                    undoRedoCommand.Undo();

                    //PDF編集を後ろを取り消す
                    PdfEditIF.DeleteForwardAllBuffer();
                }
                else
                {
                    //ドキュメントオブジェクトが変更されていない場合でPDF編集が終わっていればPDF編集をロールバックする
                    //ExecuteMergeLayoutHandler()メソッドが完了することはドキュメントオブジェクトが変更されることと等価であるため、
                    //UndoRedoをしないケースはロールバックすれば十分である
                    if (this.m_isPdfEditSuccess)
                    {
                        // This branch is reached when the merge returned but no page was deleted
                        // from the document, for example when the cancel check in EditDocument
                        // threw. If MergeObjectLayout itself threw, the flag is false and nothing
                        // is rolled back.
                        PdfEditIF.Rollback();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMergeObjectLayoutEditor.RestoreException", null);
            }
        }

        /// <summary>
        /// コールバックメソッド(ミドルウェアから通知を受け取り、Viewに通知する)
        /// </summary>
        /// <param name="i_processingCount">処理完了件数</param>
        private void updateProgressCallbackHandler(int i_processingCount)
        {
            // DELETED_PAGE (-1) is reported as the full target count, so with 10 target pages a -1
            // becomes progress 10, while a 4 is passed on as 4. The current m_canCancel goes with
            // each report.
            if (i_processingCount == DELETED_PAGE)
            {
                m_updateProgressCallback(this.m_sourceTargetPageIDList.Count, m_canCancel);
            }
            else
            {
                this.m_updateProgressCallback(i_processingCount, m_canCancel);
            }
        }

        /// <summary>
        /// コールバックメソッド(余白詰め編集エディタから、ミドルウェアに処理要求を行う)
        /// </summary>
        /// <param name="i_destTargetPageList">余白詰め対象ページリスト</param>
        /// <param name="i_destSkipPageList">拡縮スキップページリスト</param>
        /// <returns>ミドルウェアから返される、余白詰め処理結果</returns>
        private CDtMergeObjectLayoutResult executeMergeLayoutHandler(
            System.Collections.Generic.IList<int> i_destTargetPageList,
            System.Collections.Generic.IList<int> i_destSkipPageList)
        {
            CDtMergeObjectLayoutResult result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtMergeObjectLayoutEditor.executeMergeObjectLayoutHandler", "Argument1 = {0} : Argument2 = {1}", i_destTargetPageList, i_destSkipPageList);

                // Null lists are rejected before m_canCancel is raised, so a bad call never
                // enables cancellation.
                if (i_destTargetPageList == null)
                {
                    throw new System.ArgumentNullException("i_destTargetPageList");
                }
                if (i_destSkipPageList == null)
                {
                    throw new System.ArgumentNullException("i_destSkipPageList");
                }

                // From here until CreateUndoRedoCommand or RestoreException clears the flag,
                // cancelling the token calls PdfBlockIF.CancelMergeAll.
                this.m_canCancel = true;

                //余白詰め処理を行う
                PdfBlockIF.InvokeSophisticatedMerge(new PDFModel.UpdateProgressCallBack(this.updateProgressCallbackHandler), i_destTargetPageList.ToArray(), i_destSkipPageList.ToArray(), this.m_hfSettings);

                // A merge error is read from ExceptionResult and rethrown here, so a failed merge
                // comes out of this handler as an exception instead of a result.
                if (null != PdfBlockIF.ExceptionResult)
                {
                    throw PdfBlockIF.ExceptionResult;
                }

                var modifiedIndexList = PdfBlockIF.GetModifiedPages();
                var deletedIndexList = PdfBlockIF.BlankPages;

                // The result pairs the pages returned by GetModifiedPages with the BlankPages
                // list.
                result = new CDtMergeObjectLayoutResult(modifiedIndexList, deletedIndexList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMergeObjectLayoutEditor.executeMergeObjectLayoutHandler", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// コールバックメソッド(余白詰め編集エディタへ、ミドルウェアから余白詰め結果を返却する)
        /// </summary>
        /// <param name="i_changeEventArgs">余白詰め処理結果</param>
        private void mergeLayoutResultCallback(CDtChangeEventArgs i_changeEventArgs)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtMergeObjectLayoutEditor.mergeLayoutResultCallback", "Argument1 = {0}", i_changeEventArgs);

                // Null args or a null PageSettingsList add nothing. Of the listed settings, only
                // Delete entries are kept, by their old page index.
                if (i_changeEventArgs != null && i_changeEventArgs.PageSettingsList != null)
                {
                    foreach (var pageSettings in i_changeEventArgs.PageSettingsList)
                    {
                        //削除対象のみ削除インデックス列へ追加
                        if (pageSettings.Kind == CDtPageChangeSettings.DtKind.Delete)
                        {
                            // Indexes are appended in the order they arrive; EditDocument sorts
                            // them before use.
                            this.m_deletedPageIndexList.Add(pageSettings.OldPageIndex);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtMergeObjectLayoutEditor.mergeLayoutResultCallback", null);
            }
        }

        /// <summary>
        /// 余白詰めの編集を停止するメソッド
        /// </summary>
        private void cancelMergeLayoutHandler()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtMergeObjectLayoutEditor.cancelMergeLayoutHandler", null);
                // Because of the flag, a cancel before the merge starts or after it ends is
                // ignored. Clearing the flag after the call means CancelMergeAll runs at most once
                // each time the flag is raised.
                if (this.m_canCancel)
                {
                    PdfBlockIF.CancelMergeAll();
                    this.m_canCancel = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtMergeObjectLayoutEditor.cancelMergeLayoutHandler", null);
            }
        }
    }
}
