namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// スキャンのエラーコードを取得する場面の種類 (<see cref="CDtScanException.GetErrorCode"/>)。
    /// エラーコードは呼出し元のクラスと小分類番号で決まり、この種類では変わらない。
    /// </summary>
    public enum DtScanErrorMessageType
    {
        /// <summary>
        /// エラー (スキャンファイルの操作)
        /// </summary>
        Error,

        /// <summary>
        /// バックエンド (スキャン実行コマンド)
        /// </summary>
        Backend,

        /// <summary>
        /// 表示 (TWAINプロセスとの接続)
        /// </summary>
        Dispaly,

        /// <summary>
        /// スキャン設定ファイルの読み書き
        /// </summary>
        E1,

        /// <summary>
        /// 入力値の検証
        /// </summary>
        VALIDATE,

        /// <summary>
        /// ファイル名の入力エラー
        /// </summary>
        ERROR_MESSAGE_FILE_NAME,

        /// <summary>
        /// スキャンドライバ選択画面のエラー
        /// </summary>
        SCAN_DRIVER_SELECT_UI_ERROR,
    }
}
