/*
 * TIFF export settings, adding a compression format to the image-file export settings.
 */
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Tiff出力設定クラス
    /// </summary>
    public class CDtExportTiffSettings : CDtExportImageFileSettings
    {
        /// <summary>
        /// 圧縮形式プロパティ
        /// </summary>
        public DtTiffCopmpressionFormat CompressionFormat { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtExportTiffSettings() : base()
        {
            // Compression starts at DtTiffCopmpressionFormat.None until a caller picks a format.
            CompressionFormat = DtTiffCopmpressionFormat.None;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // The base text already holds the image settings, so only the compression format is
            // appended.
            StringBuilder s = new StringBuilder();
            s.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            s.AppendFormat(CultureInfo.CurrentCulture, ", CompressionFormat: {0}", CompressionFormat);
            return s.ToString();
        }
    }
}
