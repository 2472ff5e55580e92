namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// 保存前の保存形式チェックの結果
    /// </summary>
    public enum DtCheckSaveFormatResult
    {
        /// <summary>未判定</summary>
        None,

        /// <summary>選択した形式で保存する</summary>
        SameFormat,

        /// <summary>iwb形式で保存し直す</summary>
        IWB,

        /// <summary>保存しない</summary>
        Cancel,
    }
}
