/*
 * Holds one preview scroll position as a page index, a vertical offset and a fixed flag.
 * CDtPreviewControlData keeps one as its last scroll position.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// 現在のスクロール位置情報を保持します
    /// </summary>
    internal class CDtScrollPosition
    {
        /// <summary>
        /// 初期化を行います。
        /// </summary>
        internal CDtScrollPosition()
        {
            this.PageIndex = 0;
            this.VerticalOffset = 0.0;
            this.IsFixed = false;
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        internal CDtScrollPosition( int i_pageIndex, double i_verticalOffset, bool i_isFixed )
        {
            this.PageIndex = i_pageIndex;
            this.VerticalOffset = i_verticalOffset;
            this.IsFixed = i_isFixed;
        }

        /// <summary>
        /// ページインデックスを取得または設定します
        /// </summary>
        internal int PageIndex { get; set; }

        /// <summary>
        /// 垂直オフセットを取得または設定します
        /// </summary>
        internal double VerticalOffset { get; set; }

        /// <summary>
        /// 固定表示であるかどうかを取得または設定します
        /// </summary>
        internal bool IsFixed { get; set; }

        /// <summary>
        /// オブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns>このインスタンスの インスタンス データを表す System.String。</returns>
        public override String ToString()
        {
            // The text begins with base.ToString(), which for object is the type's full name. The
            // offset is formatted with the current culture, so its decimal separator can differ
            // between locales.
            return String.Format( CultureInfo.CurrentCulture, "Base: {0} PageIndex: {1} VerticalOffset: {2} IsFixed: {3}", 
                base.ToString(), this.PageIndex, this.VerticalOffset, this.IsFixed ); 
        }
    }
}
