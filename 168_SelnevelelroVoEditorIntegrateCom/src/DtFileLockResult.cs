namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// ファイルロック処理結果 (CDtFileLockManager.StartFileLockControl)
    /// </summary>
    public enum DtFileLockResult
    {
        /// <summary>成功</summary>
        Success,

        /// <summary>統合エディタで開けるが、ファイルロックの対象ではないファイル</summary>
        LockUnavailable,

        /// <summary>アクセス権限がない (書込権限がない場合を含む)</summary>
        ErrorUnauthorizedAccess,

        /// <summary>サポートしていないファイル</summary>
        ErrorNotSupported,

        /// <summary>引数が不正</summary>
        ErrorArgument,

        /// <summary>パスが長すぎる</summary>
        ErrorPathTooLong,

        /// <summary>ファイルが見つからない</summary>
        ErrorItemNotFound,

        /// <summary>フォルダが見つからない</summary>
        ErrorDirectoryNotFound,

        /// <summary>他でロックされている</summary>
        ErrorItemLocked,

        /// <summary>その他のエラー</summary>
        ErrorGeneral,

        /// <summary>再読み込みが必要 (他でロックの状態が変わった)</summary>
        ReloadRequired,

        /// <summary>既に読み取り専用で開かれている</summary>
        AlreadyOpenReadOnly,

        /// <summary>他のユーザーによって既に読み取り専用で開かれている</summary>
        AlreadyOpenReadOnlyByOtherUser,

        /// <summary>ファイルIDを作成できない</summary>
        CanNotCreateFileID,

        /// <summary>ファイルIDの元情報を作成できない</summary>
        CanNotCreateFileIDSource,

        /// <summary>ロック情報の概要を取得できない</summary>
        CanNotGetLockSummary,
    }
}
