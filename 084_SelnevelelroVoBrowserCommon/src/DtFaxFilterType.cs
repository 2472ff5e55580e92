namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// FAX ライブラリの絞込条件の種類 (<see cref="CDtFaxLibraryFilterCondition.FaxFilterType"/>)。FaxLibrary.xml には数値で保存します。
    /// </summary>
    public enum DtFaxFilterType
    {
        /// <summary>
        /// なし (保存しない)
        /// </summary>
        None,

        /// <summary>
        /// 送信年月
        /// </summary>
        SendYearMonth,

        /// <summary>
        /// 送信年月日
        /// </summary>
        SendYearMonthDay,

        /// <summary>
        /// 宛先名
        /// </summary>
        RecipientName,

        /// <summary>
        /// 宛先番号
        /// </summary>
        RecipientNumber,

        /// <summary>
        /// 送信状態
        /// </summary>
        SendStatus,

        /// <summary>
        /// 送信ユーザー
        /// </summary>
        SendUser,

        /// <summary>
        /// 送信日時 (今日)
        /// </summary>
        SendTimeToday,

        /// <summary>
        /// 送信日時 (昨日)
        /// </summary>
        SendTimeYesterday,

        /// <summary>
        /// 送信日時 (1週間以内)
        /// </summary>
        SendTime1Week,

        /// <summary>
        /// 送信日時 (1か月以内)
        /// </summary>
        SendTime1Month,

        /// <summary>
        /// 準備中
        /// </summary>
        Prepare,

        /// <summary>
        /// 配信中
        /// </summary>
        Delivery,

        /// <summary>
        /// 未印刷の経過時間
        /// </summary>
        ElapsedTimeNotPrinted,

        /// <summary>
        /// 未送信の経過時間
        /// </summary>
        ElapsedTimeNotTransmitted,

        /// <summary>
        /// 投入開始からの経過時間
        /// </summary>
        ElapsedTimeSubmissionStarted,

        /// <summary>
        /// 予約開始からの経過時間
        /// </summary>
        ElapsedTimeReservationStarted,
    }
}
