/*
 * Carries one polled DtDeviceStatus from CDtDeviceMonitor's worker to DeviceStatusEvent handlers,
 * set just before the event fires.
 */
using System;
using System.Windows;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// デバイスステータスイベント引数クラス
    /// </summary>
    public class CDtDeviceStatusEventArgs: EventArgs
    {
        /// <summary>
        /// デバイスステータス情報を取得/設定します。
        /// </summary>
        public DtDeviceStatus DeviceStatus
        {
            get;set;
        }
    }
}
