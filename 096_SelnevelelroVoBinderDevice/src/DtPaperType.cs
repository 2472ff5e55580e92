namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 用紙の指定の種類。
    /// </summary>
    public enum DtPaperType
    {
        /// <summary>
        /// 自動(用紙情報を含む)
        /// </summary>
        Auto = 0
    }
}
