namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 装置から取得する送信先指定の種類
    /// </summary>
    public enum DtDeviceAddressType
    {
        /// <summary>アドレス帳</summary>
        AddressBook,
        /// <summary>ワンタッチ</summary>
        OneTouch
    }
}
