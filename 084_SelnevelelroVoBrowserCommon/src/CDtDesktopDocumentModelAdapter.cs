/*
 * Gives callers a desktop document model through the IDtDesktopDocumentModelWrapper interface by
 * holding one CDtDesktopDocumentModelWrapper and forwarding every property and method to it
 * unchanged. The adapter keeps no state of its own, so open state, file path, flags and page data
 * all live in the wrapper. Any call order the wrapper needs, such as opening before reading pages,
 * applies here too, because nothing is checked or caught in between. Subclasses reach the
 * wrapper's lock object and underlying model through the protected LockObject and Source
 * properties. They can also replace the open and page-image behaviour through the virtual
 * overloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Desktop文書モデルアクセス用クラス
    /// </summary>
    public class CDtDesktopDocumentModelAdapter : IDtDesktopDocumentModelWrapper
    {
        #region Private変数

        /// <summary>Desktop文書モデルアクセス用クラス</summary>
        private CDtDesktopDocumentModelWrapper m_wrapper;

        #endregion Private変数

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected internal CDtDesktopDocumentModelAdapter()
        {
            // The wrapper is created once here and never replaced, so every member below,
            // including the protected LockObject and Source, refers to this same instance for the
            // adapter's whole lifetime. The protected internal constructor limits creation to this
            // assembly or to subclasses.
            m_wrapper = new CDtDesktopDocumentModelWrapper();
        }

        #endregion コンストラクタ

        /// <summary>
        /// オブジェクトのロック
        /// </summary>
        protected object LockObject { get { return m_wrapper.LockObject; } }

        /// <summary>
        /// DTデスクトップ文書モデルDLL(Selnevel.elroVo.DocumentModel.dll)へのアクセスは必ずインターフェース経由で行うため
        /// 公開しない
        /// </summary>
        protected CDtDesktopDocumentModel Source { get { return m_wrapper.Source; } }

        /// <summary>
        /// PDFファイルのパス(フルパス)を取得/設定します。
        /// </summary>
        public string DocumentFilePath { get { return m_wrapper.DocumentFilePath; } set { m_wrapper.DocumentFilePath = value; } }

        /// <summary>
        /// ドキュメントの形式を取得する
        /// </summary>
        public DtDocumentType DocumentType { get { return m_wrapper.DocumentType; } }

        /// <summary>
        /// Pdfを開いているかどうかを取得する
        /// </summary>
        public bool IsOpen { get { return m_wrapper.IsOpen; } }

        /// <summary>
        /// アノテーションが含まれているかどうかを取得する
        /// </summary>
        public bool ContainsAnnotation { get { return m_wrapper.ContainsAnnotation; } }

        /// <summary>
        /// Readerの機能拡張がされているかを取得する
        /// </summary>
        public bool HasPdfReaderExtension { get { return m_wrapper.HasPdfReaderExtension; } }

        /// <summary>
        /// PDF/A準拠かどうかを取得する
        /// </summary>
        public bool IsCompliantWithPdfA { get { return m_wrapper.IsCompliantWithPdfA; } }

        /// <summary>
        /// 付箋貼りつけ情報PDFアノテーション変換が必要なPDFかを取得する
        /// </summary>
        public bool IsNeedPieceInfoConversion { get { return m_wrapper.IsNeedPieceInfoConversion; } }

        /// <summary>
        /// i2係数等の情報の整合性を判定した状態を取得する
        /// </summary>
        public CDtOpenState OpenState { get { return m_wrapper.OpenState; } }

        /// <summary>
        /// 開く
        /// </summary>
        public virtual void Open()
        {
            // Open and its overloads are virtual so a subclass can add work around the wrapper's
            // open. An override that skips the base call leaves the wrapper, and so IsOpen and
            // OpenState, unchanged.
            m_wrapper.Open();
        }

        /// <summary>
        /// 開く
        /// </summary>
        /// <param name="i_password">PDFパスワード</param>
        public virtual void Open(string i_password)
        {
            // The password is handed over as given; no null or empty check is done at this level.
            m_wrapper.Open(i_password);
        }

        /// <summary>
        /// 開く
        /// </summary>
        /// <param name="i_documentFilePath">開くファイルのパス</param>
        /// <param name="i_password">PDFパスワード</param>
        public virtual void Open(string i_documentFilePath, string i_password)
        {
            // The path and password go to the wrapper together in one call; the adapter does not
            // set DocumentFilePath itself.
            m_wrapper.Open(i_documentFilePath, i_password);
        }

        /// <summary>
        /// プレビュー用に開く
        /// </summary>
        public virtual void OpenForPreview()
        {
            // Kept as a separate virtual entry point so preview opening can be overridden
            // independently of the normal Open overloads.
            m_wrapper.OpenForPreview();
        }

        /// <summary>
        /// 閉める
        /// </summary>
        public void Close()
        {
            // Close, Save and the other non-virtual members are fixed pass-throughs; a subclass
            // can hide them with new but cannot override them.
            m_wrapper.Close();
        }

        /// <summary>
        /// 保存する
        /// </summary>
        /// <param name="i_saveMode">保存モード(既存ファイルへの保存は必ず直接保存)</param>
        public void Save(DtSaveMode i_saveMode)
        {
            // The save mode travels unchanged. The adapter neither checks IsOpen nor catches
            // failures, so any exception from the wrapper reaches the caller.
            m_wrapper.Save(i_saveMode);
        }

        /// <summary>
        /// 指定したパスに保存する
        /// </summary>
        /// <param name="i_saveFilePath">新規PDFファイルパス(フルパス)</param>
        /// <param name="i_saveMode">保存モード</param>
        public void SaveAs(string i_saveFilePath, DtSaveMode i_saveMode)
        {
            // The target path is passed as given; resolving or validating it is left to the
            // wrapper.
            m_wrapper.SaveAs(i_saveFilePath, i_saveMode);
        }

        /// <summary>
        /// 指定ページのページ画像を取得する
        /// </summary>
        /// <param name="i_pageNumber">取得するページの番号</param>
        /// <param name="i_zoomValue">ズーム率をパーセントで指定します</param>
        /// <param name="o_imageWarning">取得した画像が警告対象だったかどうかを保持した列挙型</param>
        /// <exception cref="PDFAccessWrapper.PDFExceptionWrapper">バッファからのPDFページ画像ファイル出力に失敗した場合発生します</exception>
        /// <returns>ページ画像(BitmapSource)</returns>
        public virtual BitmapSource GetPageImage(int i_pageNumber, int i_zoomValue, ref DtPageImageWarning o_imageWarning)
        {
            // o_imageWarning is passed by ref, so whatever the wrapper writes into it lands
            // directly in the caller's variable, and the caller's initial value is visible to the
            // wrapper. This method takes a page number, while the annotation, thumbnail and
            // signature methods take a page index; the adapter converts neither.
            return m_wrapper.GetPageImage(i_pageNumber, i_zoomValue, ref o_imageWarning);
        }

        /// <summary>
        /// DocumentModelから付箋プレビュー用のPDFページ情報を取得する
        /// </summary>
        /// <param name="i_pageNumber">取得するページの番号</param>
        /// <param name="i_zoom">ページ拡大率</param>
        /// <returns>付箋プレビュー用ページ情報</returns>
        public CDtStickyNotePagePreviewImageData GetStickyNotePreviewPageImage(int i_pageNumber, int i_zoom)
        {
            // Returns the wrapper's object as is; the adapter keeps no copy or cache of preview
            // data.
            return m_wrapper.GetStickyNotePreviewPageImage(i_pageNumber, i_zoom);
        }

        /// <summary>
        /// DocumentModelから付箋プレビュー用のページ情報を取得する
        /// <param name="i_pageNumber">取得するページの番号</param>
        /// </summary>
        /// <returns>付箋プレビュー用ページ情報</returns>
        public CDtStickyNotePagePreviewImageData GetStickyNotePreviewPageData(int i_pageNumber)
        {
            // Same result type as GetStickyNotePreviewPageImage but without a zoom argument; both
            // calls go straight to the wrapper.
            return m_wrapper.GetStickyNotePreviewPageData(i_pageNumber);
        }

        /// <summary>
        /// PDF文書内に付箋貼りつけ機能の別ファイルｊｐｇ等を含むかどうかを取得する
        /// </summary>
        /// <returns>付箋貼りつけ機能の別ファイルｊｐｇ等を含むかどうか</returns>
        public bool ExistOutsideStickyNoteInDocument()
        {
            return m_wrapper.ExistOutsideStickyNoteInDocument();
        }

        /// <summary>
        /// 総ページ数を取得する
        /// </summary>
        /// <exception cref="PDFAccessWrapper.PDFExceptionWrapper">総ページ数の取得に失敗した場合発生します</exception>
        /// <returns>総ページ数</returns>
        public int GetTotalPage()
        {
            // The documented PDFExceptionWrapper is not caught here, so callers of the adapter
            // must handle it themselves.
            return m_wrapper.GetTotalPage();
        }

        /// <summary>
        /// 全ページ情報リスト(Documentサイズ)を取得する
        /// </summary>
        /// <param name="i_zoomValue">ズーム率</param>
        /// <returns>全ページ情報(Documentサイズ)</returns>
        public IList<Size> GetAllPageSize(int i_zoomValue)
        {
            // The zoom value is passed through untouched; the sizes in the returned list are
            // whatever the wrapper computes for that zoom.
            return m_wrapper.GetAllPageSize(i_zoomValue);
        }

        /// <summary>
        /// PDF文書内に含まれるアノテーションの文字情報をリスト化して返す
        /// </summary>
        /// <exception cref="PDFAccessWrapper.PDFExceptionWrapper">文字情報の取得に失敗した場合発生します</exception>
        /// <returns>PDF文書内に含まれるアノテーションの文字情報</returns>
        public StringCollection GetAnnotationTextList()
        {
            return m_wrapper.GetAnnotationTextList();
        }

        /// <summary>
        /// 指定ページに含まれるアノテーションに含まれる文字情報をリスト化して返す
        /// </summary>
        /// <param name="i_pageIndex">対象ページを示すインデックス</param>
        /// <exception cref="PDFAccessWrapper.PDFExceptionWrapper">文字情報の取得に失敗した場合</exception>
        /// <exception cref="ArgumentOutOfRangeException">引数に不正な値が指定された場合</exception>
        /// <returns>指定ページに含まれるアノテーションに含まれる文字情報</returns>
        public StringCollection GetAnnotationTextList(int i_pageIndex)
        {
            // The parameterless overload covers the whole document and this one a single page. An
            // out-of-range index surfaces as the wrapper's ArgumentOutOfRangeException, since
            // nothing here catches it.
            return m_wrapper.GetAnnotationTextList(i_pageIndex);
        }

        /// <summary>
        /// PDF文書の指定ページのサムネイルを取得する
        /// </summary>
        /// <param name="i_pageIndex">対象ページのインデックス</param>
        /// <param name="i_thumbnailSetType">取得するサムネイルの対象バージョン</param>
        /// <exception cref="ArgumentOutOfRangeException">引数が不正な場合</exception>
        /// <exception cref="PDFAccessWrapper.PDFExceptionWrapper">PDF操作関数で異常が発生した場合</exception>
        /// <returns>指定したページ・バージョンのサムネイルイメージ</returns>
        public CDtPDFThumbnailSet GetPDFThumbnailSet(int i_pageIndex, DtThumbnailSetType i_thumbnailSetType)
        {
            // Which thumbnail version comes back is chosen by the caller through
            // i_thumbnailSetType; the adapter adds no default or fallback.
            return m_wrapper.GetPDFThumbnailSet(i_pageIndex, i_thumbnailSetType);
        }

        /// <summary>
        /// PDFのページ移動を行う
        /// </summary>
        /// <param name="i_sourcePageIndexList">移動するページの移動元のインデックスリスト</param>
        /// <param name="i_toPageIndex">移動先のインデックス</param>
        /// <returns>変更情報</returns>
        public CDtChangeResultSet MovePages(IList<int> i_sourcePageIndexList, int i_toPageIndex)
        {
            // MovePages, DeletePages, RotatePages and ReversalPages each return the wrapper's
            // change result set unchanged. Callers therefore read what changed from that object
            // rather than from the adapter.
            return m_wrapper.MovePages(i_sourcePageIndexList, i_toPageIndex);
        }

        /// <summary>
        /// ページ削除要求
        /// </summary>
        /// <param name="i_deletePageIndexList">削除対象ページインデックスリスト</param>
        /// <returns>変更情報</returns>
        public CDtChangeResultSet DeletePages(IList<int> i_deletePageIndexList)
        {
            // The list reference itself is handed on; the adapter does not copy, sort or
            // de-duplicate the indexes.
            return m_wrapper.DeletePages(i_deletePageIndexList);
        }

        /// <summary>
        /// 拡張情報を削除する　※現状はMS PDF拡張または、Reader拡張を想定
        /// </summary>
        public void RemoveReaderExtension()
        {
            m_wrapper.RemoveReaderExtension();
        }

        /// <summary>
        /// PDFA情報の削除
        /// </summary>
        public void RemovePDFAInfo()
        {
            // Like RemoveReaderExtension, this edits the wrapped document and returns nothing.
            // Flags such as IsCompliantWithPdfA and HasPdfReaderExtension are read back from the
            // wrapper afterwards, not updated here.
            m_wrapper.RemovePDFAInfo();
        }

        /// <summary>
        /// 付箋貼りつけ情報をアノテーション化して追加する
        /// </summary>
        /// <exception cref="PDFAccessWrapper.PDFExceptionWrapper">
        /// 文字列アノテーションの作成に失敗した場合や、画像アノテーションの作成に失敗した場合発生します。
        /// </exception>
        /// <param name="i_authorName">ユーザ名</param>
        /// <param name="i_convertTextExceptionHandler">テキストの変換に失敗した場合のハンドラ</param>
        /// <param name="i_convertImageExceptionHandler">画像の変換に失敗した場合のハンドラ</param>
        public DtConvertPieceInfoResult ConvertPieceInfoToPDFAnnotation(string i_authorName, CreateTextExceptionHandler i_convertTextExceptionHandler, ExportImageExceptionHandler i_convertImageExceptionHandler)
        {
            // Both handler delegates are passed on, so conversion failures are reported through
            // them by the wrapper; the adapter itself installs no handler.
            return m_wrapper.ConvertPieceInfoToPDFAnnotation(i_authorName, i_convertTextExceptionHandler, i_convertImageExceptionHandler);
        }

        /// <summary>
        /// ページ回転
        /// </summary>
        /// <param name="i_rotatePageIndexList">回転対象ページ</param>
        /// <param name="i_angle">回転する角度</param>
        /// <returns>変更情報</returns>
        public CDtChangeResultSet RotatePages(IList<int> i_rotatePageIndexList, DtRotateAngle i_angle)
        {
            return m_wrapper.RotatePages(i_rotatePageIndexList, i_angle);
        }

        /// <summary>
        /// ページ逆転
        /// </summary>
        /// <returns>変更情報</returns>
        public CDtChangeResultSet ReversalPages()
        {
            return m_wrapper.ReversalPages();
        }

        /// <summary>
        /// 文書全体をファイルに保存する
        /// </summary>
        /// <param name="i_destinationFileName">保存先ファイル</param>
        public void ExportFile(string i_destinationFileName)
        {
            // This overload exports the whole document; the next one exports only the listed page
            // indexes.
            m_wrapper.ExportFile(i_destinationFileName);
        }

        /// <summary>
        /// 指定したページをファイルに保存する
        /// </summary>
        /// <param name="i_destinationFileName">保存先ファイル</param>
        /// <param name="i_targetPageIndexList">保存対象ページインデックスリスト</param>
        public void ExportFile(string i_destinationFileName, IList<int> i_targetPageIndexList)
        {
            m_wrapper.ExportFile(i_destinationFileName, i_targetPageIndexList);
        }

        /// <summary>
        /// 指定ページが署名アノテーションを含むか
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param> 
        /// <returns>判定結果</returns>
        public bool HasSignatures(int i_pageIndex)
        {
            // HasSignatures and HasAnnotations both take a page index and return the wrapper's
            // answer directly.
            return m_wrapper.HasSignatures(i_pageIndex);
        }

        /// <summary>
        /// 指定ページがアノテーションを含むか
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param> 
        /// <returns>判定結果</returns>
        public bool HasAnnotations(int i_pageIndex)
        {
            return m_wrapper.HasAnnotations(i_pageIndex);
        }


        /// <summary>
        /// PDFが認定済みかどうか判定
        /// </summary>
        /// <returns>判定結果</returns>
        public bool IsPdfCertifiedDocument()
        {
            return m_wrapper.IsPdfCertifiedDocument();
        }

        /// <summary>
        /// 指定ページの用紙サイズが対応可能かの判定
        /// </summary>
        public bool IsSupportablePageSize(IList<int> i_pageIndexList)
        {
            // The whole index list is handed over in one call, and a single bool comes back for
            // all of it.
            return m_wrapper.IsSupportablePageSize(i_pageIndexList);
        }


        /// <summary>
        /// 現在ページに対してのUndo
        /// </summary>
        public void UndoPage()
        {
            // UndoPage and RedoPage act on the wrapper's notion of the current page; the adapter
            // tracks no page or history of its own.
            m_wrapper.UndoPage();
        }


        /// <summary>
        /// 現在ページに対してのRedo
        /// </summary>
        public void RedoPage()
        {
            m_wrapper.RedoPage();
        }

        /// <summary>
        /// 作成されたDTドキュメントモデル(Selnevel.elroVo.DocumentModel.dll)のDisposeメソッドを呼ぶ
        /// </summary>
        public void Dispose()
        {
            // m_wrapper is not cleared here, so members called afterwards still go to the same
            // wrapper instance.
            m_wrapper.Dispose();
        }
    }
}
