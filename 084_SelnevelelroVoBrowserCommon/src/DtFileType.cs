namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// アイテムの種類 (<see cref="CDtCopyItemData.FileType"/>)。
    /// </summary>
    public enum DtFileType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None,

        /// <summary>
        /// ファイル
        /// </summary>
        File,

        /// <summary>
        /// フォルダ
        /// </summary>
        Folder,

        /// <summary>
        /// ライブラリ (キャビネット、サイトなどのルートアイテム)
        /// </summary>
        Library,

        /// <summary>
        /// フォルダグループ
        /// </summary>
        FolderGroup,

        /// <summary>
        /// カテゴリ
        /// </summary>
        Category,

        /// <summary>
        /// ごみ箱
        /// </summary>
        Recyclebin,

        /// <summary>
        /// ごみ箱のアイテム
        /// </summary>
        RecycleBinItem,

        /// <summary>
        /// FAX アイテム
        /// </summary>
        Fax,

        /// <summary>
        /// 作業フォルダのアイテム (文書とメタデータの入れ物)
        /// </summary>
        Container,

        /// <summary>
        /// ファイルのショートカット
        /// </summary>
        ShortcutFile,

        /// <summary>
        /// フォルダのショートカット
        /// </summary>
        ShortcutFolder,

        /// <summary>
        /// チェックアウトフォルダ
        /// </summary>
        CheckoutFolder,

        /// <summary>
        /// 抽出結果のファイル
        /// </summary>
        ExtractionFileItem,

        /// <summary>
        /// 文書モデル (更新日時とサイズを表示しない)
        /// </summary>
        DocumentModel,

        /// <summary>
        /// イメージフォルダ (更新日時とサイズを表示しない)
        /// </summary>
        ImageFolder,
    }
}
