/*
 * Moves a set of pages, given as document-wide page indices, to one target position, in both the
 * PDF buffer and the document's chapter/page composition. It also records what is needed to undo
 * the move or to restore after a failed commit. The constructor validates and copies the inputs,
 * and InitializeEdit sorts the source indices. EditDocument relies on that ascending order so it
 * can delete pages from the back without shifting the positions still to be deleted. EditDocument
 * also fills the lists that CreateUndoRedoCommand, GetChangeEventArgs and RestoreException read
 * afterwards.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;


namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// ページ移動機能提供クラス
    /// </summary>
    internal class CDtMovePagesEditor : CDtEditor
    {
        #region　定数定義
        /// <summary>ログ出力のクラス名称</summary>
        private const string LOG_CLASS_NAME = "CDtMovePagesEditor";
        #endregion

        #region 内部変数定義
        /// <summary>
        /// The constructor copies this list in the caller's order, and InitializeEdit sorts it in
        /// place into ascending order. GetChangeEventArgs pairs its entries by position with
        /// m_destinationPagePositionList.
        /// </summary>
        private List<int> m_sourcePageIndexList; //移動元のページインデックスのリスト（昇順にソート済み）
        private CDtCompositionPlace m_toPagePosition; //移動先のページ位置
        //以下Undo Redoで必要
        private List<CDtCompositionPlace> m_sourcePagePositionList; //移動元のページ位置のリスト
        /// <summary>
        /// Filled by EditDocument with one entry per moved page, in the sorted source order: the
        /// position where that page landed.
        /// </summary>
        private List<CDtCompositionPlace> m_destinationPagePositionList; //移動先のページ位置リスト
        /// <summary>
        /// Copies of the moved pages, taken before any deletion, in ascending source order.
        /// RestoreException reinserts from the tail of this list when deletion stopped part way.
        /// </summary>
        private List<CDtPageComposition> m_sourcePageList;//移動元から取得したページ情報
        #endregion

        #region 生成
        //デフォルトコンストラクタ生成禁止
        private CDtMovePagesEditor() { }

        /// <summary>
        /// フィールドの初期化を行います。
        /// </summary>
        /// <param name="i_sourcePageIndexList">移動元のページインデックスのリスト</param>
        /// <param name="i_toPagePosition">移動先のページ位置</param>
        /// <param name="i_documentDataAccessObject">ドキュメントデータアクセスオブジェクト</param>
        /// <param name="i_pdfEditIF">ドキュメントのPDF編集用IF</param>
        internal CDtMovePagesEditor(
            IList<int> i_sourcePageIndexList,
            CDtCompositionPlace i_toPagePosition,
            IDtDocumentDataAccessObject i_documentDataAccessObject,
            CDtPdfPageEditIF i_pdfEditIF)
            : base(i_documentDataAccessObject, i_pdfEditIF)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtMovePagesEditor", "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexList, i_toPagePosition);

                //**引数チェック
                //移動元のページインデックスのリストのチェック
                if (null == i_sourcePageIndexList)
                {
                    throw new ArgumentNullException("i_sourcePageIndexList");
                }
                //移動先のページ位置
                if (i_toPagePosition == null)
                {
                    throw new ArgumentNullException("i_toPagePosition");
                }

                // Source indices must name an existing page (0 to pageCount-1). The target is an
                // insert index and may equal pageCount, meaning after the last page.
                int pageCount = DocumentDataAccessObject.GetTotalPageCount();
                //移動元のチェック
                foreach (int index in i_sourcePageIndexList)
                {
                    if (0 > index || index >= pageCount)
                    {
                        throw new ArgumentOutOfRangeException("i_sourcePageIndexList");
                    }
                }
                //移動先のチェック
                int toIndex = ConvertToInsertIndexFromCompositionPlace(i_toPagePosition, i_documentDataAccessObject);
                // The target is converted against the document as it is before the move. Example:
                // with 10 pages, 10 is accepted as the end and 11 is rejected.
                if (0 > toIndex || toIndex > pageCount)
                {
                    throw new ArgumentOutOfRangeException("i_toPagePosition");
                }
                //目次章へは移動不可
                if (DocumentDataAccessObject.IsContentsChapter(i_toPagePosition.ChapterIndex))
                {
                    // Only the target chapter is checked against IsContentsChapter; the chapters
                    // of the source pages are not.
                    throw new InvalidOperationException("目次章への挿入");
                }

                //**フィールドの初期化
                m_sourcePageIndexList = new List<int>(i_sourcePageIndexList);
                // The position is stored as given. EditDocument clones it before adjusting, so
                // this field keeps the caller's target.
                m_toPagePosition = i_toPagePosition;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtMovePagesEditor");
            }
        }
        #endregion
        
        #region 継承メソッド実装
        /// <summary>
        /// 編集前の初期化処理
        /// </summary>
        protected override void InitializeEdit()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InitializeEdit");

                //**移動元のページインデックスをソート
                m_sourcePageIndexList.Sort();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InitializeEdit");
            }
        }
        /// <summary>
        /// PDFの編集
        /// </summary>
        protected override void EditPdf()
        {
            try
            {
                // The insert index is recomputed from the document at the time the PDF is edited;
                // the constructor's check is not reused.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditPdf");

                //**移動先の位置をページインデックスに変換
                int toIndex = ConvertToInsertIndexFromCompositionPlace(m_toPagePosition, DocumentDataAccessObject);
                //**m_sourcePageIndexListの全ページを移動先へ移動
                PdfEditIF.MovePages(m_sourcePageIndexList, toIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EditPdf");
            }
        }
        /// <summary>
        /// Document情報の編集
        /// </summary>
        protected override void EditDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditDocument");

                /// 移動元のページ位置を取得
                List<CDtCompositionPlace> movePagePositionList = new List<CDtCompositionPlace>();
                /// 移動元からページ情報取得
                m_sourcePageList = new List<CDtPageComposition>();

                //**移動先の位置を複製し、同じ章の前にある移動元ページの分だけ補正する
                CDtCompositionPlace toPosition = m_toPagePosition.Clone();

                //**m_sourcePageIndexListの全ページの位置とページ情報を取得
                foreach (int sourceIndex in m_sourcePageIndexList)
                {
                    //移動元のページ位置を取得
                    CDtCompositionPlace sourcePosition = DocumentDataAccessObject.GetPositionFromPageIndex(sourceIndex);
                    // ページ情報を取得
                    CDtPageComposition sourcePage = DocumentDataAccessObject.GetPage(sourcePosition);

                    //退避
                    movePagePositionList.Add(sourcePosition);
                    // These copies are what get inserted at the target and what RestoreException
                    // puts back.
                    m_sourcePageList.Add(sourcePage.Copy());

                    //離す前に、ページ位置を補正する。(同じ章で、位置が前にある場合、補正する必要あり)
                    if (sourcePosition.ChapterIndex == m_toPagePosition.ChapterIndex &&
                        sourcePosition.PageIndex < m_toPagePosition.PageIndex)
                    {
                        // The target position counts pages that are still present before the move,
                        // so each source page earlier in the target's chapter pulls the insert
                        // point back by one. Example: sources at pages 1 and 3 of chapter 0 with
                        // target page 5 of chapter 0 give page 3. After the deletions the old page
                        // 5 sits at 3, so the moved pages land just before it. Sources in other
                        // chapters, or after the target, leave the position unchanged.
                        toPosition.PageIndex -= 1;
                    }
                }

                //**m_sourcePageIndexListの全ページをリストから削除
                /// 削除の方法を、位置を後ろからにすることでPageIndexをずらさずに実施
                //削除したページをundo用に記憶
                m_sourcePagePositionList = new List<CDtCompositionPlace>();
                // Deleting from the highest sorted position down keeps every earlier position in
                // the list valid. Inserting at the front rebuilds the list in ascending order. If
                // a delete throws, the list holds only the tail that was actually deleted.
                for (int index = movePagePositionList.Count - 1; index >= 0; index--)
                {
                    CDtCompositionPlace position = movePagePositionList[index];
                    //移動元から移動対象のページを削除
                    DocumentDataAccessObject.DeletePage(position);
                    //undo用に移動元のページを記憶
                    m_sourcePagePositionList.Insert(0, position); //doで見た位置に挿入(逆順になるので、Insert(0,)にて挿入する。)
                }

                //Undo Redo用に移動先のページ位置を取得
                m_destinationPagePositionList = new List<CDtCompositionPlace>();

                // Pages go in ascending source order at consecutive positions from the adjusted
                // target, which keeps their relative order. Each landing position is cloned
                // because toPosition keeps changing.
                foreach (CDtPageComposition page in m_sourcePageList)
                {
                    //**移動先に挿入(同じ章のページは挿入前に位置を補正済み)
                    DocumentDataAccessObject.InsertPage(toPosition, page);
                    //undo用に、挿入した結果のページ位置を記憶
                    m_destinationPagePositionList.Add(toPosition.Clone());
                    // 挿入するたびに、toページの位置を1つづらす。(この操作をしないと、直前に挿入したページの付近に挿入位置がくるため)
                    toPosition.PageIndex += 1;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EditDocument");
            }
        }
        /// <summary>
        /// 戻す/やり直しコマンド生成メソッド
        /// </summary>
        /// <returns>取り消し/やり直しコマンド</returns>
        protected override IDtEditUndoRedoCommand CreateUndoRedoCommand()
        {
            IDtEditUndoRedoCommand command = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateUndoRedoCommand");

                command = new CDtMovePagesUndoRedoCommand(m_sourcePagePositionList, m_destinationPagePositionList, PdfEditIF, DocumentDataAccessObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateUndoRedoCommand", "Return = {0}", command);
            }
            return command;
        }
        /// <summary>
        /// 変更情報作成メソッド
        /// </summary>
        /// <returns>変更情報</returns>
        protected override CDtChangeEventArgs GetChangeEventArgs()
        {
            CDtChangeEventArgs eventArgs = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetChangeEventArgs");

                CDtChangeIwbEventArgs iwbArgs = new CDtChangeIwbEventArgs();
                iwbArgs.PageSettingsList = new List<CDtPageChangeSettings>();
                // Entry i pairs the i-th sorted source index with where that page landed, read
                // from the document after the move. Example: moving page 1 to position 5 of a
                // single 6-page chapter reports old 1, new 4.
                for (int i = 0; i < m_sourcePageIndexList.Count; i++)
                {
                    var setting = new CDtPageChangeSettings();
                    setting.Kind = CDtPageChangeSettings.DtKind.Move;
                    setting.OldPageIndex = m_sourcePageIndexList[i];
                    setting.NewPageIndex = DocumentDataAccessObject.GetPageIndex(m_destinationPagePositionList[i]);
                    iwbArgs.PageSettingsList.Add(setting);
                }
                eventArgs = iwbArgs;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetChangeEventArgs", "Return = {0}", eventArgs);
            }
            return eventArgs;
        }
        /// <summary>
        /// コミット時の例外が発生した際のDocument情報とPDFバッファの復元処理
        /// </summary>
        public override void RestoreException()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RestoreException");

                // Null checks cover a commit that failed before EditDocument built a list.
                // Destination pages are removed latest insert first, so earlier destination
                // positions stay valid.
                if (m_destinationPagePositionList != null)
                {
                    for (int i = m_destinationPagePositionList.Count - 1; i >= 0; i--)
                    {
                        //**移動先から削除
                        DocumentDataAccessObject.DeletePage(m_destinationPagePositionList[i]);
                    }
                }
                if (m_sourcePagePositionList != null)
                {
                    //**元に戻す
                    int diff = m_sourcePageList.Count - m_sourcePagePositionList.Count;
                    // If deletion stopped after k pages, those were the last k, so diff skips the
                    // copies that were never deleted. Example: 4 pages collected and 2 deleted
                    // gives diff 2, so pages 2 and 3 return to their recorded positions in
                    // ascending order.
                    for (int i = 0; i < m_sourcePagePositionList.Count; i++)
                    {
                        DocumentDataAccessObject.InsertPage(m_sourcePagePositionList[i], m_sourcePageList[diff + i]);
                    }
                }
                // The PDF is rolled back only when the base class's EditState records a PDF edit.
                if (EditState.HasFlag(DtEditState.EditedPdf))
                {
                    //**PDF情報の変更を取り消す
                    PdfEditIF.Rollback();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RestoreException");
            }
        }
        #endregion
    }
}
