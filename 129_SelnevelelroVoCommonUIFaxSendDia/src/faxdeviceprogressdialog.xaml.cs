/*
 * Modal progress window for a FAX send. The caller shows it with ShowDialog, which blocks until
 * the window closes. It ends either when the caller calls Finish with the outcome or when the
 * cancel button records false. The outcome is kept in a DialogResult auto-property that hides
 * Window.DialogResult, so setting it does not close the window and each path calls Close itself.
 * IsClosed reports a flag, guarded by a lock on the instance, that is set false on load and true
 * once the window has closed, so other code can check whether the dialog is still up.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    ///  FAX送信進捗ダイアログクラス
    /// </summary>
    public sealed partial class CDtFaxDeviceProgressDialog : Window
    {
        /// <summary>
        ///  ダイアログが閉じられているかどうか
        /// </summary>
        private bool m_isClosed;

        #region Construct

        /// <summary>
        ///  FAX送信進捗ダイアログクラスコンストラクタ
        /// </summary>
        /// <param name="i_ownerWindow">親ウインドウ</param>
        public CDtFaxDeviceProgressDialog(Window i_ownerWindow)
        {
            InitializeComponent();

            // This assigns the hiding auto-property, not Window.DialogResult, so it is allowed
            // before the window is shown; a window closed from the title bar therefore reports
            // false.
            DialogResult = false;

            CDtFaxSendDialogCommon.InitializeDialogProperty(this, i_ownerWindow);

            m_cancelButton.Focus();
        }

        #endregion  // Construct

        /// <summary>
        ///  ダイアログが閉じられているかどうかを取得する。
        /// </summary>
        public bool IsClosed
        {
            get
            {
                // This takes the same lock as the Loaded and Closed handlers, so a read never
                // interleaves with their writes; before Loaded fires, the field still holds its
                // default false.
                lock (this)
                {
                    return m_isClosed;
                }
            }
        }

        /// <summary>
        ///  ダイアログの戻り値を取得する。
        /// </summary>
        public bool? DialogResult
        {
            set;
            get;
        }

        /// <summary>
        ///  FAX送信進捗ダイアログを表示する。
        /// </summary>
        /// <returns>ダイアログの戻り値</returns>
        public new bool? ShowDialog()
        {
            // ShowDialog hides rather than overrides Window.ShowDialog, so a caller holding this
            // dialog as a plain Window gets the base method without this logging or the hiding
            // result. This local stays null if base.ShowDialog throws, and the finally block logs
            // that null.
            bool? dialogResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                base.ShowDialog();
                // The base return value is ignored; the outcome is whatever Finish or the cancel
                // handler stored in the hiding property before calling Close.
                dialogResult = this.DialogResult;
            }
            finally
            {
                // Both this property and the value returned from this method are logged.
                CDtDefines.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", this.DialogResult);
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "dialogResult[{0}]", dialogResult);
            }

            return dialogResult;
        }

        /// <summary>
        ///  ダイアログを終了させる。
        /// </summary>
        /// <param name="result">処理結果</param>
        public void Finish(bool result)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // The result is stored before Close so that ShowDialog, which resumes once the
                // window closes, reads this value.
                this.DialogResult = result;

                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 送信中止ボタンコントロールのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                this.DialogResult = false;
                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #region WPF固有のイベントハンドラ
        /// <summary>
        /// ウインドウ ロードイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void windowLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                // The flag is reset on Loaded so that it reads false while the window is
                // displayed.
                m_isClosed = false;
            }
        }

        /// <summary>
        ///  ウインドウ クローズイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント情報</param>
        private void windowClosedEventHandler(object sender, EventArgs e)
        {
            lock (this)
            {
                m_isClosed = true;
            }
        }
        #endregion
    }
}
