namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// OutputBar.xml の数値データの種類 (<see cref="CDtOutputBarData.GetNumericData"/>)。
    /// </summary>
    public enum DtOutputBarNumericData
    {
        /// <summary>
        /// 生成可能なアイコン数の最大数
        /// </summary>
        MaxIconCount,

        /// <summary>
        /// アイコン画像ファイル格納パスの最大長
        /// </summary>
        MaxIconImagePathLength,

        /// <summary>
        /// アイコンのコメントの最大長
        /// </summary>
        MaxIconDisplayLength,

        /// <summary>
        /// 機器監視間隔
        /// </summary>
        DeviceMonitorTime,

        /// <summary>
        /// 印刷メッセージ表示間隔
        /// </summary>
        PrintMessageInterval,

        /// <summary>
        /// ファックスメッセージ表示間隔
        /// </summary>
        FaxMessageInterval,
    }
}
