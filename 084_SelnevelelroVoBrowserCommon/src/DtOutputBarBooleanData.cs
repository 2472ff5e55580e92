namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// OutputBar.xml の Bool 値データの種類 (<see cref="CDtOutputBarData.GetBooleanData"/>)。
    /// </summary>
    public enum DtOutputBarBooleanData
    {
        /// <summary>
        /// ファックス送信のアドレス追加チェックボックス
        /// </summary>
        FaxSendDialogAddressAdd,
    }
}
