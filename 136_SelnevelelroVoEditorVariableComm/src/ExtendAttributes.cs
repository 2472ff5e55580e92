namespace Selnevel.elroVo.Editor.Variable.Common
{
    /// <summary>
    /// フィールドのXAML要素に付ける拡張属性の種別
    /// </summary>
    public enum ExtendAttributes
    {
        /// <summary>
        /// フィールド枠の線種(DtLineTypes)
        /// </summary>
        FrameStyle = 0,
        /// <summary>
        /// フィールド枠の色
        /// </summary>
        FrameColor = 1,
        /// <summary>
        /// 枠線の線種(DtLineTypes)
        /// </summary>
        LineStyle = 2,
        /// <summary>
        /// 枠線の色
        /// </summary>
        LineColor = 3,
        /// <summary>
        /// 指定されたフォント名
        /// </summary>
        FontName = 4,
        /// <summary>
        /// 実際に使用するフォントファミリ名
        /// </summary>
        RealFontFamilyTransfer = 5,
        /// <summary>
        /// 太字
        /// </summary>
        IsBold = 6,
        /// <summary>
        /// 斜体
        /// </summary>
        IsItalic = 7,
        /// <summary>
        /// Win32 のフォントファミリ名 (WPF のファミリ名と異なる場合に保持する)
        /// </summary>
        Win32FontFamily = 8,
    }
}
