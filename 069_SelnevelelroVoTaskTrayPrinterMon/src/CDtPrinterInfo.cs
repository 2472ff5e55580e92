using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// ジョブ監視の対象プリンタ1台分の情報と、そのプリンタで追跡中のジョブ
    /// </summary>
    /// <remarks>
    /// The job manager keeps one per monitored printer and monitor type, grouped by the device's IP address.
    /// JobList holds the jobs still being traced; a job whose end has been notified moves to the notified
    /// set, so a late status for it is not notified twice. While a print printer has jobs, a device monitor
    /// on its address reports the device status, which is kept in DeviceStatus and passed on through
    /// DeviceStatusEvent with this object as the sender.
    /// </remarks>
    public class CDtPrinterInfo : IDisposable
    {
        #region メンバ変数

        /// <summary>ロガー</summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("TPM");

        /// <summary>追跡中のジョブ</summary>
        private readonly List<CDtJobInfoBase> m_jobList = new List<CDtJobInfoBase>();

        /// <summary>終了を通知済みのジョブ</summary>
        private readonly List<CDtJobInfoBase> m_notifiedJobList = new List<CDtJobInfoBase>();

        /// <summary>デバイス状態の監視（ジョブがある間だけ動く）</summary>
        private CDtDeviceMonitor m_deviceMonitor;

        /// <summary>Dispose済みか</summary>
        private bool m_disposed;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_monitorType">監視の種別</param>
        public CDtPrinterInfo(DtMonitorType i_monitorType)
        {
            MonitorType = i_monitorType;
            DeviceModel = DtDeviceModel.None;
            DeviceStatus = DtDeviceStatus.None;
        }

        #endregion

        #region プロパティ

        /// <summary>監視の種別</summary>
        public DtMonitorType MonitorType { get; private set; }

        /// <summary>プリンタ名</summary>
        public string PrinterName { get; set; }

        /// <summary>デバイスのIPアドレス</summary>
        public string IPAddress { get; set; }

        /// <summary>ポート名</summary>
        public string PortName { get; set; }

        /// <summary>デバイスの機種</summary>
        public DtDeviceModel DeviceModel { get; set; }

        /// <summary>転送完了を通知するか</summary>
        public bool IsNotifyTransfered { get; set; }

        /// <summary>SNMPコミュニティ名</summary>
        public string SNMPCommunityName { get; set; }

        /// <summary>SNMPデバイスインデックス</summary>
        public int SNMPDeviceIndex { get; set; }

        /// <summary>ネットワークプリンタか</summary>
        public bool IsNetworkPrinter { get; set; }

        /// <summary>最後に通知されたデバイス状態</summary>
        public DtDeviceStatus DeviceStatus { get; private set; }

        /// <summary>追跡中のジョブ</summary>
        public List<CDtJobInfoBase> JobList
        {
            get { return m_jobList; }
        }

        #endregion

        /// <summary>
        /// デバイス状態が変わったときに発生する（送り主はこのオブジェクト）
        /// </summary>
        public event EventHandler<CDtDeviceStatusEventArgs> DeviceStatusEvent;

        #region メソッド

        /// <summary>
        /// ジョブを追加する（同じジョブがあれば新しい情報に置き換える）
        /// </summary>
        /// <param name="i_jobInfo">ジョブ情報</param>
        public void AddJob(CDtJobInfoBase i_jobInfo)
        {
            if (i_jobInfo == null)
            {
                return;
            }

            int index = m_jobList.FindIndex(job => isSameJob(job, i_jobInfo));
            if (index >= 0)
            {
                m_jobList[index] = i_jobInfo;
            }
            else
            {
                m_jobList.Add(i_jobInfo);
            }

            startDeviceMonitor();
        }

        /// <summary>
        /// ジョブを取り除く
        /// </summary>
        /// <param name="i_jobInfo">ジョブ情報</param>
        public void RemoveJob(CDtJobInfoBase i_jobInfo)
        {
            if (i_jobInfo == null)
            {
                return;
            }

            m_jobList.RemoveAll(job => isSameJob(job, i_jobInfo));

            if (m_jobList.Count == 0)
            {
                stopDeviceMonitor();
            }
        }

        /// <summary>
        /// 終了を通知したジョブとして記録する
        /// </summary>
        /// <param name="i_jobInfo">ジョブ情報</param>
        public void AddNotifiedJob(CDtJobInfoBase i_jobInfo)
        {
            if (i_jobInfo == null || IsNotifiedJob(i_jobInfo))
            {
                return;
            }
            m_notifiedJobList.Add(i_jobInfo);
        }

        /// <summary>
        /// 終了を通知済みのジョブか
        /// </summary>
        /// <param name="i_jobInfo">ジョブ情報</param>
        /// <returns>通知済みなら true</returns>
        public bool IsNotifiedJob(CDtJobInfoBase i_jobInfo)
        {
            if (i_jobInfo == null)
            {
                return false;
            }
            return m_notifiedJobList.Exists(job => isSameJob(job, i_jobInfo));
        }

        /// <summary>
        /// 同じジョブか（種別・WindowsのジョブID・投入時刻が同じもの）
        /// </summary>
        private static bool isSameJob(CDtJobInfoBase i_left, CDtJobInfoBase i_right)
        {
            return i_left.JobType == i_right.JobType
                && i_left.WindowsJobID == i_right.WindowsJobID
                && i_left.JobSubmittedTime == i_right.JobSubmittedTime;
        }

        /// <summary>
        /// 印刷監視のプリンタでジョブがあればデバイス状態の監視を始める
        /// </summary>
        private void startDeviceMonitor()
        {
            if (m_disposed || m_deviceMonitor != null || MonitorType != DtMonitorType.Print
                || string.IsNullOrEmpty(IPAddress) || DeviceModel == DtDeviceModel.None)
            {
                return;
            }

            try
            {
                m_deviceMonitor = new CDtDeviceMonitor(IPAddress, DeviceModel, SNMPCommunityName, SNMPDeviceIndex);
                m_deviceMonitor.DeviceStatusEvent += deviceMonitorStatusEventHandler;
                m_deviceMonitor.Start();
            }
            catch (FormatException ex)
            {
                // An address the monitor cannot parse leaves the device status unmonitored.
                s_logger.LogErrorException(ex);
                m_deviceMonitor = null;
            }
        }

        /// <summary>
        /// デバイス状態の監視を止める
        /// </summary>
        private void stopDeviceMonitor()
        {
            if (m_deviceMonitor != null)
            {
                m_deviceMonitor.DeviceStatusEvent -= deviceMonitorStatusEventHandler;
                m_deviceMonitor.Stop();
                m_deviceMonitor = null;
            }
            DeviceStatus = DtDeviceStatus.None;
        }

        /// <summary>
        /// デバイス状態の通知を受けて記録し、送り主をこのオブジェクトにして伝える
        /// </summary>
        private void deviceMonitorStatusEventHandler(object sender, CDtDeviceStatusEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            DeviceStatus = e.DeviceStatus;

            EventHandler<CDtDeviceStatusEventArgs> handler = DeviceStatusEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// ログ出力用の文字列
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "PrinterName=[{0}], MonitorType=[{1}], IPAddress=[{2}], PortName=[{3}], DeviceModel=[{4}], IsNotifyTransfered=[{5}], IsNetworkPrinter=[{6}], Jobs=[{7}]",
                PrinterName, MonitorType, IPAddress, PortName, DeviceModel, IsNotifyTransfered, IsNetworkPrinter, m_jobList.Count);
        }

        /// <summary>
        /// デバイス状態の監視を止め、ジョブを破棄する
        /// </summary>
        public void Dispose()
        {
            if (m_disposed)
            {
                return;
            }
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "{0}", this);

            stopDeviceMonitor();
            m_jobList.Clear();
            m_notifiedJobList.Clear();
            DeviceStatusEvent = null;
            m_disposed = true;

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        #endregion
    }
}
