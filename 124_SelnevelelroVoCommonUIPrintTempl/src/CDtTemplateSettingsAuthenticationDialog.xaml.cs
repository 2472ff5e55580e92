/*
 * Window that displays a CDtTemplateSettingsAuthenticationData. The constructor creates an empty
 * data object, which the caller fills in or replaces before showing the window. When the window
 * loads, the handler gives focus to the settings list and hides the name row if the data has no
 * template name. OK sets DialogResult to true, which ends a dialog opened with ShowDialog and
 * makes that call return true.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    public partial class CDtTemplateSettingsAuthenticationDialog : Window
    {
        public CDtTemplateSettingsAuthenticationData SettingsData { get; set; }

        public CDtTemplateSettingsAuthenticationDialog()
        {
            try
            {
                InitializeComponent();

                // The setter is public, so a caller may swap in another instance; the Loaded
                // handler reads whichever object is present when the window loads.
                SettingsData = new CDtTemplateSettingsAuthenticationData();
            }
            catch (Exception e)
            {
                DtExDefine.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogFunctionEnd(this.GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "base : {0}, SettingsData : {1}", base.ToString(), SettingsData);
        }

        private void clickOKButtonHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("clickOKButtonHandler"));

                // In WPF, setting DialogResult closes a window shown with ShowDialog. It throws
                // InvalidOperationException if the window was opened with Show, so this dialog
                // must be shown modally.
                DialogResult = true;
            }
            catch (Exception e)
            {
                DtExDefine.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(this.GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Loaded イベント ハンドラー
        /// </summary>
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                // The checks run at Loaded rather than in the constructor so that data assigned
                // after construction but before showing is taken into account. A null SettingsData
                // throws here, and the exception is logged and rethrown.
                TemplateSettingStringListView.Focus();
                // テンプレート名がない場合、画面から非表示にする
                if (string.IsNullOrEmpty(SettingsData.TemplateName))
                {
                    TemplateNameGrid.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception e)
            {
                DtExDefine.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(this.GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
