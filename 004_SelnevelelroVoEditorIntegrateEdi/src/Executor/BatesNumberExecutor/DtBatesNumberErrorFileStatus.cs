namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
    /// <summary>
    /// Bates番号を付けるファイルごとの処理結果
    /// </summary>
    public enum DtBatesNumberErrorFileStatus
    {
        /// <summary>未処理</summary>
        None,

        /// <summary>成功</summary>
        Success,

        /// <summary>キャンセル</summary>
        Cancel,

        /// <summary>出力失敗</summary>
        FailedExport,

        /// <summary>保存失敗</summary>
        FailedSave,

        /// <summary>アップロード失敗</summary>
        FailedUpload,

        /// <summary>パスワードが必要</summary>
        NeedPassword,

        /// <summary>ファイルが見つからない</summary>
        FileNotFound,

        /// <summary>変換アプリケーションが見つからない</summary>
        AppNotFound,

        /// <summary>アクセス拒否</summary>
        UnauthorizedAccess,

        /// <summary>Writer が見つからない</summary>
        WriterNotFound,

        /// <summary>未対応のファイル</summary>
        NotSupported,

        /// <summary>既に開かれている</summary>
        AlreadyOpened,

        /// <summary>オブジェクト数の上限超過</summary>
        ObjectOver,

        /// <summary>Writer が使用中</summary>
        BusyWriter,

        /// <summary>.NET プログラミングサポートがインストールされていない</summary>
        DotNetProgrammingSupportIsNotInstalled,

        /// <summary>出力先パスが長すぎる</summary>
        ExportPathTooLong,

        /// <summary>その他のエラー</summary>
        Other,
    }
}
