/*
 * Holds the printer monitor options as a group of flags plus one sound file path: icon display,
 * job completion notification, fax reception monitoring and sound notification for fax reception.
 * Every property is a plain field wrapper with no checks and no change events, so any combination
 * of flags can be stored, including sound options while fax notification is off. The defaults turn
 * the job icons and job completion notification on and leave every fax option off.
 * CDtSystemSetting exposes an instance through PrinterMonitorInfo, but nothing in the shown code
 * creates one.
 */
using Selnevel.iW.Common.Library.Log;
using System.Windows;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// プリンタモニターの設定を格納するクラス
    /// </summary>
    public class CDtPrinterMonitorInfo
    {

        /// <summary>
        /// Job status and job completion icons are both shown by default.
        /// </summary>
        private bool m_isDisplayJobStatusIcon = true;
        private bool m_isDisplayJobCompletionIcon = true;

        /// <summary>
        /// Notification defaults to on, and the exclusion of normal completions defaults to off.
        /// </summary>
        private bool m_isNotifyJobCompletion = true;
        private bool m_excludeNormalCompletion = false;

        /// <summary>
        /// Every fax-related option, covering the icon, the notification and the sound, starts off.
        /// </summary>
        private bool m_isDisplayFaxRecieveIcon = false;
        private bool m_isNotifyFaxRecieve = false;

        private bool m_isNotifyFaxRecieveBySound = false;
        /// <summary>
        /// Defaults to true, so SoundFilePath is not needed unless this is cleared.
        /// </summary>
        private bool m_useDefaultSound = true;
        /// <summary>
        /// Has no initializer, so it stays null until SoundFilePath is assigned.
        /// </summary>
        private string m_soundFilePath;

        #region プリンタモニターアイコンの表示

        /// <summary>
        /// ジョブ実行中アイコンを表示するかどうかを設定・取得
        /// </summary>
        public bool IsDisplayJobStatusIcon
        {
            get { return m_isDisplayJobStatusIcon; }
            set { m_isDisplayJobStatusIcon = value; }
        }

        /// <summary>
        /// 印刷完了アイコンを表示するかどうかを設定・取得
        /// </summary>
        public bool IsDisplayJobCompletionIcon
        {
            get { return m_isDisplayJobCompletionIcon; }
            set { m_isDisplayJobCompletionIcon = value; }
        }

        #endregion

        #region 印刷状態の監視/通知処理

        /// <summary>
        /// 印刷状態の監視/通知を行うかどうかを設定・取得
        /// </summary>
        public bool IsNotifyJobCompletion
        {
            get { return m_isNotifyJobCompletion; }
            set { m_isNotifyJobCompletion = value; }
        }

        /// <summary>
        /// 正常終了時は通知しないか
        /// </summary>
        public bool ExcludeNormalCompletion
        {
            get { return m_excludeNormalCompletion; }
            set { m_excludeNormalCompletion = value; }
        }
        #endregion 

        #region FAX受信監視/通知

        /// <summary>
        /// FAX受信アイコンを表示するかどうかを設定・取得
        /// </summary>
        public bool IsDisplayFaxRecieveIcon
        {
            get { return m_isDisplayFaxRecieveIcon; }
            set { m_isDisplayFaxRecieveIcon = value; }
        }

        /// <summary>
        /// FAX受信状態の監視/通知を行うかどうかを設定・取得
        /// </summary>
        public bool IsNotifyFaxRecieve
        {
            get { return m_isNotifyFaxRecieve; }
            set { m_isNotifyFaxRecieve = value; }
        }
        
        #endregion


        #region FAX受信通知(音声)

        /// <summary>
        /// 音声通知を行うかどうかを設定・取得
        /// </summary>
        public bool IsNotifyFaxRecieveBySound
        {
            get { return m_isNotifyFaxRecieveBySound; }
            set { m_isNotifyFaxRecieveBySound = value; }
        }

        /// <summary>
        /// 既定の音声を使用するかどうかを設定・取得
        /// </summary>
        public bool UseDefaultSound
        {
            get { return m_useDefaultSound; }
            set { m_useDefaultSound = value; }
        }

        /// <summary>
        /// 再生するファイル名を設定・取得
        /// </summary>
        public string SoundFilePath 
        {
            // Returns whatever was last assigned, or null on a new instance; no path or size check
            // happens here.
            get { return m_soundFilePath; }
            set { m_soundFilePath = value; }
        }

        #endregion

    }
}
