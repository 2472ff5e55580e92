/*
 * Reverses the page order of the whole document in two places: in the PDF through the page-edit
 * interface, and in the chapter and page composition model, by turning around both the chapter
 * order and the page order inside each chapter. InitializeEdit keeps copies of all chapters, so
 * RestoreException can rebuild the model after a failure and roll the PDF back if it was already
 * edited. GetChangeEventArgs describes the result as Move entries mapping each chapter and page
 * index i to count - 1 - i. Example: chapters A[1,2] and B[3] become B[3] and A[2,1].
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// ページ入替編集クラス
    /// </summary>
    internal class CDtReversalPagesEditor : CDtEditor
    {
        //----------------------------------------------------
        /// <summary>現在のクラス名</summary>
        private const string LOG_CLASS_NAME = nameof(CDtReversalPagesEditor);

        //----------------------------------------------------
        #region メンバ変数

        /// <summary>編集前の章構成情報リスト</summary>
        private List<CDtChapterComposition> m_beforeChapterCompositionList;

        #endregion

        //----------------------------------------------------
        #region コンストラクタ
        /// <summary>デフォルトコンストラクタ</summary>
        private CDtReversalPagesEditor()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// 情報アクセッサからインスタンスを生成
        /// </summary>
        /// <param name="i_documentDataAccessObject">文書データ情報アクセッサ</param>
        /// <param name="i_pdfEditIF">PDFページ編集Ⅰ／Ｆ</param>
        internal CDtReversalPagesEditor(IDtDocumentDataAccessObject i_documentDataAccessObject,
            CDtPdfPageEditIF i_pdfEditIF)
            : base(i_documentDataAccessObject, i_pdfEditIF)
        {
            // The list starts empty and is filled only by InitializeEdit.
            string methodName = LOG_CLASS_NAME + '.' + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                // 編集前の章構成情報リストを生成
                m_beforeChapterCompositionList = new List<CDtChapterComposition>();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        #endregion

        //-----------------------------------------------------
        #region プロテクト メソッド

        /// <summary>
        /// 編集初期化処理
        /// </summary>
        protected override void InitializeEdit()
        {
            string methodName = LOG_CLASS_NAME + '.' + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                // 章構成情報クラスのライブラリオブジェクトを再生成し、編集前の章構成情報リストに保持
                for (int chapterIndex = DocumentDataAccessObject.GetChapterCount() - 1;
                    chapterIndex >= 0; chapterIndex--)
                {
                    // Chapters are copied from last to first and appended, so the list ends in
                    // reverse document order. RestoreException relies on that order, inserting
                    // each copy at index 0 to get the original order back. Copies are kept so the
                    // snapshot holds objects separate from the live chapters.
                    m_beforeChapterCompositionList.Add(
                        DocumentDataAccessObject.GetChapter(chapterIndex).Copy());
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// PDF編集処理
        /// </summary>
        protected override void EditPdf()
        {
            string methodName = LOG_CLASS_NAME + '.' + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                // The PDF is reversed in one call. The composition model is reversed separately in
                // EditDocument.
                PdfEditIF.ReversalPages();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// 文書編集処理
        /// </summary>
        protected override void EditDocument()
        {
            string methodName = LOG_CLASS_NAME + '.' + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                // 章構成情報リストを生成
                List<CDtChapterComposition> chapterCompositionList = new List<CDtChapterComposition>();
                List<CDtPageComposition> pageCompositionList = null;
                for (int chapterIndex = DocumentDataAccessObject.GetChapterCount() - 1;
                    chapterIndex >= 0; chapterIndex--)
                {
                    // 章構成情報を取得
                    CDtChapterComposition chapterComposition =
                        DocumentDataAccessObject.GetChapter(chapterIndex);

                    // ページ構成情報リストを生成
                    pageCompositionList = new List<CDtPageComposition>();
                    // Walking pages from last to first while inserting each at index 0 leaves
                    // pageCompositionList in the original order [p0, p1, p2]. Removing from the
                    // end keeps the remaining page indices valid.
                    for (int pageIndex = chapterComposition.GetPageCount() - 1;
                        pageIndex >= 0; pageIndex--)
                    {
                        // ページ構成情報を取得
                        CDtPageComposition pageComposition =
                            chapterComposition.GetPageComposition(pageIndex);

                        // ページ構成情報リストを逆順で登録
                        pageCompositionList.Insert(0, pageComposition);

                        // ページ構成情報を削除
                        chapterComposition.RemoveAtPage(pageIndex);
                    }

                    // ページ構成情報リストを逆順で章構成情報に設定
                    foreach (CDtPageComposition composition in pageCompositionList)
                    {
                        // Inserting that list one item at a time at index 0 reverses it: p0, then
                        // p1 in front of it, then p2, giving [p2, p1, p0].
                        chapterComposition.InsertPage(0, composition);
                    }

                    // 章構成情報を逆順で章構成情報リストに登録
                    chapterCompositionList.Insert(0, chapterComposition);

                    // 章構成情報を削除
                    DocumentDataAccessObject.DeleteChapter(chapterIndex);
                }

                // 章構成情報リストを逆順で文書に設定
                foreach (CDtChapterComposition chapterComposition in chapterCompositionList)
                {
                    // The same method is used for chapters. After the backward loop,
                    // chapterCompositionList holds them in original order, and inserting each at
                    // index 0 yields the reversed chapter order. The chapter objects fetched
                    // before deletion are the ones reinserted.
                    DocumentDataAccessObject.InsertChapter(0, chapterComposition);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// UndoRedoコマンド 作成処理
        /// </summary>
        /// <returns></returns>
        protected override IDtEditUndoRedoCommand CreateUndoRedoCommand()
        {
            string methodName = LOG_CLASS_NAME + '.' + CIwLogger.GetMethodName();

            IDtEditUndoRedoCommand cmd = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                // The command receives only the PDF interface and the document accessor, not the
                // snapshot taken in InitializeEdit.
                cmd = new CDtReversalPagesUndoRedoCommand(PdfEditIF, DocumentDataAccessObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", cmd);
            }
            return cmd;
        }

        /// <summary>
        /// 章、ページ関連イベント引数を取得する
        /// </summary>
        /// <returns>章、ページ関連イベント引数</returns>
        protected override CDtChangeEventArgs GetChangeEventArgs()
        {
            string methodName = LOG_CLASS_NAME + '.' + CIwLogger.GetMethodName();

            CDtChangeEventArgs e = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                // 章ページ変更情報を生成
                CDtChangeIwbEventArgs changeArgs = new CDtChangeIwbEventArgs();

                // 文書内のページ数を取得
                int pageCount = 0;

                // 章ページ変更設定リストを生成
                changeArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();

                // 文書内の各章に対して処理を行う
                int chapterCount = DocumentDataAccessObject.GetChapterCount();
                // Indices come from the current chapter count. With 3 chapters the mapping is 0→2,
                // 1→1, 2→0, so the middle chapter of an odd count maps to itself but still gets a
                // Move entry. The loop also sums page counts, so the page loop below maps across
                // the whole document: with 5 pages, index 1 moves to 3.
                for (int chapterIndex = 0; chapterIndex < chapterCount; chapterIndex++)
                {
                    // 章ごとのページ数を文書内のページ数に加算
                    pageCount += DocumentDataAccessObject.GetPageCountInChapter(chapterIndex);

                    // 変更前と変更後の章情報設定を生成して、生成した章ページ変更設定リストに設定
                    CDtChapterChangeSettings chapterChangeSettings = new CDtChapterChangeSettings();

                    // 入替を設定
                    chapterChangeSettings.Kind = CDtChapterChangeSettings.DtKind.Move;

                    // 入替前の章の位置を設定
                    chapterChangeSettings.OldChapterIndex = chapterIndex;

                    // 入替後の章の位置を設定するため、章数から入替前の章の位置を引いて設定
                    chapterChangeSettings.NewChapterIndex = chapterCount - 1 - chapterIndex;

                    // 章変更情報を章ページ変更設定リストに設定
                    changeArgs.ChapterSettingsList.Add(chapterChangeSettings);
                }

                // 章ページ変更設定リストを生成
                changeArgs.PageSettingsList = new List<CDtPageChangeSettings>();

                // 文書内のページに対して処理を行う
                for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
                {
                    // 変更前と変更後のページ情報設定を生成して、生成したページ変更設定リストに設定
                    CDtPageChangeSettings pageChangeSettings = new CDtPageChangeSettings();

                    // 入替を設定
                    pageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Move;

                    // 入替前のページの位置を設定
                    pageChangeSettings.OldPageIndex = pageIndex;

                    // 入替後のページの位置を設定するため、ページ数から入替前のページの位置を引いて設定
                    pageChangeSettings.NewPageIndex = pageCount - 1 - pageIndex;

                    // ページ変更情報をページ変更設定リストに設定
                    changeArgs.PageSettingsList.Add(pageChangeSettings);
                }

                // Returned as the base CDtChangeEventArgs type. A document with no chapters yields
                // two empty lists.
                e = changeArgs;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", e);
            }
            return e;
        }

        #endregion

        //----------------------------------------------------
        #region パブリック メソッド

        /// <summary>
        /// 例外復帰処理
        /// </summary>
        public override void RestoreException()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                //文書データを編集前に戻す
                for (int chapterIndex = DocumentDataAccessObject.GetChapterCount() - 1;
                    chapterIndex >= 0;
                    chapterIndex--)
                {
                    //章を削除
                    DocumentDataAccessObject.DeleteChapter(chapterIndex);
                }

                // Every current chapter has just been deleted from the end, so indices stayed
                // valid during deletion. The snapshot, held in reverse order, is then inserted at
                // index 0 one entry at a time, which restores the original chapter order.
                foreach (CDtChapterComposition chapter in m_beforeChapterCompositionList)
                {
                    //文書に登録された章は2重で破棄するのでm_beforeChapterCompositionListで保持している
                    //ライブラリオブジェクトは再生成し、章を追加
                    DocumentDataAccessObject.InsertChapter(0, chapter.Copy());
                }

                // The PDF is rolled back only if the edit state records that it was already
                // edited, so a failure before the PDF step leaves the PDF untouched.
                if (EditState.HasFlag(DtEditState.EditedPdf))
                {
                    //編集前のpdfにロールバックする
                    PdfEditIF.Rollback();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        #endregion
    }
}
