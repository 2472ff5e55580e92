namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// OutputBar.xml の文字列→文字列テーブルデータの種類 (<see cref="CDtOutputBarData.GetTableData(DtOutputBarStringStringTableData)"/>)。
    /// </summary>
    public enum DtOutputBarStringStringTableData
    {
        /// <summary>
        /// PrintProcess の起動引数リスト
        /// </summary>
        PrintProcessTable,

        /// <summary>
        /// FAX ライブラリ用ドライバ
        /// </summary>
        DriverForFaxLibrary,
    }
}
