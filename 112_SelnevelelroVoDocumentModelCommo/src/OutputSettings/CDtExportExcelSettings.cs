/*
 * Excel export settings that add nothing to the Office export settings: the constructor only runs
 * the base constructor, and ToString returns the base text unchanged.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Excel出力設定クラス
    /// </summary>
    public class CDtExportExcelSettings : CDtExportOfficeFileSettings
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtExportExcelSettings()
            : base()
        {
            //処理なし
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
