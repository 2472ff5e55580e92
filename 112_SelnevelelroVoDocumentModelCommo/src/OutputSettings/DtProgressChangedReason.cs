namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// ファイル作成の進捗状況変更理由
    /// </summary>
    public enum DtProgressChangedReason
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>進捗の更新</summary>
        ProgressUpdated,

        /// <summary>出力を続行するかの確認</summary>
        ConfirmContinueOutput,

        /// <summary>致命的なエラー</summary>
        FatalError,

        /// <summary>ファイルアクセスのエラー</summary>
        FileAccessError,
    }
}
