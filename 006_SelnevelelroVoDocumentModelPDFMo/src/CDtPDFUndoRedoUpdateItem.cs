/*
 * Captures, from a native history entry, the annotation ID, the page index and, for text markup,
 * the quad outlines converted to WPF points, so an undo or redo update can be matched and
 * replayed. The constructor reads everything from CIwHistoryInfo and sets a flag when the ID no
 * longer resolves to a known annotation. UpdateAnnotationID later settles that flag against the
 * live document, replacing a popup's ID with its parent's. Equality compares ID, page index and
 * the quads in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Text;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    /// <summary>
    /// 再取得のタイミングやアクセス方法が異なる更新実施を扱うアイテムクラスです。
    /// </summary>
    public class CDtPDFUndoRedoUpdateItem
    {
        /// <summary>
        /// 注釈IDの再取得が必要かを表す値
        /// </summary>
        private bool m_isNeedRegetAnnotationID;

        /// <summary>
        /// 注釈IDを表す値
        /// </summary>
        [CLSCompliant(false)]
        public uint AnnotationID
        {
            get;
            private set;
        }

        /// <summary>
        /// ページのインデックスを表す値
        /// </summary>
        public int PageIndex
        {
            get;
            set;
        }


        /// <summary>
        /// 変更前の座標情報
        /// </summary>
        public IList<CDtQuad> QuadList
        {
            get;
            private set;
        }

        /// <summary>
        /// CPDFLのCIwQuadInfoListタイプを持っている、文字列毎のQuaddData情報
        /// </summary>
        public IList<CIwQuadInfo> MarkupTextQuad
        { get; private set; }

        #region コンストラクター
        /// <summary>
        /// クラスの新規インスタンスを初期化します。
        /// </summary>
        private CDtPDFUndoRedoUpdateItem()
        {
            // These are the defaults the public constructor starts from through this().
            this.AnnotationID = 0;
            this.PageIndex = -1;
            this.QuadList = null;
            this.MarkupTextQuad = null;
            this.m_isNeedRegetAnnotationID = false;
        }

        /// <summary>
        /// クラスの新規インスタンスを初期化します。
        /// </summary>
        /// <param name="i_history">更新情報</param>
        /// <param name="i_convertToPageIndexMethod">変換メソッド</param>
        public CDtPDFUndoRedoUpdateItem(CIwHistoryInfo i_history, Func<int, int> i_convertToPageIndexMethod) :this()
        {
            try
            {
                if (i_history == null)
                {
                    throw new ArgumentNullException("i_history");
                }
                if (i_convertToPageIndexMethod == null)
                {
                    throw new ArgumentNullException("i_convertToPageIndexMethod");
                }

                this.AnnotationID = i_history.AnnotationID;
                var annotation = i_history.DalviniaPage.GetAnnotationByID(AnnotationID);
                // An ID that resolves to nothing or to AnnotationUnknown is still stored; only the
                // flag is set, and UpdateAnnotationID looks up the real ID later.
                if (annotation == null || annotation.GetType() == IwAnnotationType.AnnotationUnknown)
                {
                    // 文書が編集されて、対象が見つからないか、タイプが注釈ではなくなった場合
                    this.m_isNeedRegetAnnotationID = true;
                }
                // The native page number goes through the caller's converter, so PageIndex is in
                // the caller's numbering; UpdateAnnotationID maps it back with
                // ConvertToDocumentNumber.
                this.PageIndex = i_convertToPageIndexMethod.Invoke(i_history.DalviniaPage.GetPageNumber());

                //Quadリストをページコンテンツで取得する
                if (i_history.MarkupTextQuad != null)
                {
                    // The page size is read in fixed units and converted to device pixels so
                    // ConvertToWPFPoint can place each corner relative to the page.
                    IW_DALVINIA_FIXED pageWidth = 0, pageHeight = 0;
                    i_history.DalviniaPage.GetSize(ref pageWidth, ref pageHeight);
                    Size pageSize = new Size();
                    pageSize.Width = CIwUnitConverter.PtToDevPixel((int)pageWidth);
                    pageSize.Height = CIwUnitConverter.PtToDevPixel((int)pageHeight);

                    //取得した呼出情報インスタンスからMarkupTextQuadを取得する
                    this.MarkupTextQuad = i_history.MarkupTextQuad;
                    // QuadList is built only when MarkupTextQuad exists, so items without markup
                    // keep null for both, which Equals treats as a match.
                    this.QuadList = new List<CDtQuad>();

                    CDtQuad tempquad;
                    foreach (var quad in this.MarkupTextQuad)
                    {
                        // Entries without a DQuad are skipped, so QuadList can be shorter than
                        // MarkupTextQuad and their indices need not line up.
                        if (quad.DQuad != null)
                        {
                            tempquad = new CDtQuad();
                            tempquad.LeftTop = CDtPDFModelCommon.ConvertToWPFPoint(quad.DQuad.TopLeftX, quad.DQuad.TopLeftY, pageSize);
                            tempquad.RightTop = CDtPDFModelCommon.ConvertToWPFPoint(quad.DQuad.TopRightX, quad.DQuad.TopRightY, pageSize);
                            tempquad.RightBottom = CDtPDFModelCommon.ConvertToWPFPoint(quad.DQuad.BottomRightX, quad.DQuad.BottomRightY, pageSize);
                            tempquad.LeftBottom = CDtPDFModelCommon.ConvertToWPFPoint(quad.DQuad.BottomLeftX, quad.DQuad.BottomLeftY, pageSize);

                            // 対象リストに格納
                            this.QuadList.Add(tempquad);
                        }
                    }
                
                }

            }
            catch (CIwAPIException exc)
            {
                // The shared helper logs and rethrows the inner exception when there is one.
                supportCPDFLAPIException(exc);
            }
            catch (Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 注釈IDの再取得が必要かチェックし設定する
        /// </summary>
        /// <param name="i_accessPdf">PDFアクセスインスタンス</param>
        /// <returns>値が更新された場合は真 更新されない場合は偽</returns>
        public bool UpdateAnnotationID(CDtAccessPDF i_accessPdf)
        {
            // true only when the stored ID was actually replaced by a parent's ID.
            var result = false;
            try
            {
                if (i_accessPdf == null)
                {
                    throw new ArgumentNullException("i_accessPdf");
                }

                // Items that resolved during construction skip all document access and return
                // false.
                if (this.m_isNeedRegetAnnotationID)
                {
                    CIwDALVINIADocument dalviniaDocument = null;
                    // int.MinValue and retainPage false mean no page is held yet, so finally
                    // releases only a page that AcquirePage really returned.
                    int targetPage = int.MinValue;
                    bool retainPage = false;

                    try
                    {
                        dalviniaDocument = i_accessPdf.GetPDFDocumentInstance() as CIwDALVINIADocument;
                        targetPage = i_accessPdf.ConvertToDocumentNumber(this.PageIndex);
                        var dalviniaPage = dalviniaDocument.AcquirePage(targetPage);
                        // Set only after AcquirePage succeeds, so the finally block releases
                        // exactly the acquired page, once.
                        retainPage = true;

                        var target = dalviniaPage.GetAnnotationByID(this.AnnotationID);
                        var popupAnnotation = target as CIwDALVINIAPopupAnnotation;
                        if (popupAnnotation != null)
                        {
                            var parentAnn = popupAnnotation.GetParent();
                            if (parentAnn != null)
                            {
                                var parentAnnID = parentAnn.GetAnnotationID();
                                // If the popup's parent has the same ID as the stored one, the
                                // flag stays set and a later call tries again.
                                if (parentAnnID != this.AnnotationID)
                                {
                                    this.AnnotationID = parentAnnID;
                                    this.m_isNeedRegetAnnotationID = false;
                                    result = true;
                                }
                            }
                        }
                        else if(target != null)
                        {
                            // A non-popup hit clears the flag and keeps the ID; a null target
                            // leaves the flag set and returns false.
                            this.m_isNeedRegetAnnotationID = false;
                        }
                    }
                    catch (CIwAPIException exc)
                    {
                        supportCPDFLAPIException(exc);
                    }
                    finally
                    {
                        if (retainPage)
                        {
                            dalviniaDocument.ReleasePage(targetPage);
                            retainPage = false;
                        }
                    }
                }
            }
            catch(CIwAPIException exc)
            {
                supportCPDFLAPIException(exc);
            }
            return result;
        }

        /// <summary>
        /// このインスタンスを、メソッドへの指定で指定した別のオブジェクトと比較し、2 つのインスタンスが等しいかどうかを判断します。
        /// </summary>
        /// <param name="obj">このインスタンスと比較する Object </param>
        /// <returns>等しい場合は true。それ以外の場合は false </returns>
        public override bool Equals(object obj)
        {
            var result = false;
            var other = obj as CDtPDFUndoRedoUpdateItem;
            if (other != null)
            {
                if ((other.AnnotationID == this.AnnotationID) && (other.PageIndex == this.PageIndex))
                {
                    // Two items with null QuadList are equal on ID and page alone; one null and
                    // one non-null list never match.
                    if ((other.QuadList == null) && (this.QuadList == null))
                    {
                        result = true;
                    }
                    else if ((other.QuadList != null) && (this.QuadList != null) && (other.QuadList.Count == this.QuadList.Count))
                    {
                        result = true;
                        for(int index = 0; index < this.QuadList.Count; ++index)
                        {
                            // Quads are compared pairwise by position with CDtQuad.Equals, so the
                            // same quads in another order are not equal.
                            if (!other.QuadList[index].Equals(this.QuadList[index]))
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// このインスタンスのハッシュコードを返します。
        /// </summary>
        /// <returns>32 ビットの符号付き整数ハッシュコード</returns>
        public override int GetHashCode()
        {
            return this.AnnotationID.GetHashCode()
                ^ this.PageIndex.GetHashCode()
                ^ (this.QuadList != null ? this.QuadList.GetHashCode() : 0);
        }

        public override string ToString()
        {
            var result = new StringBuilder();
            result.AppendFormat(CultureInfo.CurrentCulture, "AnnotationID: {0}", this.AnnotationID);
            result.AppendFormat(CultureInfo.CurrentCulture, ", PageIndex: {0}", this.PageIndex);
            // QuadList is formatted with its own ToString, so the text shows the list object
            // rather than each quad.
            result.AppendFormat(CultureInfo.CurrentCulture, ", QuadList: {0}", this.QuadList);
            return result.ToString();
        }
        #endregion

        #region private static メソッド
        /// <summary>
        /// CPDFLのAPIが例外を吐き出した場合の最終サポート処理を実施する
        /// </summary>
        /// <param name="e_wrapper">ラップした例外</param>
        private static void supportCPDFLAPIException(Exception e_wrapper)
        {
            CDtDefines.LOGGER.LogErrorException(e_wrapper);
            // The inner exception is thrown when present, otherwise the wrapper itself, after
            // logging the wrapper.
            throw e_wrapper.InnerException != null ? e_wrapper.InnerException : e_wrapper;
        }
        #endregion
    }
}
