/*
 * Decides from a cabinet-export flag and PDF password settings whether annotations are extracted.
 */
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>
    /// エクスポートユーティリティ
    /// </summary>
    internal static class CDtExportUtility
    {
        #region public static プロパティ

        /// <summary>
        /// アノテーションを出力するかの判定
        /// </summary>
        /// <param name="i_isExportedCabinet">【I/ 】キャビネット出力判定　値: true,false</param>
        /// <param name="i_pdfPasswordSettings">【I/ 】PDF詳細パスワード設定データ　値: 任意</param>
        /// <returns>【I/O】アノテーションを出力するか　値: true,false</returns>
        public static bool IsExtractAnnotation(bool i_isExportedCabinet, CDtPdfPasswordSettings i_pdfPasswordSettings)
        {
            //-----------------<<ローカル変数宣言>>-----------------
            bool isExtractAnnotation = false;

            //-----------------<<処理フロー>>-----------------

            if (i_isExportedCabinet)
            {
                // Outside a cabinet export the answer is always false; within one, having no
                // password settings at all means annotations are extracted.
                if (i_pdfPasswordSettings == null)
                {
                    isExtractAnnotation = true;
                }
                else if (i_pdfPasswordSettings.UserPassword == null
                    && i_pdfPasswordSettings.OwnerPassword != null)
                {
                    // With settings present, both conditions must hold: owner password set and
                    // user password null gives true, both null gives false, and any user password
                    // gives false.
                    isExtractAnnotation = true;
                }
            }

            //-----------------<<戻り値>>--------------------
            return isExtractAnnotation;
        }

        #endregion
    }
}
