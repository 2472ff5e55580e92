namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// IWDファイルを開く時の確認イベント(CDtOpenIwdEventArgs)の種類
    /// </summary>
    public enum DtOpenIwdEventType
    {
        /// <summary>なし</summary>
        None = 0,
    }
}
