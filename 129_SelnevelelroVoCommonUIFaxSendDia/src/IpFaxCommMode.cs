namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// アドレス帳(.abk)ファイルの通信モード("ip_g3"等)に対応する送信先の通信モード
    /// </summary>
    internal enum IpFaxCommMode
    {
        /// <summary>G3(ip_g3)</summary>
        IP_G3 = 0,
        /// <summary>イントラネット(ip_lsv)</summary>
        IP_LSV = 1,
        /// <summary>NGN(ip_ngn)</summary>
        IP_NGN = 2,
        /// <summary>NGN マイナンバー(ip_ngnmnum)</summary>
        IP_NGNMNUM = 3,
        /// <summary>VoIPゲートウェイ(ip_gw)</summary>
        IP_GW = 4
    }
}
