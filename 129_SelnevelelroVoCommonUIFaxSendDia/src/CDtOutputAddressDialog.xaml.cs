/*
 * A modal window that asks for an output device name and returns it through DeviceAddress. The
 * class declares its own DialogResult and ShowDialog with new, which hides the Window members. The
 * constructor sets its result to false, the OK handler stores the typed text and sets it to true,
 * and ShowDialog returns that value after the window closes. OK is enabled only while the text box
 * is not empty.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 出力先指定画面のDialogです。
    /// </summary>
    public sealed partial class CDtOutputAddressDialog : Window
    {
        /// <summary>
        /// 出力先装置名
        /// </summary>
        private string m_deviceAddress = string.Empty;

        /// <summary>
        /// <para>出力先指定ダイアログのインスタンスを初期化します。</para>
        /// </summary>
        /// <param name="i_ownerWindow">
        /// 親Window(Owner)
        /// </param>
        public CDtOutputAddressDialog(Window i_ownerWindow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                InitializeComponent();

                // This is the class's own DialogResult, not Window.DialogResult, so it can be set
                // before the window is shown. Closing the window any way other than OK leaves it
                // false.
                this.DialogResult = false;

                CDtFaxSendDialogCommon.InitializeDialogProperty(this, i_ownerWindow, null, null);

                // Puts the cursor in the device name box so the user can type at once.
                m_deviceAddressBox.Focus();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// OKボタン押下時に得られる出力先として設定した装置名
        /// </summary>
        public string DeviceAddress
        {
            get
            {
                // Empty string until OK is pressed; after Cancel or closing the window, it stays
                // empty.
                return m_deviceAddress;
            }
        }

        /// <summary>
        /// ダイアログが閉じられた時点の結果ステータス値を取得または設定する
        /// </summary>
        public new bool? DialogResult { get; set; }

        /// <summary>
        /// モーダル ダイアログを表示し、ダイアログの結果値を返す
        /// </summary>
        /// <returns>ダイアログの結果値</returns>
        public new bool? ShowDialog()
        {
            bool? dialogResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // base.ShowDialog works on Window.DialogResult, which this class never assigns.
                // The value returned here is taken from the DialogResult property declared below.
                base.ShowDialog();
                dialogResult = this.DialogResult;
            }
            finally
            {
                // Runs even if showing the window throws, and logs the class's own DialogResult.
                CDtDefines.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", this.DialogResult);

                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "dialogResult[{0}]", dialogResult);
            }

            return dialogResult;
        }
        #region イベントハンドラ

        /// <summary>
        /// 出力先装置名ボックスの文字列が変更された際発生するイベント
        /// </summary>
        /// <param name="sender">
        /// イベント発生元のオブジェクト
        /// </param>
        /// <param name="e">
        /// イベントパラメータ
        /// </param>
        private void deviceAddressBoxTextChangedHandler(object sender, TextChangedEventArgs e)
        {
            // Any character counts, including spaces, so a name made only of spaces enables OK.
            if (m_deviceAddressBox.Text.Length > 0)
            {
                // 装置名入力時、OKボタンを有効化
                m_okButton.IsEnabled = true;
            }
            else
            {
                // その他時、OKボタンを無効化
                m_okButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// OKボタン押下時に発生するイベント
        /// </summary>
        /// <param name="sender">
        /// イベント発生元のオブジェクト
        /// </param>
        /// <param name="e">
        /// イベントパラメータ
        /// </param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                // The text is copied before Close, so DeviceAddress still holds it after the
                // window is gone. The result is set to true before closing, so ShowDialog reads
                // true.
                string prmDeviceAddress = m_deviceAddressBox.Text;
                m_deviceAddress = prmDeviceAddress;
                this.DialogResult = true;

                Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 取消ボタン押下時に発生するイベント
        /// </summary>
        /// <param name="sender">
        /// イベント発生元のオブジェクト
        /// </param>
        /// <param name="e">
        /// イベントパラメータ
        /// </param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Sets the result back to false before closing, so ShowDialog reports a cancel.
            this.DialogResult = false;
            Close();
        }
        #endregion
    }
}
