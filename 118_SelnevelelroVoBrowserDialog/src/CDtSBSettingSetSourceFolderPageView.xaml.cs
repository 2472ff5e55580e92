/*
 * Lets the user pick the folder that sending reads from: either one of this computer's own disk
 * shares or a folder on a server. The choice is written into the CDtSBSettingSendButtonData object
 * passed to the constructor, which holds the folder type, local folder path, share name, server
 * path, user id, password and send format. Local shares are listed by opening a WNetOpenEnum
 * enumeration on "\\" + host name and reading batches of NETRESOURCE entries through
 * WNetEnumResource. Server folders are typed or chosen in a folder browser that loops until the
 * choice is a valid share. Whenever the chosen folder changes, the host behind it (local host, UNC
 * host, or the host behind a mapped drive) is resolved with Dns.GetHostEntry, and the result fills
 * the IPv4 and FQDN fields, which are cleared and disabled on failure.
 */
using System;
using System.Globalization;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Selnevel.elroVo.Browser.Common;
using CommonUtility = Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.Dialog
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    static partial class NativeMethods
    {
        /// <summary>
        /// Maps a local device name such as "Z:" to the remote name it is connected to; on input,
        /// length is the capacity of remoteName in characters.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int WNetGetConnection
        (
            [MarshalAs(UnmanagedType.LPWStr)] string localName,
            StringBuilder remoteName,
            ref int length
        );

        /// <summary>
        /// Enumerates the shares of a server; a null serverName means this computer. It is only
        /// used as a probe in onWindowLoadedHandler, and the returned data is not read.
        /// </summary>
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int NetShareEnum(
            StringBuilder serverName,
            int level,
            ref IntPtr bufPtr,
            uint prefmaxlen,
            ref int entriesread,
            ref int totalentries,
            ref int resume_handle
        );

        /// <summary>
        /// Releases the buffer that NetShareEnum allocated into bufPtr.
        /// </summary>
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int NetApiBufferFree(IntPtr buf);

        /// <summary>
        /// Opens an enumeration of network resources under the container described by netResource.
        /// CharSet.Ansi matches NETRESOURCE, which has no StructLayout CharSet, so its string
        /// fields marshal as ANSI by default.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern int WNetOpenEnum(
            uint scope,
            uint type,
            uint usage,
            IntPtr netResource,
            ref IntPtr resourceHandle
        );

        /// <summary>
        /// Fills resources with NETRESOURCE entries. On input, count -1 asks for as many entries as
        /// fit; bufferSize is in bytes and can be changed by the call.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern int WNetEnumResource(
            IntPtr resourceHandle,
            ref int count,
            IntPtr resources,
            ref int bufferSize
        );

        /// <summary>
        /// Closes a handle returned by WNetOpenEnum; every caller closes the handle in a finally
        /// block.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern int WNetCloseEnum(
            IntPtr resourceHandle
        );
    }
    /// <summary>
    /// 送信用TW設定ダイアログのTW送信元フォルダ設定ページ用コントロールクラスです。
    /// SendButton側に提供する。
    /// </summary>
    public sealed partial class CDtSBSettingSetSourceFolderPageView : System.Windows.Controls.UserControl
    {
        #region fields
        /// <summary>SendButtonのSetting情報定義クラス</summary>
        private CDtSBSettingSendButtonData m_sendButtonData;
        /// <summary>TW送信元フォルダが属するディレクトリパス</summary>
        private string m_directoryPath;
        /// <summary>userGroupState</summary>
        private bool userGroupState = true;
        #endregion fields

        #region define

        /// <summary>リソースをグローバルネットワーク接続列挙の対象として定義します。</summary>
        private const UInt32 RESOURCE_GLOBALNET = 0x00000002;
        /// <summary>ネットワーク内に用意されているリソースの種類をディスクリソースとして定義します。</summary>
        private const UInt32 RESOURCETYPE_DISK = 0x00000001;
        /// <summary>ネットワーク リソースが記述するオブジェクトの表示方法として、共有オブジェクトと定義します。</summary>
        private const UInt32 RESOURCEDISPLAYTYPE_SHARE = 0x00000003;
        /// <summary>NO_ERROR</summary>
        private const Int32 NO_ERROR = 0;
        /// <summary>ERROR_MORE_DATA</summary>
        private const Int32 ERROR_MORE_DATA = 234;
        /// <summary>ERROR_NO_MORE_ITEMS</summary>
        private const Int32 ERROR_NO_MORE_ITEMS = 259;

        /// <summary>NODENAME_FILENAME</summary>
        private const string NODENAME_FILENAME = "fileName";

        /// <summary>ELEMENTNAME_MAXLENGTH</summary>
        private const string ELEMENTNAME_MAXLENGTH = "length.max";
        /// <summary>ATTRIBUTE_TYPE</summary>
        private const string ATTRIBUTE_TYPE = "type";
        /// <summary>ATTNAME_FOLDER</summary>
        private const string ATTNAME_FOLDER = "folder";
        #endregion define
        #region structs
        /// <summary>
        /// NETRESOURCE定義
        /// </summary>
        private struct NETRESOURCE
        {
            /// <summary>列挙のスコープを指定します。RESOURCE_CONNECTED、RESOURCE_GLOBALNET、RESOURCE_REMEMBERED</summary>
            public uint scope;

            /// <summary>リソースの種類を指定します。RESOURCETYPE_ANY、RESOURCETYPE_DISK、RESOURCETYPE_PRINT</summary>
            public uint type;

            /// <summary>リソースの表示方法を指定します。RESOURCEDISPLAYTYPE_DIRECTORY、RESOURCEDISPLAYTYPE_DOMAIN、RESOURCEDISPLAYTYPE_GENERIC、RESOURCEDISPLAYTYPE_SERVER、RESOURCEDISPLAYTYPE_SHARE</summary>
            public uint displayType;

            /// <summary>使用法を指定します。RESOURCEUSAGE_ATTACHED、RESOURCEUSAGE_CONNECTABLE、RESOURCEUSAGE_CONTAINER、RESOURCEUSAGE_NOLOCALDEVICE、RESOURCEUSAGE_SIBLING、RESOURCEUSAGE_RESERVED</summary>
            public uint usage;

            /// <summary>NULL終了になっている文字列へのポインタ値を指定します。WNetOpenEndで値がNULLの場合ローカルドライブとの接続を表現します。</summary>
            public string localName;

            /// <summary>NULL終了になっている文字列へのポインタ値を指定します。</summary>
            public string remoteName;

            /// <summary>NULL終了になっている文字列へのポインタ値を指定します。このメンバは、WNetOpenEnumでは無視されます。</summary>
            public string comment;

            /// <summary>NULL終了になっている文字列へのポインタ値を指定します。このメンバは、WNetOpenEnumでは無視されます。</summary>
            public string provider;
        };
        #endregion structs

        #region constructor
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_sendButtonData">i_sendButtonData</param>
        public CDtSBSettingSetSourceFolderPageView(CDtSBSettingSendButtonData i_sendButtonData)
        {
            // The try/finally pairs the start and end log entries, so the end is logged even if
            // initialization throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
                // ------ レイアウトxmlファイルから参照するリソース辞書をマージ ------
                Resources.MergedDictionaries.Add(Selnevel.elroVo.Browser.Resource.CDtSharedDictionaryManager.SharedDictionary);

                // This creates the named controls, which every later step uses. It runs after the
                // resource merge because the layout looks up resources from the merged dictionary.
                InitializeComponent();

                // Sets the server text box's maximum length from the file-name restriction XML. It
                // does not read m_sendButtonData, so it can run before the argument is stored.
                setServerTextMaxLength();
                // ------ 引数のコピー ------
                m_sendButtonData = i_sendButtonData;

                // ----- ボタンの初期化 -----
                m_shareFolderListView.SelectionChanged += new SelectionChangedEventHandler
                    (onLocalFolderPathSelectionChangedHandler);
                // Single selection is required because onLocalFolderPathSelectionChangedHandler
                // maps exactly one SelectedIndex back to a remote share name.
                m_shareFolderListView.SelectionMode = SelectionMode.Single;
                // The SelectionChanged handler is attached and m_sendButtonData is stored before
                // this call. As a result, the selection made here immediately writes
                // LocalFolderPath and ShareSettingName back into the data. With a null path, the
                // item matching the stored LocalFolderPath is preselected, or else the first item.
                dtListViewUpdate(m_shareFolderListView, null);

                // ------ 送信元フォルダの種類で画面の初期表示を変更する ------
                if (CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL.Equals
                    (m_sendButtonData.SendFolderType))
                {
                    // ------ ローカルPCのフォルダの場合 ------
                    m_sendFolderTypeRadioLocal.IsChecked = true;
                }
                else
                {
                    // ------ サーバーのフォルダの場合 ------
                    m_sendFolderTypeRadioShare.IsChecked = true;
                }

                // Repeats the radio choice. In the server case it also restores the stored server
                // path into the text box and disables the share list.
                if (CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL.Equals
                    (m_sendButtonData.SendFolderType))
                {
                    // ------ ローカルPCのフォルダの場合 ------
                    m_sendFolderTypeRadioLocal.IsChecked = true;
                }
                else
                {
                    // ------ サーバーのフォルダの場合 ------
                    m_sendFolderTypeRadioShare.IsChecked = true;

                    // Puts the stored server path back into the text box so that
                    // setServerIpAddressFqdn can resolve it later; the value is not trimmed here.
                    m_serverText.Text = m_sendButtonData.ServerFolderPath;
                    m_shareFolderListView.IsEnabled = false;
                }

                // Looks only at whether the share list has a selection, not at the folder type, so
                // the local host is shown at this point in both modes. onWindowLoadedHandler then
                // recomputes the fields for the mode that is active.
                setLocalPcIpAddressFqdn();
            }
            finally
            {
                // Runs whether or not construction threw.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion constructor

        #region event handler
        /// <summary>
        /// ウィンドウ初期表示のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void onWindowLoadedHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Logging is paired in the finally block, as in the constructor.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
                // ----- 共有フォルダ一覧の取得 -----
                Int32 entriesread = 0;
                // These receive the entry counts and resume position from NetShareEnum; the values
                // are not used afterwards.
                Int32 totalentries = 0;
                Int32 resume_handle = 0;
                IntPtr outBuffer = IntPtr.Zero;
                // Level 2 on the local machine (null server) with uint.MaxValue as the maximum
                // length asks for all entries at once. Only success or failure matters: any
                // non-zero result clears userGroupState, which keeps the create-folder button
                // disabled for the life of the page.
                if (NO_ERROR == NativeMethods.NetShareEnum(null, 2, ref outBuffer, uint.MaxValue,
                    ref entriesread, ref totalentries, ref resume_handle))
                {
                    // The buffer is only produced to test access, so it is freed straight away
                    // without being read.
                    Int32 errNo = NativeMethods.NetApiBufferFree(outBuffer);
                    // Only a negative result is logged; a positive error code from
                    // NetApiBufferFree passes silently.
                    if (0 > errNo)
                    {
                        CDtDefines.Logger.LogError("NativeMethods.NetApiBufferFree result is {0}", errNo);
                    }
                }
                else
                {
                    userGroupState = false;
                }

                // Rebuilds the share list after load, so shares created since construction appear.
                // It uses the same selection rules as in the constructor.
                dtListViewUpdate(m_shareFolderListView, null);

                // ------ 送信元フォルダの種類で画面の初期表示を変更する ------
                if (m_createFolderButton.IsEnabled)
                {
                    // ------ ローカルPCのフォルダの場合 ------
                    setBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                        + CDtSBSettingConstants.SET_SOURCE_FOLDER_PAGE_SELECT_IMAGE_NAME);
                    // Reached when m_createFolderButton is enabled. selectLocalEventHandler
                    // enables the button and selectServerEventHandler always disables it, so the
                    // button state tells the two modes apart. It is read before the userGroupState
                    // check below can change it.
                    setLocalPcIpAddressFqdn();
                }
                else
                {
                    // ------ サーバーのフォルダの場合 ------
                    setBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                        + CDtSBSettingConstants.SET_SOURCE_FOLDER_PAGE_INPUT_IMAGE_NAME);
                    // Server mode: the address fields come from the path in the server text box,
                    // not from the share list.
                    setServerIpAddressFqdn();
                }
                // Comes after the mode test above so that disabling the button does not make local
                // mode look like server mode.
                if (!userGroupState)
                {
                    m_createFolderButton.IsEnabled = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フォルダ選択用のラジオボタンロード時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void folderSelectRadioButtonLoadedHandler(Object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
                // Clears the password box whenever a folder-selection radio button loads, so an
                // earlier entry is not shown again.
                m_passWord.Password = "";

                // Focus is given only when the sender really is a RadioButton; other senders are
                // ignored.
                if (i_sender is RadioButton)
                {
                    (i_sender as RadioButton).Focus();
                }
                // Brings the currently selected share into view after the page layout is loaded.
                m_shareFolderListView.ScrollIntoView(m_shareFolderListView.SelectedItem);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ローカルPCのフォルダを使うを選択したときのイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void selectLocalEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
                // In local mode the server path inputs are locked and the share list becomes the
                // source of the folder.
                m_serverButton.IsEnabled = false;
                m_serverText.IsEnabled = false;
                m_shareFolderListView.IsEnabled = true;
                // The create-folder button follows the NetShareEnum probe result, so a failed
                // probe keeps it off even in local mode.
                if (userGroupState)
                {
                    m_createFolderButton.IsEnabled = true;
                }
                else
                {
                    m_createFolderButton.IsEnabled = false;
                }


                // Refills the address fields from the local host name, or clears them if no share
                // is selected.
                setLocalPcIpAddressFqdn();

                setBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                    + CDtSBSettingConstants.SET_SOURCE_FOLDER_PAGE_SELECT_IMAGE_NAME);
                // Records the chosen mode in the shared data; the constructor reads it back the
                // next time the page is built.
                m_sendButtonData.SendFolderType = CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// サーバーのフォルダを使うを選択したときのイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void selectServerEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
                // Server mode enables the path inputs and locks the local share list.
                m_serverButton.IsEnabled = true;
                m_serverText.IsEnabled = true;
                // Always disabled here; onWindowLoadedHandler relies on this to recognise server
                // mode.
                m_createFolderButton.IsEnabled = false;
                m_shareFolderListView.IsEnabled = false;

                // Resolves the host from the current text box content rather than the stored
                // ServerFolderPath.
                setServerIpAddressFqdn();

                setBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                    + CDtSBSettingConstants.SET_SOURCE_FOLDER_PAGE_INPUT_IMAGE_NAME);
                // Stores the server type. Any value other than SEND_FOLDER_TYPE_LOCAL makes the
                // constructor open in server mode.
                m_sendButtonData.SendFolderType = CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_SERVER;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フォルダ作成ボタン押下時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void createFolderButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
                // The dialog is owned by the window that contains this page; the other two
                // arguments are passed as null.
                CDtDialogData dialogData = new CDtDialogData(Window.GetWindow(this),
                    null,
                    null);

                // The share-creation dialog is created through the helper and shown modally; its
                // ShareFolderPath is read after it closes.
                CDtSBSettingCreateSharedFolderDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(
                    typeof(CDtSBSettingCreateSharedFolderDialog),
                    dialogData) as CDtSBSettingCreateSharedFolderDialog;

                dialog.ShowDialog();

                // An empty or null ShareFolderPath means no share was created, so nothing on the
                // page changes.
                if (string.IsNullOrEmpty(dialog.ShareFolderPath))
                {
                    return;
                }
                // A path that is not recognised as a share is ignored without a message, unlike in
                // serverButtonClickHandler.
                if (!IsShareFolder(dialog.ShareFolderPath))
                {
                    return;
                }
                // Fills the address fields from the new folder: a UNC host, the host behind a
                // mapped drive, or the local host.
                setIpHostInfo(dialog.ShareFolderPath);

                m_createFolderButton.Focus();
                // Passing the new path makes dtListViewUpdate look up its share name through WMI
                // and select that item. The resulting SelectionChanged then stores LocalFolderPath
                // and ShareSettingName.
                dtListViewUpdate(m_shareFolderListView, dialog.ShareFolderPath);

                // Re-enabled because the lookups above may have failed. disableIpAddressFqdnGrid
                // clears only the inner grids, not this one.
                m_addressGrid.IsEnabled = true;
                // Scrolls the newly selected share into view after the list has been rebuilt.
                m_shareFolderListView.ScrollIntoView(m_shareFolderListView.SelectedItem);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// サーバーのフォルダLostFocus時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void serverTextLostFocusHandler(object i_sender, RoutedEventArgs i_e)
        {
            // The trimmed text is stored only when the sender is a TextBox. The address lookup
            // below runs in every case.
            if (i_sender is TextBox)
            {
                // Stored untrimmed first, then trimmed in place. For example, "  \\srv\share "
                // becomes "\\srv\share".
                m_sendButtonData.ServerFolderPath = m_serverText.Text;
                m_sendButtonData.ServerFolderPath = m_sendButtonData.ServerFolderPath.Trim();
            }
            // Reads m_serverText directly and trims its own copy, so it does not depend on the
            // value just stored.
            setServerIpAddressFqdn();
        }

        /// <summary>
        /// フォルダ参照ボタンClick時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void serverButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
                // The owner window is used for the error message boxes shown inside the loop.
                Window window = Window.GetWindow(this);
                CommonUtility.CDtFormsFolderBrowserDialogHelper dialog = CommonUtility.CDtFormsFolderBrowserDialogHelper.GetInstance();
                // The browser starts at the folder currently in the text box, and its root is the
                // network neighbourhood (CSIDL_NETWORK).
                CommonUtility.CDtFormsFolderBrowserDialogInfo dialogInfo =
                    new CommonUtility.CDtFormsFolderBrowserDialogInfo(m_serverText.Text);
                dialogInfo.RootFolder = CommonUtility.DtCsIdl.CSIDL_NETWORK;
                // The loop repeats until the user cancels or picks a folder that passes both the
                // validity check and the share check. Each rejection shows a message and reopens
                // the browser at the rejected folder.
                while (true)
                {
                    // Cancelling leaves both the text box and ServerFolderPath unchanged.
                    if (dialog.ShowDialog(dialogInfo) != System.Windows.Forms.DialogResult.OK)
                    {
                        m_serverButton.Focus();
                        return;
                    }

                    // The validity check runs first, so an invalid path is reported with the
                    // message carried in the result rather than the share message.
                    CDtResultData result = CDtAccessRightsDialogConstants.CheckHotFolderPathValid(dialogInfo.SelectedFolder);
                    if (DtResultType.Failure.Equals(result.Result))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                            window,
                            result.ErrorMessageData);
                        // The browser reopens where the user left it. DoEvents lets the window
                        // process pending messages before the dialog is shown again.
                        dialogInfo.DefaultFolder = dialogInfo.SelectedFolder;
                        CDtBrowserUtility.DoEvents();
                        continue;
                    }

                    // ----- 指定パスが共有フォルダ以外の場合処理を中断 -----
                    if (!IsShareFolder(dialogInfo.SelectedFolder))
                    {
                        // The message is built from message id MG_SND_0032 and an error-code
                        // property looked up by key "002".
                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                            window,
                            CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_SND_0032",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty(
                                        "002")));
                        // Same restart as above: reopen at the rejected folder after pending
                        // messages are processed.
                        dialogInfo.DefaultFolder = dialogInfo.SelectedFolder;
                        CDtBrowserUtility.DoEvents();
                        continue;
                    }

                    // Reached only when both checks accept the selected folder.
                    break;
                }

                // The address fields are resolved before the path is stored; a failed lookup
                // clears them but still lets the path through.
                setIpHostInfo(dialogInfo.SelectedFolder);

                // The text box and ServerFolderPath get the same untrimmed path, as chosen in the
                // browser.
                m_serverText.Text = dialogInfo.SelectedFolder;
                m_sendButtonData.ServerFolderPath = m_serverText.Text;

                // Focus passes through the text box and ends on the browse button.
                m_serverText.Focus();
                m_serverButton.Focus();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// パスワードテキストボックスで文字列変更時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void passwordBoxPasswordChangedHanler(Object i_sender, RoutedEventArgs i_e)
        {
            // Copied on every change and not trimmed, unlike the user name, so spaces stay part of
            // the password.
            m_sendButtonData.SendFolderPass = m_passWord.Password;
        }

        /// <summary>
        /// 共有フォルダリストボックス選択状態変更時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void onLocalFolderPathSelectionChangedHandler(
            object i_sender,
            SelectionChangedEventArgs i_e)
        {
            // Both values start as zero so that the finally block only frees the buffer or closes
            // the handle if they were actually obtained.
            IntPtr buf = IntPtr.Zero;
            IntPtr ptrHandle = IntPtr.Zero;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
                // The sender is the share list itself, as attached in the constructor.
                ListBox listBox = i_sender as ListBox;
                // An empty selection, such as the one left after dtListViewUpdate clears the
                // items, leaves the stored folder data untouched.
                if (0 == listBox.SelectedItems.Count)
                {
                    return;
                }

                ptrHandle = new IntPtr();
                // The list items hold only share names, so the shares are enumerated again to turn
                // the selected index back into a full remote name. This enumeration must skip the
                // same entries as dtListViewUpdate, or the indices will not line up.
                Int32 errNo = getResourceHandle(ref ptrHandle);
                // On failure the handle is closed and the handler returns; the stored folder data
                // stays as it was.
                if (errNo != 0)
                {
                    CDtDefines.Logger.LogError("WNetOpenEnum NG! errNo = {0}", errNo);
                    Int32 errFinish = NativeMethods.WNetCloseEnum(ptrHandle);
                    if (0 > errFinish)
                    {
                        CDtDefines.Logger.LogError("NativeMethods.WNetCloseEnum result is {0}", errFinish);
                    }
                    return;
                }

                // Example: with entries \\HOST\C$, \\HOST\Docs and \\HOST\Data, C$ is skipped, so
                // index 0 is Docs and index 1 is Data. A SelectedIndex of 1 then picks Data.
                Int32 selectIndex = listBox.SelectedIndex;
                Int32 index = 0;
                // -1 asks WNetEnumResource for as many entries as the buffer can hold.
                Int32 count = -1;
                // Starts with 16384 bytes; a later batch uses whatever size the previous call left
                // in size.
                Int32 size = 16384;
                buf = Marshal.AllocHGlobal(size);
                while (true)
                {
                    // Each call returns the next batch. Its status is checked after the batch has
                    // been scanned, so entries delivered together with ERROR_MORE_DATA are still
                    // read.
                    errNo = NativeMethods.WNetEnumResource(ptrHandle, ref count, buf, ref size);
                    for (int i = 0; i < count; i++)
                    {
                        // Entry i starts at buf + i * SizeOf(NETRESOURCE). Its string pointers are
                        // copied into managed strings, so res stays usable after the buffer is
                        // freed.
                        NETRESOURCE res =
                            (NETRESOURCE)Marshal.PtrToStructure((IntPtr)((long)buf + i * Marshal.SizeOf(typeof(NETRESOURCE))), typeof(NETRESOURCE));

                        CDtResultData result = CDtAccessRightsDialogConstants.CheckHotFolderPathValid(res.remoteName);
                        // Invalid paths and hidden shares whose names end in "$" do not advance
                        // index, because dtListViewUpdate never adds them to the list.
                        if (DtResultType.Failure.Equals(result.Result)
                            || (res.remoteName.Substring(res.remoteName.Length - 1, 1) == "$"))
                        {
                            continue;
                        }

                        // Counts only the kept entries until the one at the selected position is
                        // reached.
                        if (index != selectIndex)
                        {
                            index++;
                            continue;
                        }

                        // Stores the full UNC name. Splitting "\\HOST\Docs" on "\" gives "", "",
                        // "HOST" and "Docs", so element 3 is the share name stored as
                        // ShareSettingName.
                        m_sendButtonData.LocalFolderPath = res.remoteName;
                        string[] wkStr = res.remoteName.Split(new string[] { "\\" }, StringSplitOptions.None);
                        m_sendButtonData.ShareSettingName = wkStr[3];
                        // Forces the status to the end value so that the outer loop stops after
                        // this inner break.
                        errNo = ERROR_NO_MORE_ITEMS;
                        break;
                    }
                    // ERROR_NO_MORE_ITEMS ends the enumeration, whether it came from the call or
                    // was forced above.
                    if (errNo == ERROR_NO_MORE_ITEMS)
                    {
                        break;
                    }
                    else if (errNo == 0 || errNo == ERROR_MORE_DATA)
                    {
                        // For success or ERROR_MORE_DATA, a fresh buffer of the current size is
                        // allocated and count is reset to -1 before the next batch is requested.
                        Marshal.FreeHGlobal(buf);
                        buf = Marshal.AllocHGlobal(size);
                        count = -1;
                    }
                    else
                    {
                        // Any other status is logged and ends the scan; whatever was stored before
                        // remains.
                        CDtDefines.Logger.LogError("WNetEnumResource NG! errNo = {0}", errNo);
                        break;
                    }
                }
                // The address fields are refreshed from the local host because a local share was
                // just chosen.
                setLocalPcIpAddressFqdn();
            }
            finally
            {
                // Frees the last batch buffer on every path, including the early returns.
                if (buf != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buf);
                }
                if (ptrHandle != IntPtr.Zero)
                {
                    // Closes the enumeration handle on every path; a negative result is only
                    // logged.
                    Int32 errNo = NativeMethods.WNetCloseEnum(ptrHandle);
                    if (0 > errNo)
                    {
                        CDtDefines.Logger.LogError("NativeMethods.WNetCloseEnum result is {0}", errNo);
                    }
                }
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フォルダ選択リスト選択状態変更時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void onLocalFolderTargetChangedHandler(
            object i_sender,
            RoutedEventArgs i_e)
        {
            // When a list item gets focus, its position is found by reference and selected. This
            // ties focus and selection together, and the selection change then stores the folder.
            ListViewItem item = i_sender as ListViewItem;
            ListBox listBox = item.Parent as ListBox;
            int index = 0;
            // Linear search by reference that stops at the first match; an item that is not in the
            // list leaves the selection unchanged.
            foreach (object drawItem in listBox.Items)
            {
                // ------- 描画エリアの検索 -------
                if (drawItem == item)
                {
                    listBox.SelectedIndex = index;
                    return;
                }
                index++;
            }
        }

        /// <summary>
        /// IP形式ラジオボタンがチェックされた際のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void onDnsCheckedHandler(
            object i_sender,
            EventArgs i_e)
        {
            // The DNS radio button stands for sending by IP address.
            m_sendButtonData.SendFormatType = CDtSBSettingSendDataConstants.SEND_FORMAT_TYPE_IP;
        }

        /// <summary>
        /// FQDN形式ラジオボタンがチェックされた際のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void onDhcpCheckedHandler(
            object i_sender,
            EventArgs i_e)
        {
            // The DHCP radio button stands for sending by FQDN.
            m_sendButtonData.SendFormatType = CDtSBSettingSendDataConstants.SEND_FORMAT_TYPE_FQDN;
        }

        /// <summary>
        /// ログインユーザー名がフォーカスを失った際のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">event arg</param>
        private void onUserNameLostFocusHandler(
            object i_sender,
            RoutedEventArgs i_e)
        {
            // Only a TextBox sender is handled; the value is stored and then trimmed, so "  user "
            // becomes "user".
            TextBox textBox = i_sender as TextBox;
            if (textBox != null)
            {
                m_sendButtonData.SendFolderUID = textBox.Text;
                m_sendButtonData.SendFolderUID = m_sendButtonData.SendFolderUID.Trim();
            }
        }

        #endregion event handler

        #region private method

        /// <summary>
        /// ページ画像を設定する
        /// </summary>
        /// <param name="i_imageFile">画像ファイルパス</param>
        private void setBitmapImage(string i_imageFile)
        {
            // If the image file does not exist, the current page image stays as it is.
            if (File.Exists(i_imageFile))
            {
                CDtBrowserImageUtility.CreateDirectImage(m_setSourceFolderPageImage, i_imageFile);
            }
        }

        /// <summary>
        /// 共有フォルダ取得処理
        /// </summary>
        /// <param name="i_listView">i_listView</param>
        /// <param name="i_selectShareFolderPath">i_selectShareFolderPath</param>
        private void dtListViewUpdate(ListBox i_listView, string i_selectShareFolderPath)
        {
            // Both values start as zero so the finally block releases only what was obtained.
            IntPtr buf = IntPtr.Zero;
            IntPtr ptrHandle = IntPtr.Zero;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
                // The list is cleared first, so a failed enumeration leaves it empty.
                i_listView.Items.Clear();

                ptrHandle = new IntPtr();
                Int32 errNo = getResourceHandle(ref ptrHandle);
                // On failure the handle is closed, the list stays empty, and the final fallback to
                // index 0 is skipped.
                if (errNo != 0)
                {
                    CDtDefines.Logger.LogError("WNetOpenEnum NG! errNo = {0}", errNo);
                    Int32 errFinish = NativeMethods.WNetCloseEnum(ptrHandle);
                    if (0 > errFinish)
                    {
                        CDtDefines.Logger.LogError("NativeMethods.WNetCloseEnum result is {0}", errFinish);
                    }
                    return;
                }

                // ------ 引数で指定してある共有フォルダのネットワーク共有名を取得する ------
                string selectShareSettingName = null;
                // Turns a local folder path into its share name through WMI Win32_Share, since the
                // enumeration reports only UNC names. A null path skips the lookup.
                if (null != i_selectShareFolderPath)
                {
                    selectShareSettingName = getShareSettingName(i_selectShareFolderPath);
                }

                // index counts the items actually added. itemIndex is the first item whose remote
                // name matches the stored LocalFolderPath, and itemData is the item matching the
                // requested share name.
                Int32 index = 0;
                Int32 itemIndex = -1;
                Int32 itemData = -1;
                Int32 markIndex = -1;
                Int32 count = -1;
                // Same 16384-byte starting buffer as in onLocalFolderPathSelectionChangedHandler.
                Int32 size = 16384;
                buf = Marshal.AllocHGlobal(size);
                while (true)
                {
                    errNo = NativeMethods.WNetEnumResource(
                        ptrHandle,
                        ref count,
                        buf,
                        ref size);
                    // Each NETRESOURCE entry is handled as in
                    // onLocalFolderPathSelectionChangedHandler. The skip rules here decide which
                    // positions that handler must also skip.
                    for (int i = 0; i < count; i++)
                    {
                        // Entry i is read from buf + i * SizeOf(NETRESOURCE) into a managed copy.
                        NETRESOURCE res =
                             (NETRESOURCE)Marshal.PtrToStructure(
                                 (IntPtr)((long)buf + i * Marshal.SizeOf(typeof(NETRESOURCE))),
                                 typeof(NETRESOURCE));

                        // ------ 共有フォルダ名を取得する ------
                        string folderName = string.Empty;
                        try
                        {
                            // Entries with no name and hidden "$" shares are skipped and not
                            // counted.
                            if (string.IsNullOrEmpty(res.remoteName)
                                || (res.remoteName.Substring(res.remoteName.Length - 1, 1) == "$"))
                            {
                                continue;
                            }
                            // "\\HOST\Docs" splits into "", "", "HOST" and "Docs". Names with
                            // fewer than four parts are not in \\host\share form and are skipped;
                            // otherwise element 3 becomes the display name.
                            string[] folderNamestr = res.remoteName.Split(new string[] { "\\" }, StringSplitOptions.None);
                            if (folderNamestr.Length < 4)
                            {
                                continue;
                            }
                            folderName = folderNamestr[3];
                        }
                        catch (ArgumentException e)
                        {
                            // A name that cannot be split is logged and skipped without stopping
                            // the enumeration.
                            CDtDefines.Logger.LogErrorException(e);
                            continue;
                        }

                        // Invalid paths are left out of the list. If the one left out is the share
                        // just requested, its error message tells the user why it is missing.
                        CDtResultData result = CDtAccessRightsDialogConstants.CheckHotFolderPathValid(res.remoteName);
                        if (DtResultType.Failure.Equals(result.Result))
                        {
                            if (!string.IsNullOrEmpty(selectShareSettingName)
                                && selectShareSettingName.Equals(
                                    folderName,
                                    StringComparison.OrdinalIgnoreCase)) {
                                CDtBrowserMessageBoxHelper.ShowMessageBox(
                                    Window.GetWindow(this),
                                    result.ErrorMessageData);
                            }
                            continue;
                        }

                        // Each item shows the share name in a horizontal panel. Its GotFocus
                        // handler selects the item when it receives focus.
                        TextBlock textBlock = new TextBlock();
                        textBlock.Text = folderName;
                        StackPanel panel = new StackPanel();
                        panel.Orientation = Orientation.Horizontal;
                        panel.Children.Add(textBlock);
                        ListViewItem item = new ListViewItem();
                        item.Content = panel;
                        item.GotFocus += new RoutedEventHandler(onLocalFolderTargetChangedHandler);

                        // Only the first item whose full remote name matches the stored
                        // LocalFolderPath (ignoring case) is kept as the fallback selection.
                        if (itemIndex < 0)
                        {
                            if (res.remoteName.Equals(m_sendButtonData.LocalFolderPath,
                                StringComparison.OrdinalIgnoreCase))
                            {
                                itemIndex = index;
                            }

                        }
                        // No guard stops later matches, so if the same share name appears more
                        // than once, the last one wins.
                        if (!string.IsNullOrEmpty(selectShareSettingName))
                        {
                            if (selectShareSettingName.Equals(folderName,
                                StringComparison.OrdinalIgnoreCase))
                            {
                                itemData = index;
                            }
                        }

                        // Added only after every check above has passed, so index stays in step
                        // with the list positions.
                        i_listView.Items.Add(item);
                        index++;
                    }
                    // ERROR_NO_MORE_ITEMS ends the enumeration after the final batch has been
                    // scanned.
                    if (errNo == ERROR_NO_MORE_ITEMS)
                    {
                        break;
                    }
                    else if (errNo == 0 || errNo == ERROR_MORE_DATA)
                    {
                        // Success or ERROR_MORE_DATA: a new buffer of the current size is
                        // allocated and count is reset to -1 before the next call.
                        Marshal.FreeHGlobal(buf);
                        buf = Marshal.AllocHGlobal(size);
                        count = -1;
                    }
                    else
                    {
                        // Any other status is logged; the items gathered so far stay in the list.
                        CDtDefines.Logger.LogError("WNetEnumResource NG! errNo = {0}", errNo);
                        break;
                    }
                }

                // Without a requested path, the item matching the stored LocalFolderPath is
                // selected. With a requested path, the requested share comes first and the stored
                // path second.
                if (string.IsNullOrEmpty(i_selectShareFolderPath))
                {
                    if (itemIndex != -1)
                    {
                        i_listView.SelectedIndex = itemIndex;
                    }
                }
                else
                {
                    // ------ 引数に指定した共有フォルダを選択状態にする ------
                    if (itemData != -1)
                    {
                        i_listView.SelectedIndex = itemData;
                    }
                    else if (itemIndex != -1)
                    {
                        i_listView.SelectedIndex = itemIndex;
                    }
                }
                // The first item is the last fallback. Because the constructor attached the
                // SelectionChanged handler, any selection set here stores that share in
                // m_sendButtonData.
                if (i_listView.SelectedIndex == -1)
                {
                    i_listView.SelectedIndex = 0;
                }
            }
            finally
            {
                // Frees the last batch buffer on every path, including the early return.
                if (buf != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buf);
                }
                if (ptrHandle != IntPtr.Zero)
                {
                    // Closes the enumeration handle; a negative result is only logged.
                    Int32 errNo = NativeMethods.WNetCloseEnum(ptrHandle);
                    if (0 > errNo)
                    {
                        CDtDefines.Logger.LogError("NativeMethods.WNetCloseEnum result is {0}", errNo);
                    }
                }
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 共有フォルダネットワーク共有名を取得処理
        /// </summary>
        /// <param name="i_shareFolderPath">i_shareFolderPath</param>
        /// <returns>共有フォルダネットワーク共有名</returns>
        private static string getShareSettingName(string i_shareFolderPath)
        {
            // Stays null when no share has a matching path.
            string selectShareSettingName = null;
            // All Win32_Share objects of this computer; a failure to connect to WMI is not caught
            // in this method.
            ManagementObjectCollection collection = getShareFolderCollection();
            foreach (ManagementObject info in collection)
            {
                // ------ 共有情報にパスが存在しているか確認する ------
                if (null == info.Properties["Path"].Value)
                {
                    // Shares without a Path, Name or Type value are skipped; Type is only tested
                    // for presence.
                    continue;
                }

                // ------ 共有情報に共有名が存在しているか確認する ------
                if (null == info.Properties["Name"].Value)
                {
                    continue;
                }

                // ------ 共有の種類プロパティが存在するか確認する ------
                if (null == info.Properties["Type"].Value)
                {
                    continue;
                }

                // ------ 指定した共有フォルダがこの共有設定かどうかを判定する ------
                if (i_shareFolderPath.Equals(info.Properties["Path"].Value.ToString(),
                    StringComparison.OrdinalIgnoreCase))
                {
                    // The first share whose Path equals the argument (ignoring case) wins. For
                    // example, Path "C:\Shared\Docs" with Name "Docs" returns "Docs".
                    selectShareSettingName = info.Properties["Name"].Value.ToString();
                    break;
                }
            }
            // Returns the share name, or null when nothing matched.
            return selectShareSettingName;
        }

        /// <summary>
        /// ネットワークパスからIPアドレス、ホスト名を取得
        /// </summary>
        /// <param name="i_networkPath">ネットワークパス</param>
        /// <returns>ネットワークパスからIPアドレス、ホスト名</returns>
        private IPHostEntry getNetworkPathToHostName(string i_networkPath)
        {
            // ----- ネットワークパスのネットワーク名を取得する -----
            if (string.IsNullOrEmpty(i_networkPath))
            {
                // A null or empty path yields null without clearing the address fields.
                return null;
            }
            // The first two characters (the leading "\\") are dropped and the first segment is
            // taken as the host: "\\srv01\share\x" gives "srv01". This runs outside the try, so a
            // one-character path throws to the caller.
            string[] networkPathSplect = i_networkPath.Substring(2).Split('\\');

            // Stays null if the lookup throws, and the caller treats null as "no host".
            IPHostEntry hostInfo = null;
            // Each failure is logged, clears and disables the address fields, and returns null.
            try
            {
                // ----- ネットワーク名からネットワーク情報を取得する -----
                hostInfo = Dns.GetHostEntry(networkPathSplect[0]);

            }
            catch (ArgumentNullException e)
            {
                // ArgumentNullException and ArgumentOutOfRangeException must be caught before
                // ArgumentException, because they derive from it.
                CDtDefines.Logger.LogErrorException(e);
                disableIpAddressFqdnGrid();
            }
            catch (ArgumentOutOfRangeException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                disableIpAddressFqdnGrid();
            }
            catch (SocketException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                disableIpAddressFqdnGrid();
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                disableIpAddressFqdnGrid();
            }

            return hostInfo;
        }

        /// <summary>
        /// ローカルドライブ名からリモートのホスト名を取得
        /// </summary>
        /// <param name="i_driveName">ローカルドライブ名</param>
        /// <returns>リモートのホスト名</returns>
        private IPHostEntry getDriveToHostName(string i_driveName)
        {
            // ----- パス名のバッファを設定する -----
            Int32 length = 512;
            // The buffer holds 512 characters; length tells WNetGetConnection that capacity.
            StringBuilder buff = new StringBuilder(length);
            IPHostEntry hostInfo = null;

            try
            {
                // ----- ネットワーク名称を取得 -----
                Int32 errNo = NativeMethods.WNetGetConnection(i_driveName, buff, ref length);
                // A non-zero status means the drive could not be mapped to a remote name; the
                // address fields are cleared and null is returned.
                if (errNo != 0)
                {
                    CDtDefines.Logger.LogError("WNetGetConnection NG! errNo = {0}", errNo);
                    disableIpAddressFqdnGrid();

                }
                else
                {
                    // The remote name comes back in UNC form, such as "\\server\share", and is
                    // resolved like any other network path.
                    hostInfo = getNetworkPathToHostName(buff.ToString());
                }
            }
            catch (Exception e)
            {
                // Every exception is caught here, unlike in the other lookup methods.
                CDtDefines.Logger.LogErrorException(e);
                disableIpAddressFqdnGrid();
            }

            return hostInfo;
        }

        /// <summary>
        /// ローカルPCのIPアドレス・ホスト名を設定
        /// </summary>
        private void setLocalPcIpAddressFqdn()
        {
            // The local host is resolved only when a share is selected; with no selection the
            // fields are cleared.
            if (m_shareFolderListView.SelectedIndex != -1)
            {
                IPHostEntry localHost = null;
                // The outer grid is enabled before the lookup. A failure disables only the inner
                // IP and FQDN grids.
                m_addressGrid.IsEnabled = true;
                try
                {
                    // ----- ローカルPCのIPアドレス、ホスト名を取得する -----
                    localHost = Dns.GetHostEntry(Dns.GetHostName());
        
                    // The local host's first IPv4 address and host name go into the fields and
                    // into m_sendButtonData.
                    setIpAddressFqdn(localHost);
                }
                catch (ArgumentNullException e)
                {
                    // The catch order matters because ArgumentNullException and
                    // ArgumentOutOfRangeException derive from ArgumentException.
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                catch (ArgumentOutOfRangeException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                catch (SocketException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                catch (ArgumentException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
            }
            else
            {
                disableIpAddressFqdnGrid();
            }

        }
        /// <summary>
        /// サーバーのIPアドレス・ホスト名を設定
        /// </summary>
        private void setServerIpAddressFqdn()
        {
            // ----- 送信元フォルダのフォルダパスの情報を取得する -----
            string serverTextFolderPath = m_serverText.Text;
            // The trimmed text is used only for the lookup. An empty result clears the address
            // fields.
            serverTextFolderPath = serverTextFolderPath.Trim();
            if (!string.IsNullOrEmpty(serverTextFolderPath))
            {
                IPHostEntry hostInfo = null;
                // The outer grid is enabled up front; failures disable only the inner grids.
                m_addressGrid.IsEnabled = true;
                try
                {
                    // For a UNC path, the next "\" after position 2 must be past index 3, so the
                    // host has at least two characters. "\\ab\x" has it at 4 and is resolved;
                    // "\\a\x" (3) and "\\host" (-1) are skipped, and the fields keep their earlier
                    // values.
                    if (serverTextFolderPath.StartsWith("\\\\", StringComparison.OrdinalIgnoreCase))
                    {
                        // ----- ネットワークパスの場合 -----
                        if (serverTextFolderPath.Length >= 4
                            && serverTextFolderPath.IndexOf("\\",
                            2, StringComparison.OrdinalIgnoreCase)
                            > 3)
                        {
                            // A null result means the lookup failed and has already cleared the
                            // fields.
                            hostInfo = getNetworkPathToHostName(serverTextFolderPath);
                            if (hostInfo != null)
                            {
                                setIpAddressFqdn(hostInfo);
                            }
                        }
                    }
                    else
                    {
                        // For non-UNC paths the drive root is taken, such as "Z:\" for "Z:\data".
                        // It is kept in m_directoryPath.
                        m_directoryPath = Directory.GetDirectoryRoot(serverTextFolderPath);
                        DriveInfo driveInfo = new DriveInfo(m_directoryPath);
                        // For a mapped network drive, the first two characters ("Z:") are given to
                        // WNetGetConnection to find the server.
                        if (driveInfo.DriveType == DriveType.Network)
                        {
                            // ----- ドライブがネットワークドライブの場合 -----
                            hostInfo = getDriveToHostName(m_directoryPath.Substring(0,
                                2));
                            if (hostInfo != null)
                            {
                                setIpAddressFqdn(hostInfo);
                            }
                        }
                        else
                        {
                            // Any other drive type is on this computer, so the local host name is
                            // resolved.
                            hostInfo = Dns.GetHostEntry(Dns.GetHostName());
                            if (hostInfo != null)
                            {
                                setIpAddressFqdn(hostInfo);
                            }
                        }
                    }
                }
                catch (ArgumentNullException e)
                {
                    // Exceptions from parsing the path, from drive information and from DNS are
                    // logged and clear the address fields.
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                catch (ArgumentOutOfRangeException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                catch (ArgumentException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                catch (PathTooLongException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                catch (UnauthorizedAccessException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                catch (SocketException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
            }
            else
            {
                // Empty or blank text clears and disables the address fields.
                disableIpAddressFqdnGrid();
            }
        }


        /// <summary>IPアドレスまたはドメイン名を取得して設定（IPアドレスを取得できない場合はドメイン名のみを取得して設定）</summary>
        /// <param name="i_iphostEntry">取得対象情報</param>
        private void setIpAddressFqdn(IPHostEntry i_iphostEntry)
        {

            // Both fields and both stored values are cleared first, so no stale address survives.
            // With a null entry they simply stay empty, and the grid states are not changed.
            m_ipAddressText.Text = string.Empty;
            m_fqdnText.Text = string.Empty;
    
            m_sendButtonData.IpAddressText = string.Empty;
            m_sendButtonData.FqdnText = string.Empty;
            if (i_iphostEntry != null)
            {
                try
                {
                    // ----- IPアドレスがあるかどうか -----
                    if (i_iphostEntry.AddressList != null)
                    {
                        // Only the first IPv4 address is used. The address family is compared by
                        // name with ProtocolFamily.InterNetwork, which has the same name as
                        // AddressFamily.InterNetwork, so a host with only IPv6 addresses leaves
                        // the IP field empty.
                        foreach (IPAddress ipAddress in i_iphostEntry.AddressList)
                        {
                            // ----- IPv4のIPアドレスの場合 -----
                            if (ipAddress.AddressFamily.ToString()
                                == ProtocolFamily.InterNetwork.ToString())
                            {
                                m_ipAddressText.Text = ipAddress.ToString();
                                m_sendButtonData.IpAddressText = m_ipAddressText.Text;
                                break;
                            }

                        }
                    }

                    // Without an IPv4 address, the IP grid is disabled and its radio button
                    // unchecked; otherwise the format radio buttons are resynced from the stored
                    // format.
                    if (string.IsNullOrEmpty(m_ipAddressText.Text))
                    {
                        m_ipAddressGrid.IsEnabled = false;
                        m_radioDNS.IsChecked = false;
                    }
                    else
                    {
                        m_ipAddressGrid.IsEnabled = true;
                        setSendFormatTypeCheck();
                    }
                }
                catch (ArgumentException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                try
                {
                    // -----FQDNがあるかどうか ------
                    m_fqdnText.Text = i_iphostEntry.HostName;
                    m_sendButtonData.FqdnText = m_fqdnText.Text;

                    // An empty host name disables the FQDN choice. Otherwise the format radio
                    // buttons are resynced a second time, now with both grids' states known.
                    if (string.IsNullOrEmpty(m_fqdnText.Text))
                    {
                        m_fqdnGrid.IsEnabled = false;
                        m_radioDHCP.IsChecked = false;
                    }
                    else
                    {
                        m_fqdnGrid.IsEnabled = true;
                        setSendFormatTypeCheck();
                    }
                }
                catch (ArgumentException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
            }
        }


        /// <summary>
        /// 送信元フォルダのIPアドレス・ホスト名を設定
        /// </summary>
        /// <param name="i_shareFolderPath">共有フォルダのフルパス</param>
        private void setIpHostInfo(string i_shareFolderPath)
        {
            try
            {
                // UNC path: the host is looked up by name, and the outer address grid is
                // re-enabled whether or not the lookup succeeded.
                if (i_shareFolderPath.StartsWith("\\\\", StringComparison.OrdinalIgnoreCase))
                {
                    // ----- ネットワークパスの場合 -----
                    IPHostEntry hostInfo = getNetworkPathToHostName(i_shareFolderPath);
                    if (hostInfo != null)
                    {
                        setIpAddressFqdn(hostInfo);
                    }
                    m_addressGrid.IsEnabled = true;
                    return;
                }
                // For non-UNC paths, the drive root decides between a mapped network drive and a
                // local drive.
                string dirName = Directory.GetDirectoryRoot(i_shareFolderPath);
                DriveInfo drive = new DriveInfo(dirName);                
                if (drive.DriveType == DriveType.Network)
                {
                    // ----- ドライブがネットワークドライブの場合 -----
                    IPHostEntry hostInfo = getDriveToHostName(dirName.Substring(0, 2));
                    if (hostInfo != null)
                    {
                        setIpAddressFqdn(hostInfo);
                    }
                    m_addressGrid.IsEnabled = true;
                    return;
                }
                // ----- ローカルPCのIPアドレス、ホスト名を取得する -----
                try
                {
                    // Local folder: the address fields show this computer's IPv4 address and host
                    // name.
                    IPHostEntry localHost = Dns.GetHostEntry(Dns.GetHostName());
                    setIpAddressFqdn(localHost);

                }
                catch (ArgumentNullException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                catch (ArgumentOutOfRangeException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                catch (SocketException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                catch (ArgumentException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    disableIpAddressFqdnGrid();
                }
                // Re-enabled after the local lookup, even when it failed and cleared the inner
                // grids.
                m_addressGrid.IsEnabled = true;
            }
            catch (ArgumentNullException e)
            {
                // Errors from parsing the path (invalid characters, a path that is too long,
                // access denied) clear the address fields.
                CDtDefines.Logger.LogErrorException(e);
                disableIpAddressFqdnGrid();
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                disableIpAddressFqdnGrid();
            }
            catch (PathTooLongException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                disableIpAddressFqdnGrid();
            }
            catch (UnauthorizedAccessException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                disableIpAddressFqdnGrid();
            }

        }

        /// <summary>
        /// サーバーのフォルダパスの最大文字数を取得
        /// </summary>
        private void setServerTextMaxLength()
        {
            // Any parse or format error is only logged, leaving the text box's maximum length at
            // its default.
            try
            {
                // ------ ファイル、フォルダ名制限パラメータを取得 ------
                XmlDocument wkxml =
                    CDtAccessRightsConstants.ReadFileNameRestrictXml() as XmlDocument;
                // Stays null unless a child of the root element is named "fileName" (ignoring
                // case).
                XmlNode node = null;
                // ------ ファイル、フォルダ名制限パラメータからファイル名制限パラメータを取得 ------
                foreach (XmlNode wknode in wkxml.DocumentElement.ChildNodes)
                {
                    // The first matching child is used; later ones are ignored.
                    if (wknode.Name.Equals(NODENAME_FILENAME, StringComparison.OrdinalIgnoreCase))
                    {
                        node = wknode;
                        break;
                    }
                }

                // Inside it, the first "length.max" element whose type attribute is "folder" sets
                // the limit. For example, <length.max type="folder">200</length.max> gives
                // MaxLength 200.
                if (null != node)
                {
                    // ------ ファイル名制限パラメータのelement内のnodeをループ ------
                    foreach (XmlElement element in node)
                    {
                        // ------ 属性を指定し、最大文字数を取得 ------
                        if (element.Name.Equals(ELEMENTNAME_MAXLENGTH, StringComparison.OrdinalIgnoreCase)
                            && element.GetAttribute(ATTRIBUTE_TYPE).Equals(ATTNAME_FOLDER,
                            StringComparison.OrdinalIgnoreCase))
                        {
                            // Parsed with the invariant culture. Non-numeric or out-of-range text
                            // throws FormatException or OverflowException, which are logged, and
                            // MaxLength stays unchanged.
                            m_serverText.MaxLength = int.Parse(element.InnerText, CultureInfo.InvariantCulture);
                            // ------ パラメータ設定の完了を確認し、ループを中断する ------
                            break;
                        }
                    }
                }
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (FormatException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (OverflowException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// IP/FQDNのラジオボタンのチェックがONの場合を設定
        /// </summary>
        private void setSendFormatTypeCheck()
        {
            // The stored format is preferred when its grid is enabled; otherwise the other format
            // is checked. For example, a stored FQDN format with the FQDN grid disabled and the IP
            // grid enabled checks the DNS (IP) radio button. When both grids are disabled, nothing
            // is checked.
            if (m_sendButtonData.SendFormatType == CDtSBSettingSendDataConstants.SEND_FORMAT_TYPE_IP)
            {
                if (m_ipAddressGrid.IsEnabled)
                {
                    m_radioDNS.IsChecked = true;
                }
                else if (m_fqdnGrid.IsEnabled)
                {
                    m_radioDHCP.IsChecked = true;
                }
            }
            else
            {
                if (m_fqdnGrid.IsEnabled)
                {
                    m_radioDHCP.IsChecked = true;
                }
                else if (m_ipAddressGrid.IsEnabled)
                {
                    m_radioDNS.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// アドレスのGridViewを押下不可に初期化する
        /// </summary>
        private void disableIpAddressFqdnGrid()
        {
            // Clears and disables both address choices on the page. IpAddressText and FqdnText in
            // m_sendButtonData keep their values, and m_addressGrid is not touched.
            m_ipAddressText.Text = string.Empty;
            m_fqdnText.Text = string.Empty;
            m_ipAddressGrid.IsEnabled = false;
            m_fqdnGrid.IsEnabled = false;
            m_radioDHCP.IsChecked = false;
            m_radioDNS.IsChecked = false;
        }

        /// <summary>
        /// 共有フォルダ判定処理
        /// </summary>
        /// <param name="checkPath">check path</param>
        /// <returns>共有パスかどうか</returns>
        internal static bool IsShareFolder(string checkPath)
        {
            // Delegates to CDtAccessRightsDialogConstants.IsShareFolder with true as the second
            // argument.
            return CDtAccessRightsDialogConstants.IsShareFolder(checkPath, true);
        }

        /// <summary>
        /// 共有フォルダ構成情報取得処理
        /// </summary>
        /// <returns>共有フォルダ処理</returns>
        private static ManagementObjectCollection getShareFolderCollection()
        {
            // Connects to the local WMI namespace root\cimv2; Connect throws if the connection
            // fails, and no caller in this class catches that.
            ManagementScope scope = new ManagementScope("root\\cimv2");
            scope.Connect();
            ObjectQuery oq = new ObjectQuery("SELECT * FROM Win32_Share");
            // The query returns every Win32_Share object; getShareSettingName filters them.
            return getManagementObjectSearcher(scope, oq).Get();
        }

        /// <summary>
        /// WMIオブジェクト取得処理
        /// </summary>
        /// <param name="i_scope">i_scope</param>
        /// <param name="i_oq">i_oq</param>
        /// <returns>WMIオブジェクト</returns>
        private static ManagementObjectSearcher getManagementObjectSearcher(ManagementScope i_scope, ObjectQuery i_oq)
        {
            // Wraps the scope and query in a searcher whose Get runs the query.
            return new ManagementObjectSearcher(i_scope, i_oq);
        }

        /// <summary>
        /// リソースハンドル取得処理
        /// </summary>
        /// <param name="io_resourceHandle">リソースハンドル</param>
        /// <returns>0：成功　0以外：失敗</returns>
        private static Int32 getResourceHandle(ref IntPtr io_resourceHandle)
        {
            // -1 is returned only if WNetOpenEnum is never reached; otherwise its own status (0
            // for success) is returned.
            Int32 ret = -1;
            NETRESOURCE enums = new NETRESOURCE();
            enums.scope = RESOURCE_GLOBALNET;
            enums.type = RESOURCETYPE_DISK;
            enums.displayType = RESOURCEDISPLAYTYPE_SHARE;
            string machineName = Dns.GetHostName();
            // The container is "\\" + this computer's name, so the enumeration lists this
            // computer's own disk shares.
            enums.remoteName = "\\\\" + machineName;
            enums.usage = 0;
            enums.localName = null;
            enums.comment = null;
            enums.provider = null;

            // WNetOpenEnum takes a pointer, so the struct is copied into unmanaged memory; false
            // is passed because the new block holds no old structure to release.
            IntPtr buf = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NETRESOURCE)));
            try
            {
                Marshal.StructureToPtr(enums, buf, false);
                // Scope and type repeat the struct's values; usage 0 is passed. On success the
                // handle is written into io_resourceHandle, and the caller must close it with
                // WNetCloseEnum.
                ret = NativeMethods.WNetOpenEnum(RESOURCE_GLOBALNET, RESOURCETYPE_DISK, 0, buf, ref io_resourceHandle);
            }
            finally
            {
                if (buf != IntPtr.Zero)
                {
                    // The struct block is needed only during WNetOpenEnum, so it is freed as soon
                    // as the call returns.
                    Marshal.FreeHGlobal(buf);
                }
            }
            return ret;
        }
        #endregion private method
    }
}
