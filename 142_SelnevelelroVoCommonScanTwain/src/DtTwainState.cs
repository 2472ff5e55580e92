namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// TWAINセッションの状態(値はTWAINの状態番号)
    /// </summary>
    internal enum DtTwainState
    {
        /// <summary>状態１：DSM未ロード</summary>
        PreSession = 1,
        /// <summary>状態２：DSMロード済み</summary>
        DSMLoaded = 2,
        /// <summary>状態３：DSMオープン</summary>
        DSMOpen = 3,
        /// <summary>状態４：ソースオープン</summary>
        DSOpen = 4,
        /// <summary>状態５：ソース有効</summary>
        DSEnabled = 5,
        /// <summary>状態６：転送準備完了</summary>
        TransferReady = 6
    }
}
