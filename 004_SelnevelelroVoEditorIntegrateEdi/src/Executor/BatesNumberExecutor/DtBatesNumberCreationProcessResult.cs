namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
    /// <summary>
    /// Bates番号付きファイル作成処理の結果
    /// </summary>
    public enum DtBatesNumberCreationProcessResult
    {
        /// <summary>未処理</summary>
        None,

        /// <summary>成功</summary>
        Success,

        /// <summary>失敗</summary>
        Failed,

        /// <summary>キャンセル</summary>
        Cancel,
    }
}
