namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 出力バーのプラグインがコマンドを実行した結果 (<see cref="IDtOutputBarPlugIn.Execute"/>)。
    /// </summary>
    public enum DtOutputExecuteCommandResult
    {
        /// <summary>
        /// 結果なし (対象のプラグインがない)
        /// </summary>
        None,

        /// <summary>
        /// 実行前 (結果未確定)
        /// </summary>
        Unknown,

        /// <summary>
        /// 実行した
        /// </summary>
        Success,

        /// <summary>
        /// 実行した。出力バーのアイコン設定を保存する
        /// </summary>
        SuccessSave,

        /// <summary>
        /// 実行した。出力バーの更新を要求する
        /// </summary>
        SuccessRefreshRequested,

        /// <summary>
        /// 実行しなかった (対象外のコマンド・アイコン、実行できない対象)
        /// </summary>
        NotExecuted,

        /// <summary>
        /// 変更なし (保存不要)
        /// </summary>
        NoChange,

        /// <summary>
        /// メッセージを表示して実行を止めた
        /// </summary>
        Prevented,

        /// <summary>
        /// ユーザーが実行を取り消した
        /// </summary>
        CancelExecute,

        /// <summary>
        /// 実行に失敗した
        /// </summary>
        NG,

        /// <summary>
        /// 無効 (メニューから開かせない)
        /// </summary>
        Invalid,

        /// <summary>
        /// 処理対象 (メニューから開かせる)
        /// </summary>
        Process,
    }
}
