namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットに表示するジョブ状態
    /// </summary>
    public enum JobStatusType
    {
        /// <summary>ジョブなし</summary>
        Empty = 0,

        /// <summary>送信中</summary>
        Transferring,

        /// <summary>送信済み（処理中）</summary>
        Transferred,

        /// <summary>デバイスエラー発生</summary>
        DeviceErrorOccurred,

        /// <summary>停止（ロック）</summary>
        StopLock,
    }
}
