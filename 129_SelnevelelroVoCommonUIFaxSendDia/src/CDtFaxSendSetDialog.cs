/*
 * Runs the WPF fax send settings window, where the user picks an address book, filters it with a
 * background search, moves entries or expanded groups into a recipient list, and confirms with OK.
 * The constructors only build the UI; initialize, called at the first ContentRendered, loads the
 * send info that nearly every other method reads through m_outputFaxSendInfo. Address books load
 * on a BackgroundWorker, are cached in that send info, and re-enter updateAddressList when loading
 * completes. On OK, setFaxSendInfo checks each recipient and writes the fax data and DEVMODE
 * files. ShowDialog rethrows any stored failure to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using Selnevel.iW;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.FAXSDK.Managed;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    using Style = System.Windows.Style;
    public sealed partial class CDtFaxSendSetDialog : Window, IDisposable
    {
        #region field
        #region private(static)
        /// <summary>
        /// Prefix for the log function names built in the main constructor, the OK and render
        /// handlers and IgnoreDocumentNameMatching.
        /// </summary>
        private const string CLASS_NAME = "CDtFaxSendSetDialog";

        /// <summary>
        /// File name appended to the common image folder path in initialize for the arrow picture;
        /// if loading it fails with CDtFaxSendSetException, the image is left unset.
        /// </summary>
        private const string ARROW_IMAGE_FILE = "add_under.png";
        /// <summary>
        /// Message definition file the main constructor loads through CDtMessageBoxHelper.LoadXml,
        /// so every later message box takes its texts from it.
        /// </summary>
        private const string MESSAGE_FILE_NAME = "ms_elrovo_browser.xml";
        private const string MESSAGE_CAPTION = "image WARE Desktop Browser";

        /// <summary>
        /// Signature of the callback handed to the add dialog; it returns what
        /// addRecipientListItem(false) returns: true after the duplicate message was shown, false
        /// otherwise.
        /// </summary>
        delegate bool NextAddressButtonDelegate();

        /// <summary>
        /// Static, so every instance of the window shares it; newButtonClickHandler points it at
        /// the current instance's UpdateRecipientList before each add dialog opens.
        /// </summary>
        static NextAddressButtonDelegate UpdateRecipientListDelegate;
        #endregion

        #region private(field)
        /// <summary>
        /// Shared manager from CDtFaxSendDialogManager.GetInstance. It holds the DEVMODE pointer,
        /// the last selected book index and the ABK file path, and it creates the fax data and
        /// DEVMODE files. Dispose releases it and sets it to null.
        /// </summary>
        private CDtFaxSendDialogManager m_outputFaxSendManager = null;
        private string m_deviceName;
        /// <summary>
        /// Before the first render this is null, or the preset stored by the preset constructor;
        /// initialize replaces it with the result of GetFaxSendInfo, and the handlers that read it
        /// rely on that having happened.
        /// </summary>
        private CDtFaxSendInfo m_outputFaxSendInfo = null;
        /// <summary>
        /// Set from CreateDevModeFile only after OK succeeds; ShutDown deletes the file at this
        /// path.
        /// </summary>
        private string m_devModeFilePath;
        private EditionType m_editionType;
        /// <summary>
        /// Book currently shown in the address list; set by the combo selection handler and read by
        /// search, add, clear and group-detail code.
        /// </summary>
        private FaxAddressBookType m_currentAddressBookType;
        /// <summary>
        /// Recipients merged into the recipient list at first render; set by the constructors or
        /// taken from the preset, and null when none are given.
        /// </summary>
        private IList<CDtFaxAddress> m_defalutRecipientList;
        /// <summary>
        /// Backing collection of the recipient view, created in initialize. It is a plain
        /// Collection, which raises no change notifications, so each add or remove is followed by
        /// RefreshListView.
        /// </summary>
        private IList<CDtFaxAddress> m_recipientList;
        /// <summary>
        /// Exception caught by the OK or render handler; ShowDialog throws it to the caller after
        /// the modal loop ends.
        /// </summary>
        private CDtFaxSendSetException m_throwException;
        /// <summary>
        /// Last trimmed search text acted on, so an edit that only adds or removes surrounding
        /// spaces starts no new search.
        /// </summary>
        private string m_beforeSearchWord = string.Empty;
        /// <summary>
        /// True while the address list shows search results; it keeps the clear button enabled and
        /// makes saveFaxSendSetDialogInfo store the search word.
        /// </summary>
        private bool m_searchState;
        /// <summary>
        /// The search worker whose results are accepted; searchRunWorkerCompletedHandler ignores
        /// completions from any other worker.
        /// </summary>
        private CDtFaxAddressSearchWorker m_searchWorker;
        /// <summary>
        /// Worker loading an address book. getFaxAddressList pumps events until it is idle before
        /// starting another, and getAddressBookCompletedHandler sets it back to null.
        /// </summary>
        private BackgroundWorker m_getAddressBookWorker;
        private string m_jobName = string.Empty;
        /// <summary>
        /// Marks the first search after render; only that search may use the number-matching worker
        /// and automatically add a single match.
        /// </summary>
        private bool m_isFirstSearch;
        /// <summary>
        /// Read from the output bar settings in initialize; setAllButtonEnabled never enables New
        /// when this is false.
        /// </summary>
        private bool m_isNewButtonEnabled = true;
        private bool m_isValidLicence = true;
        private CDtFaxSendAddDialog m_faxSendAddDialog;
        private CDtFaxCooperationManager m_faxCooperationManager;
        /// <summary>
        /// While true with document-name matching, updateAddressList leaves the address list as it
        /// is and fills the search box from the job name instead; that step sets it back to false.
        /// </summary>
        private bool m_isShowAddressDialog;
        /// <summary>
        /// Passed to the add and edit dialogs; initialize reloads it from the system settings.
        /// </summary>
        private bool m_faxNumberConfirmEnabled = true;
        /// <summary>
        /// Header of the reading column that addListViewColumn may insert into the address list; it
        /// stays null when that column is not added.
        /// </summary>
        internal GridViewColumnHeader m_addressNameReadColumnHeader;
        private GridViewColumn m_addressNameReadGredViewColumn;
        /// <summary>
        /// Header of the matching reading column in the recipient list, created under the same
        /// conditions.
        /// </summary>
        internal GridViewColumnHeader m_recipientNameReadColumnHeader;
        private GridViewColumn m_recipientNameReadGredViewColumn;
        /// <summary>
        /// Resend entry, added to the address book combo only by the preset constructor; selecting
        /// it shows the resend book.
        /// </summary>
        private ComboBoxItem m_resendComboBoxItem;
        /// <summary>
        /// Normal or Settings. Settings hides the job name and sending options, allows OK with an
        /// empty recipient list, and lets OK close without building any send data.
        /// </summary>
        private DtFaxSendDialogMode m_faxSendDialogMode;
        /// <summary>
        /// When true, default recipients are filtered by communication mode rather than having
        /// their mode reset, and duplicate checks ignore the fax-number null check.
        /// </summary>
        private bool m_useDefaultFaxAddress;
        #endregion

        #region public
        /// <summary>
        /// Job name shown in the job name box at first render and parsed for document-name search.
        /// OK overwrites it with the trimmed box text after checking the same 254-byte limit.
        /// </summary>
        public string JobName
        {
            get
            {
                return m_jobName;
            }

            set
            {
                // Non-empty values are trimmed. If the helper counts more than 254 bytes, the
                // value is cut by ByteCutStringUnicode rather than rejected.
                var tmpValue = value;
                if (!string.IsNullOrEmpty(tmpValue))
                {
                    tmpValue = value.Trim();
                }

                if (CDtFaxSendDialogCommon.IsByteCountOverUnicode(tmpValue, 254))
                {
                    this.m_jobName = CDtFaxSendDialogCommon.ByteCutStringUnicode(tmpValue, 254);
                }
                else
                {
                    this.m_jobName = tmpValue;
                }
            }
        }

        /// <summary>
        /// Read in initialize: when false, the device book item is removed from the combo and the
        /// selected book index falls back to 0.
        /// </summary>
        public bool IsValidLicense
        {
            set
            {
                m_isValidLicence = value;
            }

            get
            {
                return m_isValidLicence;
            }
        }

        /// <summary>
        /// Shows or collapses the print-annotation check box. The getter reports true only for
        /// Visible, so Hidden also reads as not shown. The main constructor sets it to false, and
        /// Settings mode collapses the box again.
        /// </summary>
        public bool IsShowPrintAnnotationCheck
        {
            set
            {
                if (value)
                {
                    m_isPrintAnnotationCheckBox.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    m_isPrintAnnotationCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            get
            {
                if (m_isPrintAnnotationCheckBox.Visibility == System.Windows.Visibility.Visible)
                {
                    return true;
                }
                return false;
            }
        }

        public bool EnabledPrintAnnotation
        {
            set
            {
                m_isPrintAnnotationCheckBox.IsChecked = value;
            }

            get
            {
                // An indeterminate check box, with no value, counts as enabled and returns true.
                if (m_isPrintAnnotationCheckBox.IsChecked.HasValue)
                {
                    return m_isPrintAnnotationCheckBox.IsChecked.Value;
                }
                return true;
            }
        }
        #endregion
        #region reSendSetting
        /// <summary>
        /// Isプリセット存在設定
        /// </summary>
        private bool IsPresetExists
        {
            get
            {
                // True only while m_outputFaxSendInfo is a preset object; the line choice, book
                // index, cover page checks and resend marking all branch on it.
                return m_outputFaxSendInfo is CDtFaxSendInfoPreset;
            }
        }

        /// <summary>
        /// プリセット情報
        /// </summary>
        public CDtFaxSendInfoPreset PresetInfo
        {
            get
            {
                // Null when no preset is active, so the code below checks IsPresetExists before
                // reading members.
                return m_outputFaxSendInfo as CDtFaxSendInfoPreset;
            }
        }
        #endregion
        #region CDtFaxCommon
        /// <summary>
        /// Called with this window at the end of the first-render handler, after default recipients
        /// were added; a failure in that handler skips it.
        /// </summary>
        public Action<Window> ContentRenderedEventAction { get; set; }
        #endregion
        #region lightFAX使用条件
        /// <summary>
        /// <para>文書名一致検索使用可否</para>
        /// <para>文書名一致検索機能が使用できる場合、true</para>
        /// </summary>
        public bool IsDocumentNameMatching
        {
            get
            {
                // Reports false when there is no cooperation manager; the Lite edition and
                // IgnoreDocumentNameMatching turn the manager's flag off.
                if (m_faxCooperationManager != null)
                {
                    return m_faxCooperationManager.IsDocumentNameMatching;
                }
                return false;
            }
        }
        #endregion
        #endregion


        #region constructor
        /// <summary>
        /// Fax送信設定ダイアログのクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_deviceName">対象プリンタ名</param>
        public CDtFaxSendSetDialog(string i_deviceName)
            : this(i_deviceName, IntPtr.Zero)
        {
        }



        /// <summary>
        /// Fax送信設定ダイアログのクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_deviceName">対象プリンタ名</param>
        /// <param name="i_faxAddressList">返信アドレスリスト</param>
        public CDtFaxSendSetDialog(string i_deviceName, IList<CDtFaxAddress> i_faxAddressList)
            : this(i_deviceName)
        {
            try
            {
                // This body runs after the chained constructors, so the assignment below replaces
                // the null left by the main constructor.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ReplyAddressCount={0}", i_faxAddressList != null ? i_faxAddressList.Count : 0);
                m_defalutRecipientList = i_faxAddressList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        /// <summary>
        /// Fax送信設定ダイアログのクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_deviceName">対象プリンタ名</param>
        /// <param name="i_useDefaultFaxAddress">型デフォルトアドレスリスト使用可能情報</param>
        /// <param name="i_faxAddressList">返信アドレスリスト</param>
        public CDtFaxSendSetDialog(string i_deviceName, bool i_useDefaultFaxAddress, IList<CDtFaxAddress> i_faxAddressList)
            : this(i_deviceName, i_faxAddressList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ReplyAddressCount={0}", i_faxAddressList != null ? i_faxAddressList.Count : 0);
                // The main constructor has already stored false here, so this assignment is the
                // one that counts.
                m_useDefaultFaxAddress = i_useDefaultFaxAddress;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        /// <summary>
        /// Fax送信設定ダイアログのクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_deviceName">対象プリンタ名</param>
        /// <param name="i_devMode">DevModeポインタ</param>
        public CDtFaxSendSetDialog(string i_deviceName, IntPtr i_devMode)
            : this(i_deviceName, i_devMode, false)
        {
        }

        /// <summary>
        /// Fax送信設定ダイアログのクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_deviceName">対象プリンタ名</param>
        /// <param name="i_devMode">DevModeポインタ</param>
        /// <param name="i_isSendInfoPreset">プリセット使用可否</param>
        public CDtFaxSendSetDialog(string i_deviceName, IntPtr i_devMode, bool i_isSendInfoPreset)
            : this(i_deviceName, i_devMode, i_isSendInfoPreset, false, DtFaxSendDialogMode.Normal, null)
        {
        }

        /// <summary>
        /// Fax送信設定ダイアログのクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_deviceName">対象プリンタ名</param>
        /// <param name="i_devMode">DevModeポインタ</param>
        /// <param name="i_isSendInfoPreset">プリセット使用可否</param>
        /// <param name="i_useDefaultFaxAddress">宛先あり利用可能</param>
        /// <param name="i_mode">モード</param>
        /// <param name="i_faxAddressList">宛先リスト</param>
        public CDtFaxSendSetDialog(string i_deviceName, IntPtr i_devMode, bool i_isSendInfoPreset, bool i_useDefaultFaxAddress, DtFaxSendDialogMode i_mode, IList<CDtFaxAddress> i_faxAddressList)
        {
            string targetFunctionName = CDtFaxSendSetDialog.CLASS_NAME + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            try
            {
                CDtDefines.Logger.LogFunctionStart(targetFunctionName, "Device={0} with DevMode", i_deviceName);
                // Merges the glossary only when its application name key is not yet found, so
                // repeated dialogs do not add the same dictionary again; the caption read next
                // depends on it.
                if (Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") == null)
                {
                    CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_browser.xaml");
                }
                string messageCaption = Application.Current.Resources["GL_ELROVO_BROWSER_APPNAME"] as string;
                CDtMessageBoxHelper.LoadXml(MESSAGE_FILE_NAME, messageCaption);
                // Must run before InitializeComponent: it creates the window data object and sets
                // DataContext, which setInitialWindowData and later handlers cast back.
                setInitialWindowSize();
                this.InitializeComponent();
                //lightFAX使用条件
                m_faxCooperationManager = new CDtFaxCooperationManager();

                // The Lite edition hides the whole address book row and turns off document-name
                // matching, and initialize later forces the driver book.
                m_editionType = CIwAppEnvironment.GetEdition();
                if (m_editionType.Equals(EditionType.Lite))
                {
                    m_addressBookLabel.Visibility = System.Windows.Visibility.Collapsed;
                    m_addressBookComboBox.Visibility = Visibility.Collapsed;
                    m_addressBookRowDefinition.Height = new GridLength(0);
                    m_addressStackPanel.Margin = new Thickness(0, 0, 0, 3);
                    if (m_faxCooperationManager != null)
                    {
                        m_faxCooperationManager.IsDocumentNameMatching = false;
                    }
                }
                // Adds the reading columns only when no preset is used; the preset constructor
                // passes true here.
                addListViewColumn(i_isSendInfoPreset);

                // The manager is shared, so this dialog's DEVMODE pointer replaces whatever it
                // held before.
                m_outputFaxSendManager = CDtFaxSendDialogManager.GetInstance();
                m_outputFaxSendManager.DevMode = i_devMode;
                m_deviceName = i_deviceName;
                // The annotation box starts hidden but checked; callers can show it through
                // IsShowPrintAnnotationCheck after construction.
                this.IsShowPrintAnnotationCheck = false;
                this.EnabledPrintAnnotation = true;
                setInitialWindowData();

                m_faxSendDialogMode = i_mode;
                m_useDefaultFaxAddress = i_useDefaultFaxAddress;
                // In Settings mode a null list leaves the default recipients unset; the title
                // changes and the sending options below are hidden.
                if (m_faxSendDialogMode == DtFaxSendDialogMode.Settings)
                {
                    if (i_faxAddressList != null)
                    {
                        m_defalutRecipientList = i_faxAddressList;
                    }

                    // タイトルを"宛先一覧に追加"に変更する
                    this.Title = this.FindResource("GL_OTB_0010_0052") as string;

                    // ジョブ名一式を非表示にする
                    m_jobNameBoxLabel.Visibility = Visibility.Collapsed;
                    m_jobNameBox.Visibility = Visibility.Collapsed;
                    m_topSeparator.Visibility = Visibility.Collapsed;

                    // 不要なオプション一式を非表示にする
                    m_coverPageButton.Visibility = Visibility.Collapsed;
                    m_prefixNumberCheckBox.Visibility = Visibility.Collapsed;
                    m_prefixNumberLabel.Visibility = Visibility.Collapsed;
                    m_prefixNumberBox.Visibility = Visibility.Collapsed;
                    m_lineSelectBoxLabel.Visibility = Visibility.Collapsed;
                    m_lineSelectBox.Visibility = Visibility.Collapsed;
                    m_isPrintAnnotationCheckBox.Visibility = Visibility.Collapsed;
                    m_detailSettingButton.Visibility = Visibility.Collapsed;
                    
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(targetFunctionName);
            }
        }

        /// <summary>
        /// Fax送信設定ダイアログのクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_deviceName">対象プリンタ名</param>
        /// <param name="i_devMode">DevModeポインタ</param>
        /// <param name="i_faxAddressXmlPath">返信アドレスパス</param>
        public CDtFaxSendSetDialog(string i_deviceName, IntPtr i_devMode, string i_faxAddressXmlPath)
            : this(i_deviceName, i_devMode)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ReplyAddressPath={0}", i_faxAddressXmlPath);
                // A read failure raised as CDtFaxSendSetException is swallowed, which leaves no
                // default recipients to add.
                m_defalutRecipientList = CDtFaxSendDialogCommon.ReadFaxAddressXmlFile(i_faxAddressXmlPath);
            }
            catch (CDtFaxSendSetException)
            {
                //取得に失敗した場合は、以前に入力された宛先情報度出力しない。
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        /// <summary>
        /// Fax送信設定ダイアログのクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_deviceName">対象プリンタ名</param>
        /// <param name="i_devMode">DevModeポインタ</param>
        /// <param name="i_faxAddressList">返信アドレスリスト</param>
        public CDtFaxSendSetDialog(string i_deviceName, IntPtr i_devMode, IList<CDtFaxAddress> i_faxAddressList)
            :this(i_deviceName, i_devMode)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ReplyAddressCount={0}", i_faxAddressList != null ? i_faxAddressList.Count : 0);
                m_defalutRecipientList = i_faxAddressList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Fax送信設定ダイアログのクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_deviceName">対象プリンタ名</param>
        /// <param name="i_devMode">DevModeポインタ</param>
        /// <param name="i_useDefaultFaxAddress">型デフォルトアドレスリスト使用可能情報</param>
        /// <param name="i_faxAddressList">返信アドレスリスト</param>
        public CDtFaxSendSetDialog(string i_deviceName, IntPtr i_devMode, bool i_useDefaultFaxAddress, IList<CDtFaxAddress> i_faxAddressList)
            : this(i_deviceName, i_devMode, i_faxAddressList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ReplyAddressCount={0}", i_faxAddressList != null ? i_faxAddressList.Count : 0);
                // Replaces the false that the chained main constructor stored.
                m_useDefaultFaxAddress = i_useDefaultFaxAddress;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region プリセット対応
        /// <summary>
        /// Fax送信設定ダイアログのクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_deviceName">対象プリンタ名</param>
        /// <param name="i_devMode">DevModeポインタ</param>
        /// <param name="i_sendInfoPreset">Fax送信情報（プリセット）</param>
        public CDtFaxSendSetDialog(string i_deviceName, IntPtr i_devMode, CDtFaxSendInfoPreset i_sendInfoPreset)
            : this(i_deviceName, i_devMode, true)
        {
            #region null check
            // Throws before anything from the preset is stored. The chained call passes true for
            // the preset flag, so no reading columns are added.
            if (i_sendInfoPreset == null)
            {
                throw new ArgumentNullException("i_sendInfoPreset", "Argument i_sendInfoPreset is null.");
            }
            #endregion
            // Stored now so IsPresetExists is true at first render; initialize passes it to
            // GetFaxSendInfo and then overwrites this field with the result.
            m_outputFaxSendInfo = i_sendInfoPreset;
            // The preset's addresses become the default recipients merged at first render.
            m_defalutRecipientList = i_sendInfoPreset.PresetAddressList;
            // The resend item is appended after the items declared in markup, so its combo index
            // follows theirs.
            m_resendComboBoxItem = new ComboBoxItem();
            m_resendComboBoxItem.Visibility = Visibility.Visible;
            m_resendComboBoxItem.Content = Application.Current.Resources["GL_OTB_0010_0048"] as string;
            m_addressBookComboBox.Items.Add(m_resendComboBoxItem);
        }
        #endregion
        #endregion


        #region event
        private void addressBookComboBoxSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            // Maps the selected item to a book type and shows only that book's fetch button;
            // resend reuses the driver button. A selection matching none of the items keeps the
            // previous type, and the list is reloaded either way, starting a background load when
            // the book is not cached.
            if (m_addressBookComboBox.SelectedItem == m_driverComboBoxItem)
            {
                m_driverButton.Visibility = System.Windows.Visibility.Visible;
                m_deviceButton.Visibility = System.Windows.Visibility.Hidden;
                m_abkFileButton.Visibility = System.Windows.Visibility.Hidden;

                m_currentAddressBookType = FaxAddressBookType.FaxDriver;
            }
            else if (m_addressBookComboBox.SelectedItem == m_deviceComboBoxItem)
            {
                m_driverButton.Visibility = System.Windows.Visibility.Hidden;
                m_deviceButton.Visibility = System.Windows.Visibility.Visible;
                m_abkFileButton.Visibility = System.Windows.Visibility.Hidden;

                m_currentAddressBookType = FaxAddressBookType.FaxDevice;
            }
            else if (m_addressBookComboBox.SelectedItem == m_abkFileComboBoxItem)
            {
                m_driverButton.Visibility = System.Windows.Visibility.Hidden;
                m_deviceButton.Visibility = System.Windows.Visibility.Hidden;
                m_abkFileButton.Visibility = System.Windows.Visibility.Visible;

                m_currentAddressBookType = FaxAddressBookType.FaxAbkFile;
            }
            //再送Box
            else if (m_addressBookComboBox.SelectedItem == m_resendComboBoxItem)
            {
                m_driverButton.Visibility = System.Windows.Visibility.Visible;
                m_deviceButton.Visibility = System.Windows.Visibility.Hidden;
                m_abkFileButton.Visibility = System.Windows.Visibility.Hidden;

                m_currentAddressBookType = FaxAddressBookType.Resend;
            }
            updateAddressList(m_currentAddressBookType, true);
        }



        private void searchWordBoxTextChangedHandler(object sender, TextChangedEventArgs e)
        {
            // Example: a change from "abc" to "abc " trims to "abc" both times, so no search runs.
            string text = m_searchWordBox.Text.Trim();
            if (!m_beforeSearchWord.Equals(text))
            {
                searchAddress(text);
                m_beforeSearchWord = text;
            }
        }

        private void searchWordBoxGotFocusHandler(object sender, RoutedEventArgs e)
        {
            // While the search box has focus Enter presses Search rather than OK; losing focus
            // restores OK as the default button.
            m_searchButton.IsDefault = true;
            m_okButton.IsDefault = false;
        }

        private void searchWordBoxLostFocusHandler(object sender, RoutedEventArgs e)
        {
            m_searchButton.IsDefault = false;
            m_okButton.IsDefault = true;
        }



        private void abkFileButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // getAbkFileAddress ends in updateAddressList, which replaces or clears the search
                // box. Writing the old text back raises TextChanged, so the earlier filter is
                // applied to the newly loaded book.
                string searchWord = m_searchWordBox.Text;
                getAbkFileAddress();
                string tmSearchWord = m_searchWordBox.Text;
                if(!searchWord.Equals(tmSearchWord)){
                    m_searchWordBox.Text = searchWord;
                }
            }
            finally
            {
                this.Cursor = null;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private void deviceAddressButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Same restore of the search text as the ABK button, around the device book fetch.
                string searchWord = m_searchWordBox.Text;
                getDeviceAddress();
                string tmSearchWord = m_searchWordBox.Text;
                if (!searchWord.Equals(tmSearchWord))
                {
                    m_searchWordBox.Text = searchWord;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private void searchButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void clearButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Reloads the full current book; updateAddressList also ends the search state,
                // disables this button and empties the search box.
                updateAddressList(m_currentAddressBookType, true);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private void addButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Selected groups are expanded into member entries here, so the counts below refer
                // to expanded entries, not selected rows.
                IList<CDtFaxAddress> addList = getAddListIncludeGroupAddress();
                if (addList != null && addList.Count > 0)
                {
                    int maxAddressCount = getMaxRecipientCount();
                    // The limit counts every expanded entry before duplicates are removed.
                    // Example: maximum 10, 8 recipients and 3 new entries gives 11, so the whole
                    // add is refused even if one entry would be skipped as a duplicate.
                    if (m_recipientListView.Items.Count + addList.Count > maxAddressCount)
                    {
                        string errorCode = "UFX16002";
                        CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0074", new object[]{ maxAddressCount.ToString(Thread.CurrentThread.CurrentCulture), errorCode });
                        CDtMessageBoxHelper.ShowMessageBox(this, data);
                        return;
                    }

                    foreach (CDtFaxAddress addAddress in addList)
                    {
                        // Any ISDN entry whose communication mode is not 1 rejects the whole batch
                        // before anything is added.
                        if (addAddress.DialNumberType == (Int16)CIwFaxNetworkType.ISDN && addAddress.CommunicationMode != 1)
                        {
                            string errorCode = "UFX16007";
                            CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0150", new object[] { errorCode });
                            CDtMessageBoxHelper.ShowMessageBox(this, data);
                            return;
                        }
                    }


                    int duplicateAddressCount = 0;
                    bool isRecipientListViewSelectionCleared = false;
                    List<CDtFaxAddress> doAddressList = new List<CDtFaxAddress>();
                    foreach (CDtFaxAddress address in addList)
                    {
                        // Entries already in the recipient list, or whose communication mode the
                        // device does not enable, are skipped and counted together in
                        // duplicateAddressCount.
                        if (!CDtFaxSendDialogCommon.IsDuplicatedAddress(address, m_recipientList, true) && isEnabledCommunicationMode(address.CommunicationMode))
                        {
                            if (!isRecipientListViewSelectionCleared)
                            {
                                // The existing selection is cleared once, before the first
                                // accepted entry, so only newly added rows end up selected.
                                m_recipientListView.SelectedItems.Clear();
                                isRecipientListViewSelectionCleared = true;
                            }
                            // A clone is stored so later edits of the recipient do not change the
                            // address book entry.
                            CDtFaxAddress faxAddress = address.Clone() as CDtFaxAddress;
                            m_recipientList.Add(faxAddress);
                            CDtFaxSendDialogCommon.RefreshListView(m_recipientListView);
                            doAddressList.Add(faxAddress);
                        }
                        else
                        {
                            duplicateAddressCount++;
                        }
                    }
                    if (doAddressList.Count > 0)
                    {
                        //選択一時停止
                        m_recipientListView.SelectionChanged -= recipientListSelectionChangedHandler;
                        // The selection handler is detached while rows are selected and reattached
                        // just before the last Add, so setAllButtonEnabled runs once, for the
                        // final selection, rather than once per row.
                        for (int i = 0; i < doAddressList.Count; i++)
                        {
                            var doAddress = doAddressList[i];

                            if (i == (doAddressList.Count - 1))
                            {
                                //選択再開
                                m_recipientListView.SelectionChanged += recipientListSelectionChangedHandler;
                            }
                            m_recipientListView.SelectedItems.Add(doAddress);
                        }
                        m_recipientListView.ScrollIntoView(doAddressList[doAddressList.Count - 1]);
                    }
                    // Example: five entries with two skipped shows the message with 5 and 2.
                    if (duplicateAddressCount != 0)
                    {
                        string errorCode = "UFX16003";
                        CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0149", new object[]{ addList.Count, duplicateAddressCount, errorCode });
                        CDtMessageBoxHelper.ShowMessageBox(this, data);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private void newButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The static delegate now targets this instance; the add dialog calls it for each
                // entry added while it stays open.
                UpdateRecipientListDelegate = UpdateRecipientList;
                // Reads m_outputFaxSendInfo, so this handler depends on initialize having run at
                // first render.
                m_faxSendAddDialog = new CDtFaxSendAddDialog(this, Application.Current.Resources["GL_OTB_0011_0001"] as string,
                    m_outputFaxSendInfo.FCodeEnabled, null, m_outputFaxSendInfo.ISDNSubAddressEnabled, m_outputFaxSendInfo.CommunicationMode, UpdateRecipientListDelegate, m_faxNumberConfirmEnabled);
                
                m_faxSendAddDialog.ShowDialog();
                // After the dialog closes, its last entry is added with the dialog's own object
                // rather than a clone.
                addRecipientListItem(true);
            }
            finally
            {
                // Cleared so addRecipientListItem is not reached for a closed dialog.
                m_faxSendAddDialog = null;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private bool UpdateRecipientList()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Passes false because the add dialog is still open and keeps reusing its
                // TargetAddress.
                return addRecipientListItem(false);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        //true : dialog close
        //false : not close
        private bool addRecipientListItem(bool i_isDialogClose)
        {
            // Returns true only when the duplicate message was shown. When the dialog result is
            // false, nothing is added and false is returned.
            bool statusSave = false;
	        if (m_faxSendAddDialog.DialogResult.Value)
	        {
                CDtFaxAddress address = null;
                if (i_isDialogClose) {
                    address = m_faxSendAddDialog.TargetAddress;
                } else {
                    // While the dialog stays open, its TargetAddress object is reused for the next
                    // entry, so a clone is stored; once the dialog is closed, its object itself
                    // can be kept.
                    address = (CDtFaxAddress)m_faxSendAddDialog.TargetAddress.Clone();
                }
                // A null target address gets the same duplicate message as a real duplicate.
                if (address != null && !CDtFaxSendDialogCommon.IsDuplicatedAddress(address, m_recipientList, true))
	            {
                    m_recipientList.Add(address);
                    CDtFaxSendDialogCommon.RefreshListView(m_recipientListView);
                    m_recipientListView.SelectedItem = address;
                    m_recipientListView.ScrollIntoView(address);
	            }
	            else
	            {
                    string errorCode = "UFX16005";
                    CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0064", new object[]{ 1, 1, errorCode });
                    CDtMessageBoxHelper.ShowMessageBox(this, data);
                    statusSave = true;
	            }
	        }
            return statusSave;
        }



        private void editButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtFaxAddress selectAddress = m_recipientListView.SelectedItem as CDtFaxAddress;
                // The dialog edits a clone, so cancelling leaves the recipient untouched. The Edit
                // button is enabled only for a single selected recipient, and double-click checks
                // the same.
                CDtFaxSendAddDialog dialog = new CDtFaxSendAddDialog(this, Application.Current.Resources["GL_OTB_0011_0007"] as string,
                    m_outputFaxSendInfo.FCodeEnabled, selectAddress.Clone() as CDtFaxAddress, m_outputFaxSendInfo.ISDNSubAddressEnabled, m_outputFaxSendInfo.CommunicationMode, null, m_faxNumberConfirmEnabled);
                dialog.ShowDialog();
                if (dialog.DialogResult.HasValue)
                {
                    if (dialog.DialogResult.Value)
                    {
                        // The seven fields are saved so they can be rolled back if the edited
                        // values duplicate another recipient.
                        string orgFaxSendToName = selectAddress.FaxSendToName;
                        string orgFaxNumber = selectAddress.FaxNumber;
                        string orgFCode = selectAddress.FCode;
                        string orgFCodePassword = selectAddress.FCodePassword;
                        Int16 orgCommunicationMode = selectAddress.CommunicationMode;
                        Int16 orgDialNumberType = selectAddress.DialNumberType;
                        string orgISDNSubAddress = selectAddress.ISDNSubAddress;

                        selectAddress.FaxSendToName = dialog.TargetAddress.FaxSendToName;
                        selectAddress.FaxNumber = dialog.TargetAddress.FaxNumber;
                        selectAddress.FCode = dialog.TargetAddress.FCode;
                        selectAddress.FCodePassword = dialog.TargetAddress.FCodePassword;
                        selectAddress.CommunicationMode = dialog.TargetAddress.CommunicationMode;
                        selectAddress.DialNumberType = dialog.TargetAddress.DialNumberType;
                        selectAddress.ISDNSubAddress = dialog.TargetAddress.ISDNSubAddress;

                        // On success the same object stays at its place in m_recipientList and the
                        // view is refreshed; on a duplicate every field is restored before the
                        // message is shown.
                        if (!CDtFaxSendDialogCommon.IsDuplicatedAddress(selectAddress, m_recipientList, true))
                        {
                            CDtFaxSendDialogCommon.RefreshListView(m_recipientListView);
                            m_recipientListView.ScrollIntoView(selectAddress);
                        }
                        else
                        {
                            selectAddress.FaxSendToName = orgFaxSendToName;
                            selectAddress.FaxNumber = orgFaxNumber;
                            selectAddress.FCode = orgFCode;
                            selectAddress.FCodePassword = orgFCodePassword;
                            selectAddress.CommunicationMode = orgCommunicationMode;
                            selectAddress.DialNumberType = orgDialNumberType;
                            selectAddress.ISDNSubAddress = orgISDNSubAddress;

                            string errorCode = "UFX16010";
                            CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0064", new object[]{ 1, 1, errorCode });
                            CDtMessageBoxHelper.ShowMessageBox(this, data);
                            return;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private void deleteButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                IList selectedItems = m_recipientListView.SelectedItems;
                // The index is taken before removal so the selection lands near the deleted rows.
                // Example: with five rows, deleting index 3 leaves four rows and selects index 3;
                // deleting index 4 leaves four rows, so 4 > 4 fails and index 3 is chosen.
                int selectedIndex = m_recipientListView.SelectedIndex;

                foreach (object item in selectedItems)
                {
                    CDtFaxAddress address = item as CDtFaxAddress;
                    if (address != null)
                    {
                        m_recipientList.Remove(address);
                    }
                }
                CDtFaxSendDialogCommon.RefreshListView(m_recipientListView);

                if (m_recipientListView.Items.Count > 0)
                {
                    if (m_recipientListView.Items.Count > selectedIndex)
                    {
                        m_recipientListView.SelectedIndex = selectedIndex;
                    }
                    else
                    {
                        m_recipientListView.SelectedIndex = m_recipientListView.Items.Count - 1;
                    }
                    CDtFaxAddress scrollToItem = m_recipientListView.SelectedItem as CDtFaxAddress;
                    m_recipientListView.ScrollIntoView(scrollToItem);

                    // Focus moves to the selected row's container only when the list already had
                    // keyboard focus, so Delete can be pressed again; a row with no generated
                    // container is skipped.
                    if (m_recipientListView.IsKeyboardFocusWithin)
                    {
                        ListViewItem lastFocusItem = m_recipientListView.ItemContainerGenerator.ContainerFromItem(m_recipientListView.SelectedItem) as ListViewItem;
                        if (lastFocusItem != null)
                        {
                            lastFocusItem.Focus();
                        }
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // An InvalidOperationException during removal or reselection is reported with a
                // message instead of being thrown.
                string errorCode = "UFX16006";
                CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0042", new object[]{ errorCode });
                CDtMessageBoxHelper.ShowMessageBox(this, data);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private void coverPageButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The cover page dialog gets the cover page object, the current recipient count
                // and, with a preset, the preset's cover page info; without a preset the third
                // slot stays null.
                object[] attachArg = new object[3];
                attachArg[0] = m_outputFaxSendInfo.FaxCoverPage;
                attachArg[1] = m_recipientListView.Items.Count;
                if (IsPresetExists)
                {
                    attachArg[2] = PresetInfo.PresetCoverPageInfo;
                }
                CDtFaxCoverPageDialog dialog = new CDtFaxCoverPageDialog(this, attachArg);
                dialog.ShowDialog();
            }
            catch (InvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                // Button states are recomputed afterwards because the cover page mode feeds
                // getMaxRecipientCount.
                setAllButtonEnabled(true);
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private void detailSettingButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The detail dialog gets the driver confirmation mode and the detail settings
                // object built in initialize.
                object[] attachArg = new object[2];
                attachArg[0] = m_outputFaxSendInfo.DriverFaxConfirmationMode;
                attachArg[1] = m_outputFaxSendInfo.FaxSendDetailSetInfo;
                CDtFaxSendDetailSetDialog dialog = new CDtFaxSendDetailSetDialog(this, attachArg);
                dialog.ShowDialog();
            }
            catch (InvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            string targetFunctionName = CDtFaxSendSetDialog.CLASS_NAME + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(targetFunctionName);
                // Settings mode skips every check and file step below and closes with true.
                if (m_faxSendDialogMode == DtFaxSendDialogMode.Normal)
                {
                    

                    // The box text is checked, not JobName: empty after trimming, or over 254
                    // bytes, keeps the dialog open with focus in the box.
                    string tmpJobName = m_jobNameBox.Text.Trim();
                    if (string.IsNullOrEmpty(tmpJobName))
                    {
                        string errorCode = "UFX16014";
                        CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0092", new object[] { errorCode });
                        CDtMessageBoxHelper.ShowMessageBox(this, data);
                        m_jobNameBox.Focus();
                        return;
                    }
                    if (CDtFaxSendDialogCommon.IsByteCountOverUnicode(tmpJobName, 254))
                    {
                        string errorCode = "UFX16015";
                        CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0093", new object[] { errorCode });
                        CDtMessageBoxHelper.ShowMessageBox(this, data);
                        m_jobNameBox.Focus();
                        return;
                    }
                    m_jobName = tmpJobName;

                    //回線設定エラー
                    CDtFaxLineInfo lineInfo = m_lineSelectBox.SelectedItem as CDtFaxLineInfo;
                    // A line in error state asks for confirmation; No keeps the dialog open with
                    // focus on the line box, any other answer continues.
                    if (lineInfo != null && lineInfo.LineStatus == (Int16)CIwFaxLineStatusType.LineError)
                    {
                        string errorCode = "UFX16016";
                        CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0100", new object[]{ errorCode });
                        if (CDtMessageBoxHelper.ShowMessageBox(this, data).MessageResult == DtMessageResult.No)
                        {
                            m_lineSelectBox.Focus();
                            return;
                        }
                    }

                    CDtFaxResultData.DtResultType setFaxConditionResult = setFaxSendInfo();
                    // Failure means a message was already shown, and no DialogResult is set here,
                    // so the dialog stays open; Cancel closes it with false.
                    if (setFaxConditionResult == CDtFaxResultData.DtResultType.Success)
                    {
                        #region プリセット対応
                        //プリセット存在確認
                        if (IsPresetExists)
                        {
                            // Each preset resend entry that matches a final recipient is marked as
                            // sent.
                            CDtFaxAddressBook faxAddressBook = PresetInfo.GetFaxAddressBook(FaxAddressBookType.Resend);
                            foreach (CDtFaxAddress faxAddress in m_recipientListView.Items)
                            {
                                CDtFaxAddressPreset faxAddressPreset = faxAddressBook.GetFaxAddress(faxAddress) as CDtFaxAddressPreset;
                                if (faxAddressPreset != null)
                                {
                                    faxAddressPreset.IsSend = true;
                                }
                            }
                        }
                        #endregion
                        // Settings are saved only after the send data files were created.
                        saveFaxSendSetDialogInfo();
                        this.DialogResult = true;
                    }
                    else if (setFaxConditionResult == CDtFaxResultData.DtResultType.Cancel)
                    {
                        this.DialogResult = false;
                    }
                }
                else
                {
                    DialogResult = true;
                }
            }
            catch (CDtFaxSendSetException excpt)
            {
                // An exception with no error code gets a generic code and message. It is kept so
                // ShowDialog can throw it after the window closes with false.
                if (string.IsNullOrEmpty(excpt.ErrorCode))
                {
                    excpt.ErrorCode = "UFX16031";
                    excpt.ErrorMessageData = CDtMessageBoxHelper.GetMessageData("MG_OTB_0043", new object[]{ excpt.ErrorCode });
                }
                CDtMessageBoxHelper.ShowMessageBox(this, excpt.ErrorMessageData);
                m_throwException = excpt;
                this.DialogResult = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(targetFunctionName);
            }
        }

        private void addressListSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            // Group details are refreshed before the buttons; both depend on the new address
            // selection.
            setGroupDetailList();
            setAllButtonEnabled(true);
        }



        private void recipientListSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            setAllButtonEnabled(true);
        }



        private void listViewItemDoubleClickHandler(object sender, MouseButtonEventArgs e)
        {
            // Shared by rows of both lists: the address list adds the row when it is the single
            // selected item, and the recipient list edits it under the same condition.
            ListViewItem itemSelected = sender as ListViewItem;
            if (itemSelected != null)
            {
                CDtFaxAddress content = itemSelected.Content as CDtFaxAddress;
                if (m_addressListView.SelectedItems != null && m_addressListView.SelectedItems.Count == 1)
                {
                    if (m_addressListView.SelectedItem.Equals(content)) {
                        addButtonClickHandler(sender, e);
                    }
                }
                if (m_recipientListView.SelectedItems != null && m_recipientListView.SelectedItems.Count == 1)
                {
                    if (m_recipientListView.SelectedItem.Equals(content))
                    {
                        editButtonClickHandler(sender, e);
                    }
                }
            }
        }



        private void addressListViewColumnClickHandler(object sender, RoutedEventArgs e)
        {
            // Sorting by the clicked header is left to CDtFaxSendDialogCommon.SortDirection.
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            CDtFaxSendDialogCommon.SortDirection(m_addressListView, headerClicked);
        }



        private void recipientListViewColumnClickHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            CDtFaxSendDialogCommon.SortDirection(m_recipientListView, headerClicked);
        }



        private void listViewItemKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e != null)
            {
                // Delete on a row acts like the Delete button, removing every selected recipient.
                if (e.Key == Key.Delete)
                {
                    deleteButtonClickHandler(sender, e);
                }
            }
        }



        private void prefixNumberCheckBoxCheckedHandler(object sender, RoutedEventArgs e)
        {
            // The prefix label and box are enabled only while the check box is checked; unchecked
            // and indeterminate both disable them.
            if (m_prefixNumberCheckBox.IsChecked.HasValue && m_prefixNumberCheckBox.IsChecked.Value)
            {
                m_prefixNumberLabel.IsEnabled = true;
                m_prefixNumberBox.IsEnabled = true;
            }
            else
            {
                m_prefixNumberLabel.IsEnabled = false;
                m_prefixNumberBox.IsEnabled = false;
            }
        }



        private void windowContentRenderedEventHandler(object sender, EventArgs e)
        {
            string targetFunctionName = CDtFaxSendSetDialog.CLASS_NAME + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(targetFunctionName);
                // Nothing is initialized if the window is not visible when its content is first
                // rendered.
                if (!this.IsVisible)
                {
                    return;
                }
                // Marks the search that initialize may start, through the combo selection and
                // search box, as the first one.
                m_isFirstSearch = true;
                // initialize loads m_outputFaxSendInfo and creates m_recipientList; everything
                // below depends on both.
                initialize();

                // A JobName set by the caller before ShowDialog appears in the box here, after
                // construction.
                m_jobNameBox.Text = m_jobName;

                // Pins the group detail box to its rendered width, so long member lines set later
                // do not resize it.
                m_groupDetailBox.Width = m_groupDetailBox.ActualWidth;

                if (m_defalutRecipientList != null)
                {
                    //返信アドレス付与
                    int maxAddressCount = getMaxRecipientCount();
                    int duplicateAddressCount = 0;
                    List<CDtFaxAddress> doAddressList = new List<CDtFaxAddress>();
                    // Settings mode and default-address use make IsDuplicatedAddress ignore its
                    // fax-number null check; otherwise the check applies.
                    bool ignoreFaxNumberNullCheck = (m_faxSendDialogMode == DtFaxSendDialogMode.Settings || m_useDefaultFaxAddress);
                    foreach (CDtFaxAddress address in m_defalutRecipientList)
                    {
                        // Entries with no fax number, or already in the list, are skipped without
                        // a message.
                        if (string.IsNullOrEmpty(address.FaxNumber) || CDtFaxSendDialogCommon.IsDuplicatedAddress(address, m_recipientList, ignoreFaxNumberNullCheck))
                        {
                            continue;
                        }
                        // Once the list reaches the limit, the message is shown once and the
                        // remaining defaults are dropped.
                        if (m_recipientListView.Items.Count >= maxAddressCount)
                        {
                            string errorCode = "UFX16011";
                        CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0074", new object[]{ maxAddressCount.ToString(Thread.CurrentThread.CurrentCulture), errorCode });
                        CDtMessageBoxHelper.ShowMessageBox(this, data);
                            break;
                        }
                        // Example: an entry with number "12345" and no name is shown as "12345".
                        // The caller's object is changed and added directly, not cloned.
                        if (string.IsNullOrEmpty(address.FaxSendToName))
                        {
                            address.FaxSendToName = address.FaxNumber;
                        }
                        // With a preset or default-address use, entries whose mode the device does
                        // not enable are counted and skipped; otherwise every entry is kept, and
                        // when the device's mode value is 0 or less its mode and dial type are
                        // reset to 0.
                        if (IsPresetExists || m_useDefaultFaxAddress)
                        {
                            //プリセット存在チェック
                            if (isEnabledCommunicationMode(address.CommunicationMode))
                            {
                                //何も変更しない
                            }
                            else
                            {
                                duplicateAddressCount++;
                                continue;
                            }
                        }
                        else
                        {
                            if (m_outputFaxSendInfo.CommunicationMode <= 0)
                            {
                                address.CommunicationMode = 0;
                                address.DialNumberType = 0;
                            }
                        }
                        m_recipientList.Add(address);
                        CDtFaxSendDialogCommon.RefreshListView(m_recipientListView);
                        doAddressList.Add(address);
                    }
                    if (doAddressList.Count > 0)
                    {
                        //選択一時停止
                        m_recipientListView.SelectionChanged -= recipientListSelectionChangedHandler;
                        for (int i = 0; i < doAddressList.Count; i++)
                        {
                            var doAddress = doAddressList[i];

                            if (i == (doAddressList.Count - 1))
                            {
                                //選択再開
                                m_recipientListView.SelectionChanged += recipientListSelectionChangedHandler;
                            }
                            m_recipientListView.SelectedItems.Add(doAddress);
                        }
                        m_recipientListView.ScrollIntoView(doAddressList[doAddressList.Count - 1]);
                    }
                    // The count here covers only mode-rejected entries and is reported against the
                    // total number of defaults, including those skipped without a message.
                    if (duplicateAddressCount != 0)
                    {
                        string errorCode = "UFX16904";
                        CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0149", new object[]{ m_defalutRecipientList.Count, duplicateAddressCount, errorCode });
                        CDtMessageBoxHelper.ShowMessageBox(this, data);
                    }
                }
                if (ContentRenderedEventAction != null)
                {
                    ContentRenderedEventAction(this);
                }
            }
            catch (CDtFaxSendSetException excpt)
            {
                if (string.IsNullOrEmpty(excpt.ErrorCode))
                {
                    // An initialization failure is stored for ShowDialog, shown, and the window is
                    // closed.
                    excpt.ErrorCode = "UFX16032";
                    excpt.ErrorMessageData = CDtMessageBoxHelper.GetMessageData("MG_OTB_0043", new object[]{ excpt.ErrorCode });
                }
                m_throwException = excpt;
                CDtMessageBoxHelper.ShowMessageBox(this, excpt.ErrorMessageData);
                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(targetFunctionName);
            }
        }

        /// <summary>
        /// ウインドウのSourceInitializedイベントハンドラです。
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void windowSourceInitializedEventHandler(object sender, EventArgs e)
        {
            // Disabling the minimize button needs the window handle, which exists from
            // SourceInitialized onward.
            CDtFaxSendDialogCommon.DisableMinimizeButton(this);
        }



        private void windowClosedEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // finish errors of type CDtFaxSendSetException are swallowed so closing always
                // completes.
                finish();
            }
            catch (CDtFaxSendSetException)
            {
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ダイアログを起動する関数
        /// </summary>
        /// <returns></returns>
        public Nullable<bool> ShowDialog()
        {
            // Hides Window.ShowDialog rather than overriding it, so a call through a Window
            // reference skips the common property setup and the rethrow below.
            Nullable<bool> dialogResult = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtFaxSendDialogCommon.SetBrowserDialogCommonProperty(this, this.Owner);
                dialogResult = base.ShowDialog();
                // Throws the failure stored by the OK or render handler, after the window has
                // closed.
                if (m_throwException != null)
                {
                    throw m_throwException;
                }
                return this.DialogResult;
            }
            finally
            {
                CDtDefines.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", this.DialogResult);
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "dialogResult[{0}]", dialogResult);
            }
        }

        /// <summary>
        /// DevModeポインタ取得
        /// </summary>
        /// <returns>DevModeポインタ</returns>
        public IntPtr GetDevMode()
        {
            // Returns IntPtr.Zero after Dispose has released the manager.
            if (m_outputFaxSendManager == null)
            {
                return IntPtr.Zero;
            }
            return m_outputFaxSendManager.DevMode;
        }

        /// <summary>
        /// DevModeポインタ取得
        /// </summary>
        /// <returns>DevModeポインタ</returns>
        public string GetDevModeFilePath()
        {
            // Null until OK has created the DEVMODE file.
            return (m_devModeFilePath);
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        /// <param name="i_isFaxDataDelete">Faxデータ削除可否</param>
        public void ShutDown(bool i_isFaxDataDelete)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Errors deleting the DEVMODE file are logged and do not stop the fax data cleanup
                // that follows.
                if (File.Exists(m_devModeFilePath))
                {
                    try
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Low, "DeleteFile:{0} at {1}", m_devModeFilePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                        File.Delete(m_devModeFilePath);
                    }
                    catch (IOException excpt)
                    {
                        CDtDefines.Logger.LogErrorException(excpt);
                    }
                    catch (UnauthorizedAccessException excpt)
                    {
                        CDtDefines.Logger.LogErrorException(excpt);
                    }
                    catch (NotSupportedException excpt)
                    {
                        CDtDefines.Logger.LogErrorException(excpt);
                    }
                }

                try
                {
                    // The argument decides whether the fax data itself is deleted;
                    // CDtFaxSendSetException failures are ignored.
                    m_outputFaxSendManager.DeleteFaxDataFile(i_isFaxDataDelete);
                }
                catch (CDtFaxSendSetException)
                {
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択したFax送信宛先情報リストを取得する
        /// </summary>
        /// <returns>Fax宛先リスト</returns>
        public IList<CDtFaxAddress> GetFaxAddress()
        {
            // Returns a new list in the recipient view's current, possibly sorted, display order;
            // it is empty when the view does not exist.
            IList<CDtFaxAddress> faxAddressList = new List<CDtFaxAddress>();

            if (m_recipientListView != null)
            {
                foreach (var item in m_recipientListView.Items)
                {
                    faxAddressList.Add(item as CDtFaxAddress);
                }
            }

            return faxAddressList;
        }

        #region lightFAX使用条件
        /// <summary>
        /// 文書名一致検索処理を無視する
        /// </summary>
        public void IgnoreDocumentNameMatching()
        {
            string targetFunctionName = CDtFaxSendSetDialog.CLASS_NAME + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name);
            try
            {
                CDtDefines.Logger.LogFunctionStart(targetFunctionName);
                if (m_faxCooperationManager != null)
                {
                    // Takes effect for later reads of the flag, such as initialize at first
                    // render.
                    m_faxCooperationManager.IsDocumentNameMatching = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(targetFunctionName);
            }
        }
        #endregion

        #region DisposeObject
        public void Dispose()
        {
            // Releases the shared manager and both workers under the lock the worker code also
            // takes, and nulls each field so a second call does nothing.
            lock (this)
            {
                if (m_outputFaxSendManager != null)
                {
                    m_outputFaxSendManager.Dispose();
                    m_outputFaxSendManager = null;
                }

                if (m_searchWorker != null)
                {
                    m_searchWorker.Dispose();
                    m_searchWorker = null;
                }

                if (m_getAddressBookWorker != null)
                {
                    m_getAddressBookWorker.Dispose();
                    m_getAddressBookWorker = null;
                }
            }
        }
        #endregion
        #endregion


        #region private
        private void initialize()
        {               
            CDtDeviceSettingXmlDocument.Initialize();
            // PresetInfo is read from the field before the field is overwritten with the returned
            // send info.
            m_outputFaxSendInfo = m_outputFaxSendManager.GetFaxSendInfo(m_deviceName, PresetInfo, this);
            // OK stays disabled until a selection change calls setAllButtonEnabled.
            m_okButton.IsEnabled = false;

            #region setting image
            try
            {
                // A failure loading the arrow image raised as CDtFaxSendSetException is ignored.
                m_arrowImage.Source = CDtFaxSendDialogCommon.CreateBitmapImage(CDtFaxSendDialogCommon.IMAGE_DATA_FOLDER_PATH + ARROW_IMAGE_FILE);
            }
            catch (CDtFaxSendSetException)
            {
            }
            #endregion

            // The new collection is bound before the render handler adds default recipients.
            m_recipientList = new Collection<CDtFaxAddress>();
            m_recipientListView.ItemsSource = m_recipientList;
            
            //List View Sort
            CDtFaxSendDialogCommon.InitializeListViewSort(m_addressListView, this.Resources);
            CDtFaxSendDialogCommon.InitializeListViewSort(m_recipientListView, this.Resources);

            //Context Menu
            CDtFaxSendSetDialogData dataContext = this.DataContext as CDtFaxSendSetDialogData;
            if (dataContext != null) {
                dataContext.InitializeSort();
            }

            #region read output bar setting file
            CDtOutputBarXmlDocument outputBarSetting = CDtOutputBarXmlDocument.GetInstance();
            m_isNewButtonEnabled = outputBarSetting.GetBooleanData(DtOutputBarBooleanData.FaxSendDialogAddressAdd);
            #endregion

            m_newButton.IsEnabled = m_isNewButtonEnabled;

            #region set line select box
            // The line box first selects the entry with LineId 0; the preset or per-device choice
            // below may replace it.
            m_lineSelectBox.ItemsSource = m_outputFaxSendInfo.FaxLineInfoList;
            foreach(CDtFaxLineInfo addLineInfo in m_outputFaxSendInfo.FaxLineInfoList)
            {
                if(addLineInfo.LineId == 0)
                {
                    m_lineSelectBox.SelectedItem = addLineInfo;
                    break;
                }
            }
            #endregion

            if (!this.IsValidLicense)
            {
                // Without a licence the device book cannot be chosen.
                m_addressBookComboBox.Items.Remove(m_deviceComboBoxItem);
            }

            m_coverPageButton.IsEnabled = m_outputFaxSendInfo.FaxCoverPage.IsEnabled;

            #region FAX送信処理設定
            m_faxNumberConfirmEnabled = Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common.CDtOutputSystemSettingsManager.FaxNumberConfirmEnabled;
            // Confirmation is turned off when the driver mode is Normal or AllOnly, or when driver
            // and detail modes form the OutputOnly and FaxOnly pair in either order. The detail
            // button is enabled in every case except Normal or AllOnly, where it keeps its markup
            // state.
            if (m_outputFaxSendInfo.DriverFaxConfirmationMode == (Int16)CIwFaxConfirmationType.Normal ||
                    m_outputFaxSendInfo.DriverFaxConfirmationMode == (Int16)CIwFaxConfirmationType.AllOnly)
            {
                m_outputFaxSendInfo.FaxSendDetailSetInfo.FaxConfirmationEnabled = false;
            }
            else if (m_outputFaxSendInfo.DriverFaxConfirmationMode == (Int16)CIwFaxConfirmationType.OutputOnly &&
                    m_outputFaxSendInfo.FaxSendDetailSetInfo.FaxConfirmationMode == (Int16)CIwFaxConfirmationType.FaxOnly)
            {
                m_outputFaxSendInfo.FaxSendDetailSetInfo.FaxConfirmationEnabled = false;
                m_detailSettingButton.IsEnabled = true;
            }
            else if (m_outputFaxSendInfo.DriverFaxConfirmationMode == (Int16)CIwFaxConfirmationType.FaxOnly &&
                    m_outputFaxSendInfo.FaxSendDetailSetInfo.FaxConfirmationMode == (Int16)CIwFaxConfirmationType.OutputOnly)
            {
                m_outputFaxSendInfo.FaxSendDetailSetInfo.FaxConfirmationEnabled = false;
                m_detailSettingButton.IsEnabled = true;
            }
            else
            {
                m_detailSettingButton.IsEnabled = true;
            }
            #endregion

            #region アドレス帳選択
            // The index comes from the preset, or else the manager's last choice. It falls back to
            // 0 when it is larger than the item count or when there is no licence.
            int selectedAddressBookIndex = 0;
            if (IsPresetExists)
            {
                selectedAddressBookIndex = PresetInfo.PresetAddressBookIndex;
            }
            else
            {
                selectedAddressBookIndex = m_outputFaxSendManager.AddressBookLastSelectIndex;
            }
            if (m_addressBookComboBox.Items.Count < selectedAddressBookIndex || !this.IsValidLicense)
            {
                selectedAddressBookIndex = 0;
            }

            m_isShowAddressDialog = false;
            //lightFAX使用条件
            if (m_faxCooperationManager.IsDocumentNameMatching && !IsPresetExists)
            {
                selectedAddressBookIndex = m_faxCooperationManager.TargetAddressBook;
                if (m_faxCooperationManager.TargetAddressBook != (int)FaxAddressBookType.FaxDriver)
                {
                    m_isShowAddressDialog = true;
                }
                // 送信設定情報ファイルが存在した場合はアドレス帳設定を行わない
                if (File.Exists(CDtFaxSendDialogConstants.FAX_SEND_SET_FILE_PATH))
                {
                    m_isShowAddressDialog = false;
                }
            }

            // Assigning the selection raises addressBookComboBoxSelectionChangedHandler, which
            // starts loading that book. Lite always uses the driver book and hides its fetch
            // button.
            if (m_editionType.Equals(EditionType.Lite))
            {
                m_addressBookComboBox.SelectedItem = m_driverComboBoxItem;
                m_driverButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                m_addressBookComboBox.SelectedIndex = selectedAddressBookIndex;
            }
            #endregion

            // A non-empty prefix from the preset, or else from the send info, checks the prefix
            // box and fills it.
            string prefixNumberText = IsPresetExists ? PresetInfo.PresetPrefixNumber : m_outputFaxSendInfo.PrefixNumber;
            if (!string.IsNullOrEmpty(prefixNumberText))
            {
                m_prefixNumberCheckBox.IsChecked = true;
                m_prefixNumberBox.Text = prefixNumberText;
            }

            Int16 selectedLineId = 0;
            // The preset's line is used only when its printer name equals this device, compared
            // ordinally; otherwise the line stored for this device is used, or 0.
            if (IsPresetExists && m_deviceName.Equals(PresetInfo.PresetLineSelection.Key, StringComparison.Ordinal))
            {
                //プリセット存在判定
                selectedLineId = PresetInfo.PresetLineSelection.Value;
            }
            else if (m_outputFaxSendInfo.SelectedLineTable.ContainsKey(m_deviceName))
            {
                // プリセットのプリンタ名と選択ドライバ名が異なる場合は、
                // 従来の回線を使用する
                selectedLineId = m_outputFaxSendInfo.SelectedLineTable[m_deviceName];
            }
            // If no line has the chosen id, the LineId 0 entry selected earlier remains.
            foreach (var addLineInfo in m_outputFaxSendInfo.FaxLineInfoList)
            {
                if (addLineInfo.LineId == selectedLineId)
                {
                    m_lineSelectBox.SelectedItem = addLineInfo;
                    break;
                }
            }

            if (IsPresetExists)
            {
                //挿入印刷不可?１
                if (PresetInfo.ContainsUnsettableCoverPageInfo && m_coverPageButton.IsEnabled)
                {
                    string errorCode = "UFX16901";
                    CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_FHL_0019", new object[]{ errorCode });
                    CDtMessageBoxHelper.ShowMessageBox(this, messageData);
                }

                //[F]コードが無効になってる?２
                if (PresetInfo.ContainsOriginalFCodeEnabled)
                {
                    string errorCode = "UFX16902";
                    CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_FHL_0020", new object[]{ errorCode });
                    CDtMessageBoxHelper.ShowMessageBox(this, messageData);
                }

                // A preset cover page is kept only if the device supports cover pages and knows
                // the template name. Otherwise a message is shown, and the preset switches to no
                // cover page with an empty template. A no-print preset clears the selected
                // template.
                if (PresetInfo.PresetCoverPageInfo.CoverPageMode != (Int16)CIwFaxCoverPageControlCommand.E_NoPrint)
                {
                    if (m_coverPageButton.IsEnabled)
                    {
                        if (m_outputFaxSendInfo.FaxCoverPage.ContainsCoverPageTemplateName(PresetInfo.PresetCoverPageInfo.TemplateName))
                        {
                            m_outputFaxSendInfo.FaxCoverPage.SelectedTemplate = PresetInfo.PresetCoverPageInfo.TemplateName;
                        }
                        else
                        {
                            //テンプレートが存在しない場合文言を表示し、印刷無しに設定する
                            string errorCode = "UFX16903";
                            CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_FHL_0038", new object[] {PresetInfo.PresetCoverPageInfo.TemplateName,errorCode });
                            CDtMessageBoxHelper.ShowMessageBox(this, messageData);
                            PresetInfo.PresetCoverPageInfo.CoverPageMode = (Int16)CIwFaxCoverPageControlCommand.E_NoPrint;
                            PresetInfo.PresetCoverPageInfo.TemplateName = String.Empty;
                            m_outputFaxSendInfo.FaxCoverPage.SelectedTemplate = String.Empty;
                        }
                    }
                    else
                    {
                        //ドライバ印刷不可なら文言を表示し、印刷なしに設定する。
                        //ダイアログは表示しない
                        string errorCode = "UFX16905";
                        CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_FHL_0053", new object[]{ errorCode });
                        CDtMessageBoxHelper.ShowMessageBox(this, messageData);
                        PresetInfo.PresetCoverPageInfo.CoverPageMode = (Int16)CIwFaxCoverPageControlCommand.E_NoPrint;
                        PresetInfo.PresetCoverPageInfo.TemplateName = String.Empty;
                        m_outputFaxSendInfo.FaxCoverPage.SelectedTemplate = String.Empty;
                    }
                }
                else
                {
                    m_outputFaxSendInfo.FaxCoverPage.SelectedTemplate = String.Empty;
                }
            }
            // Focus starts in the address list.
            m_addressListView.Focus();
        }



        private void addListViewColumn(bool i_isSendInfoPreset)
        {
            try
            {
                // Reading columns are added only when document-name matching is on, the user
                // changed the document name and no preset is used; both are inserted at position 1
                // with width 110.
                if (m_faxCooperationManager != null && m_faxCooperationManager.IsDocumentNameMatching && m_faxCooperationManager.IsDocumentNameUserChanged && !i_isSendInfoPreset)
                {
                    GridView addressGridView = m_addressListView.View as GridView;
                    m_addressNameReadColumnHeader = new GridViewColumnHeader();
                    m_addressNameReadColumnHeader.Tag = "DisplayNameRead";
                    m_addressNameReadColumnHeader.Content = Application.Current.Resources["GL_OTB_0010_0049"] as string;
                    m_addressNameReadGredViewColumn = new GridViewColumn();
                    m_addressNameReadGredViewColumn.Width = 110;
                    m_addressNameReadGredViewColumn.CellTemplate = this.Resources["NameReadTemplate"] as DataTemplate;
                    m_addressNameReadGredViewColumn.HeaderTemplate = this.Resources["HeaderTemplateDefault"] as DataTemplate;
                    m_addressNameReadGredViewColumn.HeaderContainerStyle = this.Resources["myHeaderStyle"] as Style;
                    m_addressNameReadGredViewColumn.Header = m_addressNameReadColumnHeader;
                    addressGridView.Columns.Insert(1, m_addressNameReadGredViewColumn);

                    GridView recipientGridView = m_recipientListView.View as GridView;
                    m_recipientNameReadColumnHeader = new GridViewColumnHeader();
                    m_recipientNameReadColumnHeader.Tag = "DisplayNameRead";
                    m_recipientNameReadColumnHeader.Content = Application.Current.Resources["GL_OTB_0010_0050"] as string;
                    m_recipientNameReadGredViewColumn = new GridViewColumn();
                    m_recipientNameReadGredViewColumn.Width = 110;
                    m_recipientNameReadGredViewColumn.CellTemplate = this.Resources["NameReadTemplate"] as DataTemplate;
                    m_recipientNameReadGredViewColumn.HeaderTemplate = this.Resources["HeaderTemplateDefault"] as DataTemplate;
                    m_recipientNameReadGredViewColumn.HeaderContainerStyle = this.Resources["myHeaderStyle"] as Style;
                    m_recipientNameReadGredViewColumn.Header = m_recipientNameReadColumnHeader;
                    recipientGridView.Columns.Insert(1, m_recipientNameReadGredViewColumn);
                }
            }
            catch (ArgumentException exception)
            {
                // An ArgumentException from building the columns is only logged, and the lists
                // keep their markup columns.
                CDtDefines.Logger.LogErrorException(exception);
            }
        }



        private void setInitialWindowSize()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Creates the window data object, makes it the DataContext, and applies the stored
                // window size.
                CDtFaxSendSetDialogData data = new CDtFaxSendSetDialogData(this);
                this.DataContext = data;
                data.LoadWindowSettingFileWindowSize();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private void setInitialWindowData()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Loads the remaining stored window settings into the data object from
                // setInitialWindowSize; nothing happens if DataContext is not that type.
                CDtFaxSendSetDialogData data = this.DataContext as CDtFaxSendSetDialogData;
                if (data != null)
                {
                    data.LoadWindowSettingFile();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private CDtFaxResultData.DtResultType setFaxSendInfo()
        {
            // Checks recipients in display order and stops at the first failure with a message,
            // selecting and focusing the row, and returns Failure. On success it builds the
            // recipient and destination data, stores the line choice and writes the files. An
            // empty list throws, and other exception types are logged and wrapped with a generic
            // code.
            try
            {
                if (m_recipientListView.Items.Count > 0)
                {
                    CIwFaxRecipient faxSender = new CIwFaxRecipient();
                    IList<CDtFaxDestinationInfo> destinationList = new Collection<CDtFaxDestinationInfo>();
                    // One timestamp is shared by every destination of this send.
                    DateTime faxSendTime = DateTime.Now;

                    bool specifyDigitWarning = false;

                    // The prefix is saved only when the box is checked and passes the 5-byte
                    // check; unchecked or indeterminate clears it.
                    if (m_prefixNumberCheckBox.IsChecked.HasValue)
                    {
                        if (m_prefixNumberCheckBox.IsChecked.Value)
                        {
                            if (CDtFaxSendDialogCommon.IsByteCountOver(m_prefixNumberBox.Text, 5))
                            {
                                string errorCode = "UFX16028";
                                CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0158", new object[]{ errorCode });
                                CDtMessageBoxHelper.ShowMessageBox(this, data);
                                m_prefixNumberBox.Focus();
                                return CDtFaxResultData.DtResultType.Failure;
                            }
                            m_outputFaxSendInfo.PrefixNumber = m_prefixNumberBox.Text;
                        }
                        else
                        {
                            m_outputFaxSendInfo.PrefixNumber = null;
                        }
                    }
                    else
                    {
                        m_outputFaxSendInfo.PrefixNumber = null;
                    }

                    foreach (CDtFaxAddress address in m_recipientListView.Items)
                    {
                        // Names over 85 bytes fail.
                        if (CDtFaxSendDialogCommon.IsByteCountOver(address.FaxSendToName, 85))
                        {
                            string errorCode = "UFX16008";
                            CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0077", new object[] { errorCode });
                            CDtMessageBoxHelper.ShowMessageBox(this, data);
                            m_recipientListView.SelectedItem = address;
                            m_recipientListView.ScrollIntoView(address);
                            m_recipientListView.Focus();
                            return CDtFaxResultData.DtResultType.Failure;
                        }

                        // Without ISDN sub addresses the value is cleared; with them, null becomes
                        // empty and the characters must pass IsValueOfNumberAndSymbolAndSpace with
                        // false.
                        if (!m_outputFaxSendInfo.ISDNSubAddressEnabled)
                        {
                            // These normalisations are written into the recipient objects and stay
                            // even if a later check fails.
                            address.ISDNSubAddress = string.Empty;
                        }
                        else
                        {
                            if (address.ISDNSubAddress == null)
                            {
                                address.ISDNSubAddress = string.Empty;
                            }
                            if (!CDtFaxSendDialogCommon.IsValueOfNumberAndSymbolAndSpace(address.ISDNSubAddress, false))
                            {
                                string errorCode = "UFX16026";
                                CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0142", new object[] { errorCode });
                                CDtMessageBoxHelper.ShowMessageBox(this, data);
                                m_recipientListView.SelectedItem = address;
                                m_recipientListView.ScrollIntoView(address);
                                m_recipientListView.Focus();
                                return CDtFaxResultData.DtResultType.Failure;
                            }
                        }

                        // Int16.MinValue in mode or dial type marks an unset value and fails.
                        if (address.CommunicationMode == Int16.MinValue || address.DialNumberType == Int16.MinValue)
                        {
                            string errorCode = "UFX16027";
                            CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0148", new object[] { errorCode });
                            CDtMessageBoxHelper.ShowMessageBox(this, data);
                            m_recipientListView.SelectedItem = address;
                            m_recipientListView.ScrollIntoView(address);
                            m_recipientListView.Focus();
                            return CDtFaxResultData.DtResultType.Failure;
                        }
                        // Three numbers are tracked: the one sent as fax number, the raw number,
                        // and the display number. Each starts as the raw number, or empty when it
                        // is null, and with an empty number neither branch below runs.
                        string resultFaxNumber = string.Empty;
                        string faxNumber = string.Empty;
                        string displayFaxNumber = string.Empty;
                        if (address.FaxNumber != null)
                        {
                            resultFaxNumber = address.FaxNumber;
                            faxNumber = address.FaxNumber;
                            displayFaxNumber = address.FaxNumber;
                        }
                        if (!string.IsNullOrEmpty(address.FaxNumber))
                        {
                            //低速回線
                            if (address.CommunicationMode == 0)
                            {
                            
                                // Mode 0 sends through resultFaxNumber with an empty display
                                // number. Example: prefix "9", number "12345", no sub address:
                                // "912345" is checked against 45 bytes and its replaced form
                                // against 38, then reset to "12345"; the prefix stays in
                                // PrefixNumber.
                                displayFaxNumber = string.Empty;
                                if (!string.IsNullOrEmpty(m_outputFaxSendInfo.PrefixNumber))
                                {
                                    resultFaxNumber = m_outputFaxSendInfo.PrefixNumber + resultFaxNumber;
                                }
                                //ISDNサブアドレスがNULLでなければ、低速回線時はワールドワイドの番号を結合し桁数チェックを行う
                                if(string.IsNullOrEmpty(address.ISDNSubAddress)){
                                    bool bytecountCheck_sum = CDtFaxSendDialogCommon.IsByteCountOver(resultFaxNumber, 45);
                                    bool bytecountCheck_fax = CDtFaxSendDialogCommon.IsByteCountOver(CDtFaxSendDialogCommon.ReplaceFaxNumber(resultFaxNumber), 38);

                                    bool bytecountCheck;

                                    bytecountCheck = bytecountCheck_sum || bytecountCheck_fax;

                                    if (bytecountCheck)
                                    {
                                        string errorCode = "UFX16009";
                                        CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0078", new object[] { errorCode });
                                        CDtMessageBoxHelper.ShowMessageBox(this, data);
                                        m_recipientListView.SelectedItem = address;
                                        m_recipientListView.ScrollIntoView(address);
                                        m_recipientListView.Focus();
                                        return CDtFaxResultData.DtResultType.Failure;
                                    }
                                }else{
                                    // With a sub address appended, the limits drop to 44 and 37
                                    // bytes.
                                    resultFaxNumber += address.ISDNSubAddress;

                                    bool bytecountCheck_sum = CDtFaxSendDialogCommon.IsByteCountOver(resultFaxNumber, 44);
                                    bool bytecountCheck_fax = CDtFaxSendDialogCommon.IsByteCountOver(CDtFaxSendDialogCommon.ReplaceFaxNumber(resultFaxNumber), 37);

                                    bool bytecountCheck;

                                    bytecountCheck = bytecountCheck_sum || bytecountCheck_fax;

                                    if (bytecountCheck)
                                    {
                                        string errorCode = "UFX16020";
                                        CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0143", new object[] { errorCode });
                                        CDtMessageBoxHelper.ShowMessageBox(this, data);
                                        m_recipientListView.SelectedItem = address;
                                        m_recipientListView.ScrollIntoView(address);
                                        m_recipientListView.Focus();
                                        return CDtFaxResultData.DtResultType.Failure;
                                    }
                                }

                                if (!CDtFaxSendDialogCommon.IsValueOfAscII(resultFaxNumber))
                                {
                                    string errorCode = "UFX16012";
                                    CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0051", new object[] { errorCode });
                                    CDtMessageBoxHelper.ShowMessageBox(this, data);
                                    m_recipientListView.SelectedItem = address;
                                    m_recipientListView.ScrollIntoView(address);
                                    m_recipientListView.Focus();
                                    return CDtFaxResultData.DtResultType.Failure;
                                }
                                // The prefixed value served only for the checks; the raw number is
                                // what is sent.
                                resultFaxNumber = faxNumber;
                            }
                            else
                            {
                                // Other modes send through displayFaxNumber with an empty fax
                                // number. Example: PSTN, prefix "9", number "12345": "912345" is
                                // checked against 120 bytes and ASCII, then reset to "12345".
                                resultFaxNumber = string.Empty;
                                if (address.DialNumberType == (Int16)CIwFaxNetworkType.PSTN && !string.IsNullOrEmpty(m_outputFaxSendInfo.PrefixNumber))
                                {
                                    displayFaxNumber = m_outputFaxSendInfo.PrefixNumber + displayFaxNumber;
                                }

                                bool bytecountCheck = CDtFaxSendDialogCommon.IsByteCountOver(displayFaxNumber, 120);
                                if (bytecountCheck)
                                {
                                    string errorCode = "UFX16024";
                                    CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0144", new object[] { errorCode });
                                    CDtMessageBoxHelper.ShowMessageBox(this, data);
                                    m_recipientListView.SelectedItem = address;
                                    m_recipientListView.ScrollIntoView(address);
                                    m_recipientListView.Focus();
                                    return CDtFaxResultData.DtResultType.Failure;
                                }

                                if (!CDtFaxSendDialogCommon.IsValueOfAscII(displayFaxNumber))
                                {
                                    string errorCode = "UFX16025";
                                    CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0145", new object[] { errorCode });
                                    CDtMessageBoxHelper.ShowMessageBox(this, data);
                                    m_recipientListView.SelectedItem = address;
                                    m_recipientListView.ScrollIntoView(address);
                                    m_recipientListView.Focus();
                                    return CDtFaxResultData.DtResultType.Failure;
                                }
                                displayFaxNumber = faxNumber;
                            }
                        }
                        string companyName = string.Empty;
                        // Null company and department names become empty strings for both the
                        // recipient and the destination.
                        if (address.CompanyName != null)
                        {
                            companyName = address.CompanyName;
                        }
                        string departmentName = string.Empty;
                        if (address.DepartmentName != null)
                        {
                            departmentName = address.DepartmentName;
                        }

                        if (!m_outputFaxSendInfo.FCodeEnabled)
                        {
                            // With F codes disabled, the warning appears at most once per OK; No
                            // returns Failure with focus on the line box. F code and password are
                            // then cleared for every recipient.
                            if (!string.IsNullOrEmpty(address.FCode) && !specifyDigitWarning)
                            {
                                specifyDigitWarning = true;
                                string errorCode = "UFX16017";
                                CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0101", new object[] { errorCode });
                                if (CDtMessageBoxHelper.ShowMessageBox(this, data).MessageResult == DtMessageResult.No)
                                {
                                    m_lineSelectBox.Focus();
                                    return CDtFaxResultData.DtResultType.Failure;
                                }
                            }
                            address.FCode = string.Empty;
                            address.FCodePassword = string.Empty;
                        }
                        else
                        {
                            // F code and password: null becomes empty, a leading space fails, and
                            // the characters must pass IsValueOfNumberAndSymbolAndSpace with true.
                            // The password is emptied when the F code is empty.
                            if (address.FCode == null)
                            {
                                address.FCode = string.Empty;
                            }
                            if (CDtFaxSendDialogCommon.IsValueOfHeadSpace(address.FCode))
                            {
                                string errorCode = "UFX16021";
                                CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0146", new object[] { errorCode });
                                CDtMessageBoxHelper.ShowMessageBox(this, data);
                                m_recipientListView.SelectedItem = address;
                                m_recipientListView.ScrollIntoView(address);
                                m_recipientListView.Focus();
                                return CDtFaxResultData.DtResultType.Failure;
                            }
                            if (!CDtFaxSendDialogCommon.IsValueOfNumberAndSymbolAndSpace(address.FCode, true))
                            {
                                string errorCode = "UFX16018";
                                CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0104", new object[] { errorCode });
                                CDtMessageBoxHelper.ShowMessageBox(this, data);
                                m_recipientListView.SelectedItem = address;
                                m_recipientListView.ScrollIntoView(address);
                                m_recipientListView.Focus();
                                return CDtFaxResultData.DtResultType.Failure;
                            }
                            if (string.IsNullOrEmpty(address.FCode) || address.FCodePassword == null)
                            {
                                address.FCodePassword = string.Empty;
                            }
                            if (CDtFaxSendDialogCommon.IsValueOfHeadSpace(address.FCodePassword))
                            {
                                string errorCode = "UFX16022";
                                CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0146", new object[] { errorCode });
                                CDtMessageBoxHelper.ShowMessageBox(this, data);
                                m_recipientListView.SelectedItem = address;
                                m_recipientListView.ScrollIntoView(address);
                                m_recipientListView.Focus();
                                return CDtFaxResultData.DtResultType.Failure;
                            }
                            if (!CDtFaxSendDialogCommon.IsValueOfNumberAndSymbolAndSpace(address.FCodePassword, true))
                            {
                                string errorCode = "UFX16019";
                                CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0104", new object[] { errorCode });
                                CDtMessageBoxHelper.ShowMessageBox(this, data);
                                m_recipientListView.SelectedItem = address;
                                m_recipientListView.ScrollIntoView(address);
                                m_recipientListView.Focus();
                                return CDtFaxResultData.DtResultType.Failure;
                            }
                        }
                        // Adds this recipient to the send object, with exactly one of the two
                        // numbers non-empty for a numbered entry.
                        faxSender.AddFaxRecipient(address.FaxSendToName, resultFaxNumber, companyName, departmentName, address.FCode, address.FCodePassword, address.ISDNSubAddress, displayFaxNumber, address.CommunicationMode, address.DialNumberType);

                        #region 宛先送信管理機能

                        CDtFaxDestinationInfo destination = new CDtFaxDestinationInfo();
                        destination.DestinationName = address.FaxSendToName;
                        // The destination record keeps whichever of the two numbers was used.
                        if (!string.IsNullOrEmpty(resultFaxNumber))
                        {
                            destination.FaxNumber = resultFaxNumber;
                        }
                        else
                        {
                            destination.FaxNumber = displayFaxNumber;
                        }
                        destination.CompanyName = companyName;
                        destination.DepartmentName = departmentName;
                        destination.PrinterName = m_deviceName;
                        destination.SendTime = faxSendTime;
                        destinationList.Add(destination);
                        #endregion
                    }
                    m_outputFaxSendInfo.FaxRecipient = faxSender;
                    #region プリセット対応
                    //プリセット存在判定
                    CDtFaxLineInfo lineInfo = m_lineSelectBox.SelectedItem as CDtFaxLineInfo;
                    // The line choice goes into the preset, or into the send info table keyed by
                    // device name.
                    if (lineInfo != null)
                    {
                        if (IsPresetExists)
                        {
                            KeyValuePair<string, Int16> preLine = new KeyValuePair<string, Int16>(m_deviceName, lineInfo.LineId);
                            PresetInfo.PresetLineSelection = preLine;
                        }
                        else
                        {
                            if (m_outputFaxSendInfo.SelectedLineTable.ContainsKey(m_deviceName))
                            {
                                m_outputFaxSendInfo.SelectedLineTable[m_deviceName] = lineInfo.LineId;
                            }
                            else
                            {
                                m_outputFaxSendInfo.SelectedLineTable.Add(m_deviceName, lineInfo.LineId);
                            }
                        }
                    }
                    #endregion

                    // A false result means the file step was cancelled; the OK handler then closes
                    // with false.
                    if (!m_outputFaxSendManager.CreateFaxDataFile(this, m_outputFaxSendInfo))
                    {
                        return CDtFaxResultData.DtResultType.Cancel;
                    }
                    // The DEVMODE file is written after the fax data; destination recording errors
                    // only show a message or log.
                    m_devModeFilePath = m_outputFaxSendManager.CreateDevModeFile();
                    setDestination(destinationList);

                    return CDtFaxResultData.DtResultType.Success;
                }
                else
                {
                    string errorCode = "UFX16013";
                    // An empty list raises an exception that the OK handler shows, ending the
                    // dialog with false.
                    throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0043", new object[] { errorCode }), errorCode);
                }
            }
            catch (CDtFaxSendSetException)
            {
                // Exceptions already of this type pass through unchanged; others are wrapped
                // below.
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                string errorCode = "UFX16001";
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0043", new object[]{ errorCode }), exception, errorCode);
            }
        }



        private void finish()
        {
            try
            {
                lock (this)
                {
                    // Stops the shared manager's CCD SDK and clears it under the lock used by
                    // Dispose and the workers. Other exception types are logged and rethrown as
                    // CDtFaxSendSetException.
                    m_outputFaxSendManager.StopCCDSDK();
                    m_outputFaxSendManager.Clear();
                }
                CDtFaxSendDialogCommon.ShutdownListViewSort(m_addressListView);
                CDtFaxSendDialogCommon.ShutdownListViewSort(m_recipientListView);
            }
            catch (CDtFaxSendSetException)
            {
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                string moduleId = "UFX";
                int returenCode = CDtFaxSendSetException.GetReturnCode("16101");
                throw new CDtFaxSendSetException(exception.Message, exception, moduleId, returenCode);
            }
        }



        private IList<CDtFaxAddress> getAddListIncludeGroupAddress()
        {
            // Expands each selected row into addable entries. Record groups expand recursively,
            // member groups one level, and plain entries are kept; entries with no fax number are
            // dropped.
            IList<CDtFaxAddress> addList = new Collection<CDtFaxAddress>();
            IList<CDtFaxAddress> allAddressList = getFaxAddressList(m_currentAddressBookType);
            // Shared across all selected rows, so a group already expanded through another
            // selected group is not expanded again.
            IList<uint> checkedRecordIdList = new Collection<uint>();  // 既にチェック済みのグループアドレスの RecordID（再帰呼出時に使う）

            foreach (CDtFaxAddress address in m_addressListView.SelectedItems)
            {
                if (address.GetGroupRecordCount() != 0)     // 宛先グループの場合
                {
                    if (!checkedRecordIdList.Contains(address.RecordId))            // 相互参照回避のため、既にチェック済みの場合はスキップ
                    {
                        checkedRecordIdList.Add(address.RecordId);                  // 初チェックの場合は、チェック済みリストに追加

                        IList<CDtFaxAddress> groupRecordList = getGroupRecordAddressList(address, allAddressList, checkedRecordIdList, true);
                        foreach (CDtFaxAddress groupRecord in groupRecordList)
                        {
                            if (!string.IsNullOrEmpty(groupRecord.FaxNumber))
                            {
                                // When an equal entry is already in the list, a clone is added, so
                                // the list never holds the same object twice.
                                if (addList.Contains(groupRecord))
                                {
                                    addList.Add(groupRecord.Clone() as CDtFaxAddress);
                                }
                                else
                                {
                                    addList.Add(groupRecord);
                                }
                            }
                        }
                    }
                }
                else if (address.GetGroupMemberCount() != 0)        // グループアドレスリストの場合
                {
                    IList<CDtFaxAddress> groupMemberList = getGroupMemberAddressList(address, allAddressList);
                    foreach (CDtFaxAddress groupMember in groupMemberList)
                    {
                        if (addList.Contains(groupMember))
                        {
                            addList.Add(groupMember.Clone() as CDtFaxAddress);
                        }
                        else
                        {
                            addList.Add(groupMember);
                        }
                    }
                }
                else     // 一般アドレスの場合
                {
                    if (!string.IsNullOrEmpty(address.FaxNumber))
                    {
                        if (addList.Contains(address))
                        {
                            addList.Add(address.Clone() as CDtFaxAddress);
                        }
                        else
                        {
                            addList.Add(address);
                        }
                    }
                }
            }

            return addList;
        }




        private IList<CDtFaxAddress> getGroupRecordAddressList(CDtFaxAddress groupAddress, IList<CDtFaxAddress> allAddressList, IList<uint> checkedRecordIdList, bool isRecursive)
        {
            // For each record id in the group, every address with that id is included, not just
            // the first. Nested groups are expanded only when isRecursive is true and their id is
            // unchecked; an already checked nested group adds nothing. Example: if A holds B and B
            // holds A, expanding A adds B's other members and stops at A.
            IList<CDtFaxAddress> recordAddressList = new Collection<CDtFaxAddress>();

            foreach (DT_GROUP_RECORD groupRecord in groupAddress.GetGroupRecord())
            {
                foreach (CDtFaxAddress address in allAddressList)
                {
                    if (address.RecordId == groupRecord.recordId)
                    {
                        // With isRecursive false, a nested group goes to the else branch as a
                        // plain entry, so checkedRecordIdList is not read and may be null.
                        if (address.GetGroupRecordCount() != 0 && isRecursive)
                        {
                            if (!checkedRecordIdList.Contains(address.RecordId))        // 相互参照回避のため、既にチェック済みの場合はスキップ
                            {
                                checkedRecordIdList.Add(address.RecordId);              // 初チェックの場合は、チェック済みリストに追加

                                IList<CDtFaxAddress> groupRecordList = getGroupRecordAddressList(address, allAddressList, checkedRecordIdList, isRecursive);
                                foreach (CDtFaxAddress childRecord in groupRecordList)
                                {
                                    if (recordAddressList.Contains(childRecord))
                                    {
                                        recordAddressList.Add(childRecord.Clone() as CDtFaxAddress);
                                    }
                                    else
                                    {
                                        recordAddressList.Add(childRecord);
                                    }
                                }
                            }
                        }
                        else
                        {
                            recordAddressList.Add(address);
                        }
                    }
                }
            }

            return recordAddressList;
        }




        private static IList<CDtFaxAddress> getGroupMemberAddressList(CDtFaxAddress groupAddress, IList<CDtFaxAddress> allAddressList)
        {
            // Matches each member DN against RecordDn, taking only the first match. Members with
            // no fax number are dropped, and nested groups are not expanded.
            IList<CDtFaxAddress> memberAddressList = new Collection<CDtFaxAddress>();

            foreach (string memberDn in groupAddress.GetGroupMember())
            {
                foreach (CDtFaxAddress address in allAddressList)
                {
                    if (memberDn == address.RecordDn)
                    {
                        if (string.IsNullOrEmpty(address.FaxNumber))
                        {
                            break;
                        }
                        if (memberAddressList.Contains(address))
                        {
                            memberAddressList.Add(address.Clone() as CDtFaxAddress);
                            break;
                        }
                        memberAddressList.Add(address);
                        break;
                    }
                }
            }
            return memberAddressList;
        }



        private int getMaxRecipientCount()
        {
            // The limit depends on the current cover page mode, so it can change after the cover
            // page dialog.
            CDtFaxCoverPageInfo coverPageInfo = m_outputFaxSendInfo.FaxCoverPage.GetFaxCoverPageInfo();
            return m_outputFaxSendManager.GetMaxSendAddressCount(coverPageInfo.CoverPageMode);
		}



        private void updateAddressList(FaxAddressBookType addressBookType, bool doSort)
        {
            // Does nothing before initialize has run, when the send info is still null.
            if (m_addressListView == null)
            {
                return;
            }
            if (m_outputFaxSendInfo == null)
            {
                return;
            }
            IList<CDtFaxAddress> faxAddressList = getFaxAddressList(addressBookType);
            // A null list, meaning the book is still loading, empties the view; the load's
            // completion calls this method again.
            if (!m_faxCooperationManager.IsDocumentNameMatching || !m_isShowAddressDialog)
            {
                if (faxAddressList == null)
                {
                    m_addressListView.ItemsSource = null;
                }
                else
                {
                    m_addressListView.ItemsSource = faxAddressList;
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Low, "m_currentAddressBookType={0}", m_currentAddressBookType);
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Low, "Address Book Displayed : faxAddressList.Count={0}", faxAddressList.Count);
                    if (doSort)
                    {
                        CDtFaxSendDialogCommon.UpdateSort(m_addressListView);
                    }
                    if (m_addressListView.Items.Count > 0) {
                        m_addressListView.ScrollIntoView(m_addressListView.Items[0]);
                    }
                }
            }
            // Leaves search mode and disables Clear.
            if (m_searchState)
            {
                m_searchState = false;
                m_clearButton.IsEnabled = false;
            }
            // Setting the search box text raises TextChanged, which searches when the trimmed text
            // differs from the last one. The job-name word starts the first document-name search;
            // otherwise the box is cleared, which restores the full list.
            if (m_faxCooperationManager.IsDocumentNameMatching && m_isShowAddressDialog && !IsPresetExists)
            {
                m_isShowAddressDialog = false;
                string searchWord = m_faxCooperationManager.parseRegex(this.JobName);
                if (string.IsNullOrEmpty(searchWord))
                {
                    m_isFirstSearch = false;
                }
                m_searchWordBox.Text = searchWord;
            }
            else
            {
                m_searchWordBox.Text = string.Empty;
            }
        }



        private IList<CDtFaxAddress> getFaxAddressList(FaxAddressBookType addressBookType)
        {
            // Returns the cached book's records, or null while the book is not cached.
            CDtFaxAddressBook foundFaxAddressBook = m_outputFaxSendInfo.GetFaxAddressBook(addressBookType);
            if (foundFaxAddressBook == null)
            {
                // For document-name matching, a device or ABK book is fetched directly. The flag
                // is cleared during the fetch so its nested list update shows the book, then set
                // back so the caller runs the job-name search. The local value is still null, so
                // null is returned.
                if(m_faxCooperationManager.IsDocumentNameMatching && m_isShowAddressDialog && !IsPresetExists)
                {
                    m_isShowAddressDialog = false;
                    if(addressBookType == FaxAddressBookType.FaxDevice)
                    {
                        getDeviceAddress();
                    }
                    else if(addressBookType == FaxAddressBookType.FaxAbkFile)
                    {
                        getAbkFileAddress();
                    }
                    m_isShowAddressDialog = true;
                }
                else
                {
                    try
                    {
                        // Pumps UI events until any previous load ends, then starts a new one and
                        // returns null with the wait cursor on.
                        while (m_getAddressBookWorker != null && m_getAddressBookWorker.IsBusy)
                        {
                            CDtFaxSendDialogCommon.DoEvents();
                        }
                        lock (this)
                        {
                            m_getAddressBookWorker = new BackgroundWorker();
                            m_getAddressBookWorker.DoWork += getAddressBookDoWorkHandler;
                            m_getAddressBookWorker.RunWorkerCompleted += getAddressBookCompletedHandler;
                            m_getAddressBookWorker.RunWorkerAsync(addressBookType);
                        }
                        this.Cursor = Cursors.Wait;
                    }
                    catch (InvalidOperationException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    return null;
                }
            }
            if (foundFaxAddressBook != null)
            {
                IList<CDtFaxAddress> faxAddressList = foundFaxAddressBook.GetFaxAddressRecord();
                foreach (CDtFaxAddress faxAddress in faxAddressList)
                {
                    // Null numbers become empty and unnamed entries take their number as name,
                    // changing the cached records.
                    if (faxAddress.FaxNumber == null)
                    {
                        faxAddress.FaxNumber = string.Empty;
                    }
                    if (string.IsNullOrEmpty(faxAddress.FaxSendToName))
                    {
                        faxAddress.FaxSendToName = faxAddress.FaxNumber;
                    }
                }
                return faxAddressList;
            }
            return null;
        }



        private void getAddressBookDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread with the book type as argument.
            FaxAddressBookType addressBookType = (FaxAddressBookType)e.Argument;

            CDtFaxResultData resultData = new CDtFaxResultData();
            resultData.DetailData = addressBookType;

            CDtFaxAddressBook faxAddressBook = m_outputFaxSendInfo.GetFaxAddressBook(addressBookType);
            // A book cached in the meantime is reported as success without loading again.
            if (faxAddressBook != null)
            {
                CDtDefines.Logger.LogWarning("AddressBook is already created. Type={0}", addressBookType);
                resultData.Result = CDtFaxResultData.DtResultType.Success;
                e.Result = resultData;
                return;
            }
            try
            {
                lock (this)
                {
                    if (addressBookType == FaxAddressBookType.FaxDriver)
                    {
                        faxAddressBook = m_outputFaxSendManager.CreateFaxDriverAddressBook(this);
                    }
                    else if (addressBookType == FaxAddressBookType.FaxDevice)
                    {
                        faxAddressBook = CDtFaxSendDialogManager.ReadDeviceAbkFile(m_deviceName);
                    }
                    else if (addressBookType == FaxAddressBookType.FaxAbkFile)
                    {
                        if (!string.IsNullOrEmpty(m_outputFaxSendManager.AbkFilePath))
                        {
                            // The ABK file is read on the UI thread through Dispatcher.Invoke, and
                            // only when a path is stored. When the read returns null, the settings
                            // file is saved with the current path and last index.
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                    faxAddressBook = m_outputFaxSendManager.GetFaxAbkFileAddressBook(m_outputFaxSendManager.AbkFilePath, m_outputFaxSendManager.SelectSheetName, this, true);
                            }));

                            if (faxAddressBook == null)
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        CDtFaxSendSetDialogData dataContext = this.DataContext as CDtFaxSendSetDialogData;
                                        if (dataContext != null)
                                        {
                                            dataContext.SaveFaxSendSetDialogSettingFile(m_outputFaxSendInfo, m_outputFaxSendManager.AbkFilePath, m_outputFaxSendManager.AddressBookLastSelectIndex);
                                        }
                                    }
                                    catch (CDtFaxSendSetException dtfaxExp)
                                    {
                                        CDtDefines.Logger.LogErrorException(dtfaxExp);
                                    }
                                }));
                            }
                        }
                    }
                }
                resultData.Result = CDtFaxResultData.DtResultType.Success;
            }
            catch (CDtFaxSendSetException excpt)
            {
                resultData.Result = CDtFaxResultData.DtResultType.Failure;
                resultData.ErrorMessageData = excpt.ErrorMessageData;
            }
            finally
            {
                // A book is always registered, empty if loading failed or returned nothing, so
                // this type is not loaded again by getFaxAddressList.
                if (faxAddressBook == null)
                {
                    faxAddressBook = new CDtFaxAddressBook(addressBookType);
                }
                m_outputFaxSendInfo.AddFaxAddressBook(faxAddressBook);
                e.Result = resultData;
            }
        }



        private void getAddressBookCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtFaxResultData resultData = e.Result as CDtFaxResultData;
                if (resultData != null)
                {
                    if (resultData.Result == CDtFaxResultData.DtResultType.Success)
                    {
                        // Success reloads the list for the loaded type; failure shows the stored
                        // message.
                        updateAddressList((FaxAddressBookType)resultData.DetailData, true);
                    }
                    else if (resultData.Result == CDtFaxResultData.DtResultType.Failure)
                    {
                        CDtMessageBoxHelper.ShowMessageBox(this, resultData.ErrorMessageData);
                    }
                }
            }
            finally
            {
                this.Cursor = null;
                // When exactly one book is cached, that is the first load, and it seeds the search
                // box: from the job name with document-name matching, otherwise from the saved
                // search word.
                if (m_outputFaxSendInfo.FaxAddressBookCount == 1)
                {
                    //lightFAX使用条件
                    if (m_faxCooperationManager.IsDocumentNameMatching && !IsPresetExists)
                    {
                        string searchWord = m_faxCooperationManager.parseRegex(this.JobName);
                        if(string.IsNullOrEmpty(searchWord))
                        {
                            m_isFirstSearch = false;
                        }
                        m_searchWordBox.Text = searchWord;
                    }
                    else if (!string.IsNullOrEmpty(m_outputFaxSendInfo.SearchWord))
                    {
                        m_searchWordBox.Text = m_outputFaxSendInfo.SearchWord;
                    }
                }
                lock (this)
                {
                    m_getAddressBookWorker = null;
                }
            }
        }



        private void setAllButtonEnabled(bool enabled)
        {
            // Disabled turns every button off. Otherwise New follows the output bar setting; Add
            // needs an address selection; Edit and Delete need a recipient selection, and Edit
            // exactly one; reaching the limit disables Add and New; Normal mode disables OK on an
            // empty list. Example: limit 10 with 10 recipients disables Add and New.
            bool okButtonEnabled = true;
            bool addButtonEnabled = true;
            bool newButtonEnabled = true;
            bool editButtonEnabled = true;
            bool deleteButtonEnabled = true;

            if (enabled)
            {
                newButtonEnabled = m_isNewButtonEnabled;

                if (m_addressListView.SelectedItem == null)
                {
                    addButtonEnabled = false;
                }

                if (m_recipientListView.SelectedItem == null)
                {
                    editButtonEnabled = false;
                    deleteButtonEnabled = false;
                }
                else if (m_recipientListView.SelectedItems != null && m_recipientListView.SelectedItems.Count != 1)
                {
                    editButtonEnabled = false;
                }

                if (m_recipientListView.Items.Count >= getMaxRecipientCount())
                {
                    addButtonEnabled = false;
                    newButtonEnabled = false;
                }

                if (m_recipientListView.Items.Count == 0 && m_faxSendDialogMode == DtFaxSendDialogMode.Normal)
                {
                    okButtonEnabled = false;
                }
            }
            else
            {
                okButtonEnabled = false;
                addButtonEnabled = false;
                newButtonEnabled = false;
                editButtonEnabled = false;
                deleteButtonEnabled = false;
            }

            m_okButton.IsEnabled = okButtonEnabled;
            m_addButton.IsEnabled = addButtonEnabled;
            m_newButton.IsEnabled = newButtonEnabled;
            m_editButton.IsEnabled = editButtonEnabled;
            m_deleteButton.IsEnabled = deleteButtonEnabled;
        }



        private void setDestination(IList<CDtFaxDestinationInfo> destinationList)
        {
            try
            {
                // Destination recording errors are shown or logged but do not undo the send; a
                // null list is skipped.
                if (destinationList != null)
                {
                    CDtFaxDestinationManager.SetDestination(destinationList);
                }
            }
            catch (CDtXmlLoadFailedException excpt)
            {
                CDtDefines.Logger.LogErrorException(excpt);
                string errorCode = CDtFaxSendSetException.GetErrorCode(excpt);
                CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0106", new object[]{ errorCode });
                CDtMessageBoxHelper.ShowMessageBox(this, data);
            }
            catch (CIwException excpt)
            {
                CDtDefines.Logger.LogErrorException(excpt);
            }
        }



        private void saveFaxSendSetDialogInfo()
        {
            try
            {
                // With a preset, the manager's last book index is left unchanged.
                if (!IsPresetExists)
                {
                    m_outputFaxSendManager.AddressBookLastSelectIndex = m_addressBookComboBox.SelectedIndex;
                }
                // The search word is stored only while a search result is shown, so a plain list
                // saves null.
                if (m_searchState)
                {
                    m_outputFaxSendInfo.SearchWord = m_searchWordBox.Text;
                }
                else
                {
                    m_outputFaxSendInfo.SearchWord = null;
                }
                CDtFaxSendSetDialogData dataContext = this.DataContext as CDtFaxSendSetDialogData;
                if (dataContext != null)
                {
                    dataContext.SaveFaxSendSetDialogSettingFile(m_outputFaxSendInfo, m_outputFaxSendManager.AbkFilePath, m_outputFaxSendManager.SelectSheetName, m_outputFaxSendManager.AddressBookLastSelectIndex);
                }
            }
            catch (CDtFaxSendSetException excpt)
            {
                CDtDefines.Logger.LogErrorException(excpt);
            }
        }



        private void searchAddress(string i_searchWord)
        {
            // A book still loading returns null here, so no search runs and no worker starts.
            IList<CDtFaxAddress> faxAddressList = getFaxAddressList(m_currentAddressBookType);
            bool isFirstSearchWord = false;
            if (faxAddressList != null && faxAddressList.Count > 0)
            {
                lock (this)
                {
                    // A running search is cancelled and forgotten, so its completion is ignored.
                    if (m_searchWorker != null && m_searchWorker.IsBusy)
                    {
                        m_searchWorker.CancelAsync();
                        m_searchWorker = null;
                    }
                    if (!string.IsNullOrEmpty(i_searchWord))
                    {
                        try
                        {
                            m_searchButton.IsEnabled = false;
                            this.Cursor = Cursors.Wait;
                            //lightFAX使用条件
                            if (m_faxCooperationManager.IsDocumentNameMatching && m_isFirstSearch && !IsPresetExists)
                            {
                                isFirstSearchWord = true;
                            }
                            //lightFAX使用条件
                            if (isFirstSearchWord && m_faxCooperationManager.IsMatchingSearchNumber)
                            {
                                m_searchWorker = new CDtFaxAddressSearchWorker(true);
                            }
                            else
                            {
                                m_searchWorker = new CDtFaxAddressSearchWorker(false);
                            }
                            m_searchWorker.SearchWord = i_searchWord;
                            m_searchWorker.FaxCooperationManager = m_faxCooperationManager;
                            m_searchWorker.RunWorkerCompleted += searchRunWorkerCompletedHandler;
                            m_searchWorker.RunWorkerAsync(faxAddressList);
                        }
                        catch (InvalidOperationException exception)
                        {
                            CDtDefines.Logger.LogErrorException(exception);
                            this.Cursor = null;
                        }
                    }
                    else
                    {
                        // An empty word restores the full book instead of searching.
                        try
                        {
                            updateAddressList(m_currentAddressBookType, true);
                        }
                        finally
                        {
                            this.Cursor = null;
                            m_searchButton.IsEnabled = true;
                        }
                    }
                }
            }
            // Only the first document-name search keeps the first-search flag, until its
            // completion handler clears it.
            if (!isFirstSearchWord)
            {
                m_isFirstSearch = false;
            }
        }



        private void searchRunWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            CDtFaxResultData resultData = e.Result as CDtFaxResultData;
            if (resultData != null)
            {
                if (resultData.Result == CDtFaxResultData.DtResultType.Success)
                {
                    lock (this)
                    {
                        // Results are bound only if the sender is still the current worker; stale
                        // or failed searches change nothing except the first-search flag.
                        if (m_searchWorker != null && m_searchWorker.Equals(sender))
                        {
                            try
                            {
                                IList<CDtFaxAddress> resultList = resultData.DetailData as IList<CDtFaxAddress>;
                                //画面の状態を確認してからデータをバインドする
                                m_addressListView.ItemsSource = resultList;
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Low, "m_currentAddressBookType={0}", m_currentAddressBookType);
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Low, "Advanced search number : resultList.Count={0}", resultList.Count);
                                CDtFaxSendDialogCommon.UpdateSort(m_addressListView);
                                if (m_addressListView.Items != null && m_addressListView.Items.Count > 0)
                                {
                                    m_addressListView.ScrollIntoView(m_addressListView.Items[0]);
                                }
                                //lightFAX使用条件
                                if (m_faxCooperationManager.IsDocumentNameMatching && !IsPresetExists && resultList.Count == 1 && m_isFirstSearch)
                                {
                                    //lightFAX使用条件
                                    CDtFaxAddress faxAddress = resultList[0];
                                    if (faxAddress != null)
                                    {
                                        CDtFaxAddress cp_address = faxAddress.Clone() as CDtFaxAddress;
                                        if (cp_address != null)
                                        {
                                            if (!isEnabledCommunicationMode(cp_address.CommunicationMode))
                                            {
                                                bool isJudgeDuplicatedAddress = true;
                                                if (m_addressBookComboBox.SelectedIndex == 0)
                                                {
                                                    if (cp_address.GetGroupRecordCount() != 0)
                                                    {
                                                        isJudgeDuplicatedAddress = false;
                                                    }
                                                }
                                                else
                                                {
                                                    if (cp_address.GetGroupMemberCount() != 0)
                                                    {
                                                        isJudgeDuplicatedAddress = false;
                                                    }
                                                }
                                                if (isJudgeDuplicatedAddress)
                                                {
                                                    string errorCode = "UFX16029";
                                                    CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0149", new object[] { resultList.Count, resultList.Count, errorCode });
                                                    CDtMessageBoxHelper.ShowMessageBox(this, data);
                                                }
                                            }
                                            else
                                            {
                                                // All existing recipients plus the new one are
                                                // selected, with the handler detached until the last
                                                // Add. Example: two recipients plus one match ends
                                                // with three selected.
                                                List<CDtFaxAddress> addMatchList = new List<CDtFaxAddress>();
                                                for (int addressNumber = 0; addressNumber < m_recipientList.Count; addressNumber++)
                                                {
                                                    addMatchList.Add(m_recipientList[addressNumber]);
                                                }

                                                m_recipientList.Add(cp_address);
                                                addMatchList.Add(cp_address);

                                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Low, "Advanced Matching search number : m_recipientList.Count={0}", m_recipientList.Count);
                                                CDtFaxSendDialogCommon.RefreshListView(m_recipientListView);
                                                if (addMatchList.Count > 0)
                                                {
                                                    //選択一時停止
                                                    m_recipientListView.SelectionChanged -= recipientListSelectionChangedHandler;
                                                    for (int i = 0; i < addMatchList.Count; i++)
                                                    {
                                                        var doAddress = addMatchList[i];

                                                        if (i == (addMatchList.Count - 1))
                                                        {
                                                            //選択再開
                                                            m_recipientListView.SelectionChanged += recipientListSelectionChangedHandler;
                                                        }
                                                        m_recipientListView.SelectedItems.Add(doAddress);
                                                    }
                                                    m_recipientListView.ScrollIntoView(addMatchList[addMatchList.Count - 1]);
                                                }
                                            }
                                        }
                                    }
                                }

                                m_searchState = true;
                                m_clearButton.IsEnabled = true;
                            }
                            finally
                            {
                                this.Cursor = null;
                                m_searchButton.IsEnabled = true;
                                m_searchWorker = null;
                            }
                        }
                    }
                }
            }
            m_isFirstSearch = false;
        }



        private void setGroupDetailList()
        {
            // Only one selected group fills the detail box, one DetailDisplayString line per
            // member. Record groups expand one level and show nested groups as entries; anything
            // else clears and disables the box.
            if (m_addressListView.SelectedItems != null && m_addressListView.SelectedItems.Count == 1)
            {
                CDtFaxAddress address = m_addressListView.SelectedItems[0] as CDtFaxAddress;
                if (address != null)
                {
                    IList<CDtFaxAddress> memberFaxAddressList = null;
                    IList<CDtFaxAddress> allAddressList = getFaxAddressList(m_currentAddressBookType);
                    if (address.GetGroupRecordCount() > 0)
                    {
                        m_groupDetailLabel.IsEnabled = true;

                        memberFaxAddressList = getGroupRecordAddressList(address, allAddressList, null, false);
                    }
                    else
                        if (address.GetGroupMemberCount() > 0)
                        {
                            m_groupDetailLabel.IsEnabled = true;

                            memberFaxAddressList = getGroupMemberAddressList(address, allAddressList);
                        }

                    if (memberFaxAddressList != null)
                    {
                        StringBuilder builder = new StringBuilder();
                        foreach (CDtFaxAddress memberFaxAddress in memberFaxAddressList)
                        {
                            builder.AppendLine(memberFaxAddress.DetailDisplayString);

                        }
                        m_groupDetailBox.IsEnabled = true;
                        m_groupDetailBox.Text = builder.ToString();
                        m_groupDetailBox.ScrollToHome();
                        return;
                    }
                }
            }
            m_groupDetailLabel.IsEnabled = false;
            m_groupDetailBox.IsEnabled = false;
            m_groupDetailBox.Text = string.Empty;
        }

        /// <summary>
        /// 宛先に設定した通信方式が設定済みかどうか確認する。
        /// </summary>
        /// <param name="i_communicationMode">通信方式識別子</param>
        /// <returns>設定済み：true</returns>
        private bool isEnabledCommunicationMode(Int16 i_communicationMode)
        {
            // Turns the mode number into a bit and requires it in the device mask: 0→0, 1→1, 2→2,
            // 3→4, 4→8. Example: mask 5 accepts modes 1 and 3 and rejects 2; mode 0 gives bit 0
            // and passes any mask.
            Int16 mode = Int16.MinValue;
            switch (i_communicationMode)
            {
                case 0:
                    mode = 0;
                    break;
                case 1:
                    mode = 1;
                    break;
                case 2:
                    mode = 2;
                    break;
                case 3:
                    mode = 4;
                    break;
                case 4:
                    mode = 8;
                    break;
            }

            if (mode == (m_outputFaxSendInfo.CommunicationMode & mode))
            {
                return true;
            }
            return false;
        }

        private void getAbkFileAddress()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // An empty result from the file dialog changes nothing.
                string selectedFileName = CDtFaxSendDialogCommon.ShowAddressBookDialog(m_outputFaxSendManager.AbkFilePath);
                this.Cursor = Cursors.Wait;

                if (!string.IsNullOrEmpty(selectedFileName))
                {
                    CDtFaxAddressBook abkFileAddressBook = new CDtFaxAddressBook(FaxAddressBookType.FaxAbkFile);
                    // The book is registered and shown first, and the path is remembered only
                    // after a successful load.
                    abkFileAddressBook = m_outputFaxSendManager.GetFaxAbkFileAddressBook(selectedFileName, this, false);
                    if (abkFileAddressBook != null)
                    {
                        m_outputFaxSendInfo.AddFaxAddressBook(abkFileAddressBook);
                        updateAddressList(FaxAddressBookType.FaxAbkFile, true);
                        m_outputFaxSendManager.AbkFilePath = selectedFileName;
                    }
                }
            }
            catch (CDtFaxSendSetException excpt)
            {
                CDtMessageBoxHelper.ShowMessageBox(this, excpt.ErrorMessageData);
            }
            catch (CIwFaxSdkException excpt)
            {
                CDtDefines.Logger.LogErrorException(excpt);
                string errorCode = CDtFaxSendSetException.GetErrorCode(excpt);
                CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_OTB_0039", new object[] { errorCode });
                CDtMessageBoxHelper.ShowMessageBox(this, data);
            }
            finally
            {
                this.Cursor = null;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private void getDeviceAddress()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The device address comes from configuration, or else from a prompt; cancelling
                // the prompt ends without loading.
                string targetDeviceAddress = CDtFaxSendDialogCommon.GetTargetDeviceAddress(m_deviceName);
                if (string.IsNullOrEmpty(targetDeviceAddress))
                {
                    CDtOutputAddressDialog dialog = new CDtOutputAddressDialog(this);
                    dialog.ShowDialog();
                    if (dialog.DialogResult.HasValue)
                    {
                        if (dialog.DialogResult.Value)
                        {
                            targetDeviceAddress = dialog.DeviceAddress;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                DtDeviceAddressType addressType = DtDeviceAddressType.AddressBook;
                string accessCode = string.Empty;
                CDtFaxAddressBook faxAddressBook = m_outputFaxSendInfo.GetFaxAddressBook(FaxAddressBookType.FaxDevice);
                // A cached device book whose first record has a short name switches to one-touch
                // mode; otherwise its first access code is reused. With no cached records, the
                // address book type and an empty access code are used.
                if (faxAddressBook != null)
                {
                    IList<CDtFaxAddress> faxAddressList = faxAddressBook.GetFaxAddressRecord();
                    if (faxAddressList != null && faxAddressList.Count > 0)
                    {
                        if (faxAddressList[0].ShortName != null)
                        {
                            addressType = DtDeviceAddressType.OneTouch;
                        }
                        else
                        {
                            accessCode = faxAddressList[0].AccessCode;
                        }
                    }
                }

                CDtFaxDeviceAddressWorker addressWorker = getFaxDevieceAddressWorker(targetDeviceAddress);
                addressWorker.AddressType = addressType;
                addressWorker.AccessCode = accessCode;

                CDtFaxAddressBook deviceAddressBook = addressWorker.GetFaxDeviceAddressBook(this);
                if (deviceAddressBook != null)
                {
                    m_outputFaxSendInfo.AddFaxAddressBook(deviceAddressBook);
                    updateAddressList(FaxAddressBookType.FaxDevice, true);
                }
            }
            catch (CDtFaxSendSetException exception)
            {
                CDtMessageBoxHelper.ShowMessageBox(this, exception.ErrorMessageData);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }



        private CDtFaxDeviceAddressWorker getFaxDevieceAddressWorker(string i_deviceAddress)
        { 
            // Builds a new device address worker for this device and the given address on each
            // call.
            return new CDtFaxDeviceAddressWorker(m_deviceName, i_deviceAddress);
        }
        #endregion

    }
}
