/*
 * Extends the shared field drawing state with the glyph items and line items of a text field.
 * Neither list is created here, so both stay null until they are assigned.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// フィールド描画情報(テキスト)
    /// </summary>
    public class CDtTextFieldDrawInfo : CDtFieldDrawInfo
    {
        /// <summary>
        /// グリフデータコレクション
        /// </summary>
        public List<CDtGlyphData> GlyphDataCollection { get; set; }

        /// <summary>
        /// ラインデータリストを取得/設定する
        /// </summary>
        public List<CDtLineData> LineDataList { get; set; }

        /// <summary>
        /// インスタンスのデストラクタ
        /// </summary>
        ~CDtTextFieldDrawInfo()
        {
            try
            {
                // When the object is finalized, this runs its own LogFunctionStart/LogFunctionEnd
                // pair and then the CDtFieldDrawInfo finalizer runs too, so each text field
                // produces two pairs.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
