namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 装置のアドレス帳(Desktop Communicator)から取得した送信先に設定する通信モード
    /// </summary>
    internal enum DtCommunicationModeType
    {
        /// <summary>通信モードを返さない装置の送信先(G3として扱う)</summary>
        Default = 0,
        /// <summary>G3</summary>
        G3 = 0,
        /// <summary>イントラネット</summary>
        INTRA = 1,
        /// <summary>NGN</summary>
        NGN = 2,
        /// <summary>NGN(マイナンバー)</summary>
        NGN_MNUM = 3,
        /// <summary>VoIPゲートウェイ</summary>
        GW = 4,
        /// <summary>不明な通信モード(送信できない送信先)</summary>
        Unknown = -32768
    }

    /// <summary>
    /// 装置のアドレス帳(Desktop Communicator)から取得した送信先に設定するダイヤル番号種別
    /// </summary>
    internal enum DtDestinationType
    {
        /// <summary>ダイヤル番号</summary>
        DialNumber = 0,
        /// <summary>URIアドレス</summary>
        UriAddress = 1,
        /// <summary>不明な種別(送信できない送信先)</summary>
        Unknown = -32768
    }
}
