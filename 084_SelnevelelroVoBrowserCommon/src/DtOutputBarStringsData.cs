namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// OutputBar.xml の文字列リストデータの種類 (<see cref="CDtOutputBarData.GetStringsData"/>)。
    /// </summary>
    public enum DtOutputBarStringsData
    {
        /// <summary>
        /// アイコン情報拡張ファイルパス
        /// </summary>
        OutputBarIconExtendXmls,

        /// <summary>
        /// アイコングループ情報拡張ファイルパス
        /// </summary>
        DefaultOutputBarExtendXmls,

        /// <summary>
        /// DesktopWriter のドライバ名
        /// </summary>
        DesktopWriterDrivers,
    }
}
