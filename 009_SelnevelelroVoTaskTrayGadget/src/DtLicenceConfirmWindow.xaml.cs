/*
 * Shows a license reminder dialog built from a CDtGadgetLicenseInfo. The constructor picks either
 * a trial-days message or a fixed message, sets the title, and shows or hides a license link and
 * the checkBoxDisplayLater checkbox. Clicking the link opens it through the shell; for mailto
 * links it first checks the registry for a mail handler. Pressing OK sets IsConfirmedLicense in
 * the shared gadget config when the box is checked and the flag is not yet set, saves the config,
 * then closes the window. All text comes from application resources looked up by key.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.License.LicenseManager;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// 再確認ウィンドウクラス
    /// </summary>
    public partial class CDtLicenceConfirmWindow : Window
    {
        #region 定数メンバ
        private const string REG_KEY_NAME_MAILTO_USERCHOICE = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\mailto\UserChoice";
        private const string REG_VALUE_NAME_PROGID = @"Progid";
        private const string REG_KEY_NAME_MAILTO_SHELLOPEN = @"mailto\shell\open\command";
        private const string PROTOCOL_NAME_MAILTO = @"mailto:";

        /// <summary>
        /// Resource value that turns the link off; it is compared with the URL without regard to
        /// case.
        /// </summary>
        private const string GL_GDT_UNUSED = @"GL_GDT_UNUSED";

        #endregion

        #region 変数

        // ログ出力用
        private static CIwLogger s_logger = CIwLogManager.GetLogger("GDT");
        private const string s_moduleId = "GDT";
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_license">ライセンス情報</param>
        /// <param name="i_isVisibleCheckBox">チェックボックス表示可否</param>
        public CDtLicenceConfirmWindow(CDtGadgetLicenseInfo i_license, bool i_isVisibleCheckBox)
        {
            s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

            if (null == i_license)
            {
                return;
            }
            this.InitializeComponent();

            string message = null;
            try
            {
                // Only a valid trial license gets the day-count message. Any other license, of any
                // type and validity, takes the fixed message in the else branch.
                if (i_license.IsValid &&
                    i_license.LicenseType == AppCertConst.APPCERT_LICENSETYPE_TRIAL)
                {
                    // 試用版期間情報のとき
                    string format = (string)Application.Current.FindResource(@"GL_GDT_0015_0002");
                    // The day count is formatted with the invariant culture, so the number has no
                    // culture-specific form, and is then placed into the localized format. For
                    // example, 30 days becomes the string "30" in {0}.
                    message = string.Format(CultureInfo.CurrentCulture, format, i_license.TrialDays.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // 無効なライセンスのとき
                    message = (string)Application.Current.FindResource(@"GL_GDT_0015_0003");
                }

                // Windowタイトル
                this.Title = (string)Application.Current.FindResource(@"GL_GDT_0015_0006");

                // メッセージ
                this.textBlockMessage.Text = message;

                // リンク
                string url = (string)Application.Current.FindResource(@"GL_GDT_0015_0007");
                // iW_Std.mcに@"GL_GDT_UNUSED"と記載されている場合，またはその他は非表示
                if (string.IsNullOrEmpty(url) || (GL_GDT_UNUSED.Equals(url, StringComparison.OrdinalIgnoreCase)))
                {
                    // An empty URL or the marker value hides the whole link text block, so no link
                    // is offered.
                    this.textBlockURL.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    // The link text is added before the Uri is built. If the URL is malformed, the
                    // text stays visible, NavigateUri stays unset, and a later click only logs
                    // that the link is empty.
                    this.hyperLinkLicence.Inlines.Add((string)Application.Current.FindResource(@"GL_GDT_0015_0004"));
                    this.hyperLinkLicence.NavigateUri = new Uri(url);
                }
            }
            catch (ResourceReferenceKeyNotFoundException e)
            {
                // Missing resource keys, null arguments and malformed URLs are logged and
                // swallowed. The window still opens with whatever was set before the failure, and
                // the checkbox handling below runs in every case.
                s_logger.LogErrorException(e);
            }
            catch (ArgumentNullException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (UriFormatException e)
            {
                // 例外はUriに変換できない文字列が指定された場合
                s_logger.LogErrorException(e);
            }

            // チェックボックスを表示するかどうかで可視性を切り替える
            if (false == i_isVisibleCheckBox)
            {
                // Hidden, unlike Collapsed, keeps the checkbox's layout space, so the rest of the
                // dialog does not shift.
                this.checkBoxDisplayLater.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.checkBoxDisplayLater.Visibility = System.Windows.Visibility.Visible;
            }

            s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }
        #endregion

        #region イベントハンドラ

        /// <summary>
        /// URL押下時のイベントハンドラ
        /// </summary>
        /// <param name="sender">このメソッドを実行するオブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void hyperlinkLicenceClickEventHandler(
            object sender,
            RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            try
            {
                // Reads the link back from the hyperlink, so a URL that failed to parse in the
                // constructor ends in the error branch.
                if (null != this.hyperLinkLicence.NavigateUri &&
                    !string.IsNullOrEmpty(this.hyperLinkLicence.NavigateUri.OriginalString))
                {
                    string link = this.hyperLinkLicence.NavigateUri.OriginalString;

                    // mailto links need a registered mail handler; links with other schemes go
                    // straight to the shell.
                    if (link.StartsWith(PROTOCOL_NAME_MAILTO, StringComparison.OrdinalIgnoreCase))
                    {
                        // 電子メールクライアントが有効になっているかチェック
                        if (!isEnableMailto())
                        {
                            s_logger.LogError("Mailto is not enabled.");
                            // Without a handler the link is not opened, and the user sees nothing
                            // beyond this log entry.
                            return;
                        }
                    }

                    s_logger.LogComment(
                        65535u,
                        "Process.Start=[{0}]",
                        link);
                    // Process.Start with a bare string hands the link to the shell, which opens it
                    // with the program associated with its scheme.
                    Process.Start(link);
                }
                else
                {
                    s_logger.LogError("Link is null or empty.");
                }
            }
            catch (InvalidOperationException ex)
            {
                // Failures from Process.Start are only logged, and the window stays open.
                s_logger.LogErrorException(ex);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (System.Security.SecurityException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                s_logger.LogErrorException(ex);
            }

            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Mailtoが有効であるかを取得します。
        /// </summary>
        /// <returns>有効：True、無効：False</returns>
        private static bool isEnableMailto()
        {
            // Starts as false, so any exception below leaves the method reporting mailto as
            // unavailable.
            bool result = false;
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // First check is the per-user default mailto choice; a non-empty Progid counts as
                // a configured handler.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY_NAME_MAILTO_USERCHOICE, false))
                {
                    // キーが存在するか
                    if (null != key)
                    {
                        // 値が入っているか
                        if (!string.IsNullOrEmpty(key.GetValue(REG_VALUE_NAME_PROGID) as string))
                        {
                            result = true;
                        }
                    }
                }

                // 規定のメールクライアントが無い or Windows XP等
                if (!result)
                {
                    // コマンドが存在すれば有効と判断
                    using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(REG_KEY_NAME_MAILTO_SHELLOPEN, false))
                    {
                        // キーが存在するか
                        if (null != key)
                        {
                            // 値が入っているか
                            if (!string.IsNullOrEmpty(key.GetValue(string.Empty) as string))
                            {
                                // Reached only when the per-user choice gave nothing. A non-empty
                                // default value on the mailto open command under HKEY_CLASSES_ROOT
                                // also marks mailto as usable.
                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any registry error, such as denied access, is logged and leaves result false.
                s_logger.LogErrorException(e);
            }
            finally
            {
                // Runs on both the normal and the exception path and logs the final result.
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "result=[{0}]", result.ToString());
            }
            return result;
        }


        /// <summary>
        /// OKボタン押下時のイベントハンドラ
        /// </summary>
        /// <param name="sender">このメソッドを実行するオブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void okButtonClickEventHandler(
            object sender,
            RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            // This is the shared config object from CDtSystemSetting, so the change is visible to
            // the rest of the gadget in memory as well as saved to file.
            CDtGadgetConfig gadgetConfig = CDtSystemSetting.GetInstance().GgadgetConfig;

            // A config that is already confirmed is left alone, so the file is saved at most once
            // rather than on every OK.
            if (false == gadgetConfig.IsConfirmedLicense)
            {
                if (this.checkBoxDisplayLater.IsChecked.Value)
                {
                    //チェックボックスにチェック入っているとき
                    //過去に再確認ウィンドウで「次回から表示しない」チェックボックスがチェックされているか
                    gadgetConfig.IsConfirmedLicense = true;
                    CDtSettingFileUtility.SaveGadgetConfig(gadgetConfig);
                }
            }

            // The window closes whether or not the box was checked; an unchecked box simply leaves
            // IsConfirmedLicense false.
            this.Close();

            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }
        #endregion
    }
}
