/*
 * Shows job progress as a hidden-by-default tray icon with four status images and tooltips. The
 * constructor hides the icon, reads the tooltip texts, then loads the four images and attaches an
 * empty context menu. Each Display method hands one image and text pair to display, which shows
 * the icon if hidden. The context menu keeps at most one item per printer name, with the device
 * address in the item's Tag, read back when the item is clicked. DisposeImpl releases the menu and
 * the four images the constructor loaded.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.Gadget;
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// ジョブ実行中の状態（送信中・送信済み・エラー・停止）を示すタスクトレイアイコン
    /// </summary>
    /// <remarks>
    /// The job icon manager shows this icon while jobs run and, when they end, copies the job completion
    /// icon's image, text and menu into it. While a device reports an error the menu holds one item per
    /// printer in error, which opens that device's remote UI.
    /// </remarks>
    internal class CDtJobStatusIcon : CDtAbstractIcon
    {
        #region メンバ変数

        private const string s_moduleId = "TPM";
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        private string JOBSTATUSICON_TRANSFERRING_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\status_transferring.ico";
        private string JOBSTATUSICON_TRANSFERRED_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\status_transferred.ico";
        private string JOBSTATUSICON_ERROR_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\status_error.ico";
        private string JOBSTATUSICON_STOPLOCK_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\status_stoplock.ico";

        /// <summary>
        /// Loaded once and passed to the notify icon by reference on every display call, so they
        /// must stay alive until DisposeImpl.
        /// </summary>
        private System.Drawing.Icon m_iconImageTransferring;
        private System.Drawing.Icon m_iconImageTransferred;
        private System.Drawing.Icon m_iconImageErrorOccurred;
        private System.Drawing.Icon m_iconImageStopLock;

        /// <summary>
        /// Tooltip texts; any left null by a missing resource show up as an empty tooltip, because
        /// display turns null into an empty string.
        /// </summary>
        private string m_statusNameTransferring;
        private string m_statusNameTransferred;
        private string m_statusNameErrorOccurred;
        private string m_statusNameStopLock;

        /// <summary>
        /// The same menu the notify icon shows; the menu methods reach it through
        /// m_notifyIcon.ContextMenu, and DisposeImpl disposes it.
        /// </summary>
        private ContextMenu m_contextMenu;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtJobStatusIcon()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Stays hidden until one of the Display methods runs, so the icon never appears
                // before it has an image.
                m_notifyIcon.Visible = false;
                m_notifyIcon.MouseDoubleClick += new MouseEventHandler(DoubeClickHandler);

                // Texts are read before images. A missing text is only logged, but a missing image
                // file throws out of the constructor, while the finally block still logs the end.
                readResourceFile();
                setIconImage();

                // The menu starts empty; AddToContextMenu fills it.
                m_contextMenu = new ContextMenu();
                m_notifyIcon.ContextMenu = m_contextMenu;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region 表示

        /// <summary>送信中を表示する</summary>
        public void DisplayTransfferingMode()
        {
            display(m_iconImageTransferring, m_statusNameTransferring);
        }

        /// <summary>送信済み（処理中）を表示する</summary>
        public void DisplayTransferredMode()
        {
            display(m_iconImageTransferred, m_statusNameTransferred);
        }

        /// <summary>デバイスのエラーを表示する</summary>
        public void DisplayErrorOccurredMode()
        {
            display(m_iconImageErrorOccurred, m_statusNameErrorOccurred);
        }

        /// <summary>停止（ロック）を表示する</summary>
        public void DisplayStopLockMode()
        {
            display(m_iconImageStopLock, m_statusNameStopLock);
        }

        /// <summary>
        /// アイコンを隠す
        /// </summary>
        public void HideIcon()
        {
            m_notifyIcon.Visible = false;
        }

        /// <summary>
        /// 画像とツールチップを設定して表示する
        /// </summary>
        private void display(System.Drawing.Icon i_icon, string i_text)
        {
            // The same Icon objects are reused every time, so switching modes only swaps
            // references.
            m_notifyIcon.Icon = i_icon;
            // Null becomes empty; a 70-character text keeps its first 63 characters.
            string text = i_text ?? string.Empty;
            // NotifyIcon.Text rejects 64 characters or more.
            m_notifyIcon.Text = text.Length < 64 ? text : text.Substring(0, 63);
            // Visible is set only when the icon is hidden, so repeated display calls just swap the
            // image and the text.
            if (!m_notifyIcon.Visible)
            {
                m_notifyIcon.Visible = true;
            }
        }

        #endregion

        #region コンテキストメニュー

        /// <summary>
        /// リモートUIを開くメニュー項目を追加する（同じプリンタの項目は1つだけ）
        /// </summary>
        /// <param name="i_printerName">プリンタ名（項目名）</param>
        /// <param name="i_ipAddress">デバイスのIPアドレス</param>
        public void AddToContextMenu(string i_printerName, string i_ipAddress)
        {
            // Null or empty names add nothing, since the name is the key that removal matches on.
            if (string.IsNullOrEmpty(i_printerName))
            {
                return;
            }
            // Dropping any item with this name first keeps one item per printer, compared ignoring
            // case. The refreshed item then goes to the end of the menu.
            RemoveFromContextMenuByName(i_printerName);

            // The shown text passes through the conversion, while Name keeps the raw printer name
            // so that RemoveFromContextMenuByName matches on it.
            MenuItem item = new MenuItem(CDtTaskTrayUtility.ConvertAccesTextForForm(i_printerName));
            item.Name = i_printerName;
            // Tag carries the device address to the click handler, which reads it back as a
            // string.
            item.Tag = i_ipAddress;
            item.Click += new EventHandler(menuRemoteUIClickEventHandler);
            m_notifyIcon.ContextMenu.MenuItems.Add(item);
        }

        /// <summary>
        /// 指定したプリンタの項目を取り除く
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public void RemoveFromContextMenuByName(string i_printerName)
        {
            Menu.MenuItemCollection items = m_notifyIcon.ContextMenu.MenuItems;
            // Walking from the end means RemoveAt shifts only items already visited, so every
            // match is removed, including duplicates.
            for (int index = items.Count - 1; index >= 0; index--)
            {
                if (string.Equals(items[index].Name, i_printerName, StringComparison.OrdinalIgnoreCase))
                {
                    MenuItem item = items[index];
                    items.RemoveAt(index);
                    // Removed items are disposed here, since the menu no longer holds them.
                    item.Dispose();
                }
            }
        }

        /// <summary>
        /// すべての項目を取り除く
        /// </summary>
        public void RemoveAllFromContextMenu()
        {
            m_notifyIcon.ContextMenu.MenuItems.Clear();
        }

        /// <summary>
        /// リモートUIを開く
        /// </summary>
        private void menuRemoteUIClickEventHandler(object sender, EventArgs e)
        {
            // Only menu items carry a printer. A Tag that is not a string reaches ShowRemoteUI as
            // null.
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                s_logger.LogCommand("JobStatusIcon_Menu_RemoteUI.", "PrinterName=[{0}]", item.Name);
                CDtPrinterUtility.ShowRemoteUI(item.Tag as string);
            }
        }

        #endregion

        #region リソース

        /// <summary>
        /// 文言を読み込む（見つからない文言は空のまま）
        /// </summary>
        private void readResourceFile()
        {
            try
            {
                // FindResource throws on the first missing key, so that name and every later name
                // in this block stay null.
                m_statusNameTransferring = (string)System.Windows.Application.Current.FindResource("GL_TPM_0002_0001");
                m_statusNameTransferred = (string)System.Windows.Application.Current.FindResource("GL_TPM_0002_0002");
                m_statusNameErrorOccurred = (string)System.Windows.Application.Current.FindResource("GL_TPM_0002_0003");
                m_statusNameStopLock = (string)System.Windows.Application.Current.FindResource("GL_TPM_0002_0004");
            }
            catch (ResourceReferenceKeyNotFoundException e)
            {
                // Logged only; the constructor goes on with whichever names were read.
                s_logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// アイコン画像を読み込む
        /// </summary>
        private void setIconImage()
        {
            // System.Drawing.Icon reads the file when it is constructed, so a missing file throws
            // here and the icon object is never built.
            m_iconImageTransferring = new System.Drawing.Icon(JOBSTATUSICON_TRANSFERRING_FILENAME);
            m_iconImageTransferred = new System.Drawing.Icon(JOBSTATUSICON_TRANSFERRED_FILENAME);
            m_iconImageErrorOccurred = new System.Drawing.Icon(JOBSTATUSICON_ERROR_FILENAME);
            m_iconImageStopLock = new System.Drawing.Icon(JOBSTATUSICON_STOPLOCK_FILENAME);
        }

        #endregion

        #region イベントハンドラ・破棄

        /// <summary>クリック（何もしない）</summary>
        public override void ClickHandler(object sender, EventArgs e)
        {
        }

        /// <summary>ダブルクリック（完了表示のときは完了アイコンのハンドラが付け加えられる）</summary>
        public override void DoubeClickHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        public override void DisposeImpl()
        {
            // Disposes the menu and the four images the constructor created. The display methods
            // must not run after this, because the notify icon would then point at disposed
            // images.
            m_contextMenu.Dispose();
            m_iconImageTransferring.Dispose();
            m_iconImageTransferred.Dispose();
            m_iconImageErrorOccurred.Dispose();
            m_iconImageStopLock.Dispose();
        }

        #endregion
    }
}
