namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 処理結果のエラー種類、メッセージの種別 (<see cref="CDtResultData.ErrorType"/>, <see cref="CDtMessageInformation.MessageType"/>)。
    /// </summary>
    public enum DtResultErrorType
    {
        /// <summary>
        /// エラーなし
        /// </summary>
        None,

        /// <summary>
        /// エラー
        /// </summary>
        Error,

        /// <summary>
        /// 警告
        /// </summary>
        Warning,

        /// <summary>
        /// 情報
        /// </summary>
        Information,

        /// <summary>
        /// システムエラー
        /// </summary>
        SystemError,
    }
}
