namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 送信先のダイヤル番号種別(ダイヤル番号種別コンボボックスの項目位置と同じ値)
    /// </summary>
    internal enum DtDialNumberType
    {
        /// <summary>一般(電話番号)</summary>
        Normal = 0,
        /// <summary>IP(URI)</summary>
        Ip = 1,
        /// <summary>未設定</summary>
        Undefined = -32768
    }

    /// <summary>
    /// ダイヤル番号種別コンボボックスの選択位置
    /// </summary>
    internal enum DtDialNumberTypeSelectedIndex
    {
        /// <summary>未選択</summary>
        NoSelected = -1
    }
}
