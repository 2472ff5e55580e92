namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FAX送信設定ダイアログの表示モード
    /// </summary>
    public enum DtFaxSendDialogMode
    {
        /// <summary>送信(ジョブ名・送信オプションを表示し、OKで送信データを作成する)</summary>
        Normal,
        /// <summary>宛先一覧に追加(宛先の選択のみ。ジョブ名・送信オプションは表示しない)</summary>
        Settings
    }
}
