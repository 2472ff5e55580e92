/*
 * Word export settings that add a multi-column flag and a background-image flag to the Office
 * export settings.
 */
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Word出力設定クラス
    /// </summary>
    public class CDtExportWordSettings : CDtExportOfficeFileSettings
    {
        /// <summary>
        /// 複数段組で出力するか
        /// </summary>
        public bool IsUseColumns { get; set; }

        /// <summary>
        /// 画像が下にあるか
        /// </summary>
        public bool IsUseBackgroundImage { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtExportWordSettings() : base()
        {
            // Both flags start false; by this point the base constructor has already set colour
            // mode, resolution and an empty OCR language list.
            IsUseColumns = false;
            IsUseBackgroundImage = false;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
           // Uses the same name/value formatting as the base, with the base text as the first
           // pair.
           return CIwToStringFormatter.Format(
               CultureInfo.CurrentCulture,
               "Base", base.ToString(),
               "IsUseColumns", IsUseColumns,
               "IsUseBackgroundImage", IsUseBackgroundImage);
        }
    }
}
