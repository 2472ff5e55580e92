/*
 * Drives one shared tray NotifyIcon that stands for several status entries at once. InsertIconList
 * and UpdateIconList add or replace entries, and RemoveIconList drops them, all keyed by IconType
 * in a SortedList. While two or more entries are held, a one-second DispatcherTimer rotates which
 * entry's image and click handlers sit on the tray icon; with fewer it is stopped. The tooltip is
 * built from every entry's Text in key order and shortened to fit the 63-character bound of
 * NotifyIcon.Text. DispatcherTimer raises Tick on the Dispatcher of the thread that created the
 * manager.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Windows.Threading;

using Selnevel.iW.Common.Library.Log;
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// プリンタモニターのアイコンを管理するクラス
    /// </summary>
    class CDtIconManager : IDisposable
    {
        // アイコンのインターバル(ミリ秒)
        private const int ICON_INTERVAL_MLLLISEC = 1000;

        private const string s_moduleId = "TPM";
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);
        /// <summary>
        /// The single tray icon all entries share. It takes the current entry's Icon and
        /// ContextMenu and carries that entry's click handlers.
        /// </summary>
        private NotifyIcon m_notifyIcon;
        /// <summary>
        /// Entries are keyed by IconType, so rotation and tooltip lines follow key order.
        /// m_currentIconIndex is a position in Values, not a key. Assigning to
        /// an existing key replaces that entry.
        /// </summary>
        private SortedList<IconType, CDtAbstractIcon> m_showingIconList;
        /// <summary>
        /// Position in m_showingIconList.Values of the entry the timer shows next. It is reset to 0
        /// on removal and wrapped to 0 when it reaches Count.
        /// </summary>
        private int m_currentIconIndex;
        // Entry whose click handlers are attached to m_notifyIcon.
        private CDtAbstractIcon m_attachedIcon;

        // アイコンタイマ
        private DispatcherTimer m_iconTimer;

        /// <summary>
        /// アイコンコントロールマネージャクラスのコンストラクタ
        /// </summary>
        public CDtIconManager()
        {
            // A new NotifyIcon starts hidden and only appears through updateNotifyIcon or
            // UpdateIconList.
            m_notifyIcon = new NotifyIcon();
            m_showingIconList = new SortedList<IconType, CDtAbstractIcon>();
            m_iconTimer = new DispatcherTimer();
            // Stopping a fresh timer only confirms it is disabled; the Start calls in the insert
            // and update methods turn rotation on.
            m_iconTimer.Stop();
            m_iconTimer.Interval = TimeSpan.FromMilliseconds(ICON_INTERVAL_MLLLISEC);
            m_currentIconIndex = 0;

            // アイコンタイマのデリゲートを設定する
            m_iconTimer.Tick += new EventHandler(iconTimerTickEventHandler);
        }

        /// <summary>
        /// アイコンを表示する情報をリストに挿入する
        /// </summary>
        /// <param name="i_index">表示するアイコンの優先順箇所</param>
        /// <param name="i_icon">表示するアイコンの情報</param>
        public void InsertIconList(IconType i_index, CDtAbstractIcon i_icon)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "i_index={0}", i_index);

                // The indexer adds a new key or replaces the entry under an existing one, and the
                // sorted order can move a different entry to m_currentIconIndex. For example, with
                // [B] at index 0, inserting an A that sorts before B makes Values [A, B], so index
                // 0 now shows A.
                m_showingIconList[i_index] = i_icon;

                IList<CDtAbstractIcon> iconList = m_showingIconList.Values;

                //アイコンの差し換えを行う
                updateNotifyIcon(iconList[m_currentIconIndex]);
                // Only this method switches the context menu. Timer ticks and removals change the
                // image and handlers but keep the menu set by the last insert.
                m_notifyIcon.ContextMenu = iconList[m_currentIconIndex].ContextMenu;

                // 起動中でない(止まっている)場合タイマを起動する
                if (!m_iconTimer.IsEnabled)
                {
                    // アイコンが複数通知されている場合のみ、アイコンを切り替える
                    if (m_showingIconList.Count > 1)
                    {
                        // Rotation starts once a second entry exists; if it is already running,
                        // the new entry just joins the next cycle.
                        m_iconTimer.Start();
                    }
                }

            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 通知アイコンのリストを最新の情報に更新する(リストにアイコンが存在しない場合、
        /// 新規にリストに追加された系として扱う)
        /// </summary>
        /// <param name="i_index">通知アイコンの優先表示位置</param>
        /// <param name="i_icon">通知アイコンの情報</param>
        public void UpdateIconList(IconType i_index, CDtAbstractIcon i_icon)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "i_index={0}", i_index);

                // Unlike InsertIconList this skips updateNotifyIcon. The image switches to i_icon,
                // but the click handlers stay with m_attachedIcon and the context menu is
                // unchanged.
                m_showingIconList[i_index] = i_icon;

                m_notifyIcon.Icon = i_icon.Icon;
                
                // ツールチップを直接更新する
                m_notifyIcon.Text = createTooltip();

                // 表示させていなかったら表示させる
                if (!m_notifyIcon.Visible)
                {
                    m_notifyIcon.Visible = true;
                }
                
                // 起動中でない(止まっている)場合タイマを起動する
                if (!m_iconTimer.IsEnabled)
                {
                    // アイコンが複数通知されている場合のみ、アイコンを切り替える
                    if (m_showingIconList.Count > 1)
                    {
                        m_iconTimer.Start();
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 通知アイコンのリストから情報を削除する
        /// </summary>
        /// <param name="i_index">削除する通知アイコンの優先順位</param>
        public void RemoveIconList(IconType i_index)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "i_index={0}", i_index);

                // The indexer throws KeyNotFoundException when i_index is not held; ContainsKey
                // lets callers check first.
                CDtAbstractIcon icon = m_showingIconList[i_index];

                // If this entry is not the attached one, removing handlers it never subscribed has
                // no effect.
                m_notifyIcon.MouseClick -= icon.ClickHandler;
                m_notifyIcon.MouseDoubleClick -= icon.DoubeClickHandler;
                // Cleared before removal; updateNotifyIcon below rebuilds the tooltip from the
                // remaining entries.
                m_notifyIcon.Text = "";

                // 停止したアイコンを削除する
                m_showingIconList.Remove(i_index);

                IList<CDtAbstractIcon> iconList = m_showingIconList.Values;

                // Rotation restarts from the first remaining entry, since positions after the
                // removed key have shifted down by one.
                m_currentIconIndex = 0;

                // updateNotifyIcon also detaches m_attachedIcon. If that was the removed entry,
                // its handlers are already gone and this second removal does nothing.
                updateNotifyIcon(iconList[m_currentIconIndex]);

                // アイコンが1つ以下の場合タイマを止める
                if (m_showingIconList.Count < 2)
                {
                    // With one entry left, that entry stays on the icon without rotating. An
                    // insert or update that brings the count back to two starts the timer again.
                    m_iconTimer.Stop();
                }

            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定したアイコンがリストに含まれているかを返す
        /// </summary>
        /// <param name="i_index"></param>
        /// <returns></returns>
        public bool ContainsKey(IconType i_index)
        {
            return m_showingIconList.ContainsKey(i_index);
        }

        /// <summary>
        /// プリンタモニタアイコンを切り替えるタイマのイベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void iconTimerTickEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Example with three entries and index 0: the ticks show entries 0, 1 and 2 as the
                // index goes to 1, 2, 3. At 3 it wraps to 0, so the fourth tick shows entry 0
                // again.
                IList<CDtAbstractIcon> iconList = m_showingIconList.Values;

                // When the index is out of range or the entry is null, nothing is shown this tick
                // and the index is only wrapped below.
                if ((iconList.Count > m_currentIconIndex) && (iconList[m_currentIconIndex] != null))
                {
                    //アイコンの差し換えを行う
                    // updateNotifyIcon removes the handlers of the entry shown last.
                    updateNotifyIcon(iconList[m_currentIconIndex]);

                    m_currentIconIndex++;
                }

                if (m_currentIconIndex >= iconList.Count)
                {
                    m_currentIconIndex = 0;
                }

                // 通知アイコンが1つ以下の場合は、アイコンタイマを止める
                if (m_showingIconList.Count <= 1)
                {
                    m_iconTimer.Stop();
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイコンの差し換えを行う
        /// </summary>
        /// <param name="i_icon">差し換えるアイコン</param>
        private void updateNotifyIcon(CDtAbstractIcon i_icon)
        {
            // Every call moves the click handlers on the shared NotifyIcon to this entry.
            m_notifyIcon.Icon = i_icon.Icon;
            // The guard skips detaching on the very first call, when nothing has been attached
            // yet.
            if (m_attachedIcon != null)
            {
                m_notifyIcon.MouseClick -= m_attachedIcon.ClickHandler;
                m_notifyIcon.MouseDoubleClick -= m_attachedIcon.DoubeClickHandler;
            }
            // Detaching before attaching keeps only one entry's handlers on the icon at a time,
            // namely m_attachedIcon's.
            m_notifyIcon.MouseClick += i_icon.ClickHandler;
            m_notifyIcon.MouseDoubleClick += i_icon.DoubeClickHandler;
            m_attachedIcon = i_icon;
            // The tooltip depends on the whole list rather than on i_icon alone, yet it is rebuilt
            // on every switch.
            m_notifyIcon.Text = createTooltip();

            // 表示させていなかったら表示させる
            if (!m_notifyIcon.Visible)
            {
                m_notifyIcon.Visible = true;
            }
        }

        /// <summary>
        /// ツールチップの文字列を作成する
        /// </summary>
        /// <returns>ツールチップ</returns>
        private String createTooltip()
        {
            // iconList[0] needs at least one entry; on an empty list the indexer throws
            // ArgumentOutOfRangeException.
            IList<CDtAbstractIcon> iconList = m_showingIconList.Values;

            // 保持しているアイコンの状態文字列を表示する

            String tooltip = "";
            // Entries are joined with Environment.NewLine in key order, so the first line belongs
            // to the lowest IconType.
            String tooltipSrc = iconList[0].Text;
            if (iconList.Count > 1)
            {
                for (int i = 1; i < iconList.Count; i++)
                {
                    // 保持しているアイコンの状態文字列を改行で区切りで表示する
                    tooltipSrc = tooltipSrc + System.Environment.NewLine + iconList[i].Text;
                }
            }

            // ツールチップの文字列が64文字以上の場合
            // 64文字を超えないような省略文字列を作成する
            if (tooltipSrc.Length >= 64)
            {
                // '64-1'文字に収めるための超過文字数
                int amount = tooltipSrc.Length - 63;  // '64-1'

                // amount is how far the joined text exceeds 63 characters, and only the first
                // entry's text is shortened to absorb it. Example: a joined length of 70 gives
                // amount 7, so a left part of 20 characters is passed with target length 13.
                if (iconList[0].Text.Contains(",,"))
                {
                    // With several ",," separators, only the text after the last one is kept
                    // whole. Example: "P,,x,,Ready" splits into "P,,x" and "Ready", and index + 2
                    // skips the separator itself.
                    int index = iconList[0].Text.LastIndexOf(",,", StringComparison.OrdinalIgnoreCase);
                    string leftString = iconList[0].Text.Substring(0, index);
                    string rightString = iconList[0].Text.Substring(index + 2);

                    string editString = CDtTaskTrayUtility.EliipseString(leftString, (leftString.Length - amount));

                    // The separator is put back after shortening, so the Replace at the end still
                    // turns it into two spaces.
                    tooltip = editString + ",," + rightString;
                }
                else
                {
                    //区切り文字を含まない場合は全てellipseでツールチップを表示する
                    tooltip = CDtTaskTrayUtility.EliipseString(iconList[0].Text, (iconList[0].Text.Length - amount ));
                }
                // The other entries are appended unshortened, so the result can still be longer
                // than 63 characters and is cut below.
                if (iconList.Count > 1)
                {
                    for (int i = 1; i < iconList.Count; i++)
                    {
                        // 保持しているアイコンの状態文字列を改行で区切りで表示する
                        tooltip = tooltip + System.Environment.NewLine + iconList[i].Text;
                    }
                }
                if (tooltip.Length > 63)
                {
                    // This hard cut can drop the end of later lines but keeps NotifyIcon.Text
                    // under its 64-character limit.
                    tooltip = tooltip.Substring(0, 63);
                }
            }
            else
            {
                tooltip = tooltipSrc;
            }

            // Each ",," becomes two spaces, so the length, and with it the 63-character bound, is
            // unchanged.
            tooltip = tooltip.Replace(",,", "  ");

            return tooltip;
        }

        #region IDisposeメンバ

        public void Dispose()
        {
            Dispose(true);
            // After a full dispose, finalization is suppressed; the finalizer's Dispose(false)
            // call would only log.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                if (disposing)
                {
                    // タスクトレイから削除する
                    if (m_notifyIcon.Visible == true)
                    {
                        // Hiding and disposing happen only for an icon that is currently visible.
                        m_notifyIcon.Visible = false;
                        m_notifyIcon.Dispose();
                    }

                    // Clear drops the entries without disposing them or detaching their handlers
                    // from the tray icon.
                    m_showingIconList.Clear();

                    if (m_iconTimer.IsEnabled == true)
                    {
                        m_iconTimer.Stop();
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        ~CDtIconManager()
        {
            // Passes false, so only the start and end log entries are written.
            Dispose(false);
        }
        #endregion

    }
}
