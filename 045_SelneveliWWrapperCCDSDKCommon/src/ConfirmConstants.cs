namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// 部分強制課金情報の確認(Confirm)。
    /// </summary>
    public enum ConfirmConstants : short
    {
        /// <summary>
        /// 確認しない
        /// </summary>
        CW_CONFIRM_OFF = 0
    }
}
