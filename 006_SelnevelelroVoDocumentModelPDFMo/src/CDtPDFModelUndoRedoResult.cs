/*
 * Holds the items that an undo or redo changed and derives views of them on demand: the distinct
 * page indices, a page-to-annotation-ID lookup, the first manuscript text info and quads, and
 * annotation details fetched through the annotation interface. Each getter computes its value on
 * first access while its field is null and caches the result. Later changes to the list passed in
 * are therefore not reflected in values already read. Annotation details are available only when
 * the two-argument constructor supplies the interface; otherwise those properties return null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// undo/redo実行によるModel上での更新アイテム情報を持つ
    /// </summary>
    public class CDtPDFModelUndoRedoResult
    {
        #region Constants

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPDFModelUndoRedoResult";

        #endregion Constants

        #region Variabels

        /// <summary>
        /// The caller's list is stored as given. When it is null, every derived property returns
        /// null.
        /// </summary>
        private IList<CDtPDFUndoRedoUpdateItem> m_updateItems;
        private IList<int> m_updatePageList;
        private ILookup<int, uint> m_updatePageAnnotationIDsList;
        private IList<CDtAbstractAnnotationInfo> m_annotationInfoList;
        private IList<CDtAbstractAnnotationInfo> m_annotationInfoOnWholeGroupList;
        private CDtManuscriptTextInfo m_updateManuscriptTextInfo;
        private IList<CDtQuad> m_updateTextQuad;
        /// <summary>
        /// This stays null after the one-argument constructor, which makes UpdateAnnotationInfo and
        /// UpdateAnnotationInfoOnWholeGroup return null.
        /// </summary>
        private CDtPdfAnnotationIF m_pdfAnnotationIF;
        #endregion Variabels

        /// <summary>
        /// 取得：（取得用プロパティ）更新対象アイテムを持つページの番号を昇順（同じページ番号は重複なし）で返す
        /// </summary>
        public IList<int> UpdatePageList
        {
            get
            {
                if (m_updatePageList == null && m_updateItems != null)
                {
                    // Each page index appears once, however many items share it. No sorting is
                    // applied here.
                    m_updatePageList = m_updateItems.Select((a) => { return a.PageIndex; }).Distinct().ToList();
                }
                return m_updatePageList;
            }
        }

        /// <summary>
        /// 取得：（取得用プロパティ）ページごとのアノテーションのID情報
        /// </summary>
        [CLSCompliant(false)]
        public ILookup<int, uint> UpdatePageAnnotationIDsList
        {
            get
            {
                if (m_updatePageAnnotationIDsList == null && m_updateItems != null)
                {
                    // Items are grouped by PageIndex, and duplicate IDs on one page are kept. For
                    // example, items (page 0, ID 5), (page 0, ID 7) and (page 2, ID 5) give key 0
                    // → {5, 7} and key 2 → {5}.
                    m_updatePageAnnotationIDsList = m_updateItems.ToLookup((a) => { return a.PageIndex; }, (a) => { return a.AnnotationID; });
                }
                return m_updatePageAnnotationIDsList;
            }
        }

        /// <summary>
        /// 取得：（取得用プロパティ）アノテーション情報：undo/redo処理により、ログインユーザーの集約IDが取得できること。
        /// このプロパティがnullの場合、集約IDは不明であるため、集約判定のスキップなどを行えない可能性がある。
        /// </summary>
        public IList<CDtAbstractAnnotationInfo> UpdateAnnotationInfo
        {
            get
            {
                // A null result is not cached, so without the interface or items this getter
                // repeats the call on every access.
                if (m_annotationInfoList == null)
                {
                    m_annotationInfoList = this.getPageAnnotationInfo(false);
                }
                return m_annotationInfoList;
            }
        }

        /// <summary>
        /// 取得：（取得用プロパティ）アノテーション情報（矢印単独グループ線対応）
        /// このプロパティがnullの場合、集約IDは不明であるため、集約判定のスキップなどを行えない可能性がある。
        /// </summary>
        public IList<CDtAbstractAnnotationInfo> UpdateAnnotationInfoOnWholeGroup
        {
            get
            {
                if (m_annotationInfoOnWholeGroupList == null)
                {
                    m_annotationInfoOnWholeGroupList = this.getPageAnnotationInfo(true);
                }
                return m_annotationInfoOnWholeGroupList;
            }
        }

        /// <summary>
        /// 取得：（取得用プロパティ）一つでも原稿作成アノテーションがあったらそのアノテーションの原稿作成のMarkup TextInfoを返却
        /// 複数の原稿作成アノテーションがあっても、各アノテーションのMarkup TextInfoは同一であるため、とにかく最初の一つのインスタンスを取得するだけでOK
        /// （！undo/redoで変更はされていない状態に注意：最初の一つのインスタンスを返却で良い）
        /// undo/redoの更新アイテムの中になければnullを返却
        /// </summary>
        public CDtManuscriptTextInfo UpdateManuscriptTextInfo
        {
            get
            {
                if (m_updateManuscriptTextInfo == null && m_updateItems != null)
                {
                    // This getter and UpdateTextQuad pick the same item, the first one with a
                    // non-null MarkupTextQuad, so the text info and the quads describe one
                    // annotation.
                    var item = m_updateItems.FirstOrDefault(a => a.MarkupTextQuad != null);

                    if (item != null)
                    {
                        m_updateManuscriptTextInfo = new CDtManuscriptTextInfo(item.MarkupTextQuad);
                    }
                }
                return m_updateManuscriptTextInfo;
            }
        }

        /// <summary>
        /// 取得：（取得用プロパティ）一つでも原稿作成アノテーションがあったらそのアノテーションの選択位置ページ上の座標
        /// 原稿作成アノテーションが複数あっても、取得できる選択位置ページ上座標は最初の一つのみで良い
        /// （！undo/redoで変更はされていない状態に注意：最初の一つのインスタンスを返却で良い）
        /// undo/redoの更新アイテムの中になければnullを返却
        /// </summary>
        public IList<CDtQuad> UpdateTextQuad
        {
            get
            {
                if (m_updateTextQuad == null && m_updateItems != null)
                {
                    var item = m_updateItems.FirstOrDefault(a => a.MarkupTextQuad != null);

                    if (item != null)
                    {
                        m_updateTextQuad = item.QuadList;
                    }
                }
                return m_updateTextQuad;
            }
        }

        /// <summary>
        /// 初期化内容を含めたコンストラクタはNG
        /// </summary>
        private CDtPDFModelUndoRedoResult()
        {
            // Both public constructors chain here through this(), so all lazily computed fields
            // start out null.
            this.m_updateItems = null;
            this.m_annotationInfoList = null;
            this.m_pdfAnnotationIF = null;
        }

        /// <summary>
        /// （取得用プロパティ）更新時の情報を初期化
        /// </summary>
        /// <param name="i_updateItems">編集画面１画面でのアノテーションの更新アイテム情報</param>
        public CDtPDFModelUndoRedoResult(IList<CDtPDFUndoRedoUpdateItem> i_updateItems)
            : this()
        {
            this.m_updateItems = i_updateItems;
        }

        /// <summary>
        /// （取得用プロパティ）更新時の情報を初期化
        /// </summary>
        /// <param name="i_updateItems">編集画面１画面でのアノテーションの更新アイテム情報</param>
        /// <param name="i_pdfAnnotationIF">アノテーション情報取得用IF</param>
        public CDtPDFModelUndoRedoResult(IList<CDtPDFUndoRedoUpdateItem> i_updateItems, CDtPdfAnnotationIF i_pdfAnnotationIF)
            : this()
        {
            this.m_updateItems = i_updateItems;
            this.m_pdfAnnotationIF = i_pdfAnnotationIF;
        }

        /// <summary>
        /// 対象とするページ番号を指定してそのページ番号、もつアノテーションのIDのリストを返却する。
        /// </summary>
        /// <param name="i_targetPage">取得対象のページ番号</param>
        /// <returns>指定したページ番号、そのページが持つアノテーションのIDのリストを返却する</returns>
        [CLSCompliant(false)]
        public IList<uint> GetAnnotationIDList(int i_targetPage)
        {
            IList<uint> resultList = null;
            var updateAnotIDList = this.UpdatePageAnnotationIDsList;
            // The lookup's indexer returns an empty sequence for a missing key. The Contains check
            // instead makes the method return null when the page has no updated annotations or no
            // items exist.
            if (updateAnotIDList != null && updateAnotIDList.Contains(i_targetPage))
            {
                resultList = updateAnotIDList[i_targetPage].ToList();
            }
            return resultList;
        }

        /// <summary>
        /// undo/redo後のページアノテーション情報を取得
        /// </summary>
        private IList<CDtAbstractAnnotationInfo> getPageAnnotationInfo(bool i_onWholeGroup)
        {
            IList<CDtAbstractAnnotationInfo> resultList = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPDFModelUndoRedoResult.getPageAnnotationInfo", "Argument1 = {0}", i_onWholeGroup);
                if (this.m_pdfAnnotationIF != null)
                {
                    var updateAnotIDsList = this.UpdatePageAnnotationIDsList;
                    // An empty lookup gives a null result rather than an empty list, which matches
                    // the property remarks about null.
                    if (updateAnotIDsList != null && 0 < updateAnotIDsList.Count)
                    {
                        resultList = new List<CDtAbstractAnnotationInfo>();
                        // Each page is fetched with one interface call carrying all of that page's
                        // IDs, and the results are appended in the lookup's group order.
                        foreach (var idListGrouping in updateAnotIDsList)
                        {
                            IList<CDtAbstractAnnotationInfo> getAnotInfo = null;
                            // The flag only selects which interface method is used; both receive
                            // the same page, ID list and DtDataExclusion.None.
                            if (i_onWholeGroup)
                            {
                                // アノテーション情報把握。集約IDも。
                                getAnotInfo = this.m_pdfAnnotationIF.GetAnnotationOnWholeGroup(idListGrouping.Key, idListGrouping.ToList(), DtDataExclusion.None);
                            }
                            else
                            {
                                getAnotInfo = this.m_pdfAnnotationIF.GetPageAnnotationData(idListGrouping.Key, idListGrouping.ToList(), DtDataExclusion.None);
                            }
                            foreach (var info in getAnotInfo)
                            {
                                resultList.Add(info);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // The exception is rethrown after logging, so the property getter propagates it
                // and leaves its cache field null. The next access tries again.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPDFModelUndoRedoResult.getPageAnnotationInfo", null);
            }
            return resultList;
        }
    }
}
