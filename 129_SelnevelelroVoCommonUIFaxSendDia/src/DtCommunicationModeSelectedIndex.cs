namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 送信先追加ダイアログのファクス通信種別コンボボックスの項目位置(項目のTagにも同じ値を設定する)
    /// </summary>
    internal enum DtCommunicationModeSelectedIndex
    {
        /// <summary>G3/G4FAX</summary>
        T30Only = 0,
        /// <summary>IP-FAX(イントラネット)</summary>
        IpFaxOnly = 1,
        /// <summary>NGN(フレッツ)</summary>
        NgnFlet = 2,
        /// <summary>NGN(フレッツ マイナンバー)</summary>
        NgnFletMyL = 3,
        /// <summary>VoIPゲートウェイ</summary>
        VoipGateway = 4
    }
}
