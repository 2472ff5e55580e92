namespace Selnevel.elroVo.Binder.PrinterProperty
{
    /// <summary>
    /// プロセス間で受け渡すデータの種類を表します.
    /// </summary>
    internal enum DtInterProcessDataTypes
    {
        /// <summary>
        /// データなし
        /// </summary>
        None = 0,

        /// <summary>
        /// ダイアログ表示の要求
        /// </summary>
        DialogShow = 1,

        /// <summary>
        /// DEVMODE の複写
        /// </summary>
        DevModeCopy = 2,
    }
}
