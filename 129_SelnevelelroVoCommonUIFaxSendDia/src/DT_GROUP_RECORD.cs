namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// グループ送信先情報(グループに属する送信先のレコード番号)
    /// </summary>
    internal struct DT_GROUP_RECORD
    {
        /// <summary>
        /// グループに属する送信先のレコード番号(<see cref="CDtFaxAddress"/>のRecordIdと照合する)
        /// </summary>
        internal uint recordId;
    }
}
