namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 機器が使用可能なファクス通信種別のフラグ(機器設定の通信種別マスクと論理積で判定する)
    /// </summary>
    internal enum DtCommunicationMode
    {
        /// <summary>G3/G4FAX(常に使用可能)</summary>
        G3G4 = 0,
        /// <summary>イントラネット</summary>
        Intranet = 1,
        /// <summary>NGN</summary>
        Ngn = 2,
        /// <summary>NGN(マイナンバー)</summary>
        NgnMynumber = 4,
        /// <summary>VoIPゲートウェイ</summary>
        VoipGateway = 8,
        /// <summary>未設定</summary>
        Undefined = -32768
    }
}
