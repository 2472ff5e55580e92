/*
 * Shows a status image and tooltip text for an output device icon, and watches the device's status
 * for a limited time through a shared device manager. StartMonitorStatus first sets up the icon
 * (manager, event handler, stop timer, images and texts) and waits for the manager by pumping
 * events. It then asks the manager to monitor the target device and starts a DispatcherTimer.
 * Status events write IconInfo.DeviceStatus, and updateDeviceStatus turns it into the shown image
 * and text. The timer tick, UpdateStatus, Cancel and Dispose all stop monitoring through
 * timerCallBackEventHandler. These paths share m_isMonitor, m_monitorDeviceName and
 * m_isInitialized, and lock on the instance while changing the display or stopping.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;
  using System.Windows.Threading;
  using System.Reflection;
  using System.Security.Permissions;
  using Selnevel.elroVo.Common.Utility;
  using Selnevel.elroVo.Browser.Common;
  using Selnevel.elroVo.Browser.ViewModel.Common;
  using Selnevel.elroVo.JobManager.Trace;

  /// <summary>
  /// 出力デバイスアイコンビューモデルクラス
  /// </summary>
  /// <typeparam name="TIconInfo">出力デバイスアイコン情報の型</typeparam>
  [CLSCompliant(false)]
  public abstract class CDtOutputDeviceIconViewModel<TIconInfo> : CDtOutputIconViewModel<TIconInfo> where TIconInfo : CDtOutputDeviceIconInfo
  {
    #region 出力デバイス状態監視用フィールド

    /// <summary>出力デバイスマネージャ
    /// </summary>
    private CDtOutputDeviceManager m_outputDeviceManager;
    /// <summary>出力デバイス状態変更イベント</summary>
    private EventHandler<CDtDeviceStatusEventArgs> m_deviceStatusEvent;
    /// <summary>出力デバイス状態監視フラグ
    /// </summary>
    private volatile bool m_isMonitor = false;
    /// <summary>出力デバイス名
    /// </summary>
    private string m_monitorDeviceName = null;
    /// <summary>出力デバイス状態監視初期化フラグ
    /// </summary>
    private volatile bool m_isInitialized = false;
    /// <summary>監視間隔タイマ
    /// </summary>
    private DispatcherTimer m_timer = null;
    /// <summary>出力デバイスリモートUIサーバのデフォルトURL</summary>
    private string m_remoteUIDefault; 

    #endregion

    #region 定義
    
    /// <summary>出力デバイスのステータス：正常画像ファイル名</summary>
    private const string DEVICE_NORMAL_IMAGE_FILE = "obar_status_ok.png";
    /// <summary>出力デバイスのステータス：警告画像ファイル名</summary>
    private const string DEVICE_WARNING_IMAGE_FILE = "obar_status_warning.png";
    /// <summary>出力デバイスのステータス：エラー画像ファイル名</summary>
    private const string DEVICE_ERROR_IMAGE_FILE = "obar_status_error.png";
    /// <summary>出力デバイスのステータス：オフライン画像ファイル名</summary>
    private const string DEVICE_OFFLINE_IMAGE_FILE = "obar_status_offline.png";
    /// <summary>出力デバイスのステータス：状態監視なし画像ファイル名</summary>
    private const string DEVICE_NOMONITOR_IMAGE_FILE = "obar_status_nomonitor.png";
    /// <summary>出力デバイスのステータス：使用不可画像ファイル名</summary>
    private const string DEVICE_DISABLE_IMAGE_FILE = "obar_status_noenter.png";
    /// <summary>出力デバイスのステータス：処理中画像ファイル名</summary>
    private const string DEVICE_PROCESS_IMAGE_FILE = "obar_status_getting.png";

    #endregion

    #region フィールド（アイコン情報）
    
    /// <summary>ステータスイメージ</summary>
    private BitmapSource m_selectedImage;

    #endregion

    #region リソース文言フィールド

    // ステータスイメージ
    /// <summary>出力デバイスのステータス：使用不可</summary>
    private BitmapSource m_disableImage;
    /// <summary>出力デバイスのステータス：処理中</summary>
    private BitmapSource m_processImage;
    /// <summary>出力デバイスのステータス：正常</summary>
    private BitmapSource m_normalImage;
    /// <summary>出力デバイスのステータス：状態監視なし</summary>
    private BitmapSource m_noMonitorImage;
    /// <summary>出力デバイスのステータス：警告</summary>
    private BitmapSource m_warningImage;
    /// <summary>出力デバイスのステータス：エラー</summary>
    private BitmapSource m_errorImage;
    /// <summary>出力デバイスのステータス：オフライン</summary>
    private BitmapSource m_offlineImage;

    // Hint文言文字列
    /// <summary>出力デバイスのステータス：表示中のHint文言</summary>
    private string m_deviceTipText;
    /// <summary>出力デバイスのステータス：使用不可</summary>
    private string m_disableText;
    /// <summary>出力デバイスのステータス：処理中</summary>
    private string m_processText;
    /// <summary>出力デバイスのステータス：正常</summary>
    private string m_normalText;
    /// <summary>出力デバイスのステータス：状態監視なし</summary>
    private string m_noMonitorText;
    /// <summary>出力デバイスのステータス：警告</summary>
    private string m_warningText;
    /// <summary>出力デバイスのステータス：エラー</summary>
    private string m_errorText;
    /// <summary>出力デバイスのステータス：オフライン</summary>
    private string m_offlineText;

    #endregion

    /// <summary>
    /// 出力デバイス状態監視する／しないの判定プロパティ
    /// </summary>
    protected abstract bool EnableDeviceStatus
    {
        // One of the three conditions in canMonitorDeviceStatus; when it is false no image or text
        // is shown, and the next UpdateStatus stops any running monitoring.
        get;
    }

    /// <summary>
    /// 出力デバイス名取得プロパティ
    /// </summary>
    protected abstract string DeviceName
    {
        // Read again on every call and compared with the manager's target device and with
        // m_monitorDeviceName, so a changed value makes UpdateStatus stop the current monitoring.
        get;
    }

    #region コンストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="i_iconInfo">出力デバイスアイコン情報</param>
    protected CDtOutputDeviceIconViewModel(TIconInfo i_iconInfo)
      : base(i_iconInfo)
    {
      // Read once per instance; CanShowRemoteUI treats a remote UI address equal to this header as
      // having no address.
      m_remoteUIDefault = CDtOutputBarData.GetInstance().GetStringData(DtOutputBarStringData.RemoteUIHeader);
    }

    #endregion

    #region プロパティ

    /// <summary>
    /// ステータス画像表示可否プロパティ
    /// </summary>
    public override bool CanStatusVisibled
    {
      get
      {
        // True even while updateDeviceStatus has set the image to null.
        return true;
      }
    }

    /// <summary>
    /// ステータスイメージソース取得プロパティ
    /// </summary>
    public override ImageSource StatusImageSource
    {
      get
      {
        // Null until updateDeviceStatus maps a known status while monitoring is possible, and null
        // for any image whose load was skipped.
        return this.m_selectedImage;
      }
    }

    /// <summary>
    /// ステータステキスト取得プロパティ
    /// </summary>
    public string StatusText
    {
      get
      {
        // Set together with the image in updateDeviceStatus, so it is null in exactly the same
        // cases.
        return m_deviceTipText;
      }
    }

    #endregion

    #region イベントハンドラ

    /// <summary>
    /// 出力デバイスステータス変更イベントハンドラ
    /// </summary>
    /// <param name="sender">イベント発行者</param>
    /// <param name="e">出力デバイスステータス状態イベント引数</param>
    private void deviceStatusChangedHandler(Object sender, CDtDeviceStatusEventArgs e)
    {
      try
      {
        // ログ開始
        CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Device={0}, Status={1}", DeviceName, e.DeviceStatus);

        // Events that arrive after the stop path has cleared m_isMonitor are logged but change
        // nothing, so they cannot overwrite the status set after stopping.
        if (m_isMonitor)
        {
          this.IconInfo.DeviceStatus = e.DeviceStatus;

          //ステータス更新
          updateDeviceStatus();
        }
      }
      finally
      {
        // ログ終了
        CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// 出力デバイス監視優先タイマイベントハンドラ
    /// </summary>
    /// <param name="sender">イベント発行者</param>
    /// <param name="e">イベント引数</param>
    private void timerCallBackEventHandler(Object sender, EventArgs e)
    {
      // Also called directly by UpdateStatus, Cancel and Dispose as the one stop routine; when not
      // monitoring it does nothing, so a second call has no effect.
      if (m_isMonitor)
      {
        // Uses the same lock as updateDeviceStatus, so the display cannot be refreshed halfway
        // through a stop. UpdateStatus is called after the lock with m_isMonitor already false, so
        // for the target device it ends in updateNoneDeviceStatus.
        lock (this)
        {
          // The finally resets the flags and stops the timer even if the manager throws. The
          // exception still leaves this method, and the following UpdateStatus is then skipped.
          try
          {
            //出力デバイス監視停止
            m_outputDeviceManager.StopTargetDeviceMonitor(m_monitorDeviceName, m_deviceStatusEvent, this);
          }
          finally
          {
            //状態監視終了
            m_isMonitor = false;
            // Cleared so that the next StartMonitorStatus records the name again.
            m_monitorDeviceName = null;

            if (m_timer != null)
            {
              // Stops further ticks; StartMonitorStatus starts the timer again.
              m_timer.Stop();
            }
          }
        }

        //ステータス更新
        this.UpdateStatus();
      }
    }

    /// <summary>
    /// 出力デバイスリモートUI表示処理
    /// </summary>
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    public void ShowRemoteUI()
    {
      try
      {
        // ログ開始
        CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

        // Passes IconInfo.RemoteUI unchanged; CanShowRemoteUI holds the test for whether the
        // address is usable.
        CDtOutputDeviceManager.ShowRemoteUI(this.IconInfo.RemoteUI);
      }
      finally
      {
        // ログ終了
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// 出力デバイスリモートUI表示実行判定処理
    /// </summary>
    /// <returns>出力デバイスリモートUI表示実行判定結果</returns>
    public bool CanShowRemoteUI()
    {
      // Null or "" gives false, a value equal to the header read in the constructor gives false,
      // and any other string gives true.
      if (String.IsNullOrEmpty(this.IconInfo.RemoteUI) || this.IconInfo.RemoteUI == m_remoteUIDefault)
      {
        return false;
      }

      return true;
    }

    #endregion

    #region アイコン情報設定制御処理

    /// <summary>
    /// ステータス更新
    /// </summary>
    protected override void UpdateStatus()
    {
      // If monitoring is not possible, it stops monitoring when active, otherwise clears the
      // display. If it is possible, a non-target icon gets Impossible and a target that is not
      // being monitored gets None. A monitored name that differs from DeviceName stops monitoring.
      // When the same device is being monitored, nothing changes and the last event's status stays
      // shown.
      try
      {
        // ログ開始
        CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Device={0}", DeviceName);

        //出力デバイス状態監視する場合
        if (canMonitorDeviceStatus())
        {
          //初期化完了確認
          if (!m_isInitialized)
          {
            //アイコンステータス初期化
            initializeDeviceStatus();
          }

          //優先出力設定のアイコンの場合
          if (m_outputDeviceManager.IsTargetDevice(this.DeviceName))
          {
            //出力デバイス状態監視中の場合
            if (m_isMonitor)
            {
              //状態監視中のデバイスと異なるアイコンの場合
              if (m_monitorDeviceName != this.DeviceName)
              {
                //状態監視中のデバイスのアイコン状態監視停止処理
                timerCallBackEventHandler(this, EventArgs.Empty);
                // The stop routine calls UpdateStatus again with m_isMonitor now false, and that
                // call ends in updateNoneDeviceStatus for the target device.
                return;
              }
            }
            else
            {
              //ステータス初期化
              updateNoneDeviceStatus();
              // None maps to the same no-monitor image and text as NotMonitor.
              return;
            }
          }
          else
          {
            //アイコンステータスを使用不可に設定
            updateDisableDeviceStatus();
            // Every icon whose device is not the manager's target shows the disabled image.
            return;
          }
        }
        else
        {
          //出力デバイス状態監視中の場合
          if (m_isMonitor)
          {
            //優先出力デバイスのアイコン状態監視停止処理
            timerCallBackEventHandler(this, EventArgs.Empty);
            // The re-entered UpdateStatus takes this branch again with m_isMonitor false and calls
            // updateDeviceStatus, which clears the image and text.
            return;
          }

          //ステータス更新
          updateDeviceStatus();
        }
      }
      finally
      {
        // ログ終了
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    #endregion

    #region 出力デバイス状態監視制御処理

    /// <summary>
    /// 状態監視開始
    /// </summary>
    protected override void StartMonitorStatus()
    {
      // 出力デバイスマネージャ初期化未完了の場合
      if (m_outputDeviceManager != null && !m_outputDeviceManager.IsInitialized)
      {
        //初期化完了確認
        if (m_isInitialized)
        {
          // Reached only when the manager exists but is not initialized and this icon was
          // initialized before. m_isInitialized is false during the wait, so calls pumped by
          // DoEvents see the icon as not set up. The finally sets the flag to true even if the
          // wait throws.
          try
          {
            //初期化処理が再度実行された場合は、初期化済みのプロパティをいったん初期化する
            m_isInitialized = false;
            //初期化完了待ち処理
            waitInitializeProcess();
          }
          finally
          {
            //初期化完了フラグをONに再設定
            m_isInitialized = true;
          }
        }
        else
        {
          // If the manager exists but is not initialized and this icon has never been set up, no
          // monitoring starts; a null manager skips this block, and initializeDeviceStatus creates
          // it below.
          return;
        }
      }

      //出力デバイス状態監視する場合
      if (canMonitorDeviceStatus())
      {
        //出力デバイス状態監視未実施の場合
        if (!m_isMonitor)
        {
          //アイコン未初期化の場合
          if (!m_isInitialized)
          {
            //アイコンステータス初期化
            initializeDeviceStatus();
          }

          // Only the device that the manager reports as its target is monitored.
          if (m_outputDeviceManager.IsTargetDevice(DeviceName))
          {
            //ステータスを処理中に設定
            updateProcessDeviceStatus();

            //出力デバイスの状態監視開始
            if (!m_outputDeviceManager.StartTargetDeviceMonitor(DeviceName, m_deviceStatusEvent, this))
            {
              //アイコンステータスを使用不可に設定
              updateDisableDeviceStatus();
              // If the manager refuses, the icon shows Impossible and m_isMonitor stays false, so
              // no timer runs.
              return;
            }

            //監視中フラグをONに設定
            m_isMonitor = true;
            // Recorded so that UpdateStatus can tell when the target device has changed.
            m_monitorDeviceName = DeviceName;

            //状態監視停止用タイマ起動
            if (m_timer != null)
            {
              // Stop and then Start restarts the full interval from now. With an interval of 30
              // seconds, calls at 0 s and 20 s end monitoring at 50 s.
              if (m_timer.IsEnabled)
              {
                m_timer.Stop();
              }

              m_timer.Start();
            }
          }
          else
          {
            //アイコンステータスを使用不可に設定
            updateDisableDeviceStatus();
            return;
          }
        }
        else
        {
          //状態監視停止用タイマ起動
          if (m_timer != null)
          {
            // While monitoring is already active the manager is not called again; only the stop
            // timer is restarted.
            if (m_timer.IsEnabled)
            {
              m_timer.Stop();
            }

            m_timer.Start();
          }
        }
      }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public override void Cancel()
    {
      try
      {
        // ログ開始
        CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

        //出力デバイス状態監視するの場合は監視停止処理
        if (m_isMonitor)
        {
          // Monitoring is stopped before base.Cancel.
          this.timerCallBackEventHandler(this, EventArgs.Empty);
        }
      }
      finally
      {
        // In the finally, so it runs even if stopping monitoring throws.
        base.Cancel();

        // ログ終了
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    #endregion

    #region 出力デバイス状態監視補助処理

    /// <summary>
    /// 出力デバイス状態アイコン初期化処理
    /// </summary>
    private void initializeDeviceStatus()
    {
      // The finally marks the icon as initialized even if a step throws, so UpdateStatus and
      // StartMonitorStatus do not run this setup again.
      try
      {
        // ログ開始
        CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

        //出力デバイスマネージャの取得
        if (m_outputDeviceManager == null)
        {
          // The manager instance is fetched only once and may not be initialized yet, which is why
          // waitInitializeProcess follows. The handler delegate and the timer below are created
          // anew on each run.
          m_outputDeviceManager = CDtOutputDeviceManager.GetInstanceAsync();
        }

        //出力デバイス状態変更用イベントハンドラを設定
        m_deviceStatusEvent = new EventHandler<CDtDeviceStatusEventArgs>(deviceStatusChangedHandler);

        // 出力デバイスステータス状態監視間隔時間を取得
        double monitorInterval = Convert.ToDouble(CDtOutputBarData.GetInstance().GetNumericData(DtOutputBarNumericData.DeviceMonitorTime), System.Threading.Thread.CurrentThread.CurrentCulture);

        // 出力デバイスステータス状態監視停止用タイマの生成
        m_timer = new DispatcherTimer();
        // 出力デバイスステータス状態監視間隔時間をタイマに設定
        m_timer.Interval = TimeSpan.FromSeconds(monitorInterval);
        // 出力デバイスステータス状態監視停止用タイマのハンドラ登録
        m_timer.Tick += new EventHandler(timerCallBackEventHandler);

        // 出力デバイスのステータス画像を読み込む
        try
        {
          // All seven loads are in one try. A CDtOutputBarException stops the remaining loads,
          // which keep their earlier values (null on the first run), and updateDeviceStatus then
          // shows null for those statuses.
          m_noMonitorImage = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DEVICE_NOMONITOR_IMAGE_FILE);
          m_normalImage = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DEVICE_NORMAL_IMAGE_FILE);
          m_warningImage = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DEVICE_WARNING_IMAGE_FILE);
          m_errorImage = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DEVICE_ERROR_IMAGE_FILE);
          m_offlineImage = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DEVICE_OFFLINE_IMAGE_FILE);
          m_disableImage = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DEVICE_DISABLE_IMAGE_FILE);
          m_processImage = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DEVICE_PROCESS_IMAGE_FILE);
        }
        catch (CDtOutputBarException ex)
        {
          // The exception is logged and not rethrown, so the tooltip texts and the wait still run;
          // exceptions of other types leave the method.
          CDtDefines.Logger.LogErrorException(ex);
        }

        // 出力デバイスのHint文言を登録する
        CDtOutputBarLocalizeData localizeData = CDtOutputBarLocalizeData.GetInstance();
        // Each text is paired with its matching image by status in updateDeviceStatus.
        m_noMonitorText = localizeData.GetProperty("GL_OTB_0003_0008");
        m_normalText = localizeData.GetProperty("GL_OTB_0003_0009");
        m_warningText = localizeData.GetProperty("GL_OTB_0003_0011");
        m_errorText = localizeData.GetProperty("GL_OTB_0003_0010");
        m_offlineText = localizeData.GetProperty("GL_OTB_0003_0012");
        m_disableText = localizeData.GetProperty("GL_OTB_0003_0014");
        m_processText = localizeData.GetProperty("GL_OTB_0003_0013");

        //出力デバイスマネージャ初期化完了待ち
        waitInitializeProcess();
      }
      finally
      {
        //初期化完了
        m_isInitialized = true;

        // ログ終了
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// 出力デバイスマネージャ初期化完了待ち処理
    /// </summary>
    private void waitInitializeProcess()
    {
      //ステータスを処理中に設定
      updateProcessDeviceStatus();

      // With no manager, only the GettingStatus display is set and the method returns at once.
      if (m_outputDeviceManager != null)
      {
        // Loops while pumping dispatcher events through DoEvents, so the UI keeps running and
        // other handlers of this object can run in the meantime. The loop ends when the manager
        // reports it is initialized, or early once the icon is closed.
        while (!m_outputDeviceManager.IsInitialized)
        {
          //イベント処理
          CDtOutputBarCommon.DoEvents();

          //アイコン終了処理が開始されている場合は処理を抜ける
          if (this.IsClosed)
          {
            break;
          }
        }
      }
    }

    /// <summary>
    /// ステータスを使用不可に設定
    /// </summary>
    private void updateDisableDeviceStatus()
    {
      // The status is written even when monitoring is not possible; it is just not displayed in
      // that case.
      this.IconInfo.DeviceStatus = DtDeviceStatus.Impossible;

      updateDeviceStatus();
    }

    /// <summary>
    /// ステータスを未監視状態に設定
    /// </summary>
    private void updateNoneDeviceStatus()
    {
      // None is what UpdateStatus sets for a target device that is not being monitored.
      this.IconInfo.DeviceStatus = DtDeviceStatus.None;

      updateDeviceStatus();
    }

    /// <summary>
    /// ステータスを処理中状態に設定
    /// </summary>
    private void updateProcessDeviceStatus()
    {
      // Shown while the manager is being waited on and before the monitor start is confirmed.
      this.IconInfo.DeviceStatus = DtDeviceStatus.GettingStatus;

      updateDeviceStatus();
    }

    /// <summary>
    /// ステータス更新
    /// </summary>
    private void updateDeviceStatus()
    {
      // Same lock as the stop path; lock is re-entrant for the thread that holds it.
      // NotifyStatusUpdated is raised inside the lock on every path, including when the image and
      // text were cleared.
      lock (this)
      {
        if (canMonitorDeviceStatus())
        {
          // Maps each known status to its image and text pair; None and NotMonitor share one pair.
          switch (this.IconInfo.DeviceStatus)
          {
            case DtDeviceStatus.None:
            case DtDeviceStatus.NotMonitor:
              //状態監視なし
              m_selectedImage = m_noMonitorImage;
              m_deviceTipText = m_noMonitorText;
              break;
            case DtDeviceStatus.Printable:
              //正常
              m_selectedImage = m_normalImage;
              m_deviceTipText = m_normalText;
              break;
            case DtDeviceStatus.Warning:
              //警告
              m_selectedImage = m_warningImage;
              m_deviceTipText = m_warningText;
              break;
            case DtDeviceStatus.Error:
              //エラー
              m_selectedImage = m_errorImage;
              m_deviceTipText = m_errorText;
              break;
            case DtDeviceStatus.Offline:
              //オフライン
              m_selectedImage = m_offlineImage;
              m_deviceTipText = m_offlineText;
              break;
            case DtDeviceStatus.Impossible:
              //使用不可
              m_selectedImage = m_disableImage;
              m_deviceTipText = m_disableText;
              break;
            case DtDeviceStatus.GettingStatus:
              //処理中
              m_selectedImage = m_processImage;
              m_deviceTipText = m_processText;
              break;
            default:
              // Statuses not listed above show no image and no text.
              m_selectedImage = null;
              m_deviceTipText = null;
              break;
          }
        }
        else
        {
          // Also clears what was shown before, so disabling the status display takes effect on the
          // next update.
          m_selectedImage = null;
          m_deviceTipText = null;
        }

        // 更新通知
        this.NotifyStatusUpdated();
      }
    }

    /// <summary>
    /// 出力デバイス状態監視可能判定処理
    /// </summary>
    /// <returns>出力デバイス状態監視可能判定結果</returns>
    private bool canMonitorDeviceStatus()
    {
      // IconInfo is checked for null before IsDisplayStatus is read; all three conditions must
      // hold.
      if (this.EnableDeviceStatus && this.IconInfo != null && this.IconInfo.IsDisplayStatus)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    #endregion
    
    #region 解放処理

    /// <summary>
    /// 解放処理
    /// </summary>
    /// <param name="disposing">解放中の場合はtrue、破棄中の場合はfalse</param>
    protected override void Dispose(bool disposing)
    {
      //ビューが解放される場合は監視停止処理
      if (disposing && m_isMonitor)
      {
        // Monitoring is stopped only on explicit disposal (disposing true), and only if it is
        // active.
        this.timerCallBackEventHandler(this, EventArgs.Empty);
      }

      // Runs after the stop path has cleared m_isMonitor and stopped the timer.
      base.Dispose(disposing);
    }
    
    #endregion
  }
}
