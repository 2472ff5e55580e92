/*
 * JPEG export settings on top of the image-file settings: a quality level with public bounds
 * MIN_QUALITY_LEVEL of 1 and MAX_QUALITY_LEVEL of 100, and a flag for deleting produced files when
 * conversion is interrupted.
 */
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Jpeg出力設定クラス
    /// </summary>
    public class CDtExportJpegSettings : CDtExportImageFileSettings
    {
        /// <summary>
        /// 画質レベル最小値定数
        /// </summary>
        public const int MIN_QUALITY_LEVEL = 1;

        /// <summary>
        /// 画質レベル最大値定数
        /// </summary>
        public const int MAX_QUALITY_LEVEL = 100;

        /// <summary>
        /// Jpeg画質レベルプロパティ
        /// </summary>
        public int QualityLevel { get; set; }

        /// <summary>
        /// 変換中断時の生成ファイル削除設定プロパティ
        /// </summary>
        public bool IsClearFilesAtInterruption { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtExportJpegSettings() : base()
        {
            // The setter stores any int without checking it against the constants, and the default
            // is 0.
            QualityLevel = 0;
            IsClearFilesAtInterruption = false;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // Base fields come first, including colour mode, resolution and annotation flag from
            // the image settings.
            StringBuilder s = new StringBuilder();
            s.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            s.AppendFormat(CultureInfo.CurrentCulture, ", QualityLevel: {0}", QualityLevel);
            s.AppendFormat(CultureInfo.CurrentCulture, ", IsClearFilesAtInterruption: {0}", IsClearFilesAtInterruption);
            return s.ToString();
        }
    }
}
