namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// IWDファイルを開く時の確認イベント(CDtOpenIwdEventArgs)の種類
    /// </summary>
    public enum DtOpenIwdEventType
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>IWDの変換開始</summary>
        START,

        /// <summary>注釈の作成者名の取得</summary>
        CreateAnnotationAuthorName,

        /// <summary>可変DBの出力先フォルダの選択</summary>
        CDtSelectFolder,

        /// <summary>出力先フォルダのパスが長すぎる</summary>
        CDtPathTooLoong,

        /// <summary>作業フォルダへのアクセスが拒否された</summary>
        CDtBeDeniedExceptionOccur,

        /// <summary>サポートしないデータベース(エンジン未インストール)</summary>
        CDtNotSupportedDB,

        /// <summary>可変DBの出力が完了した</summary>
        CDtExportVariableDBComplete,

        /// <summary>データベースエンジンが見つからない</summary>
        CDtAccessDBEngineNotFoundExceptionOccur,

        /// <summary>グループのサムネイルを作成できなかった</summary>
        CreateGroupThumbnailError,

        /// <summary>注釈を復元できなかった</summary>
        RestoreAnnotationError,

        /// <summary>可変DBの出力を取り消した</summary>
        VariableDBError_CANCEL,

        /// <summary>可変DBを出力できなかった</summary>
        VariableDBError_FAILED,
    }
}
