/*
 * Provides one shared instance, created on the first GetInstance call, whose
 * HotFolderUpdateRequestEvent announces hot folder setting changes. UpdateHFSetting raises the
 * event with the instance as sender and EventArgs.Empty, and does nothing when no handler is
 * attached.
 */
using System;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// HotFolderSettingに変更があった場合はイベントリスナに実行イベントを通知する
    /// </summary>
    public class CDtUpdateHotFolderSetting
    {
        /// <summary>
        /// 実行イベント通知を受信したリスナに通す
        /// </summary>
        public event EventHandler HotFolderUpdateRequestEvent;

        private static CDtUpdateHotFolderSetting s_instance;

        private CDtUpdateHotFolderSetting()
        {
        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        /// <returns>インスタンス</returns>
        public static CDtUpdateHotFolderSetting GetInstance()
        {
            if (s_instance == null)
            {
                // The private constructor makes this the only place an instance is created, so
                // every subscriber and every caller of UpdateHFSetting reach the same event.
                s_instance = new CDtUpdateHotFolderSetting();
            }
            return s_instance;
        }

        /// <summary>
        /// HotFolderSettingの更新をリスナに通知する
        /// </summary>
        public void UpdateHFSetting()
        {
            if (null != HotFolderUpdateRequestEvent)
            {
                HotFolderUpdateRequestEvent(this, EventArgs.Empty);
            }
        }
    }
}
