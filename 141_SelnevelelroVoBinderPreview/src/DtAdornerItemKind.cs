namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// デコレーションアイテム種別
    /// </summary>
    public enum DtAdornerItemKind
    {
        /// <summary>
        /// なし
        /// </summary>
        None,

        /// <summary>
        /// 円
        /// </summary>
        Circle,

        /// <summary>
        /// 画像
        /// </summary>
        Image,

        /// <summary>
        /// 線
        /// </summary>
        Line,

        /// <summary>
        /// 矩形
        /// </summary>
        Rectangle,

        /// <summary>
        /// 文字列
        /// </summary>
        Text,
    }
}
