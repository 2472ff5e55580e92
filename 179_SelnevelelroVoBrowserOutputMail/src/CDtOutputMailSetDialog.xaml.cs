/*
 * Modal dialog that edits a mail icon's conversion type and file size limit. The constructor takes
 * the icon info and an add/edit flag from the dialog data's IndividualData array and loads them
 * into the radio buttons and the spin box. OK writes the control values back into that same info
 * object and closes with a true result. Cancel closes with false and leaves the object unchanged.
 * After ShowDialog, callers read IconInfo, which is the instance they passed in, so the edits
 * happen in place.
 */
using System.Windows;
using System.Windows.Controls;

using System.Text;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.CommonUI.Controls.Common;

namespace Selnevel.elroVo.Browser.Output.Mail
{
    /// <summary>
    /// 出力バーのメール詳細設定ダイアログ
    /// </summary>
    public sealed partial class CDtOutputMailSetDialog : CDtDialogBase
    {
        /// <summary>
        /// Mailアイコン情報
        /// </summary>
        private CDtOutputMailIconInfo m_iconInfo;

        /// <summary>
        /// Used only to trace the entry and exit of local methods.
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MOM");

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">CDtDialogData</param>
        [System.Security.SecurityCritical]
        public CDtOutputMailSetDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The shared dictionary is merged before InitializeComponent so the XAML's resource
            // lookups can resolve against it.
            this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
            this.InitializeComponent();

            // Null dialog data, or data that is not an object array, leaves m_iconInfo null and
            // the controls at their XAML defaults.
            object[] arrObj = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
            if (arrObj != null)
            {
                // Expects at least two elements. A shorter array throws IndexOutOfRangeException
                // here or on the next index.
                this.m_iconInfo = arrObj[0] as CDtOutputMailIconInfo;

                // Only a boxed true selects add mode. False, null or a non-bool value all lead to
                // edit-mode setup.
                bool? isAdd = arrObj[1] as bool?;
                if (isAdd == true)
                {
                    this.initializeAtAdd();
                }
                else
                {
                    this.initializeAtEdit();
                }
            }
        }
        #endregion コンストラクタ

        #region プロパティ

        /// <summary>
        /// Mailアイコン情報
        /// </summary>
        public CDtOutputMailIconInfo IconInfo
        {
            get
            {
                // The same instance that was received in the constructor, changed in place by OK.
                return this.m_iconInfo;
            }
        }

        #endregion プロパティ

        #region 内部メソッド

        /// <summary>
        /// OKボタンのハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント発リソースイベントデータ</param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                // The info is updated before DialogResult is set, so a caller that sees true also
                // sees the new values.
                this.updateIconInfo();
                this.DialogResult = true;
                this.Close();
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// キャンセルボタンのハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント発リソースイベントデータ</param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The info object is left untouched, so the caller's settings stay as they were.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// 初期化(追加)
        /// </summary>
        private void initializeAtAdd()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                // Add mode always starts with Original selected, whatever type the info holds.
                // Only the file size limit is taken from the info.
                this.m_originalButton.IsChecked = true;
                this.m_originalButton.Focus();
                this.m_fileSizeSpinBox.Value = this.m_iconInfo.FileSizeLimit;
            }
            catch (CDtOutputBarException e)
            {
                // Only CDtOutputBarException is logged and swallowed. Other exceptions leave the
                // constructor.
                this.m_logger.LogErrorException(e);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 初期化(編集)
        /// </summary>
        private void initializeAtEdit()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // 変換種類
                if (this.m_iconInfo.ConvertType.Equals(DtConvertType.Convert))
                {
                    this.m_convertButton.IsChecked = true;
                    this.m_convertButton.Focus();
                }
                else if (this.m_iconInfo.ConvertType.Equals(DtConvertType.Designation))
                {
                    this.m_designationButton.IsChecked = true;
                    this.m_designationButton.Focus();
                }
                else if (this.m_iconInfo.ConvertType.Equals(DtConvertType.Shortcut))
                {
                    this.m_shortcutButton.IsChecked = true;
                    this.m_shortcutButton.Focus();
                }
                else
                {
                    this.m_originalButton.IsChecked = true;
                    this.m_originalButton.Focus();
                }

                this.m_fileSizeSpinBox.Value = this.m_iconInfo.FileSizeLimit;
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// アイコン情報を更新
        /// </summary>
        private void updateIconInfo()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // 変換種類
                if (this.m_convertButton.IsChecked.Value)
                {
                    this.m_iconInfo.ConvertType = DtConvertType.Convert;
                }
                else if (this.m_designationButton.IsChecked.Value)
                {
                    this.m_iconInfo.ConvertType = DtConvertType.Designation;
                }
                else if (this.m_shortcutButton.IsChecked.Value)
                {
                    this.m_iconInfo.ConvertType = DtConvertType.Shortcut;
                }
                else
                {
                    this.m_iconInfo.ConvertType = DtConvertType.Original;
                }

                // The checked conversion throws OverflowException if the spin box value is outside
                // the int range, and any fractional part is dropped.
                this.m_iconInfo.FileSizeLimit = checked((int)this.m_fileSizeSpinBox.Value);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion 内部メソッド
    }
}
