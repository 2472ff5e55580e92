namespace Selnevel.elroVo.HotFolder.AutoImport
{
    /// <summary>
    /// HotFolderでのアップロード失敗の理由
    /// </summary>
    /// <remarks>
    /// CDtConnectFailedExceptionのリターンコードとして渡され、監視側はこの値で表示するメッセージを選びます。
    /// </remarks>
    public enum UploadFailedReason
    {
        /// <summary>
        /// 接続処理の失敗
        /// </summary>
        ConnectionProcessFailed = 1,

        /// <summary>
        /// 接続処理のキャンセル
        /// </summary>
        ConnectionProcessCanceled = 2,

        /// <summary>
        /// アップロード権限なし
        /// </summary>
        NoAuthority = 3,
    }
}
