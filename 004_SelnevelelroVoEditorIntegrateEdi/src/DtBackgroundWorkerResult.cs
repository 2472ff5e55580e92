namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// バックグラウンド処理(保存・開く・取り込み等)の結果
    /// </summary>
    public enum DtBackgroundWorkerResult
    {
        /// <summary>未設定</summary>
        None,

        /// <summary>成功</summary>
        Success,

        /// <summary>失敗</summary>
        Fail,

        /// <summary>キャンセル</summary>
        Cancel,
    }
}
