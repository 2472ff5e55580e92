/*
 * Dialog for editing the FAX send-result notification: whether it is on, which notification method
 * is used, and the notification address. The constructor takes the driver's notification
 * capability and the settings object from an argument array, works out which methods the driver
 * offers, preselects a method and shows the saved values. The change handlers keep the controls'
 * enabled state in step, and only OK writes values back into the settings object passed in, so the
 * caller reads its own object after DialogResult is true.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Wrapper.FAXSDK.Managed;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FAX送信詳細設定(送信結果通知)画面のDialogです。
    /// </summary>
    public sealed partial class CDtFaxSendDetailSetDialog : Window
    {
        #region フィールド
        /// <summary>
        /// 編集対象の詳細設定情報(OK時に書き戻す)
        /// </summary>
        private readonly CDtFaxSendDetailSetInfo m_detailSetInfo;

        /// <summary>
        /// ドライバが出力結果の通知を持つか
        /// </summary>
        private readonly bool m_isOutputOnlyAvailable;

        /// <summary>
        /// ドライバがFAX送信結果の通知を持つか
        /// </summary>
        private readonly bool m_isFaxOnlyAvailable;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// <para>FAX送信詳細設定ダイアログのインスタンスを初期化します。</para>
        /// </summary>
        /// <param name="i_ownerWindow">親Window(Owner)</param>
        /// <param name="i_args">[0]:ドライバの結果通知機能設定(CIwFaxConfirmationType), [1]:FAX送信詳細設定情報</param>
        public CDtFaxSendDetailSetDialog(Window i_ownerWindow, object[] i_args)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                InitializeComponent();
                CDtFaxSendDialogCommon.InitializeDialogProperty(this, i_ownerWindow, null, null);

                // Element 0 may be the enum value or any convertible number; element 1 must be the
                // settings object, or the cast throws and the constructor fails.
                int driverConfirmationMode = Convert.ToInt32(i_args[0], System.Globalization.CultureInfo.InvariantCulture);
                m_detailSetInfo = (CDtFaxSendDetailSetInfo)i_args[1];

                // ドライバが片方の通知方法だけを持つ場合、もう片方は選べない
                m_isOutputOnlyAvailable = driverConfirmationMode != (int)CIwFaxConfirmationType.FaxOnly;
                m_isFaxOnlyAvailable = driverConfirmationMode != (int)CIwFaxConfirmationType.OutputOnly;
                // Example: a driver mode of FaxOnly makes the output method unavailable, so the
                // fax method is selected whatever was saved; OutputOnly makes fax unavailable and
                // selects output. Any other mode keeps both methods, and the saved mode decides.
                if (m_isFaxOnlyAvailable && (m_detailSetInfo.FaxConfirmationMode == (int)CIwFaxConfirmationType.FaxOnly || !m_isOutputOnlyAvailable))
                {
                    m_faxOnlyRadioButton.IsChecked = true;
                }
                else
                {
                    m_outputOnlyRadioButton.IsChecked = true;
                }

                // A null saved address is shown as an empty box.
                m_addressBox.Text = m_detailSetInfo.FaxConfirmationAddress ?? string.Empty;
                m_confirmationCheckBox.IsChecked = m_detailSetInfo.FaxConfirmationEnabled;
                // Runs after the initial values are in place, so the enabled state matches them
                // from the start.
                updateControlEnabled();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// 通知チェックボックスが変更された際発生するイベント
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントパラメータ</param>
        private void confirmationCheckBoxChangedHandler(object sender, RoutedEventArgs e)
        {
            updateControlEnabled();
        }

        /// <summary>
        /// 通知先ボックスの文字列が変更された際発生するイベント
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントパラメータ</param>
        private void addressBoxTextChangedHandler(object sender, TextChangedEventArgs e)
        {
            updateControlEnabled();
        }

        /// <summary>
        /// OKボタン押下時に発生するイベント
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントパラメータ</param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                // 取消時は何も書き戻さない
                m_detailSetInfo.FaxConfirmationEnabled = m_confirmationCheckBox.IsChecked == true;
                // The mode is written from the radio buttons even when notification is off, and
                // the address is saved trimmed; setting DialogResult closes the dialog.
                m_detailSetInfo.FaxConfirmationMode = m_faxOnlyRadioButton.IsChecked == true ? (int)CIwFaxConfirmationType.FaxOnly : (int)CIwFaxConfirmationType.OutputOnly;
                m_detailSetInfo.FaxConfirmationAddress = m_addressBox.Text.Trim();
                this.DialogResult = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 取消ボタン押下時に発生するイベント
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベントパラメータ</param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // False tells the caller of ShowDialog that the edit was abandoned.
            this.DialogResult = false;
        }
        #endregion

        #region private
        /// <summary>
        /// 通知ONの時だけ通知方法(ドライバが持つもの)と通知先を有効にし、通知先が空の間はOKを押せなくする
        /// </summary>
        private void updateControlEnabled()
        {
            bool isEnabled = m_confirmationCheckBox.IsChecked == true;
            m_addressLabel.IsEnabled = isEnabled;
            m_addressBox.IsEnabled = isEnabled;
            m_outputOnlyRadioButton.IsEnabled = isEnabled && m_isOutputOnlyAvailable;
            m_faxOnlyRadioButton.IsEnabled = isEnabled && m_isFaxOnlyAvailable;
            // OK is blocked only while notification is on and the address is blank after trimming.
            // For example, the box checked with three spaces typed disables OK, while unchecking
            // the box always enables it.
            m_okButton.IsEnabled = !isEnabled || m_addressBox.Text.Trim().Length > 0;
        }
        #endregion
    }
}
