/*
 * A modal dialog that asks for a device address in one of two layouts, chosen by how many extra
 * arguments the constructor gets. With one argument it shows only the access-code box and fixes
 * the type to address book. With two it shows the address-book and one-touch radio buttons, with
 * their own code box preset from the arguments. The OK handler copies the visible inputs into
 * AccessCode and AddressType. Both buttons set the class's own DialogResult, which ShowDialog
 * returns after the window closes.
 */
using System.Reflection;
using System.Windows;

using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 送信先指定ダイアログ
    /// </summary>
    public sealed partial class CDtFaxDeviceAddressDialog
    {
        #region - Public Fields -
        /// <summary>アクセスコード</summary>
        private string m_accessCode = string.Empty;
        /// <summary>送信先指定の種類</summary>
        private DtDeviceAddressType m_type;
        #endregion

        /// <summary>
        /// CDtFaxDeviceAddressDialog[送信先指定ダイアログ]コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <param name="i_individualData">個別データ</param>
        public CDtFaxDeviceAddressDialog(Window i_ownerWindow, params object[] i_individualData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                InitializeComponent();
                // Starts as false, so closing the window any way other than OK reports false.
                this.DialogResult = false;

                CDtFaxSendDialogCommon.InitializeDialogProperty(this, i_ownerWindow, null, null);

                object[] params_array = i_individualData;
                // A params call with no extra arguments passes an empty array, not null. With zero
                // or three or more arguments neither layout is collapsed and m_type keeps its
                // default value.
                if (params_array != null)
                {
                    if (params_array.Length == 1)
                    {
                        // The as cast yields null when the first argument is not a string.
                        string accessCode = params_array[0] as string;
                        this.m_type = DtDeviceAddressType.AddressBook;
                        this.m_deviceAddressGroupBox_200.Visibility = Visibility.Collapsed;
                        this.m_accessCodeBox_110.Text = accessCode;
                        this.m_accessCodeBox_110.Focus();
                    }
                    else if (params_array.Length == 2)
                    {
                        string accessCode = params_array[0] as string;
                        // Unboxing throws if the second argument is null or is not a
                        // DtDeviceAddressType.
                        DtDeviceAddressType type = (DtDeviceAddressType)params_array[1];
                        this.m_type = type;
                        if (this.m_type == DtDeviceAddressType.OneTouch)
                        {
                            this.m_oneTouchRadioButton_200.IsChecked = true;
                        }
                        // Hides the single-box layout; the OK handler uses this visibility to tell
                        // which layout is active.
                        this.m_accessCodePanel_110.Visibility = Visibility.Collapsed;
                        this.m_accessCodeBox_200.Text = accessCode;
                        this.m_addressBookRadioButton_200.Focus();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region //////// - Public Properties - ////////

        /// <summary>
        /// アクセスコード
        /// </summary>
        public string AccessCode
        {
            get
            {
                // Stays empty until OK is pressed, because only okButtonClickHandler assigns this
                // field; the code passed to the constructor goes only into a text box.
                return this.m_accessCode;
            }
        }

        /// <summary>
        /// 送信先指定の種類
        /// </summary>
        public DtDeviceAddressType AddressType
        {
            get
            {
                // Holds the type set by the constructor until OK overwrites it; it is not changed
                // when the one-argument layout is confirmed.
                return this.m_type;
            }
        }

        /// <summary>
        /// ダイアログの結果
        /// </summary>
        new public bool? DialogResult
        {
            // Hides Window.DialogResult, so setting it does not close the window; the button
            // handlers call Close themselves.
            get;
            set;
        }

        #endregion

        /// <summary>
        /// 画面表示メソッド
        /// </summary>
        /// <returns>ダイアログの戻り値</returns>
        new public bool? ShowDialog()
        {
            bool? dialogResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The value returned by the base class is ignored; the result comes from the
                // hiding property set by the handlers.
                base.ShowDialog();
                dialogResult = this.DialogResult;
            }
            finally
            {
                CDtDefines.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", this.DialogResult);
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "dialogResult[{0}]", dialogResult);
            }

            // Stays null only if base.ShowDialog threw.
            return dialogResult;
        }

        #region //////// - Private Methods - ////////

        #region [イベントハンドラ]

        /// <summary>
        /// ラジオボタンチェックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント引数</param>
        private void radioButtonCheckedHandler(object sender, RoutedEventArgs e)
        {
            // The handler can run while InitializeComponent is still assigning the named elements,
            // so it does nothing until all three exist.
            if (this.m_accessCodeLabel_200 != null
                && this.m_accessCodeBox_200 != null
                && this.m_addressBookRadioButton_200 != null)
            {
                // アドレス帳が選択された場合は入力を可能にする
                this.m_accessCodeLabel_200.IsEnabled = this.m_addressBookRadioButton_200.IsChecked.Value;
                this.m_accessCodeBox_200.IsEnabled = this.m_addressBookRadioButton_200.IsChecked.Value;
            }
        }

        /// <summary>
        /// OKボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント引数</param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A panel counts as active when its Visibility equals the window's own, which the
                // collapsed panel never does.
                if (this.m_accessCodePanel_110.Visibility == this.Visibility)
                {
                    this.m_accessCode = this.m_accessCodeBox_110.Text;
                }
                else if (this.m_deviceAddressGroupBox_200.Visibility == this.Visibility)
                {
                    // In the radio-button layout only address book takes the typed code; for
                    // one-touch m_accessCode keeps its previous value.
                    if (this.m_addressBookRadioButton_200.IsChecked.Value)
                    {
                        this.m_type = DtDeviceAddressType.AddressBook;
                        this.m_accessCode = this.m_accessCodeBox_200.Text;
                    }
                    else if (this.m_oneTouchRadioButton_200.IsChecked.Value)
                    {
                        this.m_type = DtDeviceAddressType.OneTouch;
                    }
                }

                // Set before Close so ShowDialog returns true once the modal loop ends.
                this.DialogResult = true;
                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// キャンセルボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベント引数</param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Close is needed because this DialogResult hides the Window one and does not end the
            // dialog.
            this.DialogResult = false;
            this.Close();
        }
        #endregion

        #endregion
    }
}
