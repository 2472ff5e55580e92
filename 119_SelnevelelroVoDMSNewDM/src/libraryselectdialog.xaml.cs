/*
 * Runs a WPF dialog that registers one or more library access entries, either picked from an XML
 * file listing libraries or typed into URL and name boxes. In select mode, OK opens a file picker
 * and parses its library elements into LibraryItem objects. A selection dialog then replaces
 * AccessInfoList with the chosen entries, and the selection repeats until every entry passes
 * validation or the user cancels. In input mode, the typed URL and name are validated and one
 * entry is added. Each entry then gets "on" and "off" icon data, from images chosen with the
 * import buttons or from the default plug-in icons; if that fails, user icon files already written
 * for the entries are removed. The caller supplies ConnectionManager and LibraryValidator, which
 * the connection test and URL validation use without creating them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.DMS.Utility;
using System.Globalization;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common;
namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// CDtAccessInfoRegisterDialog.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtAccessInfoRegisterDialog : Window
    {
        /// <summary>
        /// A list of <see cref="CDtLibraryAccessInfo"/> registered.
        /// </summary>
        public IList<CDtLibraryAccessInfo> AccessInfoList { get; private set; }

        /// <summary>
        /// Gets or sets the default <see cref="CDtLibraryAccessInfo"/> shown in the input fields.
        /// </summary>
        /// <value>
        /// Default <see cref="CDtLibraryAccessInfo"/>.
        /// </value>
        public CDtLibraryAccessInfo DefaultAccessInfo
        {
            // Builds a new access info from the raw, untrimmed text box contents on every read, so
            // later edits are not reflected in an instance already returned.
            get
            {
                return new CDtLibraryAccessInfo
                {
                    LibraryRootPath = TextBoxLibraryURL.Text,
                    DisplayName = TextBoxLibraryName.Text,
                };
            }
            // Assigning this before the window loads pre-fills the boxes; the Loaded handler then
            // sees non-empty text and switches the dialog to manual input mode.
            set
            {
                // A null value leaves both text boxes as they are rather than clearing them.
                if (null == value) { return; }
                TextBoxLibraryURL.Text = value.LibraryRootPath;
                TextBoxLibraryName.Text = value.DisplayName;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="IDtConnectionManager"/> object.
        /// </summary>
        /// <value>
        /// <see cref="IDtConnectionManager"/> object.
        /// </value>
        public IDtConnectionManager ConnectionManager { get; set; }

        /// <summary>
        /// Gets or sets the library validator.
        /// </summary>
        /// <value>
        /// The library validator.
        /// </value>
        internal CDtLibraryValidator LibraryValidator { get; set; }

        #region "Preset Image File Processing"
        //--- Preset image file operation related processing

        /// <summary>
        /// The resolution x
        /// </summary>
        private const int RESOLUTION_X = 16;
        /// <summary>
        /// The resolution y
        /// </summary>
        private const int RESOLUTION_Y = 16;

        /// <summary>
        /// Gets all plug-in root path
        /// </summary>
        private const string PLUGIN_FOLDER = @"Plugin\iWDS";
        /// <summary>
        /// Resolved once per type from the common application data root. For example, a root of
        /// C:\Data gives C:\Data\Plugin\iWDS, which both default icon paths below build on.
        /// </summary>
        private static readonly string PLUGIN_PATH = CIwAppEnvironment.GetAppDataRootPath(AppDataType.Common)
                                                 + Path.DirectorySeparatorChar + PLUGIN_FOLDER;

        /// <summary>
        /// The toggle on the default icon file path
        /// </summary>
        private readonly string DEFAULT_ICON_PATH_ON = PLUGIN_PATH
                                                   + Path.DirectorySeparatorChar + "Neutral"
                                                   + Path.DirectorySeparatorChar + "Image"
                                                   + Path.DirectorySeparatorChar + "ico_ds_library.png";

        /// <summary>
        /// The toggle OFF the default icon file path
        /// </summary>
        private readonly string DEFAULT_ICON_PATH_OFF = PLUGIN_PATH
                                                    + Path.DirectorySeparatorChar + "Neutral"
                                                    + Path.DirectorySeparatorChar + "Image"
                                                    + Path.DirectorySeparatorChar + "ico_ds_library_off.png";

        /// <summary>
        /// The m icon image
        /// </summary>
        private BitmapImage m_iconImage_ON;

        /// <summary>
        /// The m icon image
        /// </summary>
        private BitmapImage m_iconImage_OFF;

        /// <summary>
        /// The m initial directory
        /// </summary>
        private string m_initialDirectory_originalImage;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtAccessInfoRegisterDialog"/> class.
        /// </summary>
        /// <param name="i_glResourceDic">The Resource dictionary.</param>
        /// <exception cref="CDtDMSException">
        /// If argument parameter is null
        /// </exception>
        public CDtAccessInfoRegisterDialog(ResourceDictionary i_glResourceDic)
            : base()
        {
            // The dictionary must be present: it is merged into this window's resources, passed on
            // to the library selection dialog, and read by the image import handlers through
            // MergedDictionaries[0].
            if (null == i_glResourceDic)
            {
                // "パラメータがNullです"
                throw CDtDMSException.NewInstance("CDtAccessInfoRegisterDialog:Argument parameter is null");
            }

            // Must run before any named control is touched, because the radio buttons, text boxes
            // and buttons used below are created here.
            InitializeComponent();

            // リソースを登録する
            this.Resources.MergedDictionaries.Add(i_glResourceDic);

            // リストを初期化する
            this.AccessInfoList = new List<CDtLibraryAccessInfo>();

            // Select mode is the starting state; IsChecked has to be set before the enable helpers
            // run, since they read IsChecked.Value.
            this.RadioButtonSelectLibrary.IsChecked = true;
            // Brings the OK and Test Connect buttons and the text boxes into line with select
            // mode: OK enabled, Test Connect and both boxes disabled.
            this.changeButtonOKIsEnabled();
            this.changeButtonTestConnection();
            this.changeTextBoxIsEnabled();
            this.RadioButtonSelectLibrary.Focus();
            // A null initial directory lets the first image browse start in the picker's own
            // default folder; later browses reuse the last folder chosen.
            this.m_initialDirectory_originalImage = null;
        }

        /// <summary>
        /// Handles the Loaded event of the CDtAccessInfoRegisterDialog control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void CDtAccessInfoRegisterDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Pre-filled text, usually from DefaultAccessInfo, means the caller wants manual
            // entry, so the dialog switches to input mode and focuses the URL box.
            if (this.TextBoxLibraryURL.Text.Length != 0 || this.TextBoxLibraryName.Text.Length != 0)
            {
                this.RadioButtonInputLibrary.IsChecked = true;
                this.TextBoxLibraryURL.Focus();
            }

            // Both previews start with the default plug-in icons at 16 by 16; the image import
            // buttons later replace them with user images.
            this.ImageConnect.Source = CDtIconManager.LoadIcon(DEFAULT_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
            this.ImageDisconnect.Source = CDtIconManager.LoadIcon(DEFAULT_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
        }

        /// <summary>
        /// Handles the Click event of the ButtonOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            Logging.CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name
                                       , "Operated dialog = [{0}]", this.Title);
            // The finally block writes the end-of-function log on every exit path, including the
            // early returns below.
            try
            {
                // ライブラリを一覧から選択された場合
                if (RadioButtonSelectLibrary.IsChecked.Value)
                {
                    // リストを取得する
                    var librariesList = this.getLibraryListFromFile();
                    // Null means the user cancelled the XML file picker; the dialog stays open and
                    // nothing is registered.
                    if (null == librariesList)
                    {
                        return;
                    }
                    // Repeats the selection until every chosen entry passes both checks. The same
                    // parsed list is offered again each time, so the file is not re-read.
                    while (true)
                    {
                        // A successful selection replaces AccessInfoList with the selection
                        // dialog's list; cancelling closes this dialog without setting
                        // DialogResult.
                        if (!this.showLibraryDialog(librariesList))
                        {
                            // 選択がキャンセルされた場合は保存せずに閉じる
                            this.Close();
                            return;
                        }
                        // ライブラリパスの形式チェック
                        if (isValidLibraryUrl(this.AccessInfoList)
                            && isValidLibraryName(AccessInfoList))
                        {
                            // Both URL and name checks passed for all entries, so icon data can
                            // now be attached.
                            break;
                        }
                        // 無効な入力値の場合
                        // アクセス情報リストをクリアする
                        this.AccessInfoList.Clear();
                    }
                    // ライブラリ情報の保存を行う
                    if (this.canSaveIconDataAccessInfomationList())
                    {
                        // Only this branch and its input-mode counterpart set DialogResult to
                        // true, which is how the caller can tell a completed registration.
                        this.DialogResult = true;
                    }
                    else
                    {
                        // Entries handled before the save failed may reference scaled user images
                        // already written to disk, so those files are removed for each entry.
                        foreach (CDtLibraryAccessInfo element in this.AccessInfoList)
                        {
                            // Only a group that can be viewed as a dictionary of icon data is
                            // inspected; any other group is skipped.
                            var dic = element.IconGroupEx as IDictionary<string, CDtIconData>;
                            if (null != dic)
                            {
                                // Default icons have IsUserIcon false and point at shared plug-in
                                // files, so only user icons are removed.
                                if (dic.ContainsKey("on") && dic["on"].IsUserIcon)
                                {
                                    CDtIconManager.RemoveUserIcon(dic["on"].Path);
                                }
                                if (dic.ContainsKey("off") && dic["off"].IsUserIcon)
                                {
                                    CDtIconManager.RemoveUserIcon(dic["off"].Path);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // ライブラリURLの形式チェック
                    if (!isValidLibraryUrl(TextBoxLibraryURL.Text.Trim())
                        || !CDtLibraryValidator.IsValidLibraryName(TextBoxLibraryName.Text.Trim()))
                    {
                        return;
                    }
                    Logging.CDtLogging.LogOperationComment("Input iWDS Library URL = [{0}], LibraryName = [{1}]"
                                                , TextBoxLibraryURL.Text, TextBoxLibraryName.Text);
                    // アクセス情報リストに追加
                    AccessInfoList.Add(createCabinetAccessInfomation(TextBoxLibraryURL.Text.Trim(),
                                                                      TextBoxLibraryName.Text.Trim()).Information);
                    // ライブラリ情報の保存を行う
                    if (this.canSaveIconDataAccessInfomationList())
                    {
                        this.DialogResult = true;
                    }
                    else
                    {
                        // On failure, removes any user icon files written for the single typed
                        // entry, in the same way as the select-mode loop.
                        var dic = AccessInfoList[0].IconGroupEx as IDictionary<string, CDtIconData>;
                        if (null != dic)
                        {
                            if (dic.ContainsKey("on") && dic["on"].IsUserIcon)
                            {
                                CDtIconManager.RemoveUserIcon(dic["on"].Path);
                            }
                            if (dic.ContainsKey("off") && dic["off"].IsUserIcon)
                            {
                                CDtIconManager.RemoveUserIcon(dic["off"].Path);
                            }
                        }
                    }
                }

                // Reached after a successful save and after a failed one; in the failed case
                // DialogResult is never set to true.
                this.Close();
            }
            finally
            {
                Logging.CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name
                                        , "Operated dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Handles the Click event of the ButtonTestConnect control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ButtonTestConnect_Click(object sender, RoutedEventArgs e)
        {
            // Both the function start and the raw text box values are logged before validation, so
            // a rejected URL still leaves a trace.
            Logging.CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name
                                       , "Operated dialog = [{0}]", this.Title);
            Logging.CDtLogging.LogOperationComment("Input SharePoint Library URL = [{0}], LibraryName = [{1}]"
                                        , TextBoxLibraryURL.Text, TextBoxLibraryName.Text);
            try
            {
                // Trimmed here, so surrounding spaces never reach the connection handler.
                var libraryUrl = TextBoxLibraryURL.Text.Trim();
                // ライブラリURLの形式チェック
                if (!isValidLibraryUrl(libraryUrl))
                {
                    return;
                }
                // The protocol handler must point at the typed URL before TryConnect, because
                // TryConnect is given only the owner window.
                ConnectionManager.ProtocolHandler.CabinetPath = libraryUrl;
                // A false result is treated as a user cancellation and only logged, with no
                // message box.
                if (!ConnectionManager.TryConnect(this))
                {
                    Logging.CDtLogging.LogOperationComment("Connect test is canceled.");
                    return;
                }
                // 接続成功のメッセージを表示
                CDtMessageBoxHelper.ShowMessageBox
                                    (this, false,
                                    "MG_FLV_0130",
                                    "EDMS070070");
            }
            catch (CDtPlugInNotFoundException)
            {
                // プラグインが見つからない場合
                CDtMessageBoxHelper.ShowMessageBox
                                    (this, false,
                                    "MG_FLV_0163",
                                    "EDMS070071");
            }
            catch
            {
                // 接続失敗時は何もしない
            }
            finally
            {
                // Runs on every path, including success, cancellation and validation failure, so a
                // test connection is never left open after the handler returns.
                if (null != ConnectionManager)
                {
                    ConnectionManager.Disconnect(DtDisconnectReason.TestConnect);
                }
                Logging.CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name
                                        , "Operated dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Checks the library name validity.
        /// </summary>
        /// <param name="list">list of <see cref="CDtLibraryAccessInfo"/></param>
        /// <returns><see cref="bool"/></returns>
        private static bool isValidLibraryName(IList<CDtLibraryAccessInfo> list)
        {
            // Stops at the first entry whose trimmed display name fails validation; an empty list
            // counts as valid.
            foreach (var item in list)
            {
                if (!CDtLibraryValidator.IsValidLibraryName(item.DisplayName.Trim()))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the library path is valid.
        /// </summary>
        /// <param name="path">libarary path</param>
        /// <returns><see cref="bool"/></returns>
        private bool isValidLibraryUrl(string path)
        {
            // A path that fails the static format check shows a message and returns false before
            // the folder-name check is reached.
            if (!CDtLibraryValidator.IsValidLibraryPath(path))
            {
                // 無効な値
                CDtMessageBoxHelper.ShowMessageBox
                    (
                     false
                    , "MG_FLV_0008"
                    , /* "dm information access point path" */ "EDMS070003"
                    );
                return false;
            }

            // This second check uses the caller-supplied LibraryValidator instance and shows no
            // message of its own here.
            if (!LibraryValidator.IsValidFolderName(path))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the library path is valid.
        /// </summary>
        /// <param name="list">A list of <see cref="CDtLibraryAccessInfo"/>.</param>
        /// <returns><see cref="bool"/></returns>
        private bool isValidLibraryUrl(IList<CDtLibraryAccessInfo> list)
        {
            // Stops at the first invalid path, so at most one invalid-path message is shown per
            // pass; an empty list counts as valid.
            foreach (var item in list)
            {
                // ライブラリパスの入力状態を検査する
                if (!isValidLibraryUrl(item.LibraryRootPath.Trim()))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows the library dialog.
        /// </summary>
        /// <param name="libraryList">The library list.</param>
        /// <returns>A flag represents whether loaded library setting correctly</returns>
        private bool showLibraryDialog(ObservableCollection<LibraryItem> libraryList)
        {
            // The child dialog receives this window's resources, including the merged dictionary,
            // so it can resolve the same keys.
            var dialog = new CDtLibrarySelectDialog(this.Resources);
            dialog.SetLibraryList(libraryList);
            // Setting Owner makes the selection dialog modal over this one; ShowDialog blocks
            // until it closes.
            dialog.Owner = this;
            var returnResult = dialog.ShowDialog();
            // ShowDialog returns true only when the child dialog set a true DialogResult; closing
            // it any other way returns false.
            if (returnResult.Value)
            {
                // The child dialog's list object replaces the one created in the constructor, so
                // later Clear calls act on that list.
                AccessInfoList = dialog.AccessInfoList;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the library list from file.
        /// </summary>
        /// <returns>LibraryItem list</returns>
        private ObservableCollection<LibraryItem> getLibraryListFromFile()
        {
            ObservableCollection<LibraryItem> librariesList = null;
            var isDone = false;
            // Repeats the file picker until a file yields at least one library or the user
            // cancels; a bad file leads back to the picker, not out of the method.
            while (!isDone)
            {
                // ライブラリ情報が記載されているXMLファイルのパスを取得する
                using (var openDlg = new System.Windows.Forms.OpenFileDialog())
                {
                    // start in the user's documents folder
                    openDlg.InitialDirectory
                        = Environment.GetFolderPath(
                            System.Environment.SpecialFolder.MyDocuments);

                    // Filter by library information file extension.
                    openDlg.Filter = @"XML files (*.xml)|*.xml";
                    
                    // showing path selection dialog
                    if (openDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        // Cancelling the picker is the only way out of the loop besides a
                        // successfully parsed, non-empty file.
                        Logging.CDtLogging.LogOperationComment("Libyrary info file dialog is canceled");
                        return null;
                    }
                    Logging.CDtLogging.LogOperationComment("Selected libyrary info file path = [{0}]"
                                                , openDlg.FileName);
                    // Only malformed XML is handled here; other exceptions from loading the file
                    // leave this method.
                    try
                    {
                        // ライブラリ情報を読み込む
                        librariesList = readLibraryXML(openDlg.FileName);
                    }
                    catch (XmlException)
                    {
                        // 形式が不正なメッセージを表示
                        CDtMessageBoxHelper.ShowMessageBox
                                           (
                                             false
                                           , "MG_FLV_0007"
                                           , /* "invalid file format" */ "EDMS070004"
                                           );
                        // After the format message the picker opens again, still starting in the
                        // documents folder.
                        continue;
                    }
                    // A well-formed file with no usable library element, for example one where
                    // every entry lacks a url or a name, lands here.
                    if (librariesList.Count == 0)
                    {
                        // 読み込むファイルにライブラリが記載されていないメッセージを表示
                        CDtMessageBoxHelper.ShowMessageBox
                                           (
                                             false
                                           , "MG_FLV_0007"
                                           , /* "library not found in file" */ "EDMS070005"
                                           );
                        continue;
                    }
                }
                // Set outside the using block so the file dialog is disposed before the loop ends
                // and the list is returned.
                isDone = true;
            }
            
            return librariesList;
        }

        /// <summary>
        /// Handles the Click event of the ButtonCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Logging.CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name
                                       , "Operated dialog = [{0}]", this.Title);
            // Clearing the list means a caller reading AccessInfoList after a cancel sees no
            // entries even if a selection had been made earlier.
            AccessInfoList.Clear();
            this.Close();
            Logging.CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name
                                        , "Operated dialog = [{0}]", this.Title);
        }

        /// <summary>
        /// Handles the ButtonTestConnection,ButtonOK of the RadioButtonSelectLibrary
        /// and TextBoxURL,TextBoxName IsEnabled property value change process.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void SelectRadioButton(object sender, RoutedEventArgs e)
        {
            // Selecting either radio button refreshes all three states, because the mode decides
            // whether OK, Test Connect and the text boxes are usable.
            this.changeButtonOKIsEnabled();
            this.changeButtonTestConnection();
            this.changeTextBoxIsEnabled();
        }

        /// <summary>
        /// Handles the ButtonTestConnection,ButtonOK of the TetBoxURL and TextBoxName 
        /// IsEnabled property value change process.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing can only affect the buttons; the text boxes' own enabled state depends on the
            // mode alone.
            this.changeButtonOKIsEnabled();
            this.changeButtonTestConnection();
        }

        /// <summary>
        /// Changes the OK button IsEnabled property.
        /// </summary>
        private void changeButtonOKIsEnabled()
        {
            // In select mode OK is always enabled, because the library data comes from a file
            // chosen after OK is pressed.
            if (RadioButtonSelectLibrary.IsChecked.Value)
            {
                ButtonOK.IsEnabled = true;
            }
            else
            {
                // Whitespace-only text counts as filled here; trimming and validation happen when
                // OK is pressed.
                if (!string.IsNullOrEmpty(this.TextBoxLibraryURL.Text) &&
                    !string.IsNullOrEmpty(this.TextBoxLibraryName.Text))
                {
                    ButtonOK.IsEnabled = true;
                }
                else
                {
                    ButtonOK.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Changes the button test connection.
        /// </summary>
        private void changeButtonTestConnection()
        {
            // Test Connect uses the typed URL, so it is disabled in select mode whatever the boxes
            // contain.
            if (RadioButtonSelectLibrary.IsChecked.Value)
            {
                ButtonTestConnect.IsEnabled = false;
            }
            else
            {
                // Uses the same both-boxes-filled rule as the OK button, so in input mode the two
                // buttons are always enabled together.
                if (!string.IsNullOrEmpty(this.TextBoxLibraryURL.Text) &&
                     !string.IsNullOrEmpty(this.TextBoxLibraryName.Text))
                {
                    ButtonTestConnect.IsEnabled = true;
                }
                else
                {
                    ButtonTestConnect.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Changes the text box is enabled.
        /// </summary>
        private void changeTextBoxIsEnabled()
        {
            // Both boxes follow the input radio button, so they are editable only in manual input
            // mode.
            TextBoxLibraryURL.IsEnabled = RadioButtonInputLibrary.IsChecked.Value;
            TextBoxLibraryName.IsEnabled = RadioButtonInputLibrary.IsChecked.Value;
        }

        /// <summary>
        /// ライブラリ情報XMLを読み込み、ドキュメントライブラリ情報のリストを返す。
        /// </summary>
        /// 
        /// <param name="targetPath">The target path.</param>
        /// 
        /// <returns>Library list.</returns>
        private ObservableCollection<LibraryItem> readLibraryXML(string targetPath)
        {
            // Loading a missing or unreadable file throws; malformed XML raises XmlException,
            // which the caller turns into a format message.
            var xdoc = XDocument.Load(targetPath);
            // Library elements are matched at any depth; a missing url or name child becomes an
            // empty string instead of a null.
            var linq = from x in xdoc.Descendants("library")
                       select new
                       {
                           // null参照対策
                           path = (string)x.Element("url") ?? String.Empty,
                           name = (string)x.Element("name") ?? String.Empty,
                       };
            var accessInfoList = new ObservableCollection<LibraryItem>();

            foreach (var pair in linq)
            {
                var path = pair.path.Trim();
                var name = pair.name.Trim();
                // Entries whose trimmed url or name is empty are silently skipped, so a file of
                // such entries yields an empty list.
                if (!String.IsNullOrEmpty(path) && !String.IsNullOrEmpty(name))
                {
                    // ライブラリ名が入力可能な長さを超える場合は切り詰める
                    if (name.Length > TextBoxLibraryName.MaxLength)
                    {
                        name = name.Substring(0, TextBoxLibraryName.MaxLength);
                    }
                    accessInfoList.Add(createCabinetAccessInfomation(path, name));
                }
            }

            return accessInfoList;
        }

        /// <summary>
        /// Creates the <see cref="CDtLibraryAccessInfo"/> instance.
        /// </summary>
        /// <param name="location">The connect destination server location.</param>
        /// <param name="name">The connect destination name.</param>
        /// <returns>New instance of <see cref="CDtLibraryAccessInfo"/>.</returns>
        private static LibraryItem createCabinetAccessInfomation(string location
                                                                     , string name)
        {
            // Wraps a new access info holding just the path and name; icon data is attached later
            // by the icon save method.
            return new LibraryItem(new CDtLibraryAccessInfo
            {
                LibraryRootPath = location,
                DisplayName = name,
            });
        }

        /// <summary>
        /// メッセージの読み込みを行う
        /// </summary>
        /// <param name="i_causeCode">Message causeCode</param>
        /// <param name="args">Arguments(null ok)</param>
        /// <returns>Message(ex.null,etc.)</returns>
        private string getResourceMessage(string i_causeCode, object[] args)
        {
            // FindResource searches this window's resources, including the merged dictionary; args
            // fill the placeholders under the current culture.
            return string.Format(CultureInfo.CurrentCulture,
                                 FindResource(i_causeCode) as string, args);
        }

        /// <summary>
        /// 各ボタンごとでイメージ及びファイルパスを保存する。
        /// </summary>
        /// <returns>
        /// True(type BOOL):保存成功
        /// <br/>
        /// False(type BOOL):保存失敗
        /// </returns>
        private bool canSaveIconDataAccessInfomationList()
        {
            try
            {
                // Each entry gets its own "on" and "off" items in IconGroupEx, overwriting any
                // earlier value for those keys.
                for (var i = 0; i < AccessInfoList.Count; i++)
                {
                    CDtIconData cabinetConnectButtonIconData;
                    CDtIconData cabinetDisConnectButtonIconData;
                    // A non-null image means the user imported one; SaveScaledImage is called once
                    // per entry, so each entry references its own saved file.
                    if (null != this.m_iconImage_ON)
                    {
                        cabinetConnectButtonIconData
                            = new CDtIconData(CDtIconManager.SaveScaledImage(this.m_iconImage_ON));
                        cabinetConnectButtonIconData.IsUserIcon=true;
                    }
                    else
                    {
                        // With no user image the shared default path is stored and marked as not a
                        // user icon, so failure cleanup never deletes it.
                        cabinetConnectButtonIconData = new CDtIconData(DEFAULT_ICON_PATH_ON);
                        cabinetConnectButtonIconData.IsUserIcon = false;
                    }
                    ((IDictionary<string, object>)AccessInfoList[i].IconGroupEx)["on"]
                       = cabinetConnectButtonIconData;
                    // The "off" icon follows the same rule independently, so an entry can mix a
                    // user "on" icon with the default "off" icon.
                    if (null != this.m_iconImage_OFF)
                    {
                        cabinetDisConnectButtonIconData
                            = new CDtIconData(CDtIconManager.SaveScaledImage(this.m_iconImage_OFF));
                        cabinetDisConnectButtonIconData.IsUserIcon = true;
                    }
                    else
                    {
                        cabinetDisConnectButtonIconData = new CDtIconData(DEFAULT_ICON_PATH_OFF);
                        cabinetDisConnectButtonIconData.IsUserIcon = false;
                    }
                    ((IDictionary<string, object>)AccessInfoList[i].IconGroupEx)["off"]
                        = cabinetDisConnectButtonIconData;
                }
                // Returned only after every entry has both icons; an exception part way through
                // leaves earlier entries already updated.
                return true;
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                // ファイルへアクセスする権限がないとき
                Logging.CDtLogging.LogErrorException(ex);
                // Each handled failure logs the exception and shows its own message before the
                // method falls through to return false.
                CDtMessageBoxHelper.ShowMessageBox
                    (
                    this,
                    false,
                    "MG_FLV_0220",
                    /* "EDMS070030 "*/ "EDMS070030"
                    );
            }
            catch (CDtDiskFullException ex)
            {
                // ディスクの空きがなくなった場合
                Logging.CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox
                    (
                    this,
                    false,
                    "MG_FLV_0213",
                    /* "EDMS070031 "*/ "EDMS070031"
                    );
            }
            catch (CDtDMSException ex)
            {
                // ディスクの空きがなくなった場合を除いたIO例外
                Logging.CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox
                    (
                    this,
                    false,
                    "MG_FLV_0214",
                    /* "EDMS070032 "*/ "EDMS070032"
                    );
            }
            //ファイルが見つからない場合は、想定できない為省略
            catch (CDtArgumentException ex)
            {
                // String==nullのときに発生
                Logging.CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox
                (
                this,
                false,
                "MG_FLV_0019",
                /* "EDMS070033 "*/ "EDMS070033"
                );
            }
            // Reached only through one of the handled exceptions; other exception types leave the
            // method without being caught here.
            return false;
        }

        #region event
        /// <summary>
        /// The connectionButtonの画像ファイル選択ボタンのクリックイベント
        /// <br/>
        /// ファイルパスをステップ[Select image]に入力して、画像ファイルをプレビュー表示する。
        /// </summary>
        /// <param name="sender">Event Occurrence Control</param>
        /// <param name="e">This Event Argument</param>
        private void ButtonConnectImageImport_Click(object sender, RoutedEventArgs e)
        {
            Logging.CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name
                                       , "Operated Dialog = [{0}]", this.Title);
            try
            {
                // CreateScaledImage opens the image picker with the two resource labels and the
                // remembered folder, and returns the scaled image with the folder it came from.
                var iconPath = new CDtBitmapImage();
                //画像のプレビューを表示する。
                iconPath = CDtIconManager.CreateScaledImage
(
                  RESOLUTION_X, RESOLUTION_Y,
                  this.Resources.MergedDictionaries[0]
                    [/* "select ContractButton Image Png File" */ "GL_LIB_0003_0001"].ToString(),
                  this.Resources.MergedDictionaries[0]
                    [/* "Select ContractButton Image Png File" */ "GL_LIB_0003_0003"].ToString(),
                 this.m_initialDirectory_originalImage
                );

                // A null result is treated as a cancelled pick; the previous image and preview
                // stay as they were.
                if (null == iconPath) { return; }
                // The folder is shared with the disconnect import button, so either browse starts
                // where the last one ended.
                this.m_initialDirectory_originalImage = iconPath.initialDirectory;
                // Kept for the icon save method, which writes it to disk only when OK is pressed;
                // until then it exists only as a preview.
                this.m_iconImage_ON = iconPath.bitmapImage;
                this.ImageConnect.Source = m_iconImage_ON;
            }
            catch (CDtInvalidOperationException ex)
            {
                //キャンセルの時に発生する想定はできない。
                Logging.CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox
                                    (this, false,
                                    "MG_FLV_0215",
                                    /* "EDMS070040" */ "EDMS070040");
            }
            catch (CDtPathTooLongException ex)
            {
                //アイコン画像用のファイルが保存される場所のパスが長すぎる場合
                Logging.CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox
                                    (this, false,
                                    "MG_FLV_0216",
                                    /* "EDMS070041" */ "EDMS070041");
            }
            catch (CDtItemNotFoundException ex)
            {
                //画像ファイルが見つからない場合
                Logging.CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox
                                    (this, false,
                                    "MG_FLV_0217",
                                    /* "EDMS070042" */ "EDMS070042");
            }
            catch (CDtDMSException ex)
            {
                //InvalidFormatException
                //System.IO.IOException
                //System.UnauthorizedAccessException
                //System.NotSupportedException
                Logging.CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox
                                    (this, false,
                                    "MG_FLV_0218",
                                    /* "EDMS070043" */ "EDMS070043");
            }
            finally
            {
                Logging.CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name
                                           , "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// The connectionButtonの画像ファイル初期化ボタンのクリックイベント
        /// <br/>
        /// デフォルト画像に設定する。
        /// </summary>
        /// <param name="sender">Event Occurrence Control</param>
        /// <param name="e">This Event Argument</param>
        private void ButtonDefaultConnectImage_Click(object sender, RoutedEventArgs e)
        {
            // Resetting needs no error handling because it only reloads the shared default icon.
            Logging.CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name
                                        , "Operated Dialog = [{0}]", this.Title);
            try
            {
                //初期化ボタン押下で、初期のアイコンを表示する。
                this.ImageConnect.Source = CDtIconManager.LoadIcon(
                                                                   DEFAULT_ICON_PATH_ON,
                                                                   RESOLUTION_X, RESOLUTION_Y);
                // Clearing the field makes the icon save method store the default "on" path with
                // IsUserIcon false.
                this.m_iconImage_ON = null;
            }
            finally
            {
                Logging.CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name
                                          , "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// The disconnectButtonの画像ファイル選択ボタンのクリックイベント
        /// <br/>
        /// ファイルパスをステップ[Select image]に入力して、画像ファイルをプレビュー表示する。
        /// </summary>
        /// <param name="sender">Event Occurrence Control</param>
        /// <param name="e">This Event Argument</param>
        private void ButtonDisconnectImageImport_Click(object sender, RoutedEventArgs e)
        {
            Logging.CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name
                                       , "Operated Dialog = [{0}]", this.Title);
            try
            {
                // Mirrors the connect import handler but uses a different title key and stores the
                // image as the "off" icon.
                var iconPath = new CDtBitmapImage();
                //画像のプレビューを表示する。
                iconPath = CDtIconManager.CreateScaledImage
(
  RESOLUTION_X, RESOLUTION_Y,
  this.Resources.MergedDictionaries[0]
    [/* "select ContractButton Image Png File" */ "GL_LIB_0003_0002"].ToString(),
  this.Resources.MergedDictionaries[0]
    [/* "Select ContractButton Image Png File" */ "GL_LIB_0003_0003"].ToString(),
 this.m_initialDirectory_originalImage
);
                // Cancelling the picker keeps the previous "off" image and preview.
                if (null == iconPath) { return; }
                // Updates the same remembered folder the connect import button uses.
                this.m_initialDirectory_originalImage = iconPath.initialDirectory;
                // Picked up by the icon save method on OK; the preview below shows it right away.
                this.m_iconImage_OFF = iconPath.bitmapImage;
                this.ImageDisconnect.Source = m_iconImage_OFF;
            }
            catch (CDtInvalidOperationException ex)
            {
                //キャンセルの時に発生する想定はできない。
                Logging.CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox
                                    (this, false,
                                    "MG_FLV_0215",
                                    /* "EDMS070050" */ "EDMS070050");
            }
            catch (CDtPathTooLongException ex)
            {
                //アイコン画像用のファイルが保存される場所のパスが長すぎる場合
                Logging.CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox
                                    (this, false,
                                    "MG_FLV_0216",
                                    /* "EDMS070051" */ "EDMS070051");
            }
            catch (CDtItemNotFoundException ex)
            {
                //画像ファイルが見つからない場合
                Logging.CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox
                                    (this, false,
                                    "MG_FLV_0217",
                                    /* "EDMS070052" */ "EDMS070052");
            }
            catch (CDtDMSException ex)
            {
                //InvalidFormatException
                //System.IO.IOException
                //System.UnauthorizedAccessException
                //System.NotSupportedException
                Logging.CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox
                                    (this, false,
                                    "MG_FLV_0218",
                                    /* "EDMS070053" */ "EDMS070053");
            }
            finally
            {
                Logging.CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name
                                          , "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// The disconnectButtonの画像ファイル初期化ボタンのクリックイベント
        /// <br/>
        /// デフォルト画像に設定する。
        /// </summary>
        /// <param name="sender">Event Occurrence Control</param>
        /// <param name="e">This Event Argument</param>
        private void ButtonDefaultDisconnectImage_Click(object sender, RoutedEventArgs e)
        {
            Logging.CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name
                                           , "Operated Dialog = [{0}]", this.Title);
            try
            {
                //初期化ボタン押下で、初期のアイコンを表示する。
                this.ImageDisconnect.Source = CDtIconManager.LoadIcon(
                                                                      DEFAULT_ICON_PATH_OFF,
                                                                      RESOLUTION_X, RESOLUTION_Y);
                // Clearing the field makes the icon save method fall back to the default "off"
                // path with IsUserIcon false.
                this.m_iconImage_OFF = null;
            }
            finally
            {
                Logging.CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name
                                            , "Operated Dialog = [{0}]", this.Title);
            }
        }
        #endregion

        /// <summary>
        /// Proposes a display name when the URL box loses focus, but only if the name box is empty
        /// after trimming and the URL passes the path check. A name the user already typed is never
        /// overwritten.
        /// </summary>
        private void TextBoxLibraryURL_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var url = this.TextBoxLibraryURL.Text.Trim();
            if (string.IsNullOrEmpty(this.TextBoxLibraryName.Text.Trim())
                && CDtLibraryValidator.IsValidLibraryPath(url))
            {
                this.TextBoxLibraryName.Text = generateLibraryName(url);
            }
        }

        private string generateLibraryName(string libPath)
        {
            var pathWithLasrSlash = libPath.TrimEnd();
            var removeLastSlashPath = pathWithLasrSlash.TrimEnd('/');
            var lastLibName = removeLastSlashPath.Substring(removeLastSlashPath.LastIndexOf('/') + 1).Trim();
            var resultStr = new StringInfo(lastLibName);
            // Removes whole text elements one at a time, so surrogate pairs and combining marks
            // are never split. With a MaxLength of 3, "docs" becomes "doc".
            while (resultStr.String.Length > TextBoxLibraryName.MaxLength)
            {
                resultStr.String = resultStr.SubstringByTextElements(0, resultStr.LengthInTextElements - 1);
            }
            return resultStr.String;
        }

    }
}
