namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// オフィス変換処理の種類
    /// </summary>
    public enum DtOfficeJobType
    {
        /// <summary>
        /// 未指定
        /// </summary>
        None,

        /// <summary>
        /// ワード変換
        /// </summary>
        WordConversion,

        /// <summary>
        /// エクセル変換
        /// </summary>
        ExcelConversion
    }
}
