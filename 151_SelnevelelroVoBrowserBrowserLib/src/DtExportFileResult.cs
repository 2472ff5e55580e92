namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// ファイルのエクスポート結果
    /// </summary>
    public enum DtExportFileResult
    {
        /// <summary>
        /// 初期値
        /// </summary>
        None = 0,

        /// <summary>
        /// エクスポート成功
        /// </summary>
        Success = 1,

        /// <summary>
        /// エクスポートキャンセル
        /// </summary>
        Cancel = 2,

        /// <summary>
        /// 保存先に同名ファイルがあり、かつ「ファイルの上書きをしない」の場合の結果
        /// </summary>
        SuccessNotOverwrite = 3,

        /// <summary>
        /// アドレスバーに入力できる文字数を超えて入力した場合に発生する失敗
        /// </summary>
        FailureAddressMaxLengthOver = 4,

        /// <summary>
        /// テキストボックスに入力できる文字数を超えて入力した場合に発生する失敗
        /// </summary>
        FailureTextMaxLengthOver = 5,

        /// <summary>
        /// ファイルパスの文字数が、Windowsの仕様で確保できる文字数を超えた場合に発生する失敗
        /// </summary>
        FailurePathTooLong = 6,

        /// <summary>
        /// その他の失敗
        /// </summary>
        Failure = 7,
    }
}
