namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// IWDファイルを開いた(変換した)結果
    /// </summary>
    public enum DtOpenIwdResult
    {
        /// <summary>未処理</summary>
        None = 0,

        /// <summary>成功</summary>
        Success,

        /// <summary>変換して開いた</summary>
        ConvertAndOpened,

        /// <summary>成功。プリンタが切り替わった</summary>
        ChangedPrinter,

        /// <summary>成功。プリンタが切り替わり、セキュリティ情報の設定に失敗した</summary>
        ChangedPrinterAndFailedSetSecurityInfo,

        /// <summary>ファイルへのアクセスが許可されていない</summary>
        NotPermited,

        /// <summary>ファイルが存在しない</summary>
        FileIsNotExist,

        /// <summary>ファイルの入出力エラー</summary>
        IOError,

        /// <summary>ファイルパスが不正</summary>
        Invalid,

        /// <summary>変換できないIWDのバージョン</summary>
        VERSION_INVALID,

        /// <summary>EDocの処理が中断された</summary>
        EDOC_CANCEL,

        /// <summary>IWDの印刷設定が仮想用紙の範囲外</summary>
        INVALID_PRINT_SETTING,

        /// <summary>編集ページ数が多すぎる</summary>
        TOO_MANY_PAGES,

        /// <summary>EDocの処理でエラーが発生した</summary>
        EDOC_ERRROR,

        /// <summary>パスワードで保護された文書</summary>
        NeedPassword,

        /// <summary>変換済みの文書</summary>
        AlreadyConvert,

        /// <summary>変換せずに文書を取り込んで開く</summary>
        ForceSilentSync,

        /// <summary>文書データの移行が必要</summary>
        NeedMigrateDocData,
    }
}
