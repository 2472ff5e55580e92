namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// OutputBar.xml の文字列→数値テーブルデータの種類 (<see cref="CDtOutputBarData.GetTableData(DtOutputBarStringIntTableData)"/>)。
    /// </summary>
    public enum DtOutputBarStringIntTableData
    {
        /// <summary>
        /// アドレス帳ファイルの文字コード変換テーブル
        /// </summary>
        AbkFileTransTable,
    }
}
