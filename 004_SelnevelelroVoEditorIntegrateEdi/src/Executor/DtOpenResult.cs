namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// ファイルを開く処理の結果
    /// </summary>
    public enum DtOpenResult
    {
        /// <summary>未実行</summary>
        None,

        /// <summary>成功</summary>
        Success,

        /// <summary>失敗</summary>
        Fail,
    }
}
