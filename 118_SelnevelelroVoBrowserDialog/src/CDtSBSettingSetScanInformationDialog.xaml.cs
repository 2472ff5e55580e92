/*
 * Runs a WPF dialog that edits one scan button's settings. It restores the stored selections, tags
 * every combo item with a code, hides what the device schema lacks and finds each group's default
 * position. After that it keeps the controls consistent with each other. Every change to colour,
 * resolution, file format, OCR language or a checkbox runs setControlEnable. That method
 * re-enables everything, applies the cross-group and device disable rules, then calls
 * checkConsistency to move selections off disabled items and pin locked checkboxes. The
 * constructor's call order matters, and the "group is active" tests repeated across methods
 * (schema key, non-empty default string, non-empty collection) must stay aligned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using System.Reflection;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// CDtSBSettingSetScanInformationDialogを相互に実装します。
    /// </summary>
    public sealed partial class CDtSBSettingSetScanInformationDialog : CDtDialogBase
    {
        #region enum
        /// <summary>
        /// Control name定義
        /// </summary>
        internal enum CONTROL_ITEM_NAME : ushort
        {
            /// <summary>
            /// スキャン
            /// </summary>
            PushedMovementScan = 0,

            /// <summary>
            /// 個別設定
            /// </summary>
            PushedMovementSetting,

            /// <summary>
            /// 個別設定(確認あり)
            /// </summary>
            PushedMovementSettingConfirm,

            /// <summary>
            /// 分割
            /// </summary>
            CheckDevideEveryPage = 40,

            /// <summary>
            /// 高圧縮PDF
            /// </summary>
            CheckHighCompression = 50,

            /// <summary>
            /// テキスト検索可能なPDF
            /// </summary>
            CheckOcr = 60,

            /// <summary>
            /// OCR結果をテキストに添付してPDFの「しおり」に設定する
            /// </summary>
            CheckOutline = 70,

            /// <summary>
            /// 読み取り補助機能付きのPDFを同時に作成する。
            /// </summary>
            CheckReaderExtensions = 80,

            /// <summary>
            /// 原稿種類：片面
            /// </summary>
            OriginaStyleOneSide = 90,

            /// <summary>
            /// 原稿種類：冊子を読み込む
            /// </summary>
            OriginaStyleBookType = 91,

            /// <summary>
            /// 原稿種類：カレンダー
            /// </summary>
            OriginaStyleCalendarType = 92,

            /// <summary>
            /// 濃度：-4
            /// </summary>
            DensityM4 = 100,

            /// <summary>
            /// 濃度：-3
            /// </summary>
            DensityM3 = 101,

            /// <summary>
            /// 濃度：-2
            /// </summary>
            DensityM2 = 102,

            /// <summary>
            /// 濃度：-1
            /// </summary>
            DensityM1 = 103,

            /// <summary>
            /// 濃度：0
            /// </summary>
            Density0 = 104,

            /// <summary>
            /// 濃度：+1
            /// </summary>
            DensityP1 = 105,

            /// <summary>
            /// 濃度：+2
            /// </summary>
            DensityP2 = 106,

            /// <summary>
            /// 濃度：+3
            /// </summary>
            DensityP3 = 107,

            /// <summary>
            /// 濃度：+4
            /// </summary>
            DensityP4 = 108,

            /// <summary>
            /// 原稿種類：文字・写真
            /// </summary>
            ManuscriptTextPicture = 110,

            /// <summary>
            /// 原稿種類：写真
            /// </summary>
            ManuscriptPicture = 111,

            /// <summary>
            /// 原稿種類：文字
            /// </summary>
            ManuscriptText = 112,

            /// <summary>
            /// No Value
            /// </summary>
            None = 999
        }
        #endregion
        /// <summary>
        /// First element of the dialog data array; the source of both the schema and the device
        /// settings below.
        /// </summary>
        private CDtSBSettingButtonSpecInformation m_buttonSpecInfo;
        /// <summary>
        /// Describes what the device offers; whether a key is present in SchemaTable decides
        /// whether each combo group is active. It is replaced by an empty instance when the spec
        /// information carries none.
        /// </summary>
        private CDtSBSettingButtonSchemaData m_schemaData;
        /// <summary>
        /// Device flags that the setDisablePartDevice* rules compare as exact, case-sensitive
        /// strings; replaced by an empty instance when absent.
        /// </summary>
        private CDtSBSettingDeviceSettingData m_deviceSettingData;
        /// <summary>
        /// Position of the item tagged PushedMovementScan, found by getDefaultIndex; it stays 0
        /// when no tag matches or the group is inactive, and is reused by the Default button and
        /// checkConsistency.
        /// </summary>
        private int m_pushedMovementDefaultIndex;

        /// <summary>
        /// Position of the colour item whose tag equals defaultColor; it stays 0 if no tag matches.
        /// </summary>
        private int m_colorDefaultIndex;

        /// <summary>
        /// Position of the resolution item whose tag equals defaultResolution; for example
        /// "DPI_300X300" is the fourth item, so this becomes 3.
        /// </summary>
        private int m_resolutionDefaultIndex;

        /// <summary>
        /// Position of the file format item whose tag equals defaultFileFormat; it stays 0 if no
        /// tag matches.
        /// </summary>
        private int m_fileFormatDefaultIndex;

        /// <summary>
        /// Position of the OriginaStyleOneSide item, 0 with the order set in setEnum.
        /// </summary>
        private int m_printStyleDefaultIndex;

        /// <summary>
        /// Position of the Density0 item: the fifth of nine density items, so 4.
        /// </summary>
        private int m_densityDefaultIndex;

        /// <summary>
        /// Position of the ManuscriptTextPicture item, 0 with the order set in setEnum.
        /// </summary>
        private int m_manuscriptKindDefaultIndex;

        /// <summary>
        /// DefaultString of the IT_COLOR_MODE schema entry. When null or empty, the colour group is
        /// inactive: its combo is disabled and skipped by the rules, the Default button and
        /// checkConsistency.
        /// </summary>
        private string defaultColor;
        /// <summary>
        /// DefaultString of the IT_RESOLUTION entry; when null or empty, the resolution group is
        /// inactive in the same way as the colour group.
        /// </summary>
        private string defaultResolution;
        /// <summary>
        /// DefaultString of the IT_FILE_FORMAT entry; when null or empty, the file format group is
        /// inactive, and that also locks the OCR language combo.
        /// </summary>
        private string defaultFileFormat;

        /// <summary>
        /// Initializes a new instance of the CDtSBSettingSetScanInformationDialog class.
        /// </summary>
        public CDtSBSettingSetScanInformationDialog(CDtDialogData i_dialogData) : base(i_dialogData)
        {
            // The finally block writes the end log even if any setup step throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The shared dictionary is merged before InitializeComponent so that the XAML
                // loaded next can resolve resources from it.
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                // Creates the named controls that every later step reads and writes.
                InitializeComponent();

                //メニューの値
                CDtSBSettingSendButtonData sendButtonData = null;
                //メニューのスキーマ情報
                object[] dataArray = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;

                // IndividualData must be an object array holding the button spec information at
                // index 0 and the stored button values at index 1.
                if (dataArray != null)
                {
                    //メニューのスキーマ情報
                    m_buttonSpecInfo = dataArray[0] as CDtSBSettingButtonSpecInformation;
                    // The schema and device data are swapped for empty instances when missing, so
                    // the Exist and ContainsKey queries below still have an object to call.
                    if (m_buttonSpecInfo != null)
                    {
                        m_schemaData = m_buttonSpecInfo.ButtonSchemaData;
                        if (m_schemaData == null)
                        {
                            m_schemaData = new CDtSBSettingButtonSchemaData();
                        }

                        m_deviceSettingData = m_buttonSpecInfo.DeviceSettingData;
                        if (m_deviceSettingData == null)
                        {
                            m_deviceSettingData = new CDtSBSettingDeviceSettingData();
                        }
                    }
                    //メニューの値
                    sendButtonData = dataArray[1] as CDtSBSettingSendButtonData;
                }

                // Pushed movement is restored only when both portal keys exist; otherwise -1
                // leaves the combo with no selection, and getDefaultIndex later disables it.
                if (m_schemaData.SchemaTable.ContainsKey("IT_PortalFastStartSetting")
                    && m_schemaData.SchemaTable.ContainsKey("IT_PortalPopupSetting"))
                {
                    m_pushedMovementComboBox.SelectedIndex = sendButtonData.PushedMovement;
                }
                else
                {
                    m_pushedMovementComboBox.SelectedIndex = -1;
                }
                // The stored value is an index into the full item list. Items collapsed later by
                // setHiddenItem stay in the list, so indices do not shift.
                if (m_schemaData.SchemaTable.ContainsKey("IT_COLOR_MODE")
                   && m_schemaData.ColorsCollection.Count != 0)
                {
                    m_colorComboBox.SelectedIndex = sendButtonData.ColorSetting;
                }
                else
                {
                    m_colorComboBox.SelectedIndex = -1;
                }
                // Resolution, like colour, needs both the schema key and at least one resolution
                // entry before the stored index is applied.
                if (m_schemaData.SchemaTable.ContainsKey("IT_RESOLUTION")
                    && m_schemaData.ResolutionsCollection.Count != 0)
                {
                    m_resolutionComboBox.SelectedIndex = sendButtonData.Resolution;
                }
                else
                {
                    m_resolutionComboBox.SelectedIndex = -1;
                }
                // File format follows the same rule; when this falls to -1, checkConsistency later
                // leaves it empty because the group is inactive.
                if (m_schemaData.SchemaTable.ContainsKey("IT_FILE_FORMAT")
                    && m_schemaData.FileFormatsCollection.Count != 0)
                {
                    m_fileFormatComboBox.SelectedIndex = sendButtonData.FileFormat;
                }
                else
                {
                    m_fileFormatComboBox.SelectedIndex = -1;
                }
                //分割
                m_devideEveryPageCheckBox.IsChecked = sendButtonData.DevideEveryPage;
                //高圧縮PDF
                m_highCompressionCheckBox.IsChecked = sendButtonData.HighCompression;
                //テキスト検索可能なPDF
                m_ocrCheckBox.IsChecked = sendButtonData.Ocr;
                //OCR結果をテキストに添付してPDFの「しおり」に設定する
                m_outlineCheckBox.IsChecked = sendButtonData.Outline;
                //読み取り補助機能付きのPDFを同時に作成する。
                m_readerExtensionsCheckBox.IsChecked = sendButtonData.ReaderExtensions;
                // Print style, density and manuscript kind need only their schema key; there is no
                // collection check for them.
                if (m_schemaData.SchemaTable.ContainsKey("IT_TWO_SIDED_ORIGINAL"))
                {
                    m_printStyleComboBox.SelectedIndex = sendButtonData.PrintStyle;
                }
                else
                {
                    m_printStyleComboBox.SelectedIndex = -1;
                }
                if (m_schemaData.SchemaTable.ContainsKey("IT_DENSITY_VALUE"))
                {
                    m_densityComboBox.SelectedIndex = sendButtonData.Density;
                }
                else
                {
                    m_densityComboBox.SelectedIndex = -1;
                }
                if (m_schemaData.SchemaTable.ContainsKey("IT_ORIGINAL_TYPE"))
                {
                    m_manuscriptKindComboBox.SelectedIndex = sendButtonData.ManuscriptKind;
                }
                else
                {
                    m_manuscriptKindComboBox.SelectedIndex = -1;
                }
                // The OCR language is restored without any test; whether it can be changed is
                // decided later by setDisablePartFileFormat and setDisablePartOcrLanguage.
                m_ocrLanguageComboBox.SelectedIndex = sendButtonData.OcrLanguage;

                // Tags must be assigned first, because hiding, default lookup and every rule
                // compare item tags.
                setEnum();
                setHiddenItem();

                // getDefaultIndex disables inactive combos, and setDefaultFocus reads those
                // IsEnabled values to choose where focus goes.
                getDefaultIndex();
                setDefaultFocus();

                // This first pass runs before any handler is attached, so its resets raise no
                // statusChangeHandler calls. It replaces a missing or disabled selection in each
                // active group with that group's default, judged against the XAML's enabled
                // states, because no rule has run yet.
                checkConsistency();

                // Handlers are attached before the rules run, so values that setControlEnable and
                // its checkConsistency change from here on raise the handlers again and re-run the
                // rules.
                setHandler();
                setControlEnable();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// add EventHandler
        /// </summary>
        private void setHandler()
        {
            try
            {
                // The pushed movement, print style, density and manuscript kind combos get no
                // handler, so changing them never re-runs the rules. One method serves both event
                // kinds because SelectionChangedEventArgs derives from RoutedEventArgs.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                m_colorComboBox.SelectionChanged += new SelectionChangedEventHandler(statusChangeHandler);
                m_resolutionComboBox.SelectionChanged += new SelectionChangedEventHandler(statusChangeHandler);
                m_fileFormatComboBox.SelectionChanged += new SelectionChangedEventHandler(statusChangeHandler);
                m_ocrLanguageComboBox.SelectionChanged += new SelectionChangedEventHandler(statusChangeHandler);
                //分割
                m_devideEveryPageCheckBox.Checked += new RoutedEventHandler(statusChangeHandler);
                //高圧縮PDF
                m_highCompressionCheckBox.Checked += new RoutedEventHandler(statusChangeHandler);
                //テキスト検索可能なPDF
                m_ocrCheckBox.Checked += new RoutedEventHandler(statusChangeHandler);
                //OCR結果をテキストに添付してPDFの「しおり」に設定する
                m_outlineCheckBox.Checked += new RoutedEventHandler(statusChangeHandler);
                //読み取り補助機能付きのPDFを同時に作成する。
                m_readerExtensionsCheckBox.Checked += new RoutedEventHandler(statusChangeHandler);

                // Unchecked is wired as well as Checked, so clearing a box also re-runs the rules
                // and lifts the restrictions it imposed.
                m_devideEveryPageCheckBox.Unchecked += new RoutedEventHandler(statusChangeHandler);
                m_highCompressionCheckBox.Unchecked += new RoutedEventHandler(statusChangeHandler);
                m_ocrCheckBox.Unchecked += new RoutedEventHandler(statusChangeHandler);
                m_outlineCheckBox.Unchecked += new RoutedEventHandler(statusChangeHandler);
                m_readerExtensionsCheckBox.Unchecked += new RoutedEventHandler(statusChangeHandler);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// set Enum
        /// </summary>
        private void setEnum()
        {
            try
            {
                // Tags are assigned by position, so the XAML item order must match this list
                // exactly, and GetItemAt throws if a combo has fewer items. The string tags are
                // compared verbatim by the Exist* schema calls, by the schema default strings and
                // by every disable rule, so renaming one here means renaming it everywhere. Counts
                // are 3 pushed movement, 5 colour, 5 resolution, 9 file format, 3 print style, 9
                // density and 3 manuscript items.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //IT_PortalFastStartSetting or IT_PortalPopupSetting

                ((ComboBoxItem)m_pushedMovementComboBox.Items.GetItemAt(0)).Tag = CONTROL_ITEM_NAME.PushedMovementScan;
                ((ComboBoxItem)m_pushedMovementComboBox.Items.GetItemAt(1)).Tag = CONTROL_ITEM_NAME.PushedMovementSetting;
                ((ComboBoxItem)m_pushedMovementComboBox.Items.GetItemAt(2)).Tag = CONTROL_ITEM_NAME.PushedMovementSettingConfirm;

                //IT_COLOR_MODE
                ((ComboBoxItem)m_colorComboBox.Items.GetItemAt(0)).Tag = "ACS_GRAY_SCALE";
                ((ComboBoxItem)m_colorComboBox.Items.GetItemAt(1)).Tag = "ACS_BLACK_AND_WHITE";
                ((ComboBoxItem)m_colorComboBox.Items.GetItemAt(2)).Tag = "FULL_COLOR";
                ((ComboBoxItem)m_colorComboBox.Items.GetItemAt(3)).Tag = "GRAY_SCALE";
                ((ComboBoxItem)m_colorComboBox.Items.GetItemAt(4)).Tag = "BLACK_AND_WHITE";

                //IT_RESOLUTION
                ((ComboBoxItem)m_resolutionComboBox.Items.GetItemAt(0)).Tag = "DPI_100X100";
                ((ComboBoxItem)m_resolutionComboBox.Items.GetItemAt(1)).Tag = "DPI_150X150";
                ((ComboBoxItem)m_resolutionComboBox.Items.GetItemAt(2)).Tag = "DPI_200X200";
                ((ComboBoxItem)m_resolutionComboBox.Items.GetItemAt(3)).Tag = "DPI_300X300";
                ((ComboBoxItem)m_resolutionComboBox.Items.GetItemAt(4)).Tag = "DPI_600X600";

                //IT_FILE_FORMAT
                ((ComboBoxItem)m_fileFormatComboBox.Items.GetItemAt(0)).Tag = "TIFF_PDF";
                ((ComboBoxItem)m_fileFormatComboBox.Items.GetItemAt(1)).Tag = "MTIFF_MXPS";
                ((ComboBoxItem)m_fileFormatComboBox.Items.GetItemAt(2)).Tag = "TIFF_JPEG";
                ((ComboBoxItem)m_fileFormatComboBox.Items.GetItemAt(3)).Tag = "MPDF_PDF";
                ((ComboBoxItem)m_fileFormatComboBox.Items.GetItemAt(4)).Tag = "MXPS_MXPS";
                ((ComboBoxItem)m_fileFormatComboBox.Items.GetItemAt(5)).Tag = "MOOXML_WORD";
                ((ComboBoxItem)m_fileFormatComboBox.Items.GetItemAt(6)).Tag = "MOOXML";
                ((ComboBoxItem)m_fileFormatComboBox.Items.GetItemAt(7)).Tag = "JPEG";
                ((ComboBoxItem)m_fileFormatComboBox.Items.GetItemAt(8)).Tag = "MTIFF";

                //IT_TWO_SIDED_ORIGINAL
                ((ComboBoxItem)m_printStyleComboBox.Items.GetItemAt(0)).Tag = CONTROL_ITEM_NAME.OriginaStyleOneSide;
                ((ComboBoxItem)m_printStyleComboBox.Items.GetItemAt(1)).Tag = CONTROL_ITEM_NAME.OriginaStyleBookType;
                ((ComboBoxItem)m_printStyleComboBox.Items.GetItemAt(2)).Tag = CONTROL_ITEM_NAME.OriginaStyleCalendarType;

                //IT_DENSITY_VALUE
                ((ComboBoxItem)m_densityComboBox.Items.GetItemAt(0)).Tag = CONTROL_ITEM_NAME.DensityM4;
                ((ComboBoxItem)m_densityComboBox.Items.GetItemAt(1)).Tag = CONTROL_ITEM_NAME.DensityM3;
                ((ComboBoxItem)m_densityComboBox.Items.GetItemAt(2)).Tag = CONTROL_ITEM_NAME.DensityM2;
                ((ComboBoxItem)m_densityComboBox.Items.GetItemAt(3)).Tag = CONTROL_ITEM_NAME.DensityM1;
                ((ComboBoxItem)m_densityComboBox.Items.GetItemAt(4)).Tag = CONTROL_ITEM_NAME.Density0;
                ((ComboBoxItem)m_densityComboBox.Items.GetItemAt(5)).Tag = CONTROL_ITEM_NAME.DensityP1;
                ((ComboBoxItem)m_densityComboBox.Items.GetItemAt(6)).Tag = CONTROL_ITEM_NAME.DensityP2;
                ((ComboBoxItem)m_densityComboBox.Items.GetItemAt(7)).Tag = CONTROL_ITEM_NAME.DensityP3;
                ((ComboBoxItem)m_densityComboBox.Items.GetItemAt(8)).Tag = CONTROL_ITEM_NAME.DensityP4;

                //IT_ORIGINAL_TYPE
                ((ComboBoxItem)m_manuscriptKindComboBox.Items.GetItemAt(0)).Tag = CONTROL_ITEM_NAME.ManuscriptTextPicture;
                ((ComboBoxItem)m_manuscriptKindComboBox.Items.GetItemAt(1)).Tag = CONTROL_ITEM_NAME.ManuscriptPicture;
                ((ComboBoxItem)m_manuscriptKindComboBox.Items.GetItemAt(2)).Tag = CONTROL_ITEM_NAME.ManuscriptText;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// hidden item
        /// </summary>
        private void setHiddenItem()
        {
            try
            {
                // Collapsed items stay in Items, so stored and default indices keep pointing at
                // the same entries. Nothing here makes an item visible again, and visibility is
                // separate from the IsEnabled state that the rules and checkConsistency use.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                foreach (ComboBoxItem colorItem in m_colorComboBox.Items)
                {
                    // An item is hidden when the schema does not list its tag, or when the whole
                    // IT_COLOR_MODE key is absent.
                    if (!m_schemaData.ExistColor((string)colorItem.Tag))
                    {
                        colorItem.Visibility = Visibility.Collapsed;
                    }
                    else if (!m_schemaData.SchemaTable.ContainsKey("IT_COLOR_MODE"))
                    {
                        colorItem.Visibility = Visibility.Collapsed;
                    }
                }

                foreach (ComboBoxItem resolutionItem in m_resolutionComboBox.Items)
                {
                    if (!m_schemaData.ExistResolution((string)resolutionItem.Tag))
                    {
                        resolutionItem.Visibility = Visibility.Collapsed;
                    }
                    else if (!m_schemaData.SchemaTable.ContainsKey("IT_RESOLUTION"))
                    {
                        resolutionItem.Visibility = Visibility.Collapsed;
                    }
                }

                foreach (ComboBoxItem fileFormatItem in m_fileFormatComboBox.Items)
                {
                    if (!m_schemaData.ExistFileFormat((string)fileFormatItem.Tag))
                    {
                        fileFormatItem.Visibility = Visibility.Collapsed;
                    }
                    else if (!m_schemaData.SchemaTable.ContainsKey("IT_FILE_FORMAT"))
                    {
                        fileFormatItem.Visibility = Visibility.Collapsed;
                    }

                    // This check runs after the schema checks, so MOOXML_WORD is hidden whenever
                    // the device does not enable it, even if the schema lists it.
                    if ("MOOXML_WORD" == (string)fileFormatItem.Tag)
                    {
                        if (!m_deviceSettingData.EnableOoxmlWord)
                        {
                            fileFormatItem.Visibility = Visibility.Collapsed;
                        }

                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get DefaultIndex
        /// </summary>
        private void getDefaultIndex()
        {
            try
            {
                // Four defaults are fixed enum constants; the colour, resolution and file format
                // defaults come from the schema's DefaultString.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                //Get DefaultIndex Value
                CONTROL_ITEM_NAME pushedMovementDefault = CONTROL_ITEM_NAME.PushedMovementScan;
                CONTROL_ITEM_NAME printStyleDefault = CONTROL_ITEM_NAME.OriginaStyleOneSide;
                CONTROL_ITEM_NAME densityDefault = CONTROL_ITEM_NAME.Density0;
                CONTROL_ITEM_NAME manuscriptKindDefault = CONTROL_ITEM_NAME.ManuscriptTextPicture;

                CDtSBSettingButtonSchemaDetailData schemaDetail = null;
                if (m_schemaData.SchemaTable.ContainsKey("IT_COLOR_MODE"))
                {
                    // The as-cast yields null when the table entry is another type; defaultColor
                    // then stays null and the colour group counts as inactive.
                    schemaDetail = m_schemaData.SchemaTable["IT_COLOR_MODE"] as CDtSBSettingButtonSchemaDetailData;
                    if (schemaDetail != null)
                    {
                        defaultColor = schemaDetail.DefaultString;
                    }
                }
                if (m_schemaData.SchemaTable.ContainsKey("IT_RESOLUTION"))
                {
                    schemaDetail = null;
                    schemaDetail = m_schemaData.SchemaTable["IT_RESOLUTION"] as CDtSBSettingButtonSchemaDetailData;
                    if (schemaDetail != null)
                    {
                        defaultResolution = schemaDetail.DefaultString;
                    }
                }
                if (m_schemaData.SchemaTable.ContainsKey("IT_FILE_FORMAT"))
                {
                    schemaDetail = null;
                    schemaDetail = m_schemaData.SchemaTable["IT_FILE_FORMAT"] as CDtSBSettingButtonSchemaDetailData;
                    if (schemaDetail != null)
                    {
                        defaultFileFormat = schemaDetail.DefaultString;
                    }
                }
                //Set DefaultIndex Value
                {
                    // Each lookup walks the items, counting positions and stopping at the first
                    // tag match; with no match the index field keeps its value, 0 on first use.
                    int index = 0;
                    if (m_schemaData.SchemaTable.ContainsKey("IT_PortalFastStartSetting")
                        && m_schemaData.SchemaTable.ContainsKey("IT_PortalPopupSetting"))
                    {
                        foreach (ComboBoxItem item in m_pushedMovementComboBox.Items)
                        {
                            if ((CONTROL_ITEM_NAME)item.Tag == pushedMovementDefault)
                            {
                                m_pushedMovementDefaultIndex = index;

                                break;
                            }
                            index++;
                        }
                    }
                    else
                    {
                        // This disables the whole combo, not its items; setAllEnable only
                        // re-enables items, so a combo disabled here stays disabled while the
                        // dialog is open.
                        m_pushedMovementComboBox.IsEnabled = false;
                    }
                }


                // For example, with defaultColor "FULL_COLOR" and a non-empty colour collection,
                // the walk passes indices 0 and 1 and stops at 2, so m_colorDefaultIndex becomes
                // 2.
                if (!String.IsNullOrEmpty(defaultColor) && m_schemaData.ColorsCollection.Count != 0)
                {
                    int index = 0;
                    foreach (ComboBoxItem item in m_colorComboBox.Items)
                    {
                        if ((string)item.Tag == defaultColor)
                        {
                            m_colorDefaultIndex = index;

                            break;
                        }
                        index++;
                    }
                }
                else
                {
                    m_colorComboBox.IsEnabled = false;
                }

                // The same walk for resolution: defaultResolution "DPI_200X200" stops at index 2.
                if (!String.IsNullOrEmpty(defaultResolution) && m_schemaData.ResolutionsCollection.Count != 0)
                {
                    int index = 0;
                    foreach (ComboBoxItem item in m_resolutionComboBox.Items)
                    {
                        if ((string)item.Tag == defaultResolution)
                        {
                            m_resolutionDefaultIndex = index;

                            break;
                        }
                        index++;
                    }
                }
                else
                {
                    m_resolutionComboBox.IsEnabled = false;
                }

                // The file format default is found the same way; an empty default string or an
                // empty format collection disables the combo instead.
                if (!String.IsNullOrEmpty(defaultFileFormat) && m_schemaData.FileFormatsCollection.Count != 0)
                {
                    int index = 0;
                    foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
                    {
                        if ((string)item.Tag == defaultFileFormat)
                        {
                            m_fileFormatDefaultIndex = index;

                            break;
                        }
                        index++;
                    }
                }
                else
                {
                    m_fileFormatComboBox.IsEnabled = false;
                }

                // Print style is active whenever its key exists; its fixed default
                // OriginaStyleOneSide is found at index 0.
                if (m_schemaData.SchemaTable.ContainsKey("IT_TWO_SIDED_ORIGINAL"))
                {
                    int index = 0;
                    foreach (ComboBoxItem item in m_printStyleComboBox.Items)
                    {
                        if ((CONTROL_ITEM_NAME)item.Tag == printStyleDefault)
                        {
                            m_printStyleDefaultIndex = index;

                            break;
                        }
                        index++;
                    }
                }
                else
                {
                    m_printStyleComboBox.IsEnabled = false;
                }
                // Density's fixed default Density0 is found after four misses, giving index 4.
                if (m_schemaData.SchemaTable.ContainsKey("IT_DENSITY_VALUE"))
                {
                    int index = 0;
                    foreach (ComboBoxItem item in m_densityComboBox.Items)
                    {
                        if ((CONTROL_ITEM_NAME)item.Tag == densityDefault)
                        {
                            m_densityDefaultIndex = index;

                            break;
                        }
                        index++;
                    }
                }
                else
                {
                    m_densityComboBox.IsEnabled = false;
                }

                // Manuscript kind's fixed default ManuscriptTextPicture is found at index 0.
                if (m_schemaData.SchemaTable.ContainsKey("IT_ORIGINAL_TYPE"))
                {
                    int index = 0;
                    foreach (ComboBoxItem item in m_manuscriptKindComboBox.Items)
                    {
                        if ((CONTROL_ITEM_NAME)item.Tag == manuscriptKindDefault)
                        {
                            m_manuscriptKindDefaultIndex = index;

                            break;
                        }
                        index++;
                    }
                }
                else
                {
                    m_manuscriptKindComboBox.IsEnabled = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Set default Focus
        /// </summary>
        private void setDefaultFocus()
        {
            try
            {
                // Focus goes to the first enabled combo in the order pushed movement, colour,
                // resolution, file format; if all four are disabled, it falls back to the
                // page-split checkbox.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_pushedMovementComboBox.IsEnabled)
                {
                    m_pushedMovementComboBox.Focus();
                }
                else if (m_colorComboBox.IsEnabled)
                {
                    m_colorComboBox.Focus();
                }
                else if (m_resolutionComboBox.IsEnabled)
                {
                    m_resolutionComboBox.Focus();
                }
                else if (m_fileFormatComboBox.IsEnabled)
                {
                    m_fileFormatComboBox.Focus();
                }
                else
                {
                    m_devideEveryPageCheckBox.Focus();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #region handler

        /// <summary>
        /// OKButton ClickHandler
        /// </summary>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Setting DialogResult on a window opened with ShowDialog also closes it and makes
                // ShowDialog return true; base Result carries the outcome through the dialog base
                // class.
                this.DialogResult = true;
                base.Result = DtBrowserDialogResult.OK;
                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// CancelButton ClickHandler
        /// </summary>
        private void cancelButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Only Result is set here; when closed without a DialogResult, a dialog opened
                // with ShowDialog returns false.
                base.Result = DtBrowserDialogResult.Cancel;
                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DefaultButton ClickHandler
        /// </summary>
        private void defaultButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                // Each assignment below raises the attached handlers for colour, resolution, file
                // format, the checkboxes and OCR language. The rules and checkConsistency
                // therefore run between steps, and a later step sees the state left by earlier
                // ones, so a value set here can be moved again if it is disabled at that moment.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_schemaData.SchemaTable.ContainsKey("IT_PortalFastStartSetting")
                    && m_schemaData.SchemaTable.ContainsKey("IT_PortalPopupSetting"))
                {
                    m_pushedMovementComboBox.SelectedIndex = m_pushedMovementDefaultIndex;
                }

                if (!String.IsNullOrEmpty(defaultColor) && m_schemaData.ColorsCollection.Count != 0)
                {
                    m_colorComboBox.SelectedIndex = m_colorDefaultIndex;
                }
                if (!String.IsNullOrEmpty(defaultResolution) && m_schemaData.ResolutionsCollection.Count != 0)
                {
                    m_resolutionComboBox.SelectedIndex = m_resolutionDefaultIndex;
                }
                if (!String.IsNullOrEmpty(defaultFileFormat) && m_schemaData.FileFormatsCollection.Count != 0)
                {
                    m_fileFormatComboBox.SelectedIndex = m_fileFormatDefaultIndex;
                }
                // The checkboxes are cleared after the combos, so restrictions that came from
                // checked boxes are lifted only after the combo defaults were applied.
                m_devideEveryPageCheckBox.IsChecked = false;
                m_highCompressionCheckBox.IsChecked = false;
                m_ocrCheckBox.IsChecked = false;
                m_outlineCheckBox.IsChecked = false;
                m_readerExtensionsCheckBox.IsChecked = false;
                if (m_schemaData.SchemaTable.ContainsKey("IT_TWO_SIDED_ORIGINAL"))
                {
                    m_printStyleComboBox.SelectedIndex = m_printStyleDefaultIndex;
                }
                if (m_schemaData.SchemaTable.ContainsKey("IT_DENSITY_VALUE"))
                {
                    m_densityComboBox.SelectedIndex = m_densityDefaultIndex;
                }
                if (m_schemaData.SchemaTable.ContainsKey("IT_ORIGINAL_TYPE"))
                {
                    m_manuscriptKindComboBox.SelectedIndex = m_manuscriptKindDefaultIndex;
                }
                // Index 0 does not count as a chosen language: if MOOXML_WORD is the selected
                // format, setDisablePartOcrLanguage leaves OK disabled until another language is
                // picked.
                m_ocrLanguageComboBox.SelectedIndex = 0;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// StatusChange Handler
        /// </summary>
        private void statusChangeHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                // Every watched change re-applies all rules from scratch instead of adjusting only
                // the group that changed.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                setControlEnable();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        /// <summary>
        /// setControlEnable
        /// </summary>
        private void setControlEnable()
        {
            //Set AllEnable
            setAllEnable();

            //Set DefaultEnable
            if (!String.IsNullOrEmpty(defaultColor) && m_schemaData.ColorsCollection.Count != 0)
            {
                // Each rule runs only for an active group, because it casts that combo's
                // SelectedItem and needs a selection. setAllEnable above has already reset
                // everything, so the enabled state depends only on the current values, not on the
                // order of the user's earlier clicks.
                setDisablePartColor();
            }
            if (!String.IsNullOrEmpty(defaultResolution) && m_schemaData.ResolutionsCollection.Count != 0)
            {
                setDisablePartResolution();
            }
            // The file format rule must run before the page-split rule, because it can force the
            // split box checked, which that rule reads. It must also run before the OCR language
            // rule, which reads the language combo's IsEnabled set here.
            if (!String.IsNullOrEmpty(defaultFileFormat) && m_schemaData.FileFormatsCollection.Count != 0)
            {
                setDisablePartFileFormat();
            }
            //分割
            setDisablePartDevideEveryPage();
            //高圧縮PDF
            setDisablePartHighCompression();
            //テキスト検索可能なPDF
            setDisablePartOcr();
            //OCR結果をテキストに添付してPDFの「しおり」に設定する
            setDisablePartOutline();
            //読み取り補助機能付きのPDFを同時に作成する。
            setDisablePartReaderExtensions();
            //PDF/A
            setDisablePartDevicePDFA();
            //XPS
            setDisablePartDeviceXPS();
            //OOXML
            setDisablePartDeviceOOXML();
            //読み取り補助機能付きのPDFを同時に作成する。
            setDisablePartDeviceReaderExtensions();
            //OCR言語
            setDisablePartOcrLanguage();

            // Consistency runs last so that it sees the final disabled set; its resets raise the
            // handlers again, and the rules re-run until no value changes.
            checkConsistency();
        }

        /// <summary>
        /// Set AllEnable
        /// </summary>
        private void setAllEnable()
        {
            // Only the items of the three string combos, the five checkboxes, the OCR language
            // combo and OK are re-enabled. Combo-level disables from getDefaultIndex and the
            // visibility set by setHiddenItem are left untouched.
            foreach (ComboBoxItem item in m_colorComboBox.Items)
            {
                item.IsEnabled = true;
            }
            foreach (ComboBoxItem item in m_resolutionComboBox.Items)
            {
                item.IsEnabled = true;
            }
            foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
            {
                item.IsEnabled = true;
            }
            m_devideEveryPageCheckBox.IsEnabled = true;
            m_highCompressionCheckBox.IsEnabled = true;
            m_ocrCheckBox.IsEnabled = true;
            m_outlineCheckBox.IsEnabled = true;
            m_readerExtensionsCheckBox.IsEnabled = true;

            m_ocrLanguageComboBox.IsEnabled = true;

            // OK is disabled only by setDisablePartOcrLanguage, so re-enabling it here means each
            // pass decides it afresh.
            m_okButton.IsEnabled = true;
        }

        /// <summary>
        /// set Disable Part Color
        /// </summary>
        private void setDisablePartColor()
        {
            // The selected colour limits the file formats. The three grey and colour tags disable
            // only MTIFF, so MTIFF stays selectable only with BLACK_AND_WHITE. For example,
            // GRAY_SCALE leaves 8 of the 9 formats enabled.
            if ((string)((ComboBoxItem)m_colorComboBox.SelectedItem).Tag == "ACS_GRAY_SCALE"
                || (string)((ComboBoxItem)m_colorComboBox.SelectedItem).Tag == "FULL_COLOR"
                || (string)((ComboBoxItem)m_colorComboBox.SelectedItem).Tag == "GRAY_SCALE")
            {
                foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
                {
                    if ((string)(item).Tag == "MTIFF")
                    {
                        item.IsEnabled = false;
                    }
                }
            }
            // ACS_BLACK_AND_WHITE disables MTIFF as well as the two OOXML formats and JPEG.
            if ((string)((ComboBoxItem)m_colorComboBox.SelectedItem).Tag == "ACS_BLACK_AND_WHITE")
            {
                foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
                {
                    if ((string)item.Tag == "MOOXML"
                        || (string)item.Tag == "MOOXML_WORD"
                        || (string)item.Tag == "JPEG"
                        || (string)item.Tag == "MTIFF")
                    {
                        item.IsEnabled = false;
                    }
                }
            }
            // BLACK_AND_WHITE disables the two OOXML formats and JPEG but keeps MTIFF.
            if ((string)((ComboBoxItem)m_colorComboBox.SelectedItem).Tag == "BLACK_AND_WHITE")
            {
                foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
                {
                    if ((string)item.Tag == "MOOXML"
                        || (string)item.Tag == "MOOXML_WORD"
                        || (string)item.Tag == "JPEG")
                    {
                        item.IsEnabled = false;
                    }
                }
            }
            // Both black-and-white modes lock high compression and the outline option, which
            // matches the high-compression and outline rules disabling these colours in return.
            if ((string)((ComboBoxItem)m_colorComboBox.SelectedItem).Tag == "ACS_BLACK_AND_WHITE"
                || (string)((ComboBoxItem)m_colorComboBox.SelectedItem).Tag == "BLACK_AND_WHITE")
            {
                m_highCompressionCheckBox.IsEnabled = false;
                m_outlineCheckBox.IsEnabled = false;
            }
        }

        /// <summary>
        /// set Disable Part Resolution
        /// </summary>
        private void setDisablePartResolution()
        {
            // Only DPI_300X300 keeps high compression and the outline option available.
            if ((string)((ComboBoxItem)m_resolutionComboBox.SelectedItem).Tag == "DPI_300X300")
            {
            }
            else
            {
                m_highCompressionCheckBox.IsEnabled = false;
                m_outlineCheckBox.IsEnabled = false;
                // DPI_600X600 still allows MOOXML but not MOOXML_WORD; 100, 150 and 200 DPI rule
                // out both OOXML formats. This mirrors the resolution items that
                // setDisablePartFileFormat disables for those formats.
                if ((string)((ComboBoxItem)m_resolutionComboBox.SelectedItem).Tag == "DPI_600X600")
                {
                    foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
                    {
                        if ((string)item.Tag == "MOOXML_WORD")
                        {
                            item.IsEnabled = false;
                        }
                    }
                }
                else
                {
                    foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
                    {
                        if ((string)item.Tag == "MOOXML" || (string)item.Tag == "MOOXML_WORD")
                        {
                            item.IsEnabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// set Disable Part FileFormat
        /// </summary>
        private void setDisablePartFileFormat()
        {
            // The precondition is a selected file format; the OCR language is usable only with
            // MOOXML_WORD.
            string fileFormat = (string)((ComboBoxItem)m_fileFormatComboBox.SelectedItem).Tag;
            if (fileFormat != "MOOXML_WORD")
            {
                m_ocrLanguageComboBox.IsEnabled = false;
            }

            // MPDF_PDF imposes no restriction at all, so every checkbox and the other combos stay
            // as setAllEnable left them.
            if (fileFormat == "MPDF_PDF")
            {
                return;
            }
            // OOXML needs at least 300 DPI, and MOOXML_WORD needs exactly 300, for example 600 DPI
            // stays enabled for MOOXML but not for MOOXML_WORD.
            if (fileFormat == "MOOXML" || fileFormat == "MOOXML_WORD")
            {
                foreach (ComboBoxItem item in m_resolutionComboBox.Items)
                {
                    if ((string)item.Tag == "DPI_100X100" || (string)item.Tag == "DPI_150X150" || (string)item.Tag == "DPI_200X200")
                    {
                        item.IsEnabled = false;
                    }
                    else if ((string)item.Tag == "DPI_600X600" && fileFormat == "MOOXML_WORD")
                    {
                        item.IsEnabled = false;
                    }
                }
            }
            // The two OOXML formats and JPEG rule out both black-and-white colour modes.
            if ((string)((ComboBoxItem)m_fileFormatComboBox.SelectedItem).Tag == "MOOXML"
                || (string)((ComboBoxItem)m_fileFormatComboBox.SelectedItem).Tag == "MOOXML_WORD"
                || (string)((ComboBoxItem)m_fileFormatComboBox.SelectedItem).Tag == "JPEG")
            {
                foreach (ComboBoxItem item in m_colorComboBox.Items)
                {
                    if ((string)item.Tag == "ACS_BLACK_AND_WHITE" || (string)item.Tag == "BLACK_AND_WHITE")
                    {
                        item.IsEnabled = false;
                    }
                }
            }
            // MTIFF leaves only BLACK_AND_WHITE enabled among the five colours.
            if ((string)((ComboBoxItem)m_fileFormatComboBox.SelectedItem).Tag == "MTIFF")
            {
                foreach (ComboBoxItem item in m_colorComboBox.Items)
                {
                    if ((string)item.Tag == "ACS_GRAY_SCALE"
                        || (string)item.Tag == "ACS_BLACK_AND_WHITE"
                        || (string)item.Tag == "FULL_COLOR"
                        || (string)item.Tag == "GRAY_SCALE")
                    {
                        item.IsEnabled = false;
                    }
                }
            }
            // Every format other than MPDF_PDF, which returned above, locks the outline and
            // reader-extension boxes.
            m_outlineCheckBox.IsEnabled = false;
            m_readerExtensionsCheckBox.IsEnabled = false;
            // MXPS_MXPS keeps high compression, OCR and page split available.
            if (fileFormat == "MXPS_MXPS")
            {
            }
            else
            {
                m_highCompressionCheckBox.IsEnabled = false;

                // MOOXML keeps OCR and page split; every format below also loses OCR.
                if (fileFormat == "MOOXML")
                {
                }
                else
                {
                    m_ocrCheckBox.IsEnabled = false;
                    // MTIFF and MOOXML_WORD keep page split enabled; TIFF_PDF, MTIFF_MXPS,
                    // TIFF_JPEG and JPEG lock it.
                    if (fileFormat == "MTIFF" || fileFormat == "MOOXML_WORD")
                    {

                    }
                    else
                    {
                        if (fileFormat == "TIFF_JPEG" || fileFormat == "JPEG")
                        {
                            // TIFF_JPEG and JPEG force the split box on before locking it. If it
                            // was unchecked, this raises Checked and runs setControlEnable again
                            // from inside the current pass.
                            m_devideEveryPageCheckBox.IsChecked = true;
                        }
                        m_devideEveryPageCheckBox.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// set Disable Part DevideEveryPage
        /// </summary>
        private void setDisablePartDevideEveryPage()
        {
            // When page split is checked, formats that hold multiple pages stay enabled, namely
            // MPDF_PDF, MXPS_MXPS, both OOXML formats and MTIFF, while TIFF_PDF and MTIFF_MXPS are
            // always disabled.
            if (m_devideEveryPageCheckBox.IsChecked == true)
            {
                foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
                {
                    string fileFormat = (string)item.Tag;
                    if (fileFormat == "MPDF_PDF"
                        || fileFormat == "MXPS_MXPS"
                        || fileFormat == "MOOXML" || fileFormat == "MOOXML_WORD"
                        || fileFormat == "MTIFF")
                    {

                    }
                    else
                    {
                        // TIFF_JPEG and JPEG survive only while the split box is locked, meaning a
                        // JPEG format forced it on. For example, with JPEG selected the box is
                        // checked and disabled, so the test is false or false and JPEG stays
                        // enabled. With MPDF_PDF selected and the box checked by the user, the box
                        // is enabled, so both JPEG formats are disabled.
                        if (!(fileFormat == "TIFF_JPEG" || fileFormat == "JPEG") || m_devideEveryPageCheckBox.IsEnabled)
                        {
                            item.IsEnabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// set Disable Part HighCompression
        /// </summary>
        private void setDisablePartHighCompression()
        {
            // The outline option depends on high compression, so it is locked whenever high
            // compression is not checked.
            if (m_highCompressionCheckBox.IsChecked != true)
            {
                m_outlineCheckBox.IsEnabled = false;
            }
            else
            {
                // High compression requires a non-black-and-white colour, exactly 300 DPI and a
                // file format of MPDF_PDF or MXPS_MXPS, matching the colour, resolution and format
                // rules that lock the box in the other direction.
                foreach (ComboBoxItem item in m_colorComboBox.Items)
                {
                    if ((string)item.Tag == "ACS_BLACK_AND_WHITE" || (string)item.Tag == "BLACK_AND_WHITE")
                    {
                        item.IsEnabled = false;
                    }
                }
                foreach (ComboBoxItem item in m_resolutionComboBox.Items)
                {
                    if ((string)item.Tag != "DPI_300X300")
                    {
                        item.IsEnabled = false;
                    }
                }
                foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
                {
                    if ((string)item.Tag != "MPDF_PDF" && (string)item.Tag != "MXPS_MXPS")
                    {
                        item.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// set Disable Part Ocr
        /// </summary>
        private void setDisablePartOcr()
        {
            // Searchable text limits the formats to MPDF_PDF, MXPS_MXPS and the two OOXML formats,
            // the same set for which setDisablePartFileFormat leaves OCR enabled or forces it on.
            if (m_ocrCheckBox.IsChecked == true)
            {
                foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
                {
                    if ((string)item.Tag != "MPDF_PDF" && (string)item.Tag != "MXPS_MXPS"
                        && (string)item.Tag != "MOOXML" && (string)item.Tag != "MOOXML_WORD")
                    {
                        item.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// set Disable Part OcrLanguage
        /// </summary>
        private void setDisablePartOcrLanguage()
        {
            // With the whole file format combo disabled, the format rule never ran, so the
            // language combo is locked here instead.
            if (!m_fileFormatComboBox.IsEnabled)
            {
                m_ocrLanguageComboBox.IsEnabled = false;
            }
            // OK is blocked only while a language choice is required, meaning MOOXML_WORD is
            // selected, and index 0 is still selected.
            if (m_ocrLanguageComboBox.IsEnabled && m_ocrLanguageComboBox.SelectedIndex == 0)
            {
                m_okButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// set Disable Part Outline
        /// </summary>
        private void setDisablePartOutline()
        {
            // The outline option is stricter than high compression: it allows only MPDF_PDF, and
            // it also requires 300 DPI and a non-black-and-white colour.
            if (m_outlineCheckBox.IsChecked == true)
            {
                foreach (ComboBoxItem item in m_colorComboBox.Items)
                {
                    if ((string)item.Tag == "ACS_BLACK_AND_WHITE" || (string)item.Tag == "BLACK_AND_WHITE")
                    {
                        item.IsEnabled = false;
                    }
                }
                foreach (ComboBoxItem item in m_resolutionComboBox.Items)
                {
                    if ((string)item.Tag != "DPI_300X300")
                    {
                        item.IsEnabled = false;
                    }
                }
                foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
                {
                    if ((string)item.Tag != "MPDF_PDF")
                    {
                        item.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// set Disable Part ReaderExtensions
        /// </summary>
        private void setDisablePartReaderExtensions()
        {
            // The reader-extension option leaves MPDF_PDF as the only enabled file format.
            if (m_readerExtensionsCheckBox.IsChecked == true)
            {
                foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
                {
                    if ((string)item.Tag != "MPDF_PDF")
                    {
                        item.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// set Disable Part Device PDF/A
        /// </summary>
        private void setDisablePartDevicePDFA()
        {
            // Only the exact string "on" counts; null or any other value leaves OCR and reader
            // extensions alone.
            if (m_deviceSettingData.Pdf_a != "on")
            {
                return;
            }
            m_ocrCheckBox.IsEnabled = false;
            m_readerExtensionsCheckBox.IsEnabled = false;
        }

        /// <summary>
        /// set Disable Part Device XPS
        /// </summary>
        private void setDisablePartDeviceXPS()
        {
            // Any value other than exactly "true", including null, disables both XPS-based
            // formats.
            if (m_deviceSettingData.Xps == "true")
            {
                return;
            }
            foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
            {
                if ((string)item.Tag == "MTIFF_MXPS" || (string)item.Tag == "MXPS_MXPS")
                {
                    item.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// set Disable Part Device OOXML
        /// </summary>
        private void setDisablePartDeviceOOXML()
        {
            // Any value other than exactly "true" disables both OOXML formats, in addition to the
            // MOOXML_WORD hiding that setHiddenItem applies from EnableOoxmlWord.
            if (m_deviceSettingData.Ooxml == "true")
            {
                return;
            }
            foreach (ComboBoxItem item in m_fileFormatComboBox.Items)
            {
                if ((string)item.Tag == "MOOXML" || (string)item.Tag == "MOOXML_WORD")
                {
                    item.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// set Disable Part Device ReaderExtensions
        /// </summary>
        private void setDisablePartDeviceReaderExtensions()
        {
            // Any value other than exactly "true" locks the reader-extension box, and
            // checkConsistency then clears it.
            if (m_deviceSettingData.ReaderExtensions == "true")
            {
                return;
            }

            m_readerExtensionsCheckBox.IsEnabled = false;
        }

        /// <summary>
        /// checkConsistency
        /// </summary>
        private void checkConsistency()
        {
            // For each active combo group, a missing or disabled selection is replaced with the
            // stored default index. For each locked checkbox, its value is pinned. Each change
            // raises the attached handlers once they exist, so the rules run again with the new
            // value.
            ComboBoxItem selectedItem = null;
            if (m_schemaData.SchemaTable.ContainsKey("IT_PortalFastStartSetting")
                && m_schemaData.SchemaTable.ContainsKey("IT_PortalPopupSetting"))
            {
                selectedItem = (ComboBoxItem)m_pushedMovementComboBox.SelectedItem;
                if (selectedItem == null || selectedItem.IsEnabled != true)
                {
                    m_pushedMovementComboBox.SelectedIndex = m_pushedMovementDefaultIndex;
                }
            }
            // For example, if the user picks BLACK_AND_WHITE while JPEG is selected, the colour
            // rule disables JPEG, and the format is reset to m_fileFormatDefaultIndex here.
            if (!String.IsNullOrEmpty(defaultColor) && m_schemaData.ColorsCollection.Count != 0)
            {
                selectedItem = (ComboBoxItem)m_colorComboBox.SelectedItem;
                if (selectedItem == null || selectedItem.IsEnabled != true)
                {
                    m_colorComboBox.SelectedIndex = m_colorDefaultIndex;
                }
            }
            if (!String.IsNullOrEmpty(defaultResolution) && m_schemaData.ResolutionsCollection.Count != 0)
            {
                selectedItem = (ComboBoxItem)m_resolutionComboBox.SelectedItem;
                if (selectedItem == null || selectedItem.IsEnabled != true)
                {
                    m_resolutionComboBox.SelectedIndex = m_resolutionDefaultIndex;
                }
            }
            // The file format reset comes before the page-split block, so that block reads a
            // selection that has already been corrected.
            if (!String.IsNullOrEmpty(defaultFileFormat) && m_schemaData.FileFormatsCollection.Count != 0)
            {
                selectedItem = (ComboBoxItem)m_fileFormatComboBox.SelectedItem;
                if (selectedItem == null || selectedItem.IsEnabled != true)
                {
                    m_fileFormatComboBox.SelectedIndex = m_fileFormatDefaultIndex;
                }
            }
            //分割
            if (!m_devideEveryPageCheckBox.IsEnabled)
            {
                // This block requires a selected file format. A locked split box ends checked for
                // TIFF_JPEG or JPEG and unchecked for every other format.
                selectedItem = (ComboBoxItem)m_fileFormatComboBox.SelectedItem;
                string fileFormat = (string)selectedItem.Tag;
                if ((fileFormat == "TIFF_JPEG" || fileFormat == "JPEG"))
                {
                    m_devideEveryPageCheckBox.IsChecked = true;
                }
                else
                {
                    m_devideEveryPageCheckBox.IsChecked = false;
                }
            }
            //高圧縮PDF
            if (!m_highCompressionCheckBox.IsEnabled)
            {
                // A locked high-compression box is always cleared, so a format or colour change
                // removes it rather than keeping a hidden checked value.
                m_highCompressionCheckBox.IsChecked = false;
            }
            //テキスト検索可能なPDF
            if (!m_ocrCheckBox.IsEnabled)
            {
                // A locked OCR box is forced on when the selected file format is Word and forced
                // off otherwise.
                selectedItem = (ComboBoxItem)m_fileFormatComboBox.SelectedItem;
                if (selectedItem != null && (string)selectedItem.Tag == "MOOXML_WORD")
                {
                    m_ocrCheckBox.IsChecked = true;
                }
                else
                {
                    m_ocrCheckBox.IsChecked = false;
                }
            }
            //OCR結果をテキストに添付してPDFの「しおり」に設定する
            if (!m_outlineCheckBox.IsEnabled)
            {
                // A locked outline box is cleared, for example when high compression is unchecked
                // or a format other than MPDF_PDF is chosen.
                m_outlineCheckBox.IsChecked = false;
            }
            //読み取り補助機能付きのPDFを同時に作成する。
            if (!m_readerExtensionsCheckBox.IsEnabled)
            {
                // A locked reader-extension box is cleared, which covers the device flag, PDF/A
                // and any format other than MPDF_PDF.
                m_readerExtensionsCheckBox.IsChecked = false;
            }

            // Print style, density and manuscript kind have no item-level rules, so these resets
            // act only when nothing is selected, such as a stored index of -1, or an item the XAML
            // itself disabled.
            if (m_schemaData.SchemaTable.ContainsKey("IT_TWO_SIDED_ORIGINAL"))
            {
                selectedItem = (ComboBoxItem)m_printStyleComboBox.SelectedItem;
                if (selectedItem == null || selectedItem.IsEnabled != true)
                {
                    m_printStyleComboBox.SelectedIndex = m_printStyleDefaultIndex;
                }
            }
            if (m_schemaData.SchemaTable.ContainsKey("IT_DENSITY_VALUE"))
            {
                selectedItem = (ComboBoxItem)m_densityComboBox.SelectedItem;
                if (selectedItem == null || selectedItem.IsEnabled != true)
                {
                    m_densityComboBox.SelectedIndex = m_densityDefaultIndex;
                }
            }

            if (m_schemaData.SchemaTable.ContainsKey("IT_ORIGINAL_TYPE"))
            {
                selectedItem = (ComboBoxItem)m_manuscriptKindComboBox.SelectedItem;
                if (selectedItem == null || selectedItem.IsEnabled != true)
                {
                    m_manuscriptKindComboBox.SelectedIndex = m_manuscriptKindDefaultIndex;
                }
            }
        }
     }
}
