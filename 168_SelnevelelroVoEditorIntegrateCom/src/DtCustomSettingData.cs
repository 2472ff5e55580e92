namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// カスタマイズ設定ファイル (CustomSettings.xml) の項目。CDtCustomSettings.Read は項目名をタグ名として値を読む。
    /// </summary>
    public enum DtCustomSettingData
    {
        /// <summary>ツールチップ表示までの時間</summary>
        DisplayToolTipDelay,

        /// <summary>最近使ったファイルを記録するかどうか</summary>
        RecentlyOpenedFile,

        /// <summary>ジャンプリストに表示する最近使ったファイルの種類</summary>
        RecentlyOpenedFileJumpListDisplayType,
    }
}
