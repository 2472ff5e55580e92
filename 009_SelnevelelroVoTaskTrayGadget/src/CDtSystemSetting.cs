/*
 * Provides one process-wide settings object through GetInstance, which creates it on first call.
 * It carries the sound file size limit in KB and the notification display time, and it caches the
 * gadget configuration, reading it through CDtSettingFileUtility.ReadGadgetConfig only when
 * GgadgetConfig is first read. PrinterMonitorInfo is never loaded here and stays null until a
 * caller assigns it.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットのシステム設定値を格納するクラスです。
    /// </summary>
    public class CDtSystemSetting
    {
        private static CDtSystemSetting s_instance;
        private CDtGadgetConfig m_gadgetConfig;
        private CDtPrinterMonitorInfo m_printerMonitorInfo;
        /// <summary>
        /// The unit is kilobytes, so the default 10 means 10 KB; callers converting to bytes must
        /// multiply by 1024.
        /// </summary>
        private int m_soundFileSize = 10;   //音声ファイルサイズは10KB以内
        /// <summary>
        /// The value is in seconds, so the default gives a 9 second display.
        /// </summary>
        private int m_notificationTime = 9; //通知時間は9秒
        
        /// <summary>
        /// 指定可能な音声ファイルサイズを取得/設定します
        ///     設定可能なファイルサイズはKBであり、MBとしては入力できないため、注意する
        /// </summary>
        public int SoundFileSize
        {
            get { return m_soundFileSize; }
            set { m_soundFileSize = value; }
        }

        /// <summary>
        /// ガジェットの通知表示時間を取得/設定する
        /// </summary>
        public int NotificationTime
        {
            get { return m_notificationTime; }
            set { m_notificationTime = value; }
        }

        /// <summary>
        /// CDtGadgetConfigを取得/設定します
        /// </summary>
        public CDtGadgetConfig GgadgetConfig
        {
            get
            {
                // The file is read only when nothing is cached; later gets return the same object
                // until the setter replaces it, and setting null causes a fresh read on the next
                // get.
                if (m_gadgetConfig == null)
                {
                    m_gadgetConfig = CDtSettingFileUtility.ReadGadgetConfig();
                }
                return m_gadgetConfig;
            }
            set { m_gadgetConfig = value; }
        }

        /// <summary>
        /// CDtPrinterMonitorInfoを取得/設定します
        /// </summary>
        public CDtPrinterMonitorInfo PrinterMonitorInfo
        {
            // No lazy load is done here, so this returns null until some caller sets it.
            get { return m_printerMonitorInfo; }
            set { m_printerMonitorInfo = value; }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <returns>唯一のインスタンス</returns>
        public static CDtSystemSetting GetInstance()
        {
            // The instance is created on first call and then returned on every later call.
            if (s_instance == null)
            {
                s_instance = new CDtSystemSetting();
            }
            return s_instance;
        }
    }
}
