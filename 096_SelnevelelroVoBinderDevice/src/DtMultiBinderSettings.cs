namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 多列折り（マルチバインダー）の設定値（DevMode の多列折り項目に書く値）
    /// </summary>
    public enum DtMultiBinderSettings
    {
        /// <summary>
        /// 新しい束を始めない
        /// </summary>
        None = 0,

        /// <summary>
        /// このページから新しい束を始める
        /// </summary>
        InsertPaper = 1
    }
}
