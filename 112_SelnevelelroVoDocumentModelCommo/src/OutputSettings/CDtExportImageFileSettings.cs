/*
 * Settings for image-file export, adding colour mode, resolution and an annotation-drawing flag to
 * the base export settings; the Tiff and Jpeg export settings build on this class.
 */
using System;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// 画像ファイル出力設定クラス
    /// </summary>
    public class CDtExportImageFileSettings : CDtExportFileSettings
    {
        /// <summary>
        /// カラーモードプロパティ
        /// </summary>
        public DtImageColorMode ColorMode { get; set; }

        /// <summary>
        /// 解像度プロパティ
        /// </summary>
        public double Resolution { get; set; }

        /// <summary>
        /// 注釈描画フラグプロパティ
        /// </summary>
        public bool IsDrawAnnotation { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtExportImageFileSettings()
        {
            ColorMode = DtImageColorMode.Color;
            // The default is NaN, which compares unequal to every value including itself, so any
            // test for it must use double.IsNaN.
            Resolution = Double.NaN;
            IsDrawAnnotation = false;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // Appends the base text first and then each field after a comma, so subclasses that
            // call this get the whole chain of fields.
            StringBuilder s = new StringBuilder();
            s.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            s.AppendFormat(CultureInfo.CurrentCulture, ", ColorMode: {0}", ColorMode);
            s.AppendFormat(CultureInfo.CurrentCulture, ", Resolution: {0}", Resolution);
            s.AppendFormat(CultureInfo.CurrentCulture, ", IsDrawAnnotation: {0}", IsDrawAnnotation);
            return s.ToString();
        }
    }
}
