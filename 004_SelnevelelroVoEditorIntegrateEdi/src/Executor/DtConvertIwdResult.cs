namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// iwd変換処理の結果
    /// </summary>
    public enum DtConvertIwdResult
    {
        /// <summary>未実行</summary>
        None,

        /// <summary>成功</summary>
        Success,

        /// <summary>失敗</summary>
        Fail,
    }
}
