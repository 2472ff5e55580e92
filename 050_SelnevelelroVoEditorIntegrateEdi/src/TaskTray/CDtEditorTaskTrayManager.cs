/*
 * Shows a tray icon for the resident editor process. Its right-click menu starts a new editor or
 * exits, and double-clicking the icon also starts a new editor. The owner passes both actions to
 * the constructor, calls Create while a WPF Application is running, and calls Dispose to remove
 * the icon. The icon field is the only state and is null whenever no icon is shown. The tray
 * control is Windows Forms, while the icon image and the tooltip text come from WPF application
 * resources.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.EditorProcess.TaskTray
{
    /// <summary>
    /// 常駐しているエディタプロセスのタスクトレイアイコン。メニューから新しいエディタを起動し、プロセスを終了する。
    /// </summary>
    internal sealed class CDtEditorTaskTrayManager : IDisposable
    {
        #region 定数

        /// <summary>ログに表示するクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtEditorTaskTrayManager";

        /// <summary>アイコン (エディタのアプリケーションアイコン)</summary>
        private static readonly Uri s_iconResource = new Uri("pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/ApplicationIcon/dt_editor.ico", UriKind.Absolute);

        /// <summary>「新規作成」メニューの表示名</summary>
        private const string MENU_LAUNCH_NEW = "新規作成";

        /// <summary>「終了」メニューの表示名</summary>
        private const string MENU_EXIT = "終了";

        #endregion

        #region フィールド

        /// <summary>新しいエディタを起動する処理</summary>
        private readonly Action m_launchNew;

        /// <summary>エディタプロセスを終了する処理</summary>
        private readonly Action m_exit;

        /// <summary>タスクトレイアイコン (作成前は null)</summary>
        private NotifyIcon m_notifyIcon;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// タスクトレイアイコンの管理を生成する (アイコンは Create で表示する)
        /// </summary>
        /// <param name="i_launchNew">新しいエディタを起動する処理</param>
        /// <param name="i_exit">エディタプロセスを終了する処理</param>
        internal CDtEditorTaskTrayManager(Action i_launchNew, Action i_exit)
        {
            // Either action may be null; the matching menu item or the double-click then does
            // nothing.
            this.m_launchNew = i_launchNew;
            this.m_exit = i_exit;
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// タスクトレイアイコンを表示する (表示済みの場合は何もしない)
        /// </summary>
        internal void Create()
        {
            try
            {
                // The try/finally writes the end log entry both on the early return and when
                // loading the icon throws.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Create"));

                // A second Create while an icon exists returns here, so one process never shows
                // two icons.
                if (this.m_notifyIcon != null)
                {
                    return;
                }

                NotifyIcon notifyIcon = new NotifyIcon();
                notifyIcon.Icon = loadIcon();
                // Reads the editor name from application resources. If the key is missing or its
                // value is not a string, the tooltip stays empty.
                string editorName = System.Windows.Application.Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string;
                notifyIcon.Text = editorName ?? string.Empty;

                ContextMenu menu = new ContextMenu();
                menu.MenuItems.Add(new MenuItem(MENU_LAUNCH_NEW, (sender, e) => invoke(this.m_launchNew)));
                menu.MenuItems.Add(new MenuItem(MENU_EXIT, (sender, e) => invoke(this.m_exit)));
                notifyIcon.ContextMenu = menu;
                notifyIcon.DoubleClick += (sender, e) => invoke(this.m_launchNew);
                // Made visible only after the menu and the double-click handler are attached, so
                // the icon never appears without them.
                notifyIcon.Visible = true;

                // Stored last, so if anything above throws, the field stays null and a later
                // Create tries again.
                this.m_notifyIcon = notifyIcon;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Create"));
            }
        }

        /// <summary>
        /// タスクトレイアイコンを消す
        /// </summary>
        public void Dispose()
        {
            if (this.m_notifyIcon != null)
            {
                // Hidden first so the icon leaves the tray before its menu and the icon itself are
                // disposed.
                this.m_notifyIcon.Visible = false;
                if (this.m_notifyIcon.ContextMenu != null)
                {
                    this.m_notifyIcon.ContextMenu.Dispose();
                }

                this.m_notifyIcon.Dispose();
                // Cleared so that a repeated Dispose does nothing and Create can show the icon
                // again.
                this.m_notifyIcon = null;
            }
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// アイコンを読み込む
        /// </summary>
        /// <returns>アイコン</returns>
        private static Icon loadIcon()
        {
            var resource = System.Windows.Application.GetResourceStream(s_iconResource);
            if (resource == null)
            {
                // A missing resource ends Create here, before any icon is made visible.
                throw new FileNotFoundException("Icon not found.", s_iconResource.ToString());
            }

            using (Stream stream = resource.Stream)
            {
                return new Icon(stream);
            }
        }

        /// <summary>
        /// メニューの処理を呼び出す (処理がない場合は何もしない)
        /// </summary>
        /// <param name="i_action">処理</param>
        private static void invoke(Action i_action)
        {
            if (i_action != null)
            {
                i_action();
            }
        }

        #endregion
    }
}
