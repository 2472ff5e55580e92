/*
 * Carries one header or footer text run for drawing: font, size, colour, baseline point, text,
 * per-character pitches, alignment and a bold flag. Values are set only in the constructor. The
 * properties declared here have private setters, and font name, size, colour, text and bold go to
 * members declared by the CDtPDFTextInfo base type.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// ヘッダー／フッター文字列情報
    /// </summary>
    public class CDtDrawContentsTextInfo : CDtPDFTextInfo
    {
        /// <summary>
        /// ヘッダー／フッター文字列情報クラスのコンストラクタ
        /// </summary>
        /// <param name="i_fontName">フォント名</param>
        /// <param name="i_fontSize">サイズ</param>
        /// <param name="i_color">色</param>
        /// <param name="i_baseLine">ベースライン</param>
        /// <param name="i_text">文字データ</param>
        /// <param name="i_haracterPitches">ピッチ</param>
        /// <param name="i_isLeftJustify">左詰め</param>
        /// <param name="i_isBold">太字</param>
        public CDtDrawContentsTextInfo(
            string i_fontName,
            double i_fontSize,
            Color i_color,
            Point i_baseLine,
            string i_text,
            IList<int> i_haracterPitches,
            bool i_isLeftJustify,
            bool i_isBold)
        {
            FontName = i_fontName;
            FontSize = i_fontSize;
            // Packs the System.Drawing colour as 0x00BBGGRR and drops alpha; for example R=0x12,
            // G=0x34, B=0x56 gives 0x563412.
            FontColor = i_color.B << 16 | i_color.G << 8 | i_color.R;
            Point = i_baseLine;
            Text = i_text;
            // The pitches are copied into a new list, so later changes to the caller's list do not
            // reach this object; a null argument makes the List constructor throw.
            CharacterPitches = new List<int>(i_haracterPitches);
            IsLeftJustify = i_isLeftJustify;
            IsBold = i_isBold;
        }

        /// <summary>
        /// ベースライン
        /// </summary>
        public Point Point { get; private set; }

        /// <summary>
        /// ピッチ
        /// </summary>
        public IList<int> CharacterPitches { get; private set; }

        /// <summary>
        /// 左詰め
        /// </summary>
        public bool IsLeftJustify { get; private set; }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            StringBuilder info = new StringBuilder();
            info.Append("FontName : ").Append(FontName);
            info.Append(" FontSize : ").Append(FontSize);
            info.Append(" FontColor : ").Append(FontColor);
            info.Append(" Point : ").Append(Point);
            info.Append(" Text : ").Append(Text);
            // The list is appended as an object, so the output shows the list type's ToString
            // rather than the individual pitch values.
            info.Append(" CharacterPitches : ").Append(CharacterPitches);
            info.Append(" IsLeftJustify : ").Append(IsLeftJustify);
            info.Append(" IsBold : ").Append(IsBold);

            return info.ToString();
        }
    }
}
