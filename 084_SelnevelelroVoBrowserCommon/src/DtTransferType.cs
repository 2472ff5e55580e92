namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// メタデータの転送種別。メンバー名がメタデータファイルの値になる (CDtMetaDataUtility、CDtMetaDataInfo)。
    /// </summary>
    public enum DtTransferType
    {
        /// <summary>
        /// 転送種別なし
        /// </summary>
        None,

        /// <summary>
        /// 回覧
        /// </summary>
        Circularity,

        /// <summary>
        /// uniFLOW
        /// </summary>
        UniFlow,

        /// <summary>
        /// 追加 (作業フォルダへ取り込んだ文書。CDtWorkingFolderItem の既定)
        /// </summary>
        Add,

        /// <summary>
        /// リンク (作業フォルダから削除できる文書)
        /// </summary>
        Link,

        /// <summary>
        /// ダウンロード
        /// </summary>
        Download,

        /// <summary>
        /// キャビネット (メタデータに転送種別がないとき)
        /// </summary>
        Cabinet,

        /// <summary>
        /// 接続トレイ (USからWへの転送。削除時に親フォルダも削除)
        /// </summary>
        UStoW,

        /// <summary>
        /// EPP ファイル (注釈有無と総ページ数を同期)
        /// </summary>
        EPPFile,

        /// <summary>
        /// 帳票作成 (uniFLOW のエラー通知とタイムアウトを行わない)
        /// </summary>
        prinregt,

        /// <summary>
        /// スキャン (スキャンで取り込んだ文書)
        /// </summary>
        SCAN,

        /// <summary>
        /// 貼り付け (作業フォルダに貼り付けた文書)
        /// </summary>
        PASTE,

        /// <summary>
        /// ファイルシステムへの転送 (エラーファイルを出力しない)
        /// </summary>
        TransferToFileSystem,
    }
}
