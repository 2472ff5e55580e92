using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Desktop文書モデルアクセス用インターフェース (CDtDesktopDocumentModelWrapperCreator が生成する)
    /// </summary>
    public interface IDtDesktopDocumentModelWrapper : IDisposable
    {
        /// <summary>PDFファイルのパス(フルパス)</summary>
        string DocumentFilePath { get; set; }

        /// <summary>ドキュメントの形式</summary>
        DtDocumentType DocumentType { get; }

        /// <summary>開いているかどうか</summary>
        bool IsOpen { get; }

        /// <summary>注釈を含むかどうか</summary>
        bool ContainsAnnotation { get; }

        /// <summary>Reader拡張機能を持つかどうか</summary>
        bool HasPdfReaderExtension { get; }

        /// <summary>PDF/A準拠かどうか</summary>
        bool IsCompliantWithPdfA { get; }

        /// <summary>PieceInfoの変換が必要かどうか</summary>
        bool IsNeedPieceInfoConversion { get; }

        /// <summary>オープン状態</summary>
        CDtOpenState OpenState { get; }

        /// <summary>開く</summary>
        void Open();

        /// <summary>プレビュー用に開く</summary>
        void OpenForPreview();

        /// <summary>閉める</summary>
        void Close();

        /// <summary>名前を付けて保存する</summary>
        void SaveAs(string i_saveFilePath, DtSaveMode i_saveMode);

        /// <summary>総ページ数を取得する</summary>
        int GetTotalPage();

        /// <summary>ドキュメントの注釈テキスト一覧を取得する</summary>
        StringCollection GetAnnotationTextList();

        /// <summary>ページの注釈テキスト一覧を取得する</summary>
        StringCollection GetAnnotationTextList(int i_pageIndex);

        /// <summary>サムネイルセットを取得する</summary>
        CDtPDFThumbnailSet GetPDFThumbnailSet(int i_pageIndex, DtThumbnailSetType i_thumbnailSetType);

        /// <summary>Reader拡張機能を削除する</summary>
        void RemoveReaderExtension();

        /// <summary>PDF/A情報を削除する</summary>
        void RemovePDFAInfo();

        /// <summary>ページ順を反転する</summary>
        CDtChangeResultSet ReversalPages();

        /// <summary>指定ページを回転する</summary>
        CDtChangeResultSet RotatePages(IList<int> i_rotatePageIndexList, DtRotateAngle i_angle);

        /// <summary>指定ページをファイルに出力する</summary>
        void ExportFile(string i_destinationFileName, IList<int> i_targetPageIndexList);

        /// <summary>ページに署名があるかどうか</summary>
        bool HasSignatures(int i_pageIndex);

        /// <summary>ページに注釈があるかどうか</summary>
        bool HasAnnotations(int i_pageIndex);

        /// <summary>証明済み文書かどうか</summary>
        bool IsPdfCertifiedDocument();

        /// <summary>指定ページがサポート可能なページサイズかどうか</summary>
        bool IsSupportablePageSize(IList<int> i_pageIndexList);
    }
}
