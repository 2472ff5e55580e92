namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザに表示するアイテムの種類 (<see cref="IDtViewItemInfo.ViewItemInfoType"/>)。
    /// </summary>
    public enum DtViewItemInfoType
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
        /// カテゴリ
        /// </summary>
        Category,

        /// <summary>
        /// ローカル検索条件のアイテム
        /// </summary>
        CategoryLocalSearchItem,

        /// <summary>
        /// グローバル検索条件のアイテム
        /// </summary>
        CategoryGlobalSearchItem,

        /// <summary>
        /// 最新掲示板の検索条件のアイテム
        /// </summary>
        CategoryNewSearchItem,

        /// <summary>
        /// 検索条件
        /// </summary>
        SearchCondition,
    }
}
