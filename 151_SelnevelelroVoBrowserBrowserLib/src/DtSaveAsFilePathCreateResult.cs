namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// SaveAs保存ファイルパスの作成結果
    /// </summary>
    public enum DtSaveAsFilePathCreateResult
    {
        /// <summary>
        /// 初期値
        /// </summary>
        None = 0,

        /// <summary>
        /// 成功
        /// </summary>
        Success = 1,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel = 2,

        /// <summary>
        /// アドレスバーに入力できる文字数を超えて入力した場合に発生する失敗
        /// </summary>
        FailureAddressMaxLengthOver = 3,

        /// <summary>
        /// テキストボックスに入力できる文字数を超えて入力した場合に発生する失敗
        /// </summary>
        FailureTextMaxLengthOver = 4,

        /// <summary>
        /// ファイルパスの文字数が、Windowsの仕様で確保できる文字数を超えた場合に発生する失敗
        /// </summary>
        FailurePathTooLong = 5,

        /// <summary>
        /// その他の失敗
        /// </summary>
        Failure = 6,
    }
}
