namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// OutputBar の表示形式 (<see cref="CDtWindowXmlDocumentBase.OutputBarDisplayType"/>)。
    /// </summary>
    public enum DtOutputDisplayType
    {
        /// <summary>
        /// 大きいボタン
        /// </summary>
        Large,

        /// <summary>
        /// 小さいボタン
        /// </summary>
        Small,
    }
}
