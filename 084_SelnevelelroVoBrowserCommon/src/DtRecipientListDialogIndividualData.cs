namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 宛先一覧ダイアログ (CDtRecipientListDialog) の IndividualData (object[]) の要素位置。
    /// FAX宛先一覧を開くコマンドが、この順で要素を渡します。
    /// </summary>
    public enum DtRecipientListDialogIndividualData
    {
        /// <summary>
        /// 宛先一覧を表示する FAX アイテム (CDtFaxItemWrapper)
        /// </summary>
        FaxItemWrapper = 0,

        /// <summary>
        /// 宛先の一覧 (IList&lt;IDtViewItemInfo&gt;)
        /// </summary>
        RecipientList = 1,

        /// <summary>
        /// 一覧の表示列設定 (CDtColumnConfig)
        /// </summary>
        ColumnConfig = 2,

        /// <summary>
        /// 要素数
        /// </summary>
        Count = 3,
    }
}
