/*
 * Lets the user create a folder on the local machine and share it over the network through the WMI
 * Win32_Share.Create method, then hands the folder path back to the caller. The OK handler trims
 * and checks both entries, resolves the path to a full path, creates the directory and calls
 * createShare. Only a zero return stores the path, sets Result to OK and closes the dialog. Any
 * other return value, and the expected exception types, show a message and leave the dialog open.
 * Cancel and any other way of closing end with Result set to Cancel, so ShareFolderPath is read
 * only after an OK result.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 共有フォルダ作成ダイアログ
    /// (送信ボタン登録ウィザードの送信元フォルダページから、ローカルPCにフォルダを作成して共有する)
    /// </summary>
    public sealed partial class CDtSBSettingCreateSharedFolderDialog : CDtDialogBase
    {
        #region 定数

        /// <summary>
        /// Win32_Share.Create の共有の種類 (ディスクドライブ)
        /// </summary>
        private const uint SHARE_TYPE_DISK_DRIVE = 0;

        /// <summary>
        /// Win32_Share.Create の戻り値 (成功)
        /// </summary>
        private const uint SHARE_CREATE_SUCCESS = 0;

        #endregion

        #region フィールド

        /// <summary>
        /// 作成した共有フォルダのパス
        /// </summary>
        private string m_shareFolderPath = string.Empty;

        #endregion

        #region プロパティ

        /// <summary>
        /// 作成して共有したフォルダのフルパス。作成しなかった場合は空文字
        /// </summary>
        public string ShareFolderPath
        {
            // Stays empty unless the folder was both created and shared, because the field is
            // written just before Result becomes OK and nowhere else.
            get { return m_shareFolderPath; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        public CDtSBSettingCreateSharedFolderDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The shared dictionary is merged before InitializeComponent so that the resources
                // it holds are already available while the XAML content is built.
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
                this.InitializeComponent();
                // Only the folder path box gets its length limit here, taken from the common
                // maximum used for the browser's data files.
                this.m_folderPathTextBox.MaxLength = CDtBrowserDataFileConstants.COMMON_MAX_LENGTH;
                this.m_folderPathTextBox.Focus();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// OKボタンクリック時の処理。フォルダを作成して共有し、成功したら閉じる
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントデータ</param>
        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Built once and reused by the start and end logs and by the error log in the catch.
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                // Trimming makes an entry of only spaces count as empty, and the trimmed values
                // are what is passed on to WMI.
                string folderPath = this.m_folderPathTextBox.Text.Trim();
                string shareName = this.m_shareNameTextBox.Text.Trim();
                // Both entries are required; the dialog stays open with focus on the empty one.
                if (string.IsNullOrEmpty(folderPath))
                {
                    this.m_folderPathTextBox.Focus();
                    return;
                }
                if (string.IsNullOrEmpty(shareName))
                {
                    this.m_shareNameTextBox.Focus();
                    return;
                }

                try
                {
                    // The folder must be a local absolute path; an existing folder is shared as it is.
                    folderPath = Path.GetFullPath(folderPath);
                    // CreateDirectory also creates any missing parent folders, e.g. C:\A\B\C when
                    // only C:\A exists.
                    Directory.CreateDirectory(folderPath);

                    // A nonzero value means WMI ran but did not create the share. The dialog stays
                    // open and the folder made just above is left in place.
                    uint returnValue = createShare(folderPath, shareName);
                    if (SHARE_CREATE_SUCCESS != returnValue)
                    {
                        CDtDefines.Logger.LogError("Win32_Share.Create returned {0}. Path:{1} Name:{2} at {3}", returnValue, folderPath, shareName, methodName);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // A bad path, missing rights or an unavailable WMI service keeps the dialog open
                    // with the error shown, so the user can correct the entry or cancel.
                    if (!(ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException
                        || ex is NotSupportedException || ex is ManagementException || ex is System.Runtime.InteropServices.COMException))
                    {
                        // Any other exception type leaves the handler uncaught; the finally block
                        // still writes the end log.
                        throw;
                    }
                    CDtDefines.Logger.LogErrorException(ex);
                    // Exceptions are reported with error property "002", while a nonzero WMI
                    // return uses "001", so the two kinds of failure can be told apart in the
                    // message.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("002")));
                    return;
                }

                // The path is stored before Result and Close, so the caller can read it as soon as
                // the dialog returns OK.
                this.m_shareFolderPath = folderPath;
                this.Result = DtBrowserDialogResult.OK;
                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// キャンセルボタンクリック時の処理
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントデータ</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Only records the result; this handler does not close the window itself.
            this.Result = DtBrowserDialogResult.Cancel;
        }

        /// <summary>
        /// Closingイベントハンドラ。ボタン以外で閉じた場合はキャンセルとする
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">イベントデータ</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // Closing by any route other than the buttons ends up here with Result still None and
            // becomes Cancel. An OK set by the OK handler before Close is kept.
            if (DtBrowserDialogResult.None == this.Result)
            {
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// フォルダをネットワークに共有する (WMI の Win32_Share.Create)
        /// </summary>
        /// <param name="i_folderPath">共有するフォルダのフルパス</param>
        /// <param name="i_shareName">共有名</param>
        /// <returns>Win32_Share.Create の戻り値 (0 が成功)</returns>
        private static uint createShare(string i_folderPath, string i_shareName)
        {
            // Binds to the Win32_Share class in the root\cimv2 namespace of the local machine.
            // Create is a static WMI method, so it is invoked on the class and not on an instance.
            using (ManagementClass shareClass = new ManagementClass(new ManagementScope("root\\cimv2"), new ManagementPath("Win32_Share"), null))
            using (ManagementBaseObject inParams = shareClass.GetMethodParameters("Create"))
            {
                inParams["Path"] = i_folderPath;
                inParams["Name"] = i_shareName;
                inParams["Type"] = SHARE_TYPE_DISK_DRIVE;
                using (ManagementBaseObject outParams = shareClass.InvokeMethod("Create", inParams, null))
                {
                    // ReturnValue arrives as a boxed number; Convert.ToUInt32 with invariant
                    // culture turns it into the uint that the caller compares with
                    // SHARE_CREATE_SUCCESS.
                    return Convert.ToUInt32(outParams.Properties["ReturnValue"].Value, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        #endregion
    }
}
