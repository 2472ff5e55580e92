using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// テキスト情報
    /// </summary>
    /// <remarks>
    /// 行単位の文字列情報
    /// </remarks>
    public class CDtTextData
    {
        #region Public Method
        /// <summary>
        /// 文字列
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// フォント名
        /// </summary>
        public string FontName { get; set; }

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// フォントカラー
        /// </summary>
        public int FontColor { get; set; }

        /// <summary>
        /// ベースライン始点
        /// </summary>
        public Point BaselineStart { get; set; }

        /// <summary>
        /// 太字か
        /// </summary>
        public bool IsBold { get; set; }

        /// <summary>
        /// 斜体か
        /// </summary>
        public bool IsItalic { get; set; }

        /// <summary>
        /// 取消線始点
        /// </summary>
        public Point StrikethroughStart { get; set; }

        /// <summary>
        /// 取消線終点
        /// </summary>
        public Point StrikethroughEnd { get; set; }

        /// <summary>
        /// 取消線太さ
        /// </summary>
        public double StrikethroughWidth { get; set; }

        /// <summary>
        /// 下線始点
        /// </summary>
        public Point UnderlineStart { get; set; }

        /// <summary>
        /// 下線終点
        /// </summary>
        public Point UnderlineEnd { get; set; }

        /// <summary>
        /// 下線太さ
        /// </summary>
        public double UnderlineWidth { get; set; }

        /// <summary>
        /// 透明度
        /// </summary>
        public double Opacity { get; set; }

        /// <summary>
        /// 矩形情報
        /// </summary>
        public IList<Rect> TextWriteOffset { get; set; }

        /// <summary>
        /// 行数
        /// </summary>
        public int LineCount { get; set; }

        /// <summary>
        /// テキストデータ構造体のコンストラクタ
        /// </summary>
        public CDtTextData()
        {
        }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // A new instance has null strings, zero numbers (Opacity included) and a null
            // TextWriteOffset. Numbers are formatted with the current culture, so 10.5 prints as
            // "10,5" under a culture that uses a decimal comma. TextWriteOffset prints as its
            // collection's ToString result, which for List<Rect> is the type name.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Text:{0}, FontName:{1}, FontSize:{2}, FontColor:{3}, BaselineStart:{4}, IsBold:{5}, IsItalic:{6}, StrikethroughStart:{7}, StrikethroughEnd:{8}, StrikethroughWidth:{9}, UnderlineStart:{10}, UnderlineEnd:{11}, UnderlineWidth:{12}, Opacity:{13}, TextWriteOffset:{14}, LineCount:{15}",
                Text, FontName, FontSize, FontColor, BaselineStart, IsBold, IsItalic, StrikethroughStart, StrikethroughEnd, StrikethroughWidth, UnderlineStart, UnderlineEnd, UnderlineWidth, Opacity, TextWriteOffset, LineCount);
        }
        #endregion
    }
}
