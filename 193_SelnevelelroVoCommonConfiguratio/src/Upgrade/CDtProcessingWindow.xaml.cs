/*
 * Modal WPF window shown during upgrade or processing. The constructor merges glossary resource
 * dictionaries into the window's resources and builds the title from a resource string and the
 * product version. When the edition is Lite, it uses the Lite product name instead. While
 * m_isCloseable is true the closing handler cancels every close request. CloseUpgradeDialog and
 * CloseProcessingDialog clear the flag before calling Close, so only they end the dialog, and
 * ShowDialog returns only then. Description puts plain text into the window body.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.Configuration.Upgrade
{
    /// <summary>
    /// CDtProcessingWindow.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtProcessingWindow : Window
    {
        private CIwLogger m_logger = CIwLogManager.GetLogger("UPG");

        /// <summary>
        /// PD3連携機能削除の際に、進捗表示を止める
        /// </summary>
        private bool m_isCloseable = true;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtProcessingWindow()
        {
            try
            {
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                this.InitializeComponent();
                // The glossary is merged before any key is looked up; Resources here is the
                // window's ResourceDictionary.
                CDtGlossaryHelper.AddGlossaryResource(Resources.MergedDictionaries, "CommonUpgrade.xaml");
                CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
                // The resource text is used as a format string, with major version, minor version
                // and revision as its three arguments.
                Title = string.Format(CultureInfo.CurrentCulture, Resources["GL_UPG_0001_0001"].ToString(), productInfo.MajorVersion, productInfo.MinorVersion, productInfo.Revision);

                // If the Lite title fails, the error is logged and the title set above is kept.
                try
                {
                    if (CIwAppEnvironment.GetEdition() == EditionType.Lite)
                    {
                        //ベースを取って来てみる
                        CDtGlossaryHelper.AddGlossaryResource(Resources.MergedDictionaries, "gl_elrovo_common.xaml");
                        // Example: a Lite name resource of "X" with version 3, 1, 0 gives the
                        // title "X 3.1.0".
                        Title = string.Format(CultureInfo.CurrentCulture, "{0} {1}.{2}.{3}", Resources["GL_COM_COMPANY_AND_APPNAME_LITE"].ToString(), productInfo.MajorVersion, productInfo.MinorVersion, productInfo.Revision);
                    }
                }
                catch (Exception ex)
                {
                    m_logger.LogErrorException(ex);
                }
            }
            finally
            {
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            
        }

        public void ShowUpgradeDialog()
        {
            this.ShowDialog();
        }

        public void CloseUpgradeDialog()
        {
            // Cleared before Close so the closing handler does not cancel this close; Close then
            // ends ShowDialog in the showing thread.
            this.m_isCloseable = false;
            this.Close();
        }

        /// <summary>
        /// 処理内容の説明（ウィンドウ本文に表示する）。設定インポートで使用。
        /// </summary>
        public string Description
        {
            get { return this.Content as string; }
            set { this.Content = value; }
        }

        /// <summary>
        /// 処理中ダイアログを表示する。CloseProcessingDialogで閉じるまで戻らない。
        /// </summary>
        public void ShowProcessingDialog()
        {
            this.ShowUpgradeDialog();
        }

        /// <summary>
        /// 処理中ダイアログを閉じる
        /// </summary>
        public void CloseProcessingDialog()
        {
            this.CloseUpgradeDialog();
        }

        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // While the flag is true this cancels a close from the title bar or from Alt+F4.
            e.Cancel = m_isCloseable;
        }

        private void windowLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            // Brings the dialog to the foreground once it has loaded.
            this.Activate();
        }
    }
}
