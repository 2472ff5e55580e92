namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットのカラーモード表示
    /// </summary>
    /// <remarks>
    /// Saved in the gadget settings file as the member name; an empty or unknown value reads back as None.
    /// </remarks>
    public enum ColorModeType
    {
        /// <summary>指定なし</summary>
        None = 0,

        /// <summary>カラー</summary>
        Color,

        /// <summary>白黒</summary>
        BW,
    }
}
