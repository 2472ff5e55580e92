namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FAX送信詳細設定情報
    /// </summary>
    public class CDtFaxSendDetailSetInfo
    {
        /// <summary>
        /// 結果通知機能利用有無
        /// </summary>
        public bool FaxConfirmationEnabled { get; set; }

        /// <summary>
        /// 結果通知機能通知方法
        /// </summary>
        public int FaxConfirmationMode { get; set; }

        /// <summary>
        /// 結果通知機能通知先アドレス
        /// </summary>
        public string FaxConfirmationAddress { get; set; }
    }
}
