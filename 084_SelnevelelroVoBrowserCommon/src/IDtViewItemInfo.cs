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
    }
}
