namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザに表示するアイテムの情報 (<see cref="CDtOutputBarCheckCommon"/> などの出力チェックが見る項目)。
    /// </summary>
    public interface IDtViewItemInfo
    {
        /// <summary>
        /// ファイル名 (パスを除く)
        /// </summary>
        string FileLeafName { get; }

        /// <summary>
        /// アイテムの種類
        /// </summary>
        DtFileType ViewItemType { get; }

        /// <summary>
        /// 出力できるか否か
        /// </summary>
        bool CanOutput { get; }

        /// <summary>
        /// 複数選択で出力できるか否か
        /// </summary>
        bool CanMultiOutput { get; }

        /// <summary>
        /// ショートカットを作成できるか否か
        /// </summary>
        bool CanShortcut { get; }

        /// <summary>
        /// アイテムの実データ (FAX アイテムなど)
        /// </summary>
        object ItemInfo { get; }

        /// <summary>
        /// アイテムの種類 (表示アイテムとしての種類)
        /// </summary>
        DtViewItemInfoType ViewItemInfoType { get; }

        /// <summary>
        /// アドレス (アドレスバーに表示する位置)
        /// </summary>
        string Address { get; }

        /// <summary>
        /// 位置情報 (URI)
        /// </summary>
        string Location { get; }

        /// <summary>
        /// ID によるロケーション (ライブラリがアイテムを ID で識別する場合のロケーション)
        /// </summary>
        string IdLocation { get; }

        /// <summary>
        /// ホットフォルダ送信先にできるか
        /// </summary>
        bool CanHotFolderSend { get; }

        /// <summary>
        /// アイコン画像
        /// </summary>
        System.Windows.Media.ImageSource IconImageSource { get; }

        /// <summary>
        /// 表示用のファイル名
        /// </summary>
        string DisplayFileLeafName { get; }

        /// <summary>
        /// アイテムを扱うプラグイン名
        /// </summary>
        string PlugInName { get; }

        /// <summary>
        /// サムネイル画像 (大)
        /// </summary>
        System.Windows.Media.ImageSource LargeThumbnailImageSource { get; set; }

        /// <summary>
        /// サムネイル画像 (中)
        /// </summary>
        System.Windows.Media.ImageSource MiddleThumbnailImageSource { get; set; }

        /// <summary>
        /// サムネイル画像 (小)
        /// </summary>
        System.Windows.Media.ImageSource SmallThumbnailImageSource { get; set; }

        /// <summary>
        /// 展開状態
        /// </summary>
        bool IsExpanded { get; set; }

        /// <summary>
        /// 切り取り中のアイテムか否か
        /// </summary>
        bool IsCutItem { get; set; }

        /// <summary>
        /// 検索結果のアイテムか否か
        /// </summary>
        bool IsSearchResult { get; set; }

        /// <summary>
        /// 子アイテムの数
        /// </summary>
        int ItemCount { get; set; }

        /// <summary>
        /// 展開アイコンの表示が子アイテムに依存するか否か
        /// </summary>
        bool IsVisibleExpandIconDependentItem { get; }

        /// <summary>
        /// 拡張プロパティの取得が完了しているか否か
        /// </summary>
        bool IsExtensionPropertyCompletedAcquisition { get; set; }

        /// <summary>
        /// 監視フォルダとして有効か否か
        /// </summary>
        bool IsEnabledMonitoringFolder { get; }

        /// <summary>
        /// 監視フォルダ (巡回中) か否か
        /// </summary>
        bool IsMonitoringFolder { get; }

        /// <summary>
        /// 未読状態のアイコン画像
        /// </summary>
        System.Windows.Media.ImageSource UnreadStatusImageSource { get; }

        /// <summary>
        /// 自動実行の状態
        /// </summary>
        DtAutoExecutionItemStatus AutoExecutionStatus { get; }

        /// <summary>
        /// 自動実行フォルダか否か
        /// </summary>
        bool IsAutoExecutionFolder { get; }

        /// <summary>
        /// 同じアイテムか否か
        /// </summary>
        /// <param name="i_data">比較するアイテム</param>
        /// <returns>同じアイテムならtrue</returns>
        bool EqualsItem(IDtViewItemInfo i_data);

        /// <summary>
        /// 位置情報が同じか否か
        /// </summary>
        /// <param name="i_location">比較する位置情報</param>
        /// <param name="i_stringComparison">比較方法</param>
        /// <returns>同じならtrue</returns>
        bool EqualsLocation(string i_location, System.StringComparison i_stringComparison);

        /// <summary>
        /// アイテムの情報を更新する
        /// </summary>
        /// <param name="i_data">更新元のアイテム</param>
        void UpdateData(IDtViewItemInfo i_data);

        /// <summary>
        /// キャッシュデータをクリアする
        /// </summary>
        void ClearCacheData();

        /// <summary>
        /// プロパティ値の変更を通知する
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        void NotifyPropertyChanged(string i_propertyName);
    }
}
