/*
 * Shows a modal sheet-selection dialog whose combo box holds a single preselected entry, the
 * all-sheets resource text. The class keeps its own DialogResult property. It is false from
 * construction and becomes true only through the OK button. ShowDialog returns that value after
 * logging entry and exit.
 */
using System;
using System.Windows;
using System.Reflection;
namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    #region classCDtFaxAddressBookSelectSheetDialog
    /// <summary>
    /// アドレス帳シート選択画面
    /// </summary>
    internal partial class CDtFaxAddressBookSelectSheetDialog
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindow">オーナー</param>
        public CDtFaxAddressBookSelectSheetDialog(Window i_ownerWindow)
        {
            this.InitializeComponent();
            // Starts as false, so closing the window any way other than OK reports a cancel.
            this.DialogResult = false;

            CDtFaxSendDialogCommon.InitializeDialogProperty(this, i_ownerWindow, null, null);

            // The items are cleared before the single entry is added. The combo box therefore
            // always holds exactly one item, and index 0 is always valid.
            m_sheetComboBox.Items.Clear();
            string allSheetString = Application.Current.Resources["GL_OTB_0041_0006"] as string;

            m_sheetComboBox.Items.Add(allSheetString);
            m_sheetComboBox.SelectedIndex = 0;
            m_sheetComboBox.Focus();
        }

        /// <summary>
        /// ダイアログ戻り値
        /// </summary>
        public bool? DialogResult { get; set; }

        /// <summary>
        /// ダイアログ表示
        /// </summary>
        /// <returns>ダイアログ戻り値</returns>
        public bool? ShowDialog()
        {
            // Stays null if the base call throws. The finally block then logs null before the
            // exception leaves this method.
            bool? dialogResult = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                base.ShowDialog();
                // Read after the base call returns, so it holds whatever the OK or Cancel handler
                // set before closing the window.
                dialogResult = this.DialogResult;
            }
            finally
            {
                CDtDefines.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", this.DialogResult);
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "dialogResult[{0}]", dialogResult);
            }

            return dialogResult;
        }
        #region EventHandler

        /// <summary>
        /// OKボタンClickイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Setting the property before Close is what lets ShowDialog return true.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Cancelボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        #endregion

    }
    #endregion
}
