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

        /// <summary>
        /// キャンセル (メッセージの ImageName と名前で照合される)
        /// </summary>
        Cancel,

        /// <summary>
        /// 実行しない (メッセージの ImageName と名前で照合される)
        /// </summary>
        NoExecute,

        /// <summary>
        /// 制限 (メッセージの ImageName と名前で照合される)
        /// </summary>
        Limitation,

        /// <summary>
        /// アプリケーションエラー (対象外のアイテムへの処理のメッセージ)
        /// </summary>
        ApplicationError,

        /// <summary>
        /// 再実行可能なエラー
        /// </summary>
        Retry,
    }
}
