namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// スキャン実行結果
    /// </summary>
    public enum DtImageScanRunResult
    {
        /// <summary>結果なし (スキャンしなかった)</summary>
        None,

        /// <summary>成功</summary>
        Success,

        /// <summary>エラー</summary>
        Error,
    }
}
