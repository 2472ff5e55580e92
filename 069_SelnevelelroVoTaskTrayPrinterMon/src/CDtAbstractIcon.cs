/*
 * Serves as the base class for task-tray icons: it creates and owns a WinForms NotifyIcon, and its
 * properties pass reads and writes straight to that icon. Derived classes must supply the click
 * and double-click handlers and a DisposeImpl for their own resources. Dispose hides the icon,
 * calls DisposeImpl while the icon still exists, and only then disposes the icon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// プリンターモニタと文言等置換ツールが継承する抽象クラス。
    /// 継承先が必ず実装することとしてイベントハンドラ　と リソース解放
    /// </summary>
    abstract class CDtAbstractIcon : IDisposable
    {
        /// <summary>/// 区切り文字(,,)</summary>
        internal const string SEPARATOR_STRING = ",,";

        /// <summary> NotifyIconオブジェクト </summary>
        protected NotifyIcon m_notifyIcon;

        /// <summary>
        /// クリック実装
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        public abstract void ClickHandler(Object sender,EventArgs e);

        /// <summary>
        /// ダブルクリック実装
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        public abstract void DoubeClickHandler(Object sender,EventArgs e);

        /// <summary>
        /// リソース解放実装
        /// </summary>
        public abstract void DisposeImpl();

        /// <summary>
        /// タスクトレイのアイコンの可視状態を取得・設定
        /// </summary>
        public bool Visible
        {
            // Every property reads or writes the NotifyIcon that the constructor creates, so they
            // are valid from construction until Dispose.
            get { return m_notifyIcon.Visible; }
            set { m_notifyIcon.Visible = value; }
        }

        /// <summary>
        /// タスクトレイのアイコンを取得・設定
        /// </summary>
        public Icon Icon
        {
            get { return m_notifyIcon.Icon; }
            set { m_notifyIcon.Icon = value; }
        }
        /// <summary>
        /// タスクトレイのアイコンのテキストを設定・取得
        /// </summary>
        public String Text
        {
            get { return m_notifyIcon.Text; }
            set { m_notifyIcon.Text = value; }
        }

        /// <summary>
        /// タスクトレイアイコンのコンテクストメニューを取得
        /// </summary>
        public ContextMenu ContextMenu
        {
            // Only a getter is provided; derived classes assign the menu through m_notifyIcon.
            get { return m_notifyIcon.ContextMenu; }
        }

        /// <summary>
        /// クリックイベント定義
        /// </summary>
        public event EventHandler MouseDoubleClick
        {
            // The EventHandler is adapted to the icon's mouse event by wrapping value.Invoke.
            // Remove builds a wrapper with the same target and method, so it compares equal and
            // removes the handler added before.
            add { m_notifyIcon.MouseDoubleClick += value.Invoke; }
            remove { m_notifyIcon.MouseDoubleClick -= value.Invoke; }
        }

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAbstractIcon()
        {
             // The icon is created in the base constructor, so it already exists when a derived
             // constructor runs.
             m_notifyIcon = new NotifyIcon();
        }

        #endregion コンストラクタ

        #region デストラクタ

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        protected void Dispose(bool disposing)
        {
            // Only the explicit Dispose path (disposing true) does any work.
            if (disposing)
            {
                // 通知領域からアイコンを削除
                if (m_notifyIcon.Visible)
                {
                    // The icon is hidden before it is disposed so that it leaves the notification
                    // area at once.
                    m_notifyIcon.Visible = false;
                }

                //継承先用の実装
                DisposeImpl();

                // リソースを解放する
                m_notifyIcon.Dispose();
            }
        }
        #endregion デストラクタ
    }
}
