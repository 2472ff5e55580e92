namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 選択アイテム取得ワーカー (DtBusinessWorkerType.SelectedItemControl) が結果の DetailData に返す
    /// object 配列の並びの定義。
    /// </summary>
    public static class DtUserSelectedInfoCommon
    {
        /// <summary>
        /// 結果配列の添字 (Total は配列の要素数)。
        /// </summary>
        public enum UserSelectedInfo
        {
            /// <summary>選択元フォルダのパス (string)</summary>
            FolderPath,

            /// <summary>印刷対象の全アイテム (IList&lt;CDtItem&gt;)</summary>
            AllPrintItems,

            /// <summary>出力トレイに登録するアイテム (IList&lt;IDtViewItemInfo&gt;)</summary>
            OutputTrayItems,

            /// <summary>要素数</summary>
            Total,
        }
    }
}
