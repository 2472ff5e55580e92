/*
 * PDF export settings on top of the base export settings: a PDF creation settings object, an
 * image-PDF creation settings object, and a flag for extracting annotation information.
 */
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDF出力設定クラス
    /// </summary>
    public class CDtExportPdfSettings : CDtExportFileSettings
    {
        /// <summary>
        /// PDF生成設定プロパティ
        /// </summary>
        public CDtPdfCreationSettings PdfCreationSettings { get; set; }

        /// <summary>
        /// 画像PDF生成設定プロパティ
        /// </summary>
        public CDtImagePdfCreationSettings ImagePdfCreationSettings { get; set; }

        /// <summary>
        /// 注釈情報取得指定プロパティ
        /// </summary>
        public bool IsExtractAnnotationInformation { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtExportPdfSettings()
        {
            //処理なし
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // The default constructor leaves both settings objects null, and null prints as empty
            // here; the base text comes first without a label.
            return string.Format(CultureInfo.CurrentCulture, "{0} PdfCreationSettings: {1} ImagePdfCreationSettings: {2} IsExtractAnnotationInformation: {3}",
                base.ToString(), PdfCreationSettings, ImagePdfCreationSettings, IsExtractAnnotationInformation);
        }
    }
}
