/*
 * Carries the text and character formatting of one rich-text run, plus the WPF TextRange it was
 * read from. The two IsTargetTextRange properties answer questions about that range and treat a
 * missing range as both empty and ending at a line start. Clone makes a new run with the same
 * property values, and ToString lists the text and formatting but not the range.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// リッチテキスト：ランのデータ情報
    /// </summary>
    public class CDtRichTextRunData
    {
        /// <summary>
        /// 内容
        /// </summary>
        public String Text
        {
            // Nothing here sets defaults: a new run has null Text, FontFamily and FontColor, a
            // FontSize of 0, and the WPF structs at their default values.
            get;
            set;
        }

        /// <summary>
        /// FontFamily
        /// </summary>
        public FontFamily FontFamily
        {
            get;
            set;
        }

        /// <summary>
        /// FontWeight
        /// </summary>
        public FontWeight FontWeight
        {
            get;
            set;
        }

        /// <summary>
        /// FontStyle
        /// </summary>
        public FontStyle FontStyle
        {
            get;
            set;
        }

        /// <summary>
        /// FontStretch
        /// </summary>
        public FontStretch FontStretch
        {
            get;
            set;
        }

        /// <summary>
        /// FontSize
        /// </summary>
        public Double FontSize
        {
            get;
            set;
        }

        /// <summary>
        /// フォント色
        /// </summary>
        public Brush FontColor
        {
            get;
            set;
        }

        /// <summary>
        /// アンダーラインの有無
        /// </summary>
        public Boolean IsUnderLine
        {
            get;
            set;
        }

        /// <summary>
        /// 打ち消し線の有無
        /// </summary>
        public Boolean IsStrikethrough
        {
            get;
            set;
        }

        /// <summary>
        /// ラン情報を取得してきたTextRange
        /// </summary>
        internal TextRange TargetTextRange
        {
            // Internal, so only this assembly can attach the range; other code sees it only
            // through the two IsTargetTextRange properties.
            get;
            set;
        }

        /// <summary>
        /// TargetTextRangeのStartとEndが同じポジションにあるか否か
        /// </summary>
        public Boolean IsTargetTextRangeEmpty
        {
            get
            {
                // Starting at true makes a run with no range count as empty; otherwise
                // TextRange.IsEmpty reports whether start and end coincide.
                Boolean isEmpty = true;
                if (TargetTextRange != null)
                {
                    isEmpty = TargetTextRange.IsEmpty;
                }
                return isEmpty;
            }
        }

        /// <summary>
        /// TargetTextRangeのEndが行頭の位置にあるか
        /// </summary>
        public Boolean IsTargetTextRangeEndAtLineStartPosition
        {
            get
            {
                // A run with no range is also treated as ending at a line start; otherwise the End
                // pointer's IsAtLineStartPosition decides.
                Boolean isEndAtLineStartPosition = true;
                if (TargetTextRange != null)
                {
                    isEndAtLineStartPosition = TargetTextRange.End.IsAtLineStartPosition;
                }
                return isEndAtLineStartPosition;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRichTextRunData()
        {
        }

        /// <summary>
        /// 注釈データをわかりやすい文字列に変換
        /// </summary>
        /// <returns>注釈データをわかりやすい文字列</returns>
        public override String ToString()
        {
            // TargetTextRange is not printed, so two runs with the same text and formatting from
            // different places print alike.
            StringBuilder sb = new StringBuilder();
            sb.Append("Text : ").Append(Text);
            sb.Append(", FontFamily : ").Append(FontFamily);
            sb.Append(", FontStretch : ").Append(FontStretch);
            sb.Append(", FontStyle : ").Append(FontStyle);
            sb.Append(", FontWeight : ").Append(FontWeight);
            sb.Append(", FontSize : ").Append(FontSize);
            sb.Append(", FontColor : ").Append(FontColor);
            sb.Append(", IsUnderLine : ").Append(IsUnderLine);
            sb.Append(", IsStrikethrough : ").Append(IsStrikethrough);

            return sb.ToString();
        }

        /// <summary>
        /// 自身の参照ではない、自身と同一の情報を持った新たなインスタンスを取得する
        /// </summary>
        /// <returns> 自身と同一の情報を持った新たなインスタンス</returns>
        internal CDtRichTextRunData Clone()
        {
            // Reference-type values are shared, not duplicated: the clone points at the same
            // FontFamily, Brush and TextRange, so changing a mutable brush affects both runs,
            // while the weight, style and stretch structs are copied by value.
            return new CDtRichTextRunData
            {
                Text = this.Text,
                FontFamily = this.FontFamily,
                FontWeight = this.FontWeight,
                FontStretch = this.FontStretch,
                FontStyle = this.FontStyle,
                FontSize = this.FontSize,
                FontColor = this.FontColor,
                IsUnderLine = this.IsUnderLine,
                IsStrikethrough = this.IsStrikethrough,
                TargetTextRange = this.TargetTextRange,
            };
        }
    }
}
