/*
 * Manages a job-completion tray entry with its own NotifyIcon, two images and a two-item context
 * menu, and tracks which of three display states it is in. The constructor creates the hidden
 * NotifyIcon, loads captions from the application's WPF resources and loads both images. Only then
 * does it build the menu, because the menu items take their text from the loaded resources.
 * DisplaySuccessMode and DisplayErrorUnkownMode switch the image and tooltip and record the state.
 * A success never overwrites an unknown-error display until a double-click or a menu choice resets
 * the state to None; menu choices and left double-clicks are passed on through events.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Reflection;

using Selnevel.iW.Common.Library.Log;
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// ジョブ完了タスクトレイアイコンを管理するクラス
    /// </summary>
    internal class CDtJobCompletionIcon : CDtAbstractIcon
    {
        private CDtJobCompletionIconResource m_iconResource;
        private System.Drawing.Icon m_iconImageJobNormalCompletion;
        private System.Drawing.Icon m_iconImageJobErrorCompletion;

        private ContextMenu m_contextMenu;

        /// <summary>
        /// Display state: None after construction or user action, Normal after DisplaySuccessMode,
        /// ErrorUnknown after DisplayErrorUnkownMode. It decides whether a success may replace the
        /// error image.
        /// </summary>
        private IconStatusType m_iconStatus;
        private IconJobType m_iconJobType;

        /// <summary>
        /// The setter changes only the recorded state, not the image or tooltip. Setting None lets
        /// the next DisplaySuccessMode replace an error display.
        /// </summary>
        public IconStatusType IconStatus
        {
            get
            {
                return m_iconStatus;
            }
            set
            {
                m_iconStatus = value;
            }
        }

        public IconJobType IconJobType
        {
            get
            {
                return m_iconJobType;
            }
            set
            {
                m_iconJobType = value;
            }
        }

        private const string s_moduleId = "TPM";
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>
        /// Paths built per instance from the common application data directory; both files must
        /// exist when setIconImage runs.
        /// </summary>
        private String JOBCOMPLETIONICON_NORMAL_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\complete_normal.ico";
        private String JOBCOMPLETIONICON_ERRORUNKNOWN_FILENAME = CDtTaskTrayUtility.COMMON_APPDATA_DIRECTORY_PATH + @"Images\complete_error.ico";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtJobCompletionIcon() 
        { 
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // 表示の初期化
                m_notifyIcon = new NotifyIcon();

                // The Display methods set this icon's image and text but never make it visible.
                m_notifyIcon.Visible = false;
                // DoubeClickHandler touches only the state and the event, so subscribing it before
                // the later setup steps is fine.
                m_notifyIcon.MouseDoubleClick += new MouseEventHandler(DoubeClickHandler);
                m_iconStatus = IconStatusType.None;
                m_iconJobType = IconJobType.None;

                // readResourceFile must run before setContextMenu, which reads the menu captions;
                // setContextMenu also needs the NotifyIcon created above.
                readResourceFile();
                setIconImage();
                setContextMenu();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ジョブ完了アイコンを設定する｡
        /// </summary>
        public void DisplaySuccessMode()
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // エラー不明信号アイコンが表示されている場合はアイコンを書き換えない
                if (IconStatusType.ErrorUnknown != m_iconStatus)
                {
                    // Reached from None or Normal only. Example: an error followed by a success
                    // keeps the error image, while error, double-click, success shows the success
                    // image.
                    m_notifyIcon.Icon = m_iconImageJobNormalCompletion;

                    // 長さ制限により問題が起きないことを保障する対応
                    if (m_iconResource.StatusNameJobCompletion.Length < 64)
                    {
                        m_notifyIcon.Text = m_iconResource.StatusNameJobCompletion;
                    }
                    else
                    {
                        // Captions of 64 or more characters are cut to the 63 that NotifyIcon.Text
                        // accepts; for example, 80 characters become the first 63.
                        string tooltipString = m_iconResource.StatusNameJobCompletion.Substring(0, 63);
                        m_notifyIcon.Text = tooltipString;
                    }

                    m_iconStatus = IconStatusType.Normal;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 不明エラー完了アイコンを表示する
        /// </summary>
        public void DisplayErrorUnkownMode()
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // No state check here, so the error display replaces any current image.
                m_notifyIcon.Icon = m_iconImageJobErrorCompletion;

                // 長さ制限により問題が起きないことを保障する対応
                if (m_iconResource.StatusNameErrorUnknown.Length < 64)
                {
                    m_notifyIcon.Text = m_iconResource.StatusNameErrorUnknown;
                }
                else
                {
                    string appMonitorString = m_iconResource.StatusNameErrorUnknown.Substring(0, 63);
                    m_notifyIcon.Text = appMonitorString;
                }

                // Recording ErrorUnknown makes DisplaySuccessMode skip its update until the state
                // is reset.
                m_iconStatus = IconStatusType.ErrorUnknown;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        public override void DisposeImpl()
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                // Disposes the menu and both images made in setContextMenu and setIconImage; this
                // method does not dispose the NotifyIcon.
                m_contextMenu.Dispose();
                m_iconImageJobErrorCompletion.Dispose();
                m_iconImageJobNormalCompletion.Dispose();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        ~CDtJobCompletionIcon()
        {
            // Passes false to the inherited Dispose(bool) when the object is finalized.
            Dispose(false);
        }

        /// <summary>
        /// リソースファイルから設定値を読み込む
        /// </summary>
        private void readResourceFile()
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                m_iconResource = new CDtJobCompletionIconResource();

                // The four lookups run in order. A missing key throws at its lookup, so that
                // caption and the ones after it stay null; the exception is logged below, not
                // rethrown.
                m_iconResource.StatusNameJobCompletion = (String)System.Windows.Application.Current.FindResource("GL_TPM_0003_0001");
                m_iconResource.StatusNameErrorUnknown = (String)System.Windows.Application.Current.FindResource("GL_TPM_0003_0002");
                m_iconResource.ContextNameShowLog = (String)System.Windows.Application.Current.FindResource("GL_TPM_0000_0011");
                m_iconResource.ContextNameClearIcon = (String)System.Windows.Application.Current.FindResource("GL_TPM_0000_0012");
            }
            catch (ResourceReferenceKeyNotFoundException e)
            {
                s_logger.LogErrorException(e);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイコン画像の設定
        /// </summary>
        private void setIconImage()
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                
                // 通常表示のアイコン画像ファイルを取得する
                m_iconImageJobNormalCompletion = new System.Drawing.Icon(JOBCOMPLETIONICON_NORMAL_FILENAME);

                // エラー不明表示のアイコン画像ファイルを取得する
                m_iconImageJobErrorCompletion = new System.Drawing.Icon(JOBCOMPLETIONICON_ERRORUNKNOWN_FILENAME);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンテキストメニューを作る
        /// </summary>
        private void setContextMenu()
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                // 右クリック時のメニュー設定

                m_contextMenu = new ContextMenu();

                // メニュー項目とイベントハンドラーの定義
                System.Windows.Forms.MenuItem contextMenuItemShowLog = new System.Windows.Forms.MenuItem(CDtTaskTrayUtility.ConvertAccesTextForForm(m_iconResource.ContextNameShowLog));
                contextMenuItemShowLog.Click += new EventHandler(menuShowLogClickEventHandler);
                // Items are added in this order, so the show-log item comes first in the menu and
                // the clear-icon item second.
                m_contextMenu.MenuItems.Add(contextMenuItemShowLog);

                System.Windows.Forms.MenuItem contextMenuItemClearIcon = new System.Windows.Forms.MenuItem(CDtTaskTrayUtility.ConvertAccesTextForForm(m_iconResource.ContextNameClearIcon));
                contextMenuItemClearIcon.Click += new EventHandler(menuClearIconClickEventHandler);
                m_contextMenu.MenuItems.Add(contextMenuItemClearIcon);

                // Puts the menu on this entry's own NotifyIcon for right-clicks.
                m_notifyIcon.ContextMenu = m_contextMenu;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// ログ表示メニュー選択時のイベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void menuShowLogClickEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                s_logger.LogCommand("JobCompleteIcon_Menu_Log_Open.");

                // The state is reset before the event is raised, so a later DisplaySuccessMode can
                // replace an unknown-error display.
                m_iconStatus = IconStatusType.None;

                if (ShowtLogEvent != null)
                {
                    ShowtLogEvent(sender, e);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイコンを消去メニュー選択時のハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void menuClearIconClickEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                s_logger.LogCommand("JobCompleteIcon_Menu_Clear_Icon.");

                // The state is reset first here as well, so IconClearEvent listeners already see
                // None.
                m_iconStatus = IconStatusType.None;

                if (IconClearEvent != null)
                {
                    IconClearEvent(sender, e);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Single clicks have no effect for this entry.
        /// </summary>
        public override void ClickHandler(object sender, EventArgs e)
        {
        }

        public override void DoubeClickHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // ジョブ完了アイコンの時にダブルクリック
                m_iconStatus = IconStatusType.None;

                // The state is reset before the button test. A double-click with any button clears
                // ErrorUnknown, but only a left double-click raises IconDoubleClickEvent.
                MouseEventArgs mouseArgs = e as MouseEventArgs;
                if (mouseArgs != null)
                {
                    if (mouseArgs.Button == MouseButtons.Left)
                    {
                        s_logger.LogCommand("JobCompleteIcon_Left_Double_Click.");

                        if (IconDoubleClickEvent != null)
                        {
                            IconDoubleClickEvent(sender, e);
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Raised on a left double-click; ShowtLogEvent and IconClearEvent belong to the two menu
        /// items. Each is raised with the original sender and arguments.
        /// </summary>
        public event EventHandler IconDoubleClickEvent;
        public event EventHandler ShowtLogEvent;
        public event EventHandler IconClearEvent;
    }
}
