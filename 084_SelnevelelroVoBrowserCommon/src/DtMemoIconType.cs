namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 文書メモアイコンの色 (<see cref="CDtMemoIconData.MemoIconType"/>)。
    /// </summary>
    public enum DtMemoIconType
    {
        /// <summary>
        /// 灰
        /// </summary>
        Gray,

        /// <summary>
        /// 橙
        /// </summary>
        Orange,

        /// <summary>
        /// 青
        /// </summary>
        Blue,

        /// <summary>
        /// 赤
        /// </summary>
        Red,

        /// <summary>
        /// 黄
        /// </summary>
        Yellow,

        /// <summary>
        /// 緑
        /// </summary>
        Green,

        /// <summary>
        /// シアン
        /// </summary>
        Cyan,

        /// <summary>
        /// マゼンタ
        /// </summary>
        Magenta,

        /// <summary>
        /// 不明
        /// </summary>
        Unknown,

        /// <summary>
        /// 付箋なし
        /// </summary>
        None,

        /// <summary>
        /// 付箋あり、色未確定 (未確定アイコン)
        /// </summary>
        NoColor,
    }
}
