using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows;

using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// データアクセス(原本PDF)
    /// </summary>
    public class CDtManuscriptPdfAccessor : IDtPdfAccessor
    {
        /// <summary>
        /// All members read through this model data and the accessor keeps no other state, so each
        /// call reflects the model as it is at that moment.
        /// </summary>
        private CDtPDFModelData m_pdfModelData;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_data">PDFモデルデータ</param>
        public CDtManuscriptPdfAccessor(CDtPDFModelData i_data)
        {
            m_pdfModelData = i_data;
        }
        /// <summary>
        /// ページ数取得
        /// </summary>
        /// <returns>ページ数</returns>
        public int GetPageCount()
        {
            // The original PDF is read through the basic interface. The laid-out accessor reads
            // the same model through the output interface instead.
            return m_pdfModelData.PdfModel.GetPdfBasicIF().GetPageCount();
        }
        /// <summary>
        /// ページ画像取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_pageDrawingInfo">作図情報</param>
        /// <returns>ページ画像</returns>
        public MemoryStream GetPageImage(int i_pageIndex, CIwDrawingInfo i_pageDrawingInfo)
        {
            DtPdfPageImageWarning warning = DtPdfPageImageWarning.None;
            // The rendering warning is received into a local and then dropped, so callers of this
            // accessor never see it. The None set above is passed in and may be replaced by the call.
            return m_pdfModelData.PdfModel.GetPdfBasicIF().GetPageImage(i_pageIndex, i_pageDrawingInfo, ref warning);
        }
        /// <summary>
        /// 注釈情報の有無を取得
        /// </summary>
        /// <returns>有(TRUE)/無(FALSE)</returns>
        public Boolean HasAnnotaions()
        {
            return m_pdfModelData.PdfModel.GetPdfBasicIF().HasAnnotations(null);
        }
        /// <summary>
        /// 注釈情報のテキストリストを取得
        /// </summary>
        /// <returns>注釈情報のテキストリスト</returns>
        public StringCollection GetAnnotationTextList()
        {
            return m_pdfModelData.PdfModel.GetPdfBasicIF().GetTextList();
        }
        /// <summary>
        /// ファイル情報の設定
        /// </summary>
        /// <param name="i_infoKey">設定キー</param>
        /// <param name="i_infoValue">設定値</param>
        public void SetInfo(String i_infoKey, String i_infoValue)
        {
            m_pdfModelData.PdfModel.GetPdfBasicIF().SetInfo(i_infoKey, i_infoValue);
        }
        /// <summary>
        /// 暗号化の設定
        /// </summary>
        /// <param name="i_encryptionLevel">暗号化レベル</param>
        /// <param name="i_userPassword">ユーザパスワード</param>
        /// <param name="i_ownerPassword">オーナパスワード</param>
        /// <param name="i_permissionValue">権限値</param>
        public void CreateEncryption(IwEncryptionLevel i_encryptionLevel, String i_userPassword, String i_ownerPassword, IwPermissionFlag i_permissionValue)
        {
            m_pdfModelData.PdfModel.GetPdfBasicIF().CreateEncryption(i_encryptionLevel, i_userPassword, i_ownerPassword, i_permissionValue);
        }
        /// <summary>
        /// ファイルに保存
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_saveSettings">保存オプション</param>
        /// <param name="i_imageCompressionSettings">画像圧縮設定</param>
        public void Save(String i_filePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings)
        {
            m_pdfModelData.PdfModel.GetPdfBasicIF().FileSave(i_filePath, i_saveSettings, i_imageCompressionSettings);
        }
        /// <summary>
        /// ファイルにPDF/A出力
        /// </summary>
        /// <param name="i_filePath">出力先</param>
        /// <param name="i_saveSettings">保存時オプション</param>
        /// <param name="i_imageCompressionSettings">画像圧縮設定</param>
        /// <param name="i_pdfAVersion">PDF/Aバージョン</param>
        public void ExportPDFA(string i_filePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings, IwPdfAVersion i_pdfAVersion)
        {
            m_pdfModelData.PdfModel.GetPdfBasicIF().ExportPDFA(i_filePath, i_saveSettings, i_imageCompressionSettings, i_pdfAVersion);
        }
        /// <summary>
        /// ページサイズ取得(単位：ポイント)
        /// </summary>
        /// <param name="i_pageIndex">ページ番号(0base)</param>
        /// <returns>ページサイズ</returns>
        public Size GetPageSizePt(int i_pageIndex)
        {
            return m_pdfModelData.PdfModel.GetPdfBasicIF().GetPageSizePt(i_pageIndex);
        }
        /// <summary>
        /// 画像ページ判定
        /// </summary>
        /// <param name="i_pageIndexList">ページインデックスリスト</param>
        /// <returns>全てがスキャンした可能性のある画像ファイル(TRUE)/それ以外(FALSE)</returns>
        public bool IsImagePage(System.Collections.Generic.IList<int> i_pageIndexList)
        {
            // The whole index list goes to the basic interface in one call, and the result covers
            // every listed page together.
            return m_pdfModelData.PdfModel.GetPdfBasicIF().IsImagePage(i_pageIndexList);
        }
        /// <summary>
        /// ページ番号の追加
        /// </summary>
        /// <param name="i_headerFooterSettings">ヘッダ・フッタ情報</param>
        /// <param name="i_baseStartNumber">開始番号</param>
        /// <param name="i_documentName">文書名</param>
        /// <returns>
        /// TupleのItem1 : 開始番号サフィックス文字列
        /// Tupleのitem2 : 最終番号サフィックス文字列
        /// </returns>
        public System.Tuple<Int64, Int64> CreateBatesNumber(CDtBatesNumberHeaderFooterSettings i_headerFooterSettings, Int64 i_baseStartNumber, String i_documentName)
        {
            // Bates numbering has its own interface on the model. The basic interface is not used
            // for it.
            CDtPdfBatesNumberIF pdfObject = m_pdfModelData.PdfModel.GetPdfBatesNumberIF();
            CDtPDFCreateBatesNumberResult result = pdfObject.CreateBatesNumber(i_headerFooterSettings, i_baseStartNumber, i_documentName);
            // Only the start and end numbers of the result are kept, as Item1 and Item2, and any
            // other data in the result is dropped.
            return new System.Tuple<Int64, Int64>(result.StartBatesNumber, result.EndBatesNumber);
        }
        /// <summary>
        /// ページ色取得
        /// </summary>
        /// <param name="i_pageIndex">ページ番号(0base)</param>
        /// <param name="i_controlValue">制御値</param>
        /// <returns>ページ色</returns>
        public IwColorType GetColorType(int i_pageIndex, IwControlFlags i_controlValue)
        {
            // Color type comes from the page-data interface, not from the basic interface used by
            // the other members.
            return m_pdfModelData.PdfModel.GetPdfPageDataIF().GetColorType(i_pageIndex, i_controlValue);
        }
    }
}
