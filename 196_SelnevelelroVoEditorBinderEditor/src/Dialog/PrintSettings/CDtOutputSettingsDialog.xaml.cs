/*
 * An output settings dialog that binds to itself and fills its two choice lists, output bin and
 * face up/down, from the facade of the dialog utility passed in. At construction, for each entry
 * of the settings data's alternative-item table, it loads the available choices. For kinds that
 * map to a document attribute, it enables the list only when the attribute is usable and choices
 * exist, then selects the document's current value. A missing current value throws, and the
 * constructor fails. DeviceSettingChange marks the dialog as not functional, and OK sets
 * DialogResult to true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;

using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintSettings
{
    /// <summary>
    /// 出力設定ダイアログ
    /// </summary>
    public partial class CDtOutputSettingsDialog : CDtFunctionableDialog, IDeviceSettingChange
    {

        #region  private variable

        /// <summary>
        /// ダイアログ操作クラスのインスタンス
        /// </summary>
        private IDtDialogUtility m_dialogUtility;

        #endregion


        #region public property

        /// <summary>
        /// 出力設定のデータ
        /// </summary>
        /// <value>出力設定のデータ</value>
        public CDtOutputSettingsData SettingsData
        {
            get;
            set;
        }

        #endregion


        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogUtility">ダイアログ操作クラスのインスタンス</param>
        public CDtOutputSettingsDialog(IDtDialogUtility i_dialogUtility)
        {
            // The order matters: the dialog utility and SettingsData must be assigned before
            // initializeOutputSettings, which uses both. DataContext is this dialog, so bindings
            // in the XAML go through SettingsData.
            this.InitializeComponent();
            this.DataContext = this;
            this.Icon = CDtUIUtility.GetIcon();

            m_dialogUtility = i_dialogUtility;
            this.SettingsData = new CDtOutputSettingsData();

            this.initializeOutputSettings();

        }

        #endregion


        #region IDeviceSettingChange メンバ

        /// <summary>
        /// デバイス設定が変更され通知を受けたのでダイアログ無効
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "UI層でハンドリングするため、catch(Exception)で catchして、Throwで再スローします。")]
        public void DeviceSettingChange()
        {
            try
            {
                // The method name is taken by reflection for the log entry; the only state change
                // is setting IsFunctionable to false, and any exception is logged and rethrown.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // ダイアログを無効にする。
                this.IsFunctionable = false;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion


        #region eventhandler

        /// <summary>
        /// ウィンドウの表示後に発生するイベントのハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発生元</param>
        /// <param name="io_args">イベントデータ</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "UI層でハンドリングするため、catch(Exception)で catchして、Throwで再スローします。")]
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);
                // ウィンドウの表示場所を画面中央に配置する。
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);

                // On load the window is positioned against its owner before keyboard focus goes to
                // the output-bin list.
                this.OutputBinComboBox.Focus();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// OKボタンクリック時の処理
        /// </summary>
        /// <param name="i_sender">イベントの発生元オブジェクト</param>
        /// <param name="io_args">イベントデータ</param>
        private void clickOKButtonEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("clickOKButtonEventHandler"), string.Empty);
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // For a dialog shown with ShowDialog, setting DialogResult to true closes it and
                // returns true to the caller; this handler has no catch, so exceptions pass up
                // after the end log.
                this.DialogResult = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion


        #region private function

        /// <summary>
        /// 出力設定の初期化
        /// </summary>
        private void initializeOutputSettings()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The table holds two entries, output bin and face up/down, and each is processed
                // the same way.
                foreach (KeyValuePair<DtAlternativeKind, CDtItemsControlData> item in this.SettingsData.GetAlternativeItemTable())
                {
                    // Entries whose value is not a CDtPrintSettingsBasicItemsControlData are
                    // skipped entirely.
                    CDtPrintSettingsBasicItemsControlData itemsControlData = item.Value as CDtPrintSettingsBasicItemsControlData;
                    if (itemsControlData != null)
                    {
                        IList<IDtAlternativeItem> outputSettings = this.m_dialogUtility.GetFacadeAccessAgent().GetPrintSettingsAlternative(item.Key);

                        // A null list from the facade leaves the control's current items
                        // unchanged, and the Count check below then uses whatever the control
                        // already holds.
                        if (outputSettings != null)
                        {
                            itemsControlData.SetItems(outputSettings);
                        }

                        // Only kinds that convert to a document attribute get their enabled state
                        // and selection set; other kinds keep only their loaded items.
                        if (CDtPrintSettingsUtility.CanCanvertToAttributeIDFromAlternativeKind(item.Key))
                        {
                            DtAttribute attribute = CDtPrintSettingsUtility.ConvertToAttributeIDFromAlternativeKind(item.Key);

                            // The list is disabled when the attribute is not usable or when no
                            // choices were loaded; for example, with three choices and a usable
                            // attribute it is enabled.
                            if (!this.m_dialogUtility.GetFacadeAccessAgent().IsUsableDocumentAttribute(attribute)
                                || itemsControlData.Items.Count <= 0)
                            {
                                itemsControlData.IsEnabled = false;
                            }
                            else
                            {
                                itemsControlData.IsEnabled = true;
                            }

                            // The value must be a boxed int; the cast below throws
                            // InvalidCastException for any other type, and the outer catch logs
                            // and rethrows it.
                            object settingValue = this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(attribute);
                            if (settingValue != null)
                            {
                                CDtPrintSettingsControlDataUtility.SelectPrintSettingsBasicItem(itemsControlData, (int)settingValue);
                            }
                            else
                            {
                                // A null current value throws, with the attribute in the message;
                                // because this runs from the constructor, the dialog is not
                                // created.
                                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "印刷設定に{0}が存在しません。", attribute));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
