namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// ファイルリストのコンテキストメニューのタイプ
    /// </summary>
    public enum DtContextMenuId
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// ファイル未選択かつキャビネット
        /// </summary>
        FileListViewUnselectionCabinetContextMenu = 1,

        /// <summary>
        /// ファイル選択かつキャビネットのフォルダ
        /// </summary>
        FileListViewSelectCabinetFolderContextMenu = 2,

        /// <summary>
        /// ファイル選択かつキャビネットのファイル
        /// </summary>
        FileListViewSelectCabinetFileContextMenu = 3,

        /// <summary>
        /// ファイル選択かつキャビネットの混合項目
        /// </summary>
        FileListViewSelectCabinetItemsMixtureContextMenu = 4,

        /// <summary>
        /// ファイル複数選択かつリサイクルビン
        /// </summary>
        FileListViewSelectRecycleBinContextMenu = 5,

        /// <summary>
        /// 検索時にキャビネットのフォルダを選択しているかどうか
        /// </summary>
        FileListViewSelectSearchCabinetFolderContextMenu = 6,

        /// <summary>
        /// 検索時にキャビネットのファイルを選択しているかどうか
        /// </summary>
        FileListViewSelectSearchCabinetFileContextMenu = 7,

        /// <summary>
        /// 検索時にキャビネットの混合項目を選択しているかどうか
        /// </summary>
        FileListViewSelectSearchCabinetItemsMixtureContextMenu = 8,

        /// <summary>
        /// ファイル未選択かつ、キャビネットの検索時
        /// </summary>
        FileListViewUnselectionCabinetSearchContextMenu = 9,

        /// <summary>
        /// ファイルリストのカラムのコンテキストメニュー
        /// </summary>
        FileListViewColumnContextMenu = 10
    }
}
