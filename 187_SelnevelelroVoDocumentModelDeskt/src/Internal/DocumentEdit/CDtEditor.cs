/*
 * Base class for edit operations that change a PDF and its matching document model together. A
 * caller builds a concrete editor and passes it to the static TryEdit. TryEdit calls the subclass
 * hooks in a fixed order (InitializeEdit, EditPdf, EditDocument, GetChangeEventArgs,
 * CreateUndoRedoCommand), updates EditState after each stage, and wraps the outcome in a
 * CDtEditResult. When a stage fails, it calls the subclass's RestoreException to undo partial
 * work. Protected helpers check page and chapter indexes, reject contents pages and chapters, and
 * detect signed pages. Two static helpers convert between chapter-relative positions and global
 * page indexes.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;
using System;
using System.Collections.Generic;
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// ドキュメント編集クラスのベースクラス
    /// </summary>
    public abstract class CDtEditor
    {
        #region メンバ変数
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtEditor";
        #endregion

        #region プロパティ
        /// <summary>
        /// ドキュメントを編集するための窓口
        /// </summary>
        protected IDtDocumentDataAccessObject DocumentDataAccessObject { get; private set; }
        /// <summary>
        /// PDFを編集するIF
        /// </summary>
        protected CDtPdfPageEditIF PdfEditIF { get; private set; }
        /// <summary>
        /// ブロック情報を操作する窓口
        /// </summary>
        protected CDtPdfBlockIF PdfBlockIF { get; private set; }
        /// <summary>
        /// 編集がどこまで行われたか.
        /// </summary>
        protected DtEditState EditState { get; private set; }
        #endregion
        /// <summary>
        /// 編集状態
        /// </summary>
        [Flags]
        protected enum DtEditState
        {
            /// <summary>
            /// なにもない状態
            /// </summary>
            None = 0,
            /// <summary>
            /// 初期化済み
            /// </summary>
            Initialized = 1 << 0,
            /// <summary>
            /// PDFの編集まで終わっている状態
            /// </summary>
            EditedPdf = 1 << 1,
            /// <summary>
            /// ドキュメントの編集まで終わっている状態
            /// </summary>
            EditedDocument = 1 << 2,
            /// <summary>
            /// 記録用コマンドの作成済み
            /// </summary>
            CreatedUndoRedoCommand = 1 << 3,
            /// <summary>
            /// 編集処理完了
            /// </summary>
            Finished = 1 << 7
        }
        #region コンストラクタ
        /// <summary>
        /// プロテクテッドコンストラクタ
        /// </summary>
        protected CDtEditor()
        {
        }
        /// <summary>
        /// プロテクテッドコンストラクタ
        /// </summary>
        /// <param name="i_documentDataAccessObject">編集対象ドキュメントのアクセスオブジェクト</param>
        /// <exception cref="System.ArgumentNullException">引数にnullが渡された場合</exception>
        protected CDtEditor(IDtDocumentDataAccessObject i_documentDataAccessObject)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.CDtEditor", "Argument1 = {0}", i_documentDataAccessObject);

                // Only the document access object is checked and stored here. PdfEditIF and
                // PdfBlockIF stay null, so HasSignatureData, which calls PdfEditIF, needs an
                // editor built with a constructor that supplies the PDF interface.
                if (i_documentDataAccessObject == null) throw new ArgumentNullException("i_documentDataAccessObject");
                this.DocumentDataAccessObject = i_documentDataAccessObject;
                // EditState starts at None. TryEdit resets it to None at the start of every run,
                // so this value matters only before the first TryEdit.
                this.EditState = DtEditState.None;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.CDtEditor");
            }
        }
        /// <summary>
        /// プロテクテッドコンストラクタ
        /// </summary>
        /// <param name="i_pdfEditIF">編集対象PDFのアクセスオブジェクト</param>
        /// <exception cref="System.ArgumentNullException">引数にnullが渡された場合</exception>
        protected CDtEditor(CDtPdfPageEditIF i_pdfEditIF)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.CDtEditor", "Argument1 = {0}", i_pdfEditIF);
                // This overload sets only the PDF interface and leaves DocumentDataAccessObject
                // null, so the range and contents checks, which read from it, need one of the
                // other overloads.
                if (i_pdfEditIF == null) throw new ArgumentNullException("i_pdfEditIF");
                this.PdfEditIF = i_pdfEditIF;
                this.EditState = DtEditState.None;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.CDtEditor");
            }
        }
        /// <summary>
        /// プロテクテッドコンストラクタ
        /// </summary>
        /// <param name="i_documentDataAccessObject">編集対象ドキュメントのアクセスオブジェクト</param>
        /// <param name="i_pdfEditIF">編集対象PDFのアクセスオブジェクト</param>
        /// <exception cref="System.ArgumentNullException">引数にnullが渡された場合</exception>
        protected CDtEditor(IDtDocumentDataAccessObject i_documentDataAccessObject, CDtPdfPageEditIF i_pdfEditIF)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.CDtEditor", "Argument1 = {0}", i_documentDataAccessObject);

                // Arguments are checked in order, so when several are null the exception names the
                // first one.
                if (i_documentDataAccessObject == null) throw new ArgumentNullException("i_documentDataAccessObject");
                if (i_pdfEditIF == null) throw new ArgumentNullException("i_pdfEditIF");
                this.DocumentDataAccessObject = i_documentDataAccessObject;
                this.PdfEditIF = i_pdfEditIF;
                this.EditState = DtEditState.None;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.CDtEditor");
            }
        }
        /// <summary>
        /// プロテクテッドコンストラクタ
        /// </summary>
        /// <param name="i_documentDataAccessObject">編集対象ドキュメントのアクセスオブジェクト</param>
        /// <param name="i_pdfEditIF">編集対象PDFのアクセスオブジェクト</param>
        /// <param name="i_pdfBlockIF">ブロック情報を操作する窓口</param>
        /// <exception cref="System.ArgumentNullException">引数にnullが渡された場合</exception>
        protected CDtEditor(IDtDocumentDataAccessObject i_documentDataAccessObject, CDtPdfPageEditIF i_pdfEditIF, CDtPdfBlockIF i_pdfBlockIF)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.CDtEditor", "Argument1 = {0}", i_documentDataAccessObject);

                if (i_documentDataAccessObject == null) throw new ArgumentNullException("i_documentDataAccessObject");
                if (i_pdfEditIF == null) throw new ArgumentNullException("i_pdfEditIF");
                if (i_pdfBlockIF == null) throw new ArgumentNullException("i_pdfBlockIF");

                this.DocumentDataAccessObject = i_documentDataAccessObject;
                this.PdfEditIF = i_pdfEditIF;
                // PdfBlockIF is set only by this overload and is null for editors built with any
                // other constructor.
                this.PdfBlockIF = i_pdfBlockIF;
                this.EditState = DtEditState.None;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.CDtEditor");
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 指定ページに署名データが含まれるか判定する.
        /// </summary>
        /// <param name="i_pageIndexList">チェック対象のページIndexリスト</param>
        /// <returns>署名データを含むページがあればtrue</returns>
        /// <exception cref="System.ArgumentNullException">
        /// 引数にnullが渡された場合
        /// </exception>
        protected bool HasSignatureData(IList<int> i_pageIndexList)
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.HasSignatureData",
                    "Argument1 = {0}", i_pageIndexList);
                if (i_pageIndexList == null)
                {
                    throw new ArgumentNullException("i_pageIndexList");
                }
                // The loop stops at the first page the PDF interface reports as signed, so later
                // pages are not queried. Example: for [4, 7, 9] with only page 7 signed, pages 4
                // and 7 are queried and true is returned. An empty list leaves the result false.
                foreach (var pageIndex in i_pageIndexList)
                {
                    result = PdfEditIF.HasSignatureData(pageIndex);
                    if (result)
                    {
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.HasSignatureData", "Return = {0}", result);
            }
            return result;
        }
        /// <summary>
        /// ページIndexが範囲内か検査する.
        /// </summary>
        /// <param name="i_pageIndexList">チェック対象のページIndexリスト</param>
        /// <exception cref="System.ArgumentNullException">
        /// 引数にnullが渡された場合
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// ページリストにページが存在しない場合
        /// ページリストに存在しないページが含まれる場合
        /// </exception>
        protected void CheckPageIndexRange(IList<int> i_pageIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.CheckPageIndexRange",
                    "Argument1 = {0}", i_pageIndexList);
                if (i_pageIndexList == null)
                {
                    throw new ArgumentNullException("i_pageIndexList");
                }
                // An empty list is rejected here, whereas CheckContentsPage and HasSignatureData
                // accept an empty list.
                if (i_pageIndexList.Count == 0)
                {
                    throw new ArgumentException("ページが存在しない", "i_pageIndexList");
                }

                int totalPageCount = this.DocumentDataAccessObject.GetTotalPageCount();

                foreach (int pageIndex in i_pageIndexList)
                {
                    // Valid indexes run from 0 to total minus one, and the first bad index stops
                    // the check. With 5 pages, index 4 passes and index 5 throws.
                    if (pageIndex < 0 || totalPageCount <= pageIndex)
                    {
                        throw new ArgumentException("範囲外のページIndex", "i_pageIndexList");
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.CheckPageIndexRange");
            }
        }
        /// <summary>
        /// 章Indexが範囲内か検査する.
        /// </summary>
        /// <param name="i_chapterIndexList">チェック対象のChapterIndexリスト</param>
        /// <exception cref="System.ArgumentNullException">
        /// 引数にnullが渡された場合
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// 章リストに章が存在しない場合
        /// 章リストに存在しない章が含まれる場合
        /// </exception>
        protected void CheckChapterIndexRange(IList<int> i_chapterIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.CheckChapterIndexRange",
                    "Argument1 = {0}", i_chapterIndexList);
                if (i_chapterIndexList == null)
                {
                    throw new ArgumentNullException("i_chapterIndexList");
                }
                if (i_chapterIndexList.Count == 0)
                {
                    throw new ArgumentException("章が存在しない", "i_chapterIndexList");
                }

                // The local totalPageCount holds the chapter count here, and the same 0 to
                // count-minus-one range applies. With 3 chapters, index 2 passes and index 3
                // throws.
                int totalPageCount = this.DocumentDataAccessObject.GetChapterCount();

                foreach (int chapterIndex in i_chapterIndexList)
                {
                    if (chapterIndex < 0 || totalPageCount <= chapterIndex)
                    {
                        throw new ArgumentException("範囲外の章Index", "i_chapterIndexList");
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.CheckChapterIndexRange");
            }
        }
        /// <summary>
        /// ページの挿入位置が範囲内か検査する.
        /// </summary>
        /// <param name="i_insertPageIndex">挿入位置ページインデックス</param>
        /// <exception cref="System.ArgumentException">
        /// 引数のインデックスが範囲外の場合
        /// </exception>
        protected void CheckPagePositionRange(int i_insertPageIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.CheckPagePositionRange",
                    "Argument1 = {0}", i_insertPageIndex);

                int totalPageCount = this.DocumentDataAccessObject.GetTotalPageCount();
                // Insert positions may be one past the last page, so the allowed range is 0 to
                // total inclusive. With 5 pages, 5 means append at the end and 6 throws; in an
                // empty document only 0 passes.
                if (i_insertPageIndex < 0 || totalPageCount < i_insertPageIndex)
                {
                    throw new ArgumentException("挿入不可", "i_insertPageIndex");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.CheckPagePositionRange");
            }
        }
        /// <summary>
        /// 章の挿入位置が範囲内か検査する.
        /// </summary>
        /// <param name="i_insertChapterIndex">挿入位置章インデックス</param>
        /// <exception cref="System.ArgumentException">
        /// 引数のインデックスが範囲外の場合
        /// </exception>
        protected void CheckChapterPositionRange(int i_insertChapterIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.CheckChapterPositionRange",
                    "Argument1 = {0}", i_insertChapterIndex);

                int totalPageCount = this.DocumentDataAccessObject.GetChapterCount();
                // The same inclusive bound applies to chapter insert positions: with 3 chapters,
                // positions 0 through 3 pass.
                if (i_insertChapterIndex < 0 || totalPageCount < i_insertChapterIndex)
                {
                    throw new ArgumentException("挿入不可", "i_insertChapterIndex");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.CheckChapterPositionRange");
            }
        }
        /// <summary>
        /// 目次ページが含まれていないか検査する.
        /// </summary>
        /// <param name="i_pageIndexList">チェック対象のページIndexリスト</param>
        /// <exception cref="System.ArgumentNullException">
        /// 引数にnullが渡された場合
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// 目次ページを含む場合
        /// </exception>
        protected void CheckContentsPage(IList<int> i_pageIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.CheckContentPage",
                    "Argument1 = {0}", i_pageIndexList);
                if (i_pageIndexList == null)
                {
                    throw new ArgumentNullException("i_pageIndexList");
                }

                // Each index is asked of the document, and the first contents page raises
                // InvalidOperationException rather than ArgumentException. Indexes are not
                // range-checked here, and an empty list passes.
                foreach (int pageIndex in i_pageIndexList)
                {
                    if (this.DocumentDataAccessObject.IsContentsPage(pageIndex))
                    {
                        throw new InvalidOperationException("目次ページを含む");
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.CheckContentPage");
            }
        }
        /// <summary>
        /// 目次章が含まれていないか検査する.
        /// </summary>
        /// <param name="i_chapterIndexList">チェック対象のインデックスリスト</param>
        /// <exception cref="System.ArgumentNullException">
        /// 引数にnullが渡された場合
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// 目次章を含む場合
        /// </exception>
        protected void CheckContentsChapter(IList<int> i_chapterIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.CheckContentsChapter", "Argument1 = {0}", i_chapterIndexList);
                if (i_chapterIndexList == null) throw new ArgumentNullException("i_chapterIndexList");
                foreach (int chapterIndex in i_chapterIndexList)
                {
                    // Chapters are checked one by one in the same way as pages; an empty list
                    // passes and chapter ranges are not checked.
                    if (this.DocumentDataAccessObject.IsContentsChapter(chapterIndex))
                    {
                        throw new InvalidOperationException("目次章を含む");
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.CheckContentsChapter");
            }
        }
        /// <summary>
        /// 位置オブジェクトからページInsert位置を求めます。
        /// </summary>
        /// <param name="i_position">挿入位置</param>
        /// <param name="i_documentAccess">ドキュメントのアクセスオブジェクト</param>
        /// <returns>挿入位置のページインデックス</returns>
        public static int ConvertToInsertIndexFromCompositionPlace(CDtCompositionPlace i_position, IDtDocumentDataAccessObject i_documentAccess)
        {
            int result = -1;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtEditor.ConvertToInsertIndexFromCompositionPlace", "Argument1 = {0} : Argument2 = {1}", i_position, "IDtDocumentDataAccessObject");
                if (i_documentAccess == null) throw new ArgumentNullException("i_documentAccess");
                if (i_position == null) throw new ArgumentNullException("i_position");
                // chapterCount holds the last valid chapter index, the count minus one. A chapter
                // index equal to the chapter count is therefore rejected here, even though
                // CheckChapterPositionRange accepts it.
                var chapterCount = i_documentAccess.GetChapterCount() - 1;
                if (i_position.ChapterIndex < 0 || chapterCount < i_position.ChapterIndex) throw new ArgumentOutOfRangeException("i_position", "許容範囲を超えました");
                //章の中が空の場合
                int pageCountInChapter = i_documentAccess.GetPageCountInChapter(i_position.ChapterIndex);
                // For an empty chapter, the page index inside i_position is never checked. The
                // insert point becomes the slot right after the last page of the nearest earlier
                // chapter that has pages, or 0 when no earlier chapter has any.
                if (pageCountInChapter == 0)
                {
                    //章の中が空の場合：前の章にページがなければ、0
                    result = 0;
                    //章の中が空の場合：挿入位置から見て一番近い前のページの後
                    //挿入位置から見て、一番近い前のページを探す
                    for (var chapterNo = i_position.ChapterIndex - 1; chapterNo >= 0; --chapterNo)
                    {
                        // The search walks backwards from the chapter before the target. Example:
                        // chapter page counts [3, 0, 0] with ChapterIndex 2: chapter 1 is empty
                        // and chapter 0 has 3 pages, so position (0, 2) is converted and one is
                        // added, giving 3 if that page's global index is 2.
                        var pageCount = i_documentAccess.GetPageCountInChapter(chapterNo);
                        if (pageCount > 0)
                        {
                            //一番近いページが見つかったら、そのページと章の位置より挿入位置のindexを求める
                            var pageIndex = pageCount - 1;
                            var position = new CDtCompositionPlace(chapterNo, pageIndex);
                            result = i_documentAccess.GetPageIndex(position) + 1;
                            break;
                        }
                    }
                }
                else
                {
                    // In a non-empty chapter, PageIndex may run from 0 up to the chapter's page
                    // count. A value equal to the count means append after the chapter's last
                    // page; a negative value or anything larger throws.
                    var lastPageIndex = pageCountInChapter - 1;
                    if (i_position.PageIndex < 0) throw new ArgumentOutOfRangeException("i_position", "許容範囲を超えました");
                    if (i_position.PageIndex <= lastPageIndex)
                    {
                        //挿入位置の変換
                        result = i_documentAccess.GetPageIndex(i_position);
                    }
                    else if (i_position.PageIndex == lastPageIndex + 1)
                    {
                        // PageIndex - 1 is the chapter's last page, so the result is that page's
                        // global index plus one. With 4 pages in the chapter and PageIndex 4, page
                        // 3 is converted and 1 is added.
                        var insertLastPos = new CDtCompositionPlace(i_position.ChapterIndex, i_position.PageIndex - 1);
                        result = i_documentAccess.GetPageIndex(insertLastPos) + 1;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("i_position", "許容範囲を超えました");
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditor.ConvertToInsertIndexFromCompositionPlace", "Return = {0}", result);
            }
            return result;
        }
        /// <summary>
        /// pageindexからその場所の位置を表すCDtCompositionPlaceを求める.
        /// </summary>
        /// <param name="i_toPageIndex">ページインデックス</param>
        /// <param name="i_documentAccess">ドキュメントのアクセスオブジェクト</param>
        /// <returns>ページインデックスに対応する位置</returns>
        /// <remarks>
        ///  総ページ数と同じpageIndexが指定された場合は、末尾ページの次の位置を返す。
        /// </remarks>
        public static CDtCompositionPlace CovertToCompositionPlaceFromPageIndex(int i_toPageIndex, IDtDocumentDataAccessObject i_documentAccess)
        {
            CDtCompositionPlace result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtEditor.CovertToCompositionPlaceFromPageIndex", "Argument1 = {0} : Argument2 = {1}", i_toPageIndex, "IDtDocumentDataAccessObject");
                if (i_documentAccess == null) throw new ArgumentNullException("i_documentAccess");
                // totalPageIndex is the last valid global index. For an empty document it is -1,
                // so only 0 is accepted, and it takes the end-position branch.
                var totalPageIndex = i_documentAccess.GetTotalPageCount() - 1;
                if (i_toPageIndex < 0) throw new ArgumentOutOfRangeException("i_toPageIndex", i_toPageIndex, "許容範囲を超えました");
                if (i_toPageIndex <= totalPageIndex)
                {
                    //Pageindex指定→位置移行
                    result = i_documentAccess.GetPositionFromPageIndex(i_toPageIndex);
                }
                else if (i_toPageIndex == totalPageIndex + 1)
                {
                    //末尾pageIndex+1指定の特別仕様対応
                    result = i_documentAccess.GetLastPosition();
                    // The last position has its page index advanced by one to mean the slot after
                    // the final page. With the last page at (2, 4), the result is (2, 5).
                    result.PageIndex = result.PageIndex + 1;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("i_toPageIndex", i_toPageIndex, "許容範囲を超えました");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditor.CovertToCompositionPlaceFromPageIndex", "Return = {0}", result);
            }
            return result;
        }
        /// <summary>
        /// 編集処理を行う.
        /// </summary>
        /// <param name="i_editor">編集処理を行うクラスのインスタンス</param>
        /// <returns>編集結果をカプセル化したCDtEditResult</returns>
        public static CDtEditResult TryEdit(CDtEditor i_editor)
        {
            // result stays null only when an exception escapes TryEdit, which happens for
            // OutOfMemoryException or a rethrown cancel; every other path returns a result.
            CDtEditResult result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditor.TryEdit",
                    "Argument1 = {0}", LOG_CLASS_NAME);
                // A null editor throws here and is caught by the general handler below. The caller
                // then receives a failure result holding the ArgumentNullException rather than an
                // exception.
                if (i_editor == null) throw new ArgumentNullException("i_editor");
                // EditState is assigned, not combined with earlier flags, after each stage, so it
                // names the last stage that completed. Subclass restore code can read it to tell
                // how far the run got.
                i_editor.EditState = DtEditState.None;
                i_editor.InitializeEdit();
                i_editor.EditState = DtEditState.Initialized;
                i_editor.EditPdf();
                i_editor.EditState = DtEditState.EditedPdf;
                i_editor.EditDocument();
                i_editor.EditState = DtEditState.EditedDocument;
                // The event arguments are taken before the undo/redo command is built. EditState
                // stays EditedDocument until the command exists.
                var changeEventArgs = i_editor.GetChangeEventArgs();
                var undoRedoCommand = i_editor.CreateUndoRedoCommand();
                i_editor.EditState = DtEditState.CreatedUndoRedoCommand;
                result = new CDtEditResult(undoRedoCommand, changeEventArgs, true, null);
                i_editor.EditState = DtEditState.Finished;
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown untouched, with no restore attempt and no result.
                throw;
            }
            catch (CDtRestoreImpossibleException restoreImpossibleException)
            {
                // A CDtRestoreImpossibleException thrown from any stage is reported as a failure
                // without calling RestoreException.
                result = new CDtEditResult(null, null, false, restoreImpossibleException);
            }
            catch (Exception ex)
            {
                if (i_editor != null)
                {
                    try
                    {
                        //補償
                        i_editor.RestoreException();
                    }
                    catch (Exception)
                    {
                        // If restoring fails, the original exception is replaced, so the result
                        // reports that restoring was impossible. This also happens when the
                        // original was a cancel, which is then returned as a result rather than
                        // rethrown.
                        ex = new CDtRestoreImpossibleException("DDM", 999);
                    }
                }
                // A cancel is rethrown to the caller after restoring. Every other exception
                // becomes a result with IsSuccess false.
                CDtCommandCanceledException cancelEx = ex as CDtCommandCanceledException;
                if (cancelEx != null)
                {
                    throw cancelEx;
                }
                result = new CDtEditResult(null, null, false, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditor.TryEdit", "Return = {0}", result);
            }
            return result;
        }
        /// <summary>
        /// 編集の初期化を行う
        /// </summary>
        protected abstract void InitializeEdit();
        /// <summary>
        /// PDFを編集する
        /// </summary>
        protected abstract void EditPdf();
        /// <summary>
        /// ドキュメントを編集する
        /// </summary>
        protected abstract void EditDocument();
        /// <summary>
        /// イベント引数を取得する
        /// </summary>
        /// <returns>変更通知イベント引数</returns>
        protected abstract CDtChangeEventArgs GetChangeEventArgs();
        /// <summary>
        /// 元に戻すための情報を取得する
        /// </summary>
        /// <returns>編集に対する変更コマンド</returns>
        protected abstract IDtEditUndoRedoCommand CreateUndoRedoCommand();
        /// <summary>
        /// EditPdf,EditDocumentで発生した例外から元に戻す
        /// </summary>
        public abstract void RestoreException();
        #endregion
    }
}
