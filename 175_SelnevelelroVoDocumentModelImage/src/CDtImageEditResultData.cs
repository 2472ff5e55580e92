/*
 * Holds an overall edit result together with the correction result behind it, and renders both as
 * text through a shared name/value formatter.
 */
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.ImageEdit
{
    /// <summary>
    /// 画像補正処理結果を格納する.
    /// </summary>
    /// <remarks>
    /// ThumbnailCorrect以外は、現在出力結果は判定しないので、最初から定義しない.
    /// </remarks>
    public class CDtImageEditResultData
    {
        public CDtImageEditResultData()
        {
        }
        /// <summary> 結果を出力する</summary>
        /// <returns>結果情報を表現した文字列</returns>
        /// <remarks>
        /// <para>Object#ToStringをoverrideして結果と追加情報(現在はCorrectResultDataのみ)を出力する.</para>
        /// </remarks>
        public override string ToString()
        {
            // Arguments alternate label and value and are formatted with the current culture;
            // CorrectResultData is null unless it has been assigned.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture, "CorrectResultData", CorrectResultData, "Result", Result);
        }

        /// <summary>補正実行する/しないの情報を含む.</summary>
        public CDtCorrectResultData CorrectResultData { get; set; }

        /// <summary>処理結果</summary>
        public DtImageEditResult Result { get; set; }
        // 現在はThumbnailCorrect以外実質使用はないぽ
    }
}
