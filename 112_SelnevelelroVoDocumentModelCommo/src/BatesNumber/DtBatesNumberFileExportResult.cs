namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加ファイル出力 出力結果種別を示します。
    /// </summary>
    public enum DtBatesNumberFileExportResult
    {
        /// <summary>
        /// 出力結果種別なし
        /// </summary>
        None = 0,

        /// <summary>
        /// ベイツ付加成功
        /// </summary>
        Success,

        /// <summary>
        /// ベイツ付加失敗
        /// </summary>
        Fail,

        /// <summary>
        /// 中断
        /// </summary>
        Cancel,

        /// <summary>
        /// 出力失敗
        /// </summary>
        ExportFailed,

        /// <summary>
        /// 出力先パスが長すぎる
        /// </summary>
        ExportPathTooLong,

        /// <summary>
        /// 対象ファイルが存在しない、ファイルパスが不正
        /// </summary>
        FileNotFound,

        /// <summary>
        /// パスワード付き
        /// </summary>
        PasswordProtected,

        /// <summary>
        /// 非対応ファイル形式
        /// </summary>
        NotSupported,

        /// <summary>
        /// 出力先に同名のファイルが存在し、上書きできない
        /// </summary>
        ERROR_DUPLICATE_FILE,

        /// <summary>
        /// フォーマット不正
        /// </summary>
        ERROR_INVALID_FORMAT,

        /// <summary>
        /// データが壊れている、破損、データ不整合
        /// </summary>
        ERROR_DATABROKEN,

        /// <summary>
        /// ライブラリが破損している
        /// </summary>
        ERROR_INTERNAL_CONFLICT,

        /// <summary>
        /// 取り込みでの想定外の問題
        /// </summary>
        ERROR_IMPORT_ERROR,

        /// <summary>
        /// パーミッションでの制限
        /// </summary>
        ERROR_INSUFFICIENT_ANNOTATIONRIGHTS,

        /// <summary>
        /// ページ数が上限を超えている
        /// </summary>
        ERROR_INSUFFICIENT_BINDPAGE_LIMIT,

        /// <summary>
        /// メモリ不足
        /// </summary>
        ERROR_INSUFFICIENT_MEMORY,

        /// <summary>
        /// 文書を開くアプリケーションがない
        /// </summary>
        AppNotFound,

        /// <summary>
        /// アクセス権がない
        /// </summary>
        UnauthorizedAccess,

        /// <summary>
        /// ライターが見つからない
        /// </summary>
        WriterNotFound,

        /// <summary>
        /// 文書が既に開かれている
        /// </summary>
        AlreadyOpened,

        /// <summary>
        /// オブジェクト数が多すぎる
        /// </summary>
        ObjectOver,

        /// <summary>
        /// ライターが使用中
        /// </summary>
        BusyWriter,

        /// <summary>
        /// .NET プログラミングサポートがインストールされていない
        /// </summary>
        DotNetProgrammingNotInstalled
    }
}
