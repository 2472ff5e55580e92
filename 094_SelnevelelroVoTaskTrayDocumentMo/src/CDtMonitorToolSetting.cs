/*
 * Holds the monitor tool's settings as plain values, which CDtMonitorToolSettingHandler.Load fills
 * from the settings XML. Load sets each scalar only when its tag appears and adds excluded
 * extensions one at a time. Fields that are never set keep their type defaults, 0 and false.
 * IsSuccess records whether loading ended without a caught exception.
 */
using Selnevel.elroVo.Browser.Common;
using System.Collections.Specialized;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 設定ファイルのデータを保持するクラス。
    /// </summary>
    public class CDtMonitorToolSetting
    {
        /// <summary>
        /// Stays false until the loader finishes. True does not mean any tag was found, only that
        /// no caught exception occurred.
        /// </summary>
        private bool m_isSuccess;
        private int m_numOfFolder;
        private int m_numOfSeitonFaxTarget;
        /// <summary>
        /// Set from the NewArrivalLogPeriod tag. The loader falls back to 10 when that tag's text
        /// does not parse as an int, and leaves 0 when the tag is absent.
        /// </summary>
        private int m_newArrivalLogPeriod;
        private bool m_isNotifyUpdateDocumentOnLocalLibrary;
        private int m_playTimeOfNotifySound;
        private int m_maxFileSizeOfNotifySound;
        /// <summary>
        /// Created once in the constructor and never replaced, since the property has no setter.
        /// Readers and the loader share this one collection, which keeps duplicates and the order
        /// in which entries were added.
        /// </summary>
        private StringCollection m_newArrivalExcludedExtensionList;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtMonitorToolSetting()
        {
            m_newArrivalExcludedExtensionList = new StringCollection();
        }

        /// <summary>
        /// 設定の取得に成功したかどうか。
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                return m_isSuccess;
            }

            set
            {
                m_isSuccess = value;
            }
        }

        /// <summary>
        /// 未UP文書を保管できるファイル数。
        /// </summary>
        public int NumOfFolder
        {
            get
            {
                return m_numOfFolder;
            }

            set
            {
                m_numOfFolder = value;
            }
        }

        /// <summary>
        /// 整文FAXの複合機数。
        /// </summary>
        public int NumOfSeitonFaxTarget
        {
            get
            {
                return m_numOfSeitonFaxTarget;
            }

            set
            {
                m_numOfSeitonFaxTarget = value;
            }
        }

        /// <summary>
        /// 新着の通知ログ 取得するログの期間。
        /// </summary>
        public int NewArrivalLogPeriod
        {
            get 
            {
                return m_newArrivalLogPeriod;
            }
            set
            {
                m_newArrivalLogPeriod = value;
            }
        }

        /// <summary>
        /// 新着通知から除外する対象の拡張子リスト。
        /// </summary>
        public StringCollection NewArrivalExcludedExtensionList
        {
            // Returns the live collection, so callers change the stored list by calling Add or
            // Remove on it, not by assignment.
            get
            {
                return m_newArrivalExcludedExtensionList;
            }
        }

        /// <summary>
        /// ローカルライブラリにおける文書の更新通知が必要かどうか。
        /// </summary>
        public bool IsNotifyUpdateDocumentOnLocalLibrary 
        {
            get
            {
                return m_isNotifyUpdateDocumentOnLocalLibrary;
            }
            set
            {
                m_isNotifyUpdateDocumentOnLocalLibrary = value;
            }
        }

        /// <summary>
        /// サウンド再生時間
        /// </summary>
        public int PlayTimeOfNotifySound 
        {
            get 
            {
                return m_playTimeOfNotifySound;
            }
            set
            {
                m_playTimeOfNotifySound = value;
            }
        }

        /// <summary>
        /// サウンド再生ファイルサイズ上限
        /// </summary>
        public int MaxFileSizeOfNotifySound
        {
            get 
            {
                return m_maxFileSizeOfNotifySound;
            }
            set
            {
                m_maxFileSizeOfNotifySound = value;
            }
        }
    }
}
