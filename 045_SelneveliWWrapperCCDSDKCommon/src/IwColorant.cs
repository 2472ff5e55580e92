namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// 色材のアイテム値。
    /// </summary>
    public enum IwColorant : uint
    {
        /// <summary>
        /// 黒
        /// </summary>
        iwBlack = 1
    }
}
