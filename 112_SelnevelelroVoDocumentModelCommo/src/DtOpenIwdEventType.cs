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
    }
}
