/*
 * Polls one printer's status on a background thread every ten seconds and reports each result
 * through DeviceStatusEvent on the dispatcher of the thread that built the monitor. The monitor is
 * built either from a printer name, and then it looks up the address, model and SNMP settings on
 * every poll, or from an address and model given directly. Start creates and starts a worker only
 * when none is alive and clears m_stop. Stop sets m_stop and aborts the worker. The worker picks a
 * CDtDeviceStatusHandler call by model, and reports Impossible when the printer can't be resolved
 * or its model is unsupported.
 */
using System;
using System.Reflection;
using Selnevel.elroVo.CPCA.Common;

namespace Selnevel.elroVo.JobManager.Trace {
	/// <summary>
	/// CDtDeviceMonitor
	/// </summary>
	public class CDtDeviceMonitor {
		/// <summary>
		/// PrinterName
		/// </summary>
		public string PrinterName
		{
			// Null for a monitor built from an IP address, because only the name constructor sets
			// it.
			get { return m_printerName; }
		}
		/// <summary>
		/// デバイスステータスポーリング間隔(NORMAL) (10[sec])
		/// </summary>
		private const int DEVICE_STATUS_POLLING_INTERVAL_NORMAL = 10000;

		/// <summary>
		/// SNMPコミュニティ名の既定値
		/// </summary>
		private static string DEFAULT_SNMP_COMMUNITY_NAME = "public";

		/// <summary>
		/// IPアドレス
		/// </summary>
		private System.Net.IPAddress m_ipAddress;
		/// <summary>
		/// お仕事デバイスモデル
		/// </summary>
		private DtDeviceModel m_deviceModel;
		/// <summary>
		/// SNMPコミュニティ名 (StandardMIBデバイスのみ)
		/// </summary>
		private string m_snmpCommunityName;
		/// <summary>
		/// SNMPデバイスインデックス (StandardMIBデバイスのみ)
		/// </summary>
		private int m_snmpDeviceIndex;
		/// <summary>
		/// 監視スレッド
		/// </summary>
		private System.Threading.Thread m_workerThread;
		/// <summary>
		/// 処理終了フラグ(true: 処理終了)
		/// </summary>
		private bool m_stop;
		/// <summary>
		/// 監視スレッドを起動したスレッドのDispatcher
		/// </summary>
		private System.Windows.Threading.Dispatcher m_ownerDispatcher;
		/// <summary>
		/// プリンタ名
		/// </summary>
		private string m_printerName;
		/// <summary>
		/// Held only by Start and Stop, so checking and replacing m_workerThread does not
		/// interleave between two callers.
		/// </summary>
		private object m_lockObj = new object();

		/// <summary>
		/// コンストラクター
		/// </summary>
		/// <param name="i_printerName">プリンタ名</param>
		public CDtDeviceMonitor(string i_printerName) {
			CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
					+ MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);

			m_printerName = i_printerName;
			// Events are later queued to this dispatcher, so they are handled on the thread that
			// constructs the monitor, and only while that thread processes its dispatcher queue.
			m_ownerDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

			CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."+ MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// コンストラクター
		/// </summary>
		/// <param name="i_ipAddress">IPアドレス</param>
		/// <param name="i_deviceModel">お仕事デバイスモデル</param>
		/// <param name="i_snmpCommunityName">SNMPコミュニティ名</param>
		/// <param name="i_snmpDeviceIndex">SNMPデバイスインデックス</param>
		public CDtDeviceMonitor(string i_ipAddress, DtDeviceModel i_deviceModel, string i_snmpCommunityName, int i_snmpDeviceIndex) {
			CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
					+ MethodBase.GetCurrentMethod().Name, "i_ipAddress=[{0}], i_deviceModel=[{1}], i_snmpCommunityName=[{2}], i_snmpDeviceIndex=[{3}]", i_ipAddress, i_deviceModel.ToString(), i_snmpCommunityName, i_snmpDeviceIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));

			// Only None is rejected; a model such as OtherDevice is accepted, but then every poll
			// reports Impossible.
			if (i_deviceModel == DtDeviceModel.None) {
				throw new ArgumentException("Device Model is not set.");
			}

			// IPAddress.Parse throws for text that is not a valid address, so an invalid address
			// fails construction.
			m_ipAddress = System.Net.IPAddress.Parse(i_ipAddress);
			m_deviceModel = i_deviceModel;

			// For DesktopDevice the community name and index stay at null and 0.
			if (m_deviceModel == DtDeviceModel.StandardMIBDevice) {
				if (string.IsNullOrEmpty(i_snmpCommunityName)) {
					m_snmpCommunityName = DEFAULT_SNMP_COMMUNITY_NAME;
				} else {
					m_snmpCommunityName = i_snmpCommunityName;
				}
				m_snmpDeviceIndex = i_snmpDeviceIndex;
			}
			m_ownerDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

			CDtTracerConstants.Logger.LogComment(CPCALogger.CPCATraceLevel.INFO, "m_ipAddress=[{0}], m_deviceModel=[{1}], m_snmpCommunityName=[{2}], m_snmpDeviceIndex=[{3}]", m_ipAddress.ToString(), m_deviceModel.ToString(), m_snmpCommunityName, m_snmpDeviceIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));

			CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
					+ MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// デバイスステータスイベント
		/// </summary>
		public event EventHandler<CDtDeviceStatusEventArgs> DeviceStatusEvent;

		/// <summary>
		/// デバイスステータスイベントを配送します。
		/// </summary>
		/// <param name="i_args">イベント引数</param>
		private void fireDeviceStatusEvent(CDtDeviceStatusEventArgs i_args) {
			CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
					+ MethodBase.GetCurrentMethod().Name);

			// With no subscribers the status is silently dropped.
			if (DeviceStatusEvent != null) {
				DeviceStatusEvent(this, i_args);
			}

			CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
					+ MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// デバイス監視を開始します。
		/// </summary>
		public void Start() {
			CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
					+ MethodBase.GetCurrentMethod().Name);

			lock (m_lockObj) {
				// A second Start while the worker is alive does nothing; after Stop, or after the
				// worker has ended by itself, a fresh thread is created.
				if (m_workerThread == null || !m_workerThread.IsAlive) {
					m_workerThread = new System.Threading.Thread(this.workerThreadProc);
					m_workerThread.SetApartmentState(System.Threading.ApartmentState.STA);
					// As a background thread it does not keep the process alive on exit.
					m_workerThread.IsBackground = true;
					// For a name-built monitor m_ipAddress is null before the first poll and after
					// the worker ends, so the printer name is used instead.
					m_workerThread.Name = MethodBase.GetCurrentMethod().DeclaringType.Name + ": " + ((m_ipAddress == null) ? m_printerName : m_ipAddress.ToString());

					// Reset before the thread runs, so a monitor stopped earlier polls again.
					m_stop = false;

					// 監視スレッドを起動
					m_workerThread.Start();
				}
			}

			CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
					+ MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// デバイス監視を停止します。
		/// </summary>
		public void Stop() {
			CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
					+ MethodBase.GetCurrentMethod().Name);

			lock (m_lockObj) {
				if (m_workerThread != null && m_workerThread.IsAlive) {
					// Abort raises ThreadAbortException in the worker, which it logs; its finally
					// block still runs the field reset for name mode.
					m_stop = true;
					// 監視スレッドを終了
					m_workerThread.Abort();
					// Cleared so the next Start builds a new thread.
					m_workerThread = null;
				}
			}

			CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
					+ MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// デバイステータス監視スレッド処理を起動します。
		/// </summary>
		/// <param name="parameter">パラメータ(未使用)</param>
		[System.STAThreadAttribute()]
		private void workerThreadProc(object parameter) {
			try {
				CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
						+ MethodBase.GetCurrentMethod().Name);

				// Stays true for an address-built monitor, because setPrinterInfo is called only
				// in name mode.
				bool isMonitorable = true;
				while (!m_stop) {
					DtDeviceStatus deviceStatus = DtDeviceStatus.None;

					// Looked up again on each poll, so changes to the printer's address or model
					// take effect on the next cycle.
					if (!string.IsNullOrEmpty(m_printerName)) {
						isMonitorable = setPrinterInfo();
					}

					if (isMonitorable) {
						switch (m_deviceModel) {
							case DtDeviceModel.DesktopDevice:
								try {
									deviceStatus = CDtDeviceStatusHandler.GetDeviceStatus(this.m_ipAddress);
								} catch (System.Net.Sockets.SocketException) {
									deviceStatus = DtDeviceStatus.Error;
									m_stop = true;
								}
								break;
							case DtDeviceModel.StandardMIBDevice:
								// No local catch here, so an exception from this call reaches the
								// outer catch, which logs it and ends the worker.
								deviceStatus = CDtDeviceStatusHandler.GetDeviceStatusStandardMIB(m_ipAddress, m_snmpCommunityName);
								break;
							default:
								deviceStatus = DtDeviceStatus.Impossible;
								break;
						}
					} else {
						deviceStatus = DtDeviceStatus.Impossible;
					}

					// deviceStatus is declared inside the loop, so each queued lambda captures
					// that poll's own value.
					Action a = () => {
						CDtDeviceStatusEventArgs args = new CDtDeviceStatusEventArgs();
						args.DeviceStatus = deviceStatus;
						this.fireDeviceStatusEvent(args);
					};
					// BeginInvoke queues the call without waiting, so slow handlers on the owner
					// thread don't delay polling.
					this.m_ownerDispatcher.BeginInvoke(a);

					// Returns false once m_stop has been set by Stop or by the socket-error path.
					if (this.sleepWhileContinue(DEVICE_STATUS_POLLING_INTERVAL_NORMAL) == false) {
						CDtTracerConstants.Logger.LogComment(CPCALogger.CPCATraceLevel.INFO, "Cancel worker procedure...2");
						break;
					}
				}
			} catch (System.Threading.ThreadAbortException) {
				CDtTracerConstants.Logger.LogComment(CPCALogger.CPCATraceLevel.VERBOSE, "DeviceMonitor worker thread abort.");
			} catch (Exception e) {
				CDtTracerConstants.Logger.LogErrorException(e);
			} finally {
				// Cleared when the worker ends in printer-name mode, which loads them again on its
				// next poll. An address-built monitor keeps them so it can be started again.
				if (!string.IsNullOrEmpty(m_printerName)) {
					m_ipAddress = null;
					m_deviceModel = DtDeviceModel.None;
					m_snmpCommunityName = null;
					m_snmpDeviceIndex = 0;
				}

				CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
						+ MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// プリンタ情報を設定します
		/// </summary>
		/// <returns>true: 監視対象, false: 監視対象外</returns>
		private bool setPrinterInfo() {
			// Each failure path returns false, and the worker then reports Impossible for that
			// poll.
			bool isMonitorable = true;
			try {
				CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
						+ MethodBase.GetCurrentMethod().Name, "m_printerName=[{0}]", m_printerName);

				if (string.IsNullOrEmpty(m_printerName)) {
					isMonitorable = false;
					return isMonitorable;
				}

				string ipAddressString = null;
				string deviceModelString = null;
				int originalResolutionX = 0;
				string snmpCommunityName = null;
				int snmpDeviceIndex = 0;
				// The lookup fills the locals by reference; a false result means it failed and
				// nothing is changed.
				if (!CDtTracerUtility.GetPrinterInfo(1u, m_printerName, ref ipAddressString, ref deviceModelString, ref originalResolutionX, ref snmpCommunityName, ref snmpDeviceIndex)) {
					isMonitorable = false;
					return isMonitorable;
				}
				if (string.IsNullOrEmpty(ipAddressString)) {
					isMonitorable = false;
					return isMonitorable;
				}

				DtDeviceModel model = DtDeviceModel.OtherDevice;
				// Exact, case-sensitive comparison; any other string, including null, leaves
				// OtherDevice and makes the printer unmonitorable.
				if (deviceModelString == "DeskTopDevice") {
					model = DtDeviceModel.DesktopDevice;
				} else if (deviceModelString == "LPR Printer(StandardMIB)") {
					model = DtDeviceModel.StandardMIBDevice;
				}
				if (model == DtDeviceModel.OtherDevice) {
					isMonitorable = false;
					return isMonitorable;
				}

				try {
					// The field is assigned only after Parse succeeds, so a FormatException leaves
					// the previous address in place.
					m_ipAddress = System.Net.IPAddress.Parse(ipAddressString);
					m_deviceModel = model;
					if (m_deviceModel == DtDeviceModel.StandardMIBDevice) {
						if (string.IsNullOrEmpty(snmpCommunityName)) {
							m_snmpCommunityName = DEFAULT_SNMP_COMMUNITY_NAME;
						} else {
							m_snmpCommunityName = snmpCommunityName;
						}
						m_snmpDeviceIndex = snmpDeviceIndex;
					}
					CDtTracerConstants.Logger.LogComment(CPCALogger.CPCATraceLevel.INFO, "m_ipAddress=[{0}], m_deviceModel=[{1}], m_snmpCommunityName=[{2}], m_snmpDeviceIndex=[{3}]", m_ipAddress.ToString(), m_deviceModel.ToString(), m_snmpCommunityName, m_snmpDeviceIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
				} catch (FormatException e) {
					CDtTracerConstants.Logger.LogErrorException(e);
					isMonitorable = false;
					return isMonitorable;
				}
			} finally {
				CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
						+ MethodBase.GetCurrentMethod().Name, "isMonitorable=[{0}]", isMonitorable.ToString());
			}

			return isMonitorable;
		}

		/// <summary>
		/// 処理を継続しながらスリープします
		/// </summary>
		/// <param name="i_interval">スリープ間隔(ms)</param>
		/// <returns>true: 正常終了, false: 処理中止</returns>
		private bool sleepWhileContinue(int i_interval) {
			// Zero returns at once without sleeping.
			if (i_interval == 0) {
				return true;
			}

			// Integer division drops the remainder: 10000 gives 20 naps, 1200 gives 2 naps (1000
			// ms), and anything below 500 gives no sleep and returns true.
			int loops = i_interval / 500;
			for (int i = 0; i < loops; i++) {
				System.Threading.Thread.Sleep(500);
				// Checked after every nap, so a stop request is noticed within about 500 ms.
				if (m_stop) {
					// 処理を中止
					return false;
				}
			}

			return true;
		}
	}
}
