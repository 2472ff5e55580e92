using System.Windows;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// プレビューペインの表示の定数
    /// </summary>
    internal static class CDtPreviewConstants
    {
        /// <summary>
        /// ページの周りの余白
        /// </summary>
        internal static readonly Thickness DEFAULT_MARGIN = new Thickness(20);

        /// <summary>
        /// 左右の余白の合計
        /// </summary>
        internal static readonly double MarginWidth = DEFAULT_MARGIN.Left + DEFAULT_MARGIN.Right;
    }
}
