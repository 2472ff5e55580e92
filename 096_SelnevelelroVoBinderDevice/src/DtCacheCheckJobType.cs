namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// デバイスケイパビリティキャッシュチェックのジョブ種別
    /// </summary>
    public enum DtCacheCheckJobType
    {
        /// <summary>
        /// 未設定
        /// </summary>
        None = 0,

        /// <summary>
        /// キャッシュチェック
        /// </summary>
        DeviceCacheCheck = 1,

        /// <summary>
        /// キャッシュチェックの一時停止
        /// </summary>
        Suspend = 2,

        /// <summary>
        /// キャッシュチェック完了の通知
        /// </summary>
        NotifyCompletion = 3
    }
}
