namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// 出力メニューでのボタンの行位置
    /// </summary>
    public enum AlignmentType
    {
        /// <summary>1行だけ（上下とも端）</summary>
        All = 0,

        /// <summary>上の行</summary>
        Top,

        /// <summary>下の行</summary>
        Bottom,
    }

    /// <summary>
    /// 出力メニューでボタンの右・下に引く区切り線
    /// </summary>
    public enum BorderType
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>下に引く</summary>
        Horizontal,

        /// <summary>右に引く</summary>
        Vertical,

        /// <summary>右と下に引く</summary>
        Both,
    }

    /// <summary>
    /// 出力メニューでボタンの角を丸める位置
    /// </summary>
    public enum CornerType
    {
        /// <summary>丸めない</summary>
        None = 0,

        /// <summary>四隅</summary>
        All,

        /// <summary>左上</summary>
        TopLeft,

        /// <summary>右上</summary>
        TopRight,

        /// <summary>上の両側</summary>
        TopBoth,

        /// <summary>左下</summary>
        BottomLeft,

        /// <summary>右下</summary>
        BottomRight,

        /// <summary>下の両側</summary>
        BottomBoth,
    }
}
