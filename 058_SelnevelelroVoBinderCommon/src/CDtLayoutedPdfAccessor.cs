using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows;

using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// データアクセス(整形PDF)
    /// </summary>
    public class CDtLayoutedPdfAccessor : IDtPdfAccessor
    {
        /// <summary>
        /// As with the original-PDF accessor, this model data is the only state, and every member
        /// goes through its output interface.
        /// </summary>
        private CDtPDFModelData m_pdfModelData;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_data">PDFモデルデータ</param>
        public CDtLayoutedPdfAccessor(CDtPDFModelData i_data)
        {
            m_pdfModelData = i_data;
        }
        /// <summary>
        /// ページ数取得
        /// </summary>
        /// <returns>ページ数</returns>
        public int GetPageCount()
        {
            return m_pdfModelData.PdfModel.GetPdfOutputIF().GetPageCount();
        }
        /// <summary>
        /// ページ画像取得
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_pageDrawingInfo">作図情報</param>
        /// <returns>ページ画像</returns>
        public MemoryStream GetPageImage(int i_pageIndex, CIwDrawingInfo i_pageDrawingInfo)
        {
            // This overload of the output interface takes no warning out-parameter, unlike the
            // basic-interface call in the original-PDF accessor.
            return m_pdfModelData.PdfModel.GetPdfOutputIF().GetPageImage(i_pageIndex, i_pageDrawingInfo);
        }
        /// <summary>
        /// 注釈情報の有無を取得
        /// </summary>
        /// <returns>有(TRUE)/無(FALSE)</returns>
        public Boolean HasAnnotaions()
        {
            // Annotation presence is answered by Contains() with no argument. The basic-interface
            // call takes an argument here.
            return m_pdfModelData.PdfModel.GetPdfOutputIF().Contains();
        }
        /// <summary>
        /// 注釈情報のテキストリストを取得
        /// </summary>
        /// <returns>注釈情報のテキストリスト</returns>
        public StringCollection GetAnnotationTextList()
        {
            return m_pdfModelData.PdfModel.GetPdfOutputIF().GetTextList();
        }
        /// <summary>
        /// ファイル情報の設定
        /// </summary>
        /// <param name="i_infoKey">設定キー</param>
        /// <param name="i_infoValue">設定値</param>
        public void SetInfo(String i_infoKey, String i_infoValue)
        {
            m_pdfModelData.PdfModel.GetPdfOutputIF().SetInfo(i_infoKey, i_infoValue);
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
            m_pdfModelData.PdfModel.GetPdfOutputIF().CreateEncryption(i_encryptionLevel, i_userPassword, i_ownerPassword, i_permissionValue);
        }
        /// <summary>
        /// ファイルに保存
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_saveSettings">保存オプション</param>
        /// <param name="i_imageCompressionSettings">画像圧縮設定</param>
        public void Save(String i_filePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings)
        {
            // The output interface names this Save, where the basic interface names it FileSave.
            // The arguments are passed the same way.
            m_pdfModelData.PdfModel.GetPdfOutputIF().Save(i_filePath, i_saveSettings, i_imageCompressionSettings);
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
            m_pdfModelData.PdfModel.GetPdfOutputIF().ExportPDFA(i_filePath, i_saveSettings, i_imageCompressionSettings, i_pdfAVersion);
        }
        /// <summary>
        /// ページサイズ取得(単位：ポイント)
        /// </summary>
        /// <param name="i_pageIndex">ページ番号(0base)</param>
        /// <returns>ページサイズ</returns>
        public Size GetPageSizePt(int i_pageIndex)
        {
            return m_pdfModelData.PdfModel.GetPdfOutputIF().GetPageSizePt(i_pageIndex);
        }
        /// <summary>
        /// 画像ページ判定
        /// </summary>
        /// <param name="i_pageIndexList">ページインデックスリスト</param>
        /// <returns>全てがスキャンした可能性のある画像ファイル(TRUE)/それ以外(FALSE)</returns>
        public bool IsImagePage(System.Collections.Generic.IList<int> i_pageIndexList)
        {
            // Always false whatever the list holds, including null or empty, so a laid-out PDF is
            // never reported as scanned image pages.
            return false;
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
        public System.Tuple<Int64, Int64> CreateBatesNumber(DocumentModel.Common.BatesNumber.CDtBatesNumberHeaderFooterSettings i_headerFooterSettings, Int64 i_baseStartNumber, String i_documentName)
        {
            // Bates numbering is not offered for a laid-out PDF. Every call throws
            // NotSupportedException, so callers must use the original-PDF accessor for it.
            throw new NotSupportedException("本メソッドは使用できません");
        }
        /// <summary>
        /// ページ色取得
        /// </summary>
        /// <param name="i_pageIndex">ページ番号(0base)</param>
        /// <param name="i_controlValue">制御値</param>
        /// <returns>ページ色</returns>
        public IwColorType GetColorType(int i_pageIndex, IwControlFlags i_controlValue)
        {
            // Read directly from the output interface. The original-PDF accessor goes through a
            // separate page-data interface.
            return m_pdfModelData.PdfModel.GetPdfOutputIF().GetColorType(i_pageIndex, i_controlValue);
        }
    }
}
