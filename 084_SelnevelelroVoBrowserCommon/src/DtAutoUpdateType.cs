namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ファイル一覧の自動更新の種別（何を契機に、どこまで更新するか）。
    /// </summary>
    public enum DtAutoUpdateType
    {
        /// <summary>指定なし</summary>
        None,

        /// <summary>名前順の並べ替えのみ（キャッシュとプレビューは更新しない）</summary>
        SortByName,

        /// <summary>ブラウザの更新を取り消す</summary>
        BrowserUpdateCancel,

        /// <summary>非同期の取り込み後</summary>
        Async,

        /// <summary>プレビュー用のダウンロード後</summary>
        PreviewDownload,

        /// <summary>エディタでの保存後</summary>
        Editor,

        /// <summary>所在情報を更新する</summary>
        LocationInfo,

        /// <summary>プレビュー情報・サムネイル一覧・注釈を更新する</summary>
        PreviewInfo_ThumbnailList_Annotation,

        /// <summary>プロパティを取得し直す</summary>
        GetProperty,
    }
}
