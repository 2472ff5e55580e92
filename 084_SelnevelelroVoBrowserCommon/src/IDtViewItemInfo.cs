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
        /// アイテムの実データ (FAX アイテムなど)
        /// </summary>
        object ItemInfo { get; }
    }
}
