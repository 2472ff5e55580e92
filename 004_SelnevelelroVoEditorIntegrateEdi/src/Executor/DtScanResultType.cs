namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// スキャン結果
    /// </summary>
    public enum DtScanResultType
    {
        /// <summary>成功</summary>
        Success,

        /// <summary>失敗</summary>
        Failure,
    }
}
