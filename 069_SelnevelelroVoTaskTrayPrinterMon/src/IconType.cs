namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// メインアイコンが巡回表示するアイコンの種別（この順に表示し、ツールチップもこの順に並ぶ）
    /// </summary>
    public enum IconType
    {
        /// <summary>デバイス状態</summary>
        DeviceStatus = 0,

        /// <summary>ファクス受信</summary>
        FaxReceipt,
    }
}
