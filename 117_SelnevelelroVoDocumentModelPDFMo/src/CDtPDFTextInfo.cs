/*
 * Describes one rendered character as a flat set of values: font attributes, the start and end
 * points of its baseline, strikethrough and underline lines with their widths, its index range,
 * rotation and transparency, and a list of rectangles where it is written. The constructor zeroes
 * or empties everything except FontEmbed, which starts true. ToString formats every value except
 * LineCount into one line through a format string with 22 placeholders.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// PDF Wrapperサービスがレンダリングする文字テキスト情報を扱うクラス
    /// </summary>
    /// <remarks>文字テキストは文字単位で扱われる</remarks>
    public class CDtPDFTextInfo
    {
        #region Properties

        /// <summary>
        /// 編集中を取得/設定する
        /// </summary>
        public bool EditObjectEditing
        {
            get;
            set;
        }

        /// <summary>
        /// フォント埋め込みの取得を取得/設定する
        /// </summary>
        public bool FontEmbed
        {
            get;
            set;
        }


        /// <summary>
        /// 文字を取得/設定する
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// フォント名を取得/設定する
        /// </summary>
        public string FontName { get; set; }
        /// <summary>
        /// フォントサイズを取得/設定する
        /// </summary>
        public double FontSize { get; set; }
        /// <summary>
        /// フォントの色を色の24bit値として取得/設定する
        /// </summary>
        public int FontColor { get; set; }
        /// <summary>
        /// dash機能付き文字の再描画を正しく行うために,文字の行送りを指し示すように使われるラインの始点座標(ベース位置の始点)を取得/設定する
        /// 注意:移動や比率拡大を行うと、思った通りにならない可能性があり
        /// </summary>
        public Point BaselineStart { get; set; }
        /// <summary>
        /// dash機能付き文字の再描画を正しく行われために,文字の行送りを指し示すように使われるラインの終点座標(ベース位置の終点)を取得/設定する
        /// 注意:移動や比率拡大を行うと、思った通りにならない可能性があり
        /// </summary>
        public Point BaselineEnd { get; set; }
        /// <summary>
        /// 文字が太字かどうかを示す値を取得/設定する
        /// </summary>
        public bool IsBold { get; set; }
        /// <summary>
        /// 文字が斜体かどうかを示す値を取得/設定する
        /// </summary>
        public bool IsItalic { get; set; }
        /// <summary>
        /// strike機能付き文字の再描画を正しく行われために、strikeを指し示すように使われるラインの始点座標を取得/設定する
        /// 注意:移動や比率拡大を行うと、思った通りにならない可能性があり
        /// </summary>
        public Point StrikethroughStart { get; set; }
        /// <summary>
        /// strike機能付き文字の再描画を正しく行われために、strikeを指し示すように使われるラインの終点座標を取得/設定する
        /// 注意:移動や比率拡大を行うと、思った通りにならない可能性があり
        /// </summary>
        public Point StrikethroughEnd { get; set; }
        /// <summary>
        /// 始点と終点の間の幅を取得/設定する
        /// </summary>
        public double StrikethroughWidth { get; set; }
        /// <summary>
        /// underline機能付き文字の再描画を正しく行われために、underlineを指し示すように使われるラインの始点座標を取得/設定する
        /// 注意:移動や比率拡大を行うと、思った通りにならない可能性があり
        /// </summary>
        public Point UnderlineStart { get; set; }
        /// <summary>
        /// underline機能付き文字の再描画を正しく行われために、underlineを指し示すように使われるラインの終点座標を取得/設定する
        /// 注意:移動や比率拡大を行うと、思った通りにならない可能性があり
        /// </summary>
        public Point UnderlineEnd { get; set; }
        /// <summary>
        /// underlineラインの幅を取得/設定する
        /// </summary>
        public double UnderlineWidth { get; set; }
        /// <summary>
        /// 文字テキスト位置のの開始インデックスを取得/設定する
        /// </summary>
        public int StartIndex { get; set; }
        /// <summary>
        /// 文字テキスト位置の終了インデックスを取得/設定する
        /// </summary>
        public int EndIndex { get; set; }
        /// <summary>
        /// 文字テキストの回転量を取得/設定する
        /// </summary>
        public double RotateAngle { get; set; }
        /// <summary>
        /// 文字テキストの不透明度を取得/設定する
        /// </summary>
        public double TextTransparency { get; set; }
        /// <summary>
        /// 文字テキストの書き込み位置の矩形リストを取得する
        /// </summary>
        public IList<Rect> TextWriteOffset { get; private set; }
        /// <summary>
        /// 文字テキストの行数を取得/設定する
        /// </summary>
        public int LineCount { get; set; }
        /// <summary>
        /// 文字テキストの行の水平方向テキスト位置を取得/設定する
        /// </summary>
        public DtHorizontalAlignment Alignment { get; set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// 初期化する
        /// </summary>
        public CDtPDFTextInfo()
        {
            this.Text = string.Empty;
            this.FontName = string.Empty;
            this.FontSize = 0;
            this.FontColor = 0;
            // Every Point starts at (0,0), so an unset baseline, strikethrough or underline is a
            // zero-length line at the origin, and its width is 0.
            this.BaselineStart = new Point();
            this.BaselineEnd = new Point();
            this.IsBold = false;
            this.IsItalic = false;
            this.StrikethroughStart = new Point();
            this.StrikethroughEnd = new Point();
            this.StrikethroughWidth = 0;
            this.UnderlineStart = new Point();
            this.UnderlineEnd = new Point();
            this.UnderlineWidth = 0;
            // StartIndex and EndIndex both start at 0, so a fresh instance covers no range until a
            // caller sets them.
            this.StartIndex = 0;
            this.EndIndex = 0;
            this.RotateAngle = 0;
            this.TextTransparency = 0;
            // TextWriteOffset starts as an empty list; SetTextWriteOffset replaces it with the
            // caller's own list, so later changes to that list show through here.
            this.TextWriteOffset = new List<Rect>();
            this.Alignment = DtHorizontalAlignment.None;
            this.EditObjectEditing = false;
            // FontEmbed is the only flag that starts true. LineCount is not assigned here and
            // keeps its default of 0.
            this.FontEmbed = true;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Stores the given reference without copying. A null argument makes TextWriteOffset null,
        /// which ToString then prints as empty text.
        /// </summary>
        public void SetTextWriteOffset(IList<Rect> i_textWriteOffset)
        {
            this.TextWriteOffset = i_textWriteOffset;
        }
        /// <summary>
        /// 文字テキストの各項目の名称及び値をテキスト形式で返す
        /// </summary>
        /// <returns>CDtPDFTextInfoの文字テキスト</returns>
        public override string ToString()
        {
            var buffer = new StringBuilder();

            // Placeholders {0} to {21} follow the order of the arguments below. A new entry must
            // be added to both lists at the same position, because string.Format throws
            // FormatException when a placeholder index has no argument.
            buffer.Append("Text : {0} ");
            buffer.Append("FontName : {1} ");
            buffer.Append("FontSize : {2} ");
            buffer.Append("FontColor : {3} ");
            buffer.Append("BaselineStart : {4} ");
            buffer.Append("BaselineEnd : {5} ");
            buffer.Append("IsBold : {6} ");
            buffer.Append("IsItalic : {7} ");
            buffer.Append("StrikethroughStart : {8} ");
            buffer.Append("StrikethroughEnd : {9} ");
            buffer.Append("StrikethroughWidth : {10} ");
            buffer.Append("UnderlineStart : {11} ");
            buffer.Append("UnderlineEnd : {12} ");
            buffer.Append("UnderlineWidth : {13} ");
            buffer.Append("StartIndex : {14} ");
            buffer.Append("EndIndex : {15} ");
            buffer.Append("RotateAngle : {16} ");
            buffer.Append("TextTransparency : {17} ");
            buffer.Append("TextWriteOffset : {18} ");
            buffer.Append("Alignment : {19} ");
            buffer.Append("EditObjectEditing : {20} ");
            buffer.Append("FontEmbed : {21} ");
            // CurrentCulture controls number formatting, so a size of 10.5 prints as 10,5 under a
            // culture that uses a comma as the decimal separator.
            return string.Format(CultureInfo.CurrentCulture,
                   buffer.ToString(),
                   this.Text,
                   this.FontName,
                   this.FontSize,
                   this.FontColor,
                   this.BaselineStart,
                   this.BaselineEnd,
                   this.IsBold,
                   this.IsItalic,
                   this.StrikethroughStart,
                   this.StrikethroughEnd,
                   this.StrikethroughWidth,
                   this.UnderlineStart,
                   this.UnderlineEnd,
                   this.UnderlineWidth,
                   this.StartIndex,
                   this.EndIndex,
                   this.RotateAngle,
                   this.TextTransparency,
                   this.TextWriteOffset,
                   this.Alignment,
                   this.EditObjectEditing,
                   this.FontEmbed);
        }
        #endregion Methods
    }
}
