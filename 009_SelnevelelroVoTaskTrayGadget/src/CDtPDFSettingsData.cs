/*
 * Turns a stored CDtPDFSetting into bindable state for a PDF options view and back again. The
 * constructor copies the flags, builds fixed option lists of CDtItemControlData from application
 * resources, and picks each list's selected entry by matching the stored integer ID, falling back
 * to a fixed default when nothing matches. GetPdfSetting walks the reverse path, writing each
 * selection's ID and every flag into a new CDtPDFSetting. The OCR-related setters are linked:
 * turning text recognition on forces no compression and image conversion, while turning image
 * conversion or recognition off clears the dependent correction flags. OCR values are loaded only
 * when CDtSearchablePdfData.Instance reports that it is enabled.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// PDF setting data.
    /// </summary>
    public class CDtPDFSettingsData : INotifyPropertyChanged
    {
        /// <summary>
        /// Compression options built by the constructor in the fixed order None, HighResolution,
        /// FileSizePriority; the IsTextRecognize setter searches this list for the None entry by
        /// ID.
        /// </summary>
        private ObservableCollection<CDtItemControlData> m_compressionSettingsList;

        private ObservableCollection<CDtItemControlData> m_changeAllowedList;

        private ObservableCollection<CDtItemControlData> m_compatibilityList;

        private ObservableCollection<CDtItemControlData> m_copyContentsList;

        /// <summary>
        /// Plain text with no change notification; the constructor does not load it, so a new
        /// object starts with null until the view assigns it, and GetPdfSetting copies it
        /// unchanged.
        /// </summary>
        private string m_editDocumentPassword;

        /// <summary>
        ///PDF Open password.
        /// </summary>
        private string m_openDocumentPassword;

        /// <summary>
        /// PrintAllowList.
        /// </summary>
        private ObservableCollection<CDtItemControlData> m_printingAllowedList;

        /// <summary>
        ///  RequirePassword.
        /// </summary>
        private bool m_requirePassword;

        /// <summary>
        ///  RequireEditDocumentPassword
        /// </summary>
        private bool m_requireEditDocumentPassword;

        /// <summary>
        ///RequireOpenDocumentPassword
        /// </summary>
        private bool m_requireOpenDocumentPassword;

        /// <summary>
        /// SelectedCompressionSettings.
        /// </summary>
        private CDtItemControlData m_selectedCompressionSettings;

        /// <summary>
        ///SelectedChangeAllowed.
        /// </summary>
        private CDtItemControlData m_selectedChangeAllowed;

        /// <summary>
        ///SelectedCompatibility.
        /// </summary>
        private CDtItemControlData m_selectedCompatibility;

        /// <summary>
        ///SelectedCopyContents.
        /// </summary>
        private CDtItemControlData m_selectedCopyContents;

        /// <summary>
        ///SelectedPrintingAllowed.
        /// </summary>
        private CDtItemControlData m_selectedPrintingAllowed;

        /// <summary>
        /// IsLinearized.
        /// </summary>
        private bool m_isLinearized;

        /// <summary>
        ///IsUnembeddedFont
        /// </summary>
        private bool m_isUnembeddedFont;

        /// <summary>
        ///IsConvertImagedPdf
        /// </summary>
        private bool m_isConvertImagedPdf;

        /// <summary>
        ///IsConvertImagedPdf changed.
        /// </summary>
        internal const string PROPERTY_NAME_IS_CONVERT_IMAGE_PDF = "IsConvertImagedPdf";

        /// <summary>
        ///PdfMaskSetting
        /// </summary>
        private CDtTiffSettingsData m_imagedPdfSetting;

        /// <summary>
        /// Filled by initializeSearchablePdfDataList; stays empty when searchable PDF is disabled
        /// or no display languages exist, and the OCR language lookup then returns null.
        /// </summary>
        private ObservableCollection<CDtItemControlData> m_ocrLanguageList;

        /// <summary>
        ///IsTextRecognize.
        /// </summary>
        private bool m_isTextRecognize;

        /// <summary>
        ///IsTextRecognize changed.
        /// </summary>
        internal const string PROPERTY_NAME_IS_TEXT_RECOGNIZE = "IsTextRecognize";

        /// <summary>
        ///IsOrientationCorrection
        /// </summary>
        private bool m_isOrientationCorrection;

        /// <summary>
        ///IsOrientationCorrection changed.
        /// </summary>
        internal const string PROPERTY_NAME_IS_ORIENTATION_CORRECTION = "IsOrientationCorrection";

        /// <summary>
        ///IsSkewCorrection
        /// </summary>
        private bool m_isSkewCorrection;

        /// <summary>
        ///IsSkewCorrection changed.
        /// </summary>
        internal const string PROPERTY_NAME_IS_SKEW_CORRECTION = "IsSkewCorrection";

        /// <summary>
        ///SelectedOCRLanguage
        /// </summary>
        private CDtItemControlData m_selectedOCRLanguage;

        /// <summary>
        ///ConvertPdfAVersion
        /// </summary>
        private DtPdfAVersion m_convertPdfAVersion;

        /// <summary>
        ///SelectedChangeAllowed changed.
        /// </summary>
        internal const string PROPERTY_NAME_SELECTED_CHANGE_ALLOWED = "SelectedChangeAllowed";

        /// <summary>
        ///SelectedCopyContents changed.
        /// </summary>
        internal const string PROPERTY_NAME_SELECTED_COPY_CONTENTS = "SelectedCopyContents";

        /// <summary>
        ///SelectedPrintingAllowed changed.
        /// </summary>
        internal const string PROPERTY_NAME_SELECTED_PRINTING_ALLOWED = "SelectedPrintingAllowed";

        /// <summary>
        ///SelectedCompressionSettings changed.
        /// </summary>
        internal const string PROPERTY_NAME_SELECTED_COMPRESSION_SETTINGS = "SelectedCompressionSettings";

        #region CONST METHODS (STATIC)

        /// <summary>
        /// get item control data from item list by user setting
        /// </summary>
        /// <param name="i_dataList">item list</param>
        /// <param name="i_userSetting">user setting</param>
        /// <returns>item control data</returns>
        internal static CDtItemControlData GetUserSettingItemControlData(ObservableCollection<CDtItemControlData> i_dataList, int i_userSetting)
        {
            // Linear scan that returns the first entry whose ID equals i_userSetting, or null when
            // the list is null or nothing matches; with duplicate IDs the earliest entry wins.
            // Example: for entries with IDs 5, 7, 7 and i_userSetting 7, the loop stops at the
            // second entry and the third is never reached.
            CDtItemControlData data = null;
            if (i_dataList != null)
            {
                foreach (CDtItemControlData itemControlData in i_dataList)
                {
                    // int.Equals compares by value, so this is an exact numeric match with no
                    // range or tolerance.
                    if (itemControlData.ID.Equals(i_userSetting))
                    {
                        data = itemControlData;
                        break;
                    }
                }
            }

            return data;
        }
        #endregion

        /// <summary>
        /// Module tag handed to the log manager; the logger below is static and shared by every
        /// instance of this class.
        /// </summary>
        private const string s_moduleId = "GDT";

        /// <summary>
        /// Logger
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        #region DATA MEMBER ACCESSORS

        /// <summary>
        ///CompressionSettingsList.
        /// </summary>
        public ObservableCollection<CDtItemControlData> CompressionSettingsList
        {
            get
            {
                // The option lists expose getters only and are created solely during construction,
                // so a view stays bound to the same collection for the object's lifetime.
                return m_compressionSettingsList;
            }
        }

        /// <summary>
        ///ChangeAllowedList.
        /// </summary>
        public ObservableCollection<CDtItemControlData> ChangeAllowedList
        {
            get
            {
                return m_changeAllowedList;
            }
        }

        /// <summary>
        ///CompatibilityList
        /// </summary>
        public ObservableCollection<CDtItemControlData> CompatibilityList
        {
            get
            {
                return m_compatibilityList;
            }
        }

        /// <summary>
        ///CopyContentsList.
        /// </summary>
        public ObservableCollection<CDtItemControlData> CopyContentsList
        {
            get { return m_copyContentsList; }
        }

        /// <summary>
        /// PDF Please input edit password.
        /// </summary>
        public string EditDocumentPassword
        {
            get
            {
                return m_editDocumentPassword;
            }

            set
            {
                // Stored without an equality check or notification, so a view that writes here
                // gets no PropertyChanged back.
                m_editDocumentPassword = value;
            }
        }

        /// <summary>
        ///PDF Please input open password.
        /// </summary>
        public string OpenDocumentPassword
        {
            get
            {
                return m_openDocumentPassword;
            }

            set
            {
                // Like the edit password, not loaded by the constructor and not announced on
                // change; GetPdfSetting copies whatever was last assigned.
                m_openDocumentPassword = value;
            }
        }

        /// <summary>
        /// PrintingAllowedList.
        /// </summary>
        public ObservableCollection<CDtItemControlData> PrintingAllowedList
        {
            get
            {
                return m_printingAllowedList;
            }
        }

        /// <summary>
        /// RequirePassword.
        /// </summary>
        public bool RequirePassword
        {
            get
            {
                return m_requirePassword;
            }

            set
            {
                // The event fires only when the flag actually flips, so repeated writes of the
                // same value stay quiet.
                if (!Object.Equals(this.m_requirePassword, value))
                {
                    this.m_requirePassword = value;
                    this.OnPropertyChanged("RequirePassword");
                }
            }
        }

        /// <summary>
        ///RequireEditDocumentPassword
        /// </summary>
        public bool RequireEditDocumentPassword
        {
            get
            {
                return m_requireEditDocumentPassword;
            }

            set
            {
                if (!Object.Equals(this.m_requireEditDocumentPassword, value))
                {
                    this.m_requireEditDocumentPassword = value;
                    this.OnPropertyChanged("RequireEditDocumentPassword");
                }
            }
        }

        /// <summary>
        /// RequireOpenDocumentPassword.
        /// </summary>
        public bool RequireOpenDocumentPassword
        {
            get
            {
                return m_requireOpenDocumentPassword;
            }

            set
            {
                if (!Object.Equals(this.m_requireOpenDocumentPassword, value))
                {
                    this.m_requireOpenDocumentPassword = value;
                    this.OnPropertyChanged("RequireOpenDocumentPassword");
                }
            }
        }

        /// <summary>
        ///SelectedCompressionSettings
        /// </summary>
        public CDtItemControlData SelectedCompressionSettings
        {
            get
            {
                return m_selectedCompressionSettings;
            }

            set
            {
                if (!Object.Equals(this.m_selectedCompressionSettings, value))
                {
                    this.m_selectedCompressionSettings = value;
                    // Raised under the shared constant so listeners can compare names against it;
                    // the IsTextRecognize setter also lands here when recognition turns on.
                    this.OnPropertyChanged(CDtPDFSettingsData.PROPERTY_NAME_SELECTED_COMPRESSION_SETTINGS);
                }
            }
        }

        /// <summary>
        ///SelectedChangeAllowed.
        /// </summary>
        public CDtItemControlData SelectedChangeAllowed
        {
            get
            {
                return m_selectedChangeAllowed;
            }

            set
            {
                // This setter has no equality check, so every assignment raises PropertyChanged,
                // even when the same entry is assigned again.
                this.m_selectedChangeAllowed = value;
                this.OnPropertyChanged(CDtPDFSettingsData.PROPERTY_NAME_SELECTED_CHANGE_ALLOWED);
            }
        }

        /// <summary>
        ///SelectedCompatibility
        /// </summary>
        public CDtItemControlData SelectedCompatibility
        {
            get
            {
                return m_selectedCompatibility;
            }

            set
            {
                if (!Object.Equals(this.m_selectedCompatibility, value))
                {
                    this.m_selectedCompatibility = value;
                    // Raises under the static readonly name declared after the accessors, which
                    // holds the same string a listener would compare with.
                    this.OnPropertyChanged(CDtPDFSettingsData.PROPERTY_NAME_SELECTED_COMPATIBILITY);
                }
            }
        }

        /// <summary>
        ///SelectedCopyContents.
        /// </summary>
        public CDtItemControlData SelectedCopyContents
        {
            get
            {
                return m_selectedCopyContents;
            }

            set
            {
                // As with the other permission selections, every assignment raises the event,
                // repeated values included.
                this.m_selectedCopyContents = value;
                this.OnPropertyChanged(CDtPDFSettingsData.PROPERTY_NAME_SELECTED_COPY_CONTENTS);
            }
        }

        /// <summary>
        ///SelectedPrintingAllowed
        /// </summary>
        public CDtItemControlData SelectedPrintingAllowed
        {
            get
            {
                return m_selectedPrintingAllowed;
            }

            set
            {
                // Raises on every assignment; GetPdfSetting later saves only this entry's ID.
                this.m_selectedPrintingAllowed = value;
                this.OnPropertyChanged(CDtPDFSettingsData.PROPERTY_NAME_SELECTED_PRINTING_ALLOWED);
            }
        }

        /// <summary>
        /// IsLinearized.
        /// </summary>
        public bool IsLinearized
        {
            get
            {
                return m_isLinearized;
            }

            set
            {
                if (!Object.Equals(this.m_isLinearized, value))
                {
                    this.m_isLinearized = value;
                    // Notifies only on an actual change of the linearization flag.
                    this.OnPropertyChanged("IsLinearized");
                }
            }
        }

        /// <summary>
        ///IsUnembeddedFont
        /// </summary>
        public bool IsUnembeddedFont
        {
            get
            {
                return m_isUnembeddedFont;
            }

            set
            {
                if (!Object.Equals(this.m_isUnembeddedFont, value))
                {
                    this.m_isUnembeddedFont = value;
                    this.OnPropertyChanged("IsUnembeddedFont");
                }
            }
        }

        /// <summary>
        ///IsConvertImagedPdf
        /// </summary>
        public bool IsConvertImagedPdf
        {
            get
            {
                return m_isConvertImagedPdf;
            }

            set
            {
                // Stored with no equality check and no notification of its own; callers that need
                // the view updated raise PROPERTY_NAME_IS_CONVERT_IMAGE_PDF themselves, as the
                // IsTextRecognize setter does.
                m_isConvertImagedPdf = value;

                // Turning image conversion off clears the OCR flags that depend on it; turning it
                // on changes nothing else.
                if (!m_isConvertImagedPdf)
                {
                    if (IsTextRecognize)
                    {
                        // Going through the property runs the IsTextRecognize off-branch too: it
                        // updates the mask resolution and already clears and announces orientation
                        // and skew correction, so the checks below then find them false.
                        IsTextRecognize = false;
                        this.OnPropertyChanged(PROPERTY_NAME_IS_TEXT_RECOGNIZE);
                    }

                    // Reached with the flag still set only when recognition was already off but
                    // orientation correction was on.
                    if (IsOrientationCorrection)
                    {
                        // The IsOrientationCorrection setter only stores the value, so its name is
                        // raised here.
                        IsOrientationCorrection = false;
                        this.OnPropertyChanged(PROPERTY_NAME_IS_ORIENTATION_CORRECTION);
                    }

                    if (IsSkewCorrection)
                    {
                        // Writes the field directly, which has the same effect as the property,
                        // whose setter only stores the value.
                        m_isSkewCorrection = false;
                        this.OnPropertyChanged(PROPERTY_NAME_IS_SKEW_CORRECTION);
                    }
                }
            }
        }

        /// <summary>
        ///PdfMaskSetting
        /// </summary>
        public CDtTiffSettingsData ImagedPdfSetting
        {
            get
            {
                return m_imagedPdfSetting;
            }

            set
            {
                // Replacing this instance changes which object the IsTextRecognize setter updates
                // and which color and resolution selections GetPdfSetting reads.
                m_imagedPdfSetting = value;
            }
        }

        /// <summary>
        ///OCRLanguageList
        /// </summary>
        public ObservableCollection<CDtItemControlData> OCRLanguageList
        {
            get
            {
                return m_ocrLanguageList;
            }
        }

        /// <summary>
        ///IsTextRecognize
        /// </summary>
        public bool IsTextRecognize
        {
            get
            {
                return m_isTextRecognize;
            }

            set
            {
                // Stored without an equality check, so the side effects below run on every
                // assignment, including repeats of the current value.
                m_isTextRecognize = value;

                if (ImagedPdfSetting != null)
                {
                    // High-resolution masking follows the recognition flag in both directions;
                    // skipped when no imaged setting exists.
                    ImagedPdfSetting.IsMaskHighResolution = m_isTextRecognize;
                }

                if (m_isTextRecognize)
                {
                    // Recognition forces the None compression entry and overrides any earlier
                    // pick; FirstOrDefault gives null if that entry is absent.
                    // CompressionSettingsList must already exist, which the constructor ensures by
                    // building it before calling this setter.
                    SelectedCompressionSettings = CompressionSettingsList.FirstOrDefault(data => data.ID == (int)DtPdfImageCompressionSetting.None);
                    // Recognition requires image conversion, so it is switched on; the
                    // IsConvertImagedPdf on-branch clears nothing, so this cannot loop back into
                    // this setter.
                    if (!IsConvertImagedPdf)
                    {
                        IsConvertImagedPdf = true;
                        this.OnPropertyChanged(PROPERTY_NAME_IS_CONVERT_IMAGE_PDF);
                    }
                }
                else
                {
                    // With recognition off the corrections have nothing to act on, so each set
                    // flag is cleared and its name raised.
                    if (IsOrientationCorrection)
                    {
                        IsOrientationCorrection = false;
                        this.OnPropertyChanged(PROPERTY_NAME_IS_ORIENTATION_CORRECTION);
                    }

                    if (IsSkewCorrection)
                    {
                        IsSkewCorrection = false;
                        this.OnPropertyChanged(PROPERTY_NAME_IS_SKEW_CORRECTION);
                    }
                }
            }
        }

        /// <summary>
        /// IsReclaimOrientation.
        /// </summary>
        public bool IsOrientationCorrection
        {
            get
            {
                return m_isOrientationCorrection;
            }

            set
            {
                // Plain store with no notification; IsConvertImagedPdf and IsTextRecognize raise
                // this property's name after clearing it.
                m_isOrientationCorrection = value;
            }
        }

        /// <summary>
        /// IsSkewCorrection.
        /// </summary>
        public bool IsSkewCorrection
        {
            get
            {
                return m_isSkewCorrection;
            }

            set
            {
                // Plain store; the constructor's fallback path writes the backing field directly
                // to force it off.
                m_isSkewCorrection = value;
            }
        }

        /// <summary>
        ///SelectedOCRLanguage
        /// </summary>
        public CDtItemControlData SelectedOCRLanguage
        {
            get
            {
                return m_selectedOCRLanguage;
            }

            set
            {
                // No notification; GetPdfSetting saves this entry's ID, or 0 when nothing is
                // selected.
                m_selectedOCRLanguage = value;
            }
        }

        /// <summary>
        /// PDF/A version
        /// </summary>
        public DtPdfAVersion ConvertPdfAVersion
        {
            get
            {
                return m_convertPdfAVersion;
            }

            set
            {
                if (!Object.Equals(this.m_convertPdfAVersion, value))
                {
                    this.m_convertPdfAVersion = value;
                    // Bound through CDtPdfAVersionToBooleanConverter in the view, and raised only
                    // on an actual change.
                    this.OnPropertyChanged("ConvertPdfAVersion");
                }
            }
        }
        #endregion

        /// <summary>
        ///SelectedCompatibility changed.
        /// </summary>
        public static readonly string PROPERTY_NAME_SELECTED_COMPATIBILITY = "SelectedCompatibility";

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="i_pdfSetting">Setting data.</param>
        public CDtPDFSettingsData(CDtPDFSetting i_pdfSetting)
        {
            // With a null setting every list and selection stays null; GetPdfSetting reads IDs
            // from those selections, so it needs an object built from a non-null setting.
            if (i_pdfSetting == null)
            {
                return;
            }

            try
            {
                // The method name comes from reflection at run time and is paired with the end
                // entry logged in the finally block.
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // ◎ PasswardKeepSetting
                this.m_requirePassword = i_pdfSetting.RequirePassword;
                // Raw field writes skip notification, which costs nothing here because no listener
                // can be attached during construction.
                this.m_requireOpenDocumentPassword = i_pdfSetting.RequireOpenDocumentPassword;
                this.m_requireEditDocumentPassword = i_pdfSetting.RequireEditDocumentPassword;

                // IsLinearized/IsUnembeddedFont
                this.m_isLinearized = i_pdfSetting.IsLinearized;
                // Copied straight across; no list or lookup is involved for these two flags.
                this.m_isUnembeddedFont = i_pdfSetting.IsUnembeddedFont;

                // ◎CompressionSettingsList
                this.m_isConvertImagedPdf = i_pdfSetting.IsConvertImagedPdf;

                // Created before the compression list and before the IsTextRecognize setter runs
                // further down, because that setter writes this object's mask flag.
                this.m_imagedPdfSetting = new CDtTiffSettingsData(i_pdfSetting);

                // Entries are added in display order, and a bound list shows them that way.
                m_compressionSettingsList = new ObservableCollection<CDtItemControlData>();
                // FindResource throws when a key is missing; the catch below logs that and
                // rethrows, so construction fails rather than leaving a nameless entry.
                CDtItemControlData compressionSettingsOFF = new CDtItemControlData
                {
                    // 無
                    Name = Application.Current.FindResource("GL_GDT_0021_0004") as string,
                    ID = (int)DtPdfImageCompressionSetting.None
                };

                CDtItemControlData compressionSettingsHighResolution = new CDtItemControlData
                {
                    // 高画質
                    Name = Application.Current.FindResource("GL_GDT_0021_0005") as string,
                    ID = (int)DtPdfImageCompressionSetting.HighResolution
                };

                CDtItemControlData compressionSettingsFileSizePriority = new CDtItemControlData
                {
                    // ファイルサイズ優先
                    Name = Application.Current.FindResource("GL_GDT_0021_0006") as string,
                    ID = (int)DtPdfImageCompressionSetting.FileSizePriority
                };

                m_compressionSettingsList.Add(compressionSettingsOFF);
                m_compressionSettingsList.Add(compressionSettingsHighResolution);
                m_compressionSettingsList.Add(compressionSettingsFileSizePriority);

                // Stored ID to entry; for example, a saved ID that matches none of the three
                // entries yields null and the FileSizePriority entry is used instead.
                m_selectedCompressionSettings = GetUserSettingItemControlData(m_compressionSettingsList, i_pdfSetting.SelectedCompressionSettings);

                if (m_selectedCompressionSettings == null)
                {
                    m_selectedCompressionSettings = compressionSettingsFileSizePriority;
                }

                // ◎CompatibilityList
                m_compatibilityList = new ObservableCollection<CDtItemControlData>();
                // Only the ID assigned here is matched and saved; the number in the variable name
                // plays no part in the lookup.
                CDtItemControlData compatibility14 = new CDtItemControlData
                {
                    // Acrobat 5.0
                    Name = Application.Current.FindResource("GL_GDT_0021_0013") as string,
                    ID = (int)DtPdfCompatibility.Acrobat5
                };

                CDtItemControlData compatibility15 = new CDtItemControlData
                {
                    // Acrobat 6.0
                    Name = Application.Current.FindResource("GL_GDT_0021_0014") as string,
                    ID = (int)DtPdfCompatibility.Acrobat6
                };

                CDtItemControlData compatibility16 = new CDtItemControlData
                {
                    // Acrobat 7.0
                    Name = Application.Current.FindResource("GL_GDT_0021_0015") as string,
                    ID = (int)DtPdfCompatibility.Acrobat7
                };

                CDtItemControlData compatibility17 = new CDtItemControlData
                {
                    // Acrobat 8.0
                    Name = Application.Current.FindResource("GL_GDT_0021_0016") as string,
                    ID = (int)DtPdfCompatibility.Acrobat8
                };

                m_compatibilityList.Add(compatibility14);
                m_compatibilityList.Add(compatibility15);
                m_compatibilityList.Add(compatibility16);
                m_compatibilityList.Add(compatibility17);

                // Same lookup; the fallback below is the Acrobat7 entry, the third of four.
                m_selectedCompatibility = GetUserSettingItemControlData(m_compatibilityList, i_pdfSetting.SelectedCompatibility);

                if (m_selectedCompatibility == null)
                {
                    m_selectedCompatibility = compatibility16; // Acrobat 7.0
                }

                // ◎PrintingAllowedList
                m_printingAllowedList = new ObservableCollection<CDtItemControlData>();
                CDtItemControlData printingAllowedPermitted = new CDtItemControlData
                {
                    // Permitted
                    Name = Application.Current.FindResource("GL_GDT_0021_0027") as string,
                    ID = (int)DtPdfPermitted.Permitted
                };

                CDtItemControlData printingAllowedNotPermitted = new CDtItemControlData
                {
                    // NotPermitted
                    Name = Application.Current.FindResource("GL_GDT_0021_0028") as string,
                    ID = (int)DtPdfPermitted.NotPermitted
                };

                // Two fixed entries, Permitted then NotPermitted, each with its own resource key.
                m_printingAllowedList.Add(printingAllowedPermitted);
                m_printingAllowedList.Add(printingAllowedNotPermitted);

                // A missing or unknown saved value falls back to NotPermitted, so printing is
                // denied by default.
                m_selectedPrintingAllowed = GetUserSettingItemControlData(m_printingAllowedList, i_pdfSetting.SelectedPrintingAllowed);

                if (m_selectedPrintingAllowed == null)
                {
                    m_selectedPrintingAllowed = printingAllowedNotPermitted; // Not Permitted
                }

                // ◎ChangeAllowedList
                m_changeAllowedList = new ObservableCollection<CDtItemControlData>();
                // Reuses the DtPdfPermitted IDs of the printing list but with separate objects and
                // resource keys, so each permission list keeps an independent selection.
                CDtItemControlData changeAllowedPermitted = new CDtItemControlData
                {
                    // Permitted
                    Name = Application.Current.FindResource("GL_GDT_0021_0030") as string,
                    ID = (int)DtPdfPermitted.Permitted
                };

                CDtItemControlData changeAllowedNotPermitted = new CDtItemControlData
                {
                    // Not Permitted
                    Name = Application.Current.FindResource("GL_GDT_0021_0031") as string,
                    ID = (int)DtPdfPermitted.NotPermitted
                };

                m_changeAllowedList.Add(changeAllowedPermitted);
                m_changeAllowedList.Add(changeAllowedNotPermitted);

                // Unknown or absent saved IDs fall back to NotPermitted, as for printing.
                m_selectedChangeAllowed = GetUserSettingItemControlData(m_changeAllowedList, i_pdfSetting.SelectedChangeAllowed);

                if (m_selectedChangeAllowed == null)
                {
                    m_selectedChangeAllowed = changeAllowedNotPermitted;
                }

                // ◎CopyContentsList
                m_copyContentsList = new ObservableCollection<CDtItemControlData>();
                CDtItemControlData copyContentsPermitted = new CDtItemControlData
                {
                     // Permitted
                    Name = Application.Current.FindResource("GL_GDT_0021_0033") as string,
                    ID = (int)DtPdfPermitted.Permitted
                };

                CDtItemControlData copyContentsNotPermitted = new CDtItemControlData
                {
                    // Not Permitted
                    Name = Application.Current.FindResource("GL_GDT_0021_0034") as string,
                    ID = (int)DtPdfPermitted.NotPermitted
                };

                m_copyContentsList.Add(copyContentsPermitted);
                m_copyContentsList.Add(copyContentsNotPermitted);

                // Same pattern; the default is again the NotPermitted entry.
                m_selectedCopyContents = GetUserSettingItemControlData(m_copyContentsList, i_pdfSetting.SelectedCopyContents);

                if (m_selectedCopyContents == null)
                {
                    m_selectedCopyContents = copyContentsNotPermitted;
                }

                // Must run before the OCR language lookup below, since it creates and fills
                // m_ocrLanguageList.
                initializeSearchablePdfDataList();

                // When disabled, the OCR flags and language keep their defaults of false and null,
                // which GetPdfSetting writes out as false, false, false and 0.
                if (CDtSearchablePdfData.Instance.IsEnabled)
                {
                    // Goes through the setter: a stored true forces the None compression entry and
                    // turns image conversion on, overriding values loaded above; a stored false
                    // leaves the still-false corrections alone. The mask resolution is synced
                    // either way.
                    IsTextRecognize = i_pdfSetting.IsTextRecognize;
                    // Loaded only after the setter call so that its off-branch cannot clear these
                    // stored values.
                    m_isOrientationCorrection = i_pdfSetting.IsOrientationCorrection;
                    m_isSkewCorrection = i_pdfSetting.IsSkewCorrection;
                    m_selectedOCRLanguage = GetUserSettingItemControlData(m_ocrLanguageList, i_pdfSetting.SelectedOCRLanguage);

                    // No stored language matched, for example when none was saved or its ID is not
                    // in the display list, so language and flags come from the shared defaults and
                    // skew correction is forced off.
                    if (m_selectedOCRLanguage == null)
                    {
                        m_selectedOCRLanguage = GetUserSettingItemControlData(m_ocrLanguageList, (int)CDtOCRSettingsData.Instance.DefaultOCRLanguage);
                        // Written to the field, so unlike the setter call above it neither forces
                        // compression to None nor turns on image conversion.
                        m_isTextRecognize = CDtSearchablePdfData.Instance.IsTextRecognize;
                        m_isOrientationCorrection = CDtSearchablePdfData.Instance.IsOrientationCorrection;
                        m_isSkewCorrection = false;
                    }

                    if (m_imagedPdfSetting != null)
                    {
                        // Re-syncs masking with the final recognition flag, since the fallback may
                        // have changed it after the setter ran.
                        m_imagedPdfSetting.IsMaskHighResolution = m_isTextRecognize;
                    }
                }

                // Copied last; it is independent of the lists and OCR logic above.
                this.m_convertPdfAVersion = i_pdfSetting.ConvertPdfAVersion;
            }
            catch (Exception e)
            {
                // Logs and rethrows with the original stack intact; the finally block still
                // records the function end.
                s_logger.LogErrorException(e);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        #region PUBLIC METHODS

        /// <summary>
        /// Get PdfSetting.
        /// </summary>
        /// <returns>PDF setting.</returns>
        public CDtPDFSetting GetPdfSetting()
        {
            try
            {
                // Logs entry before the result is built; the matching end entry is in the finally
                // block.
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // Builds a fresh CDtPDFSetting on each call, reading .ID from every selection and
                // from the imaged setting's color and resolution choices; only the OCR language
                // has a null guard, mapping to 0.
                return new CDtPDFSetting
                {
                    // PasswordKeepSetting
                    RequirePassword = m_requirePassword,
                    RequireOpenDocumentPassword = m_requireOpenDocumentPassword,
                    RequireEditDocumentPassword = m_requireEditDocumentPassword,

                    // PdfDetailSetting
                    IsLinearized = m_isLinearized,
                    IsUnembeddedFont = m_isUnembeddedFont,
                    IsConvertImagedPdf = m_isConvertImagedPdf,
                    SelectedCompressionSettings = m_selectedCompressionSettings.ID,
                    SelectedCompatibility = m_selectedCompatibility.ID,
                    SelectedPrintingAllowed = m_selectedPrintingAllowed.ID,
                    SelectedChangeAllowed = m_selectedChangeAllowed.ID,
                    SelectedCopyContents = m_selectedCopyContents.ID,

                    ImagedSelectedColor = m_imagedPdfSetting.SelectedColorSetting.ID,
                    ImagedSelectedResolution = m_imagedPdfSetting.SelectedResolutionSetting.ID,

                    // PasswordSetting
                    OpenDocumentPassword = m_openDocumentPassword,
                    EditDocumentPassword = m_editDocumentPassword,

                    // CDtSearchablePdfSetting
                    IsTextRecognize = m_isTextRecognize,
                    IsOrientationCorrection = m_isOrientationCorrection,
                    IsSkewCorrection = m_isSkewCorrection,
                    SelectedOCRLanguage = m_selectedOCRLanguage != null ? m_selectedOCRLanguage.ID : 0,

                    ConvertPdfAVersion = m_convertPdfAVersion
                };
            }
            finally
            {
                // Runs whether or not building the result threw, so every start entry gets an end
                // entry.
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        /// <summary>
        /// Builds the OCR language list from CDtOCRSettingsData's display items: each key is a
        /// resource key for the shown name and each value becomes the entry's integer ID.
        /// </summary>
        private void initializeSearchablePdfDataList()
        {
            // Always replaces the list first, so a disabled feature or empty source leaves an
            // empty, non-null collection.
            m_ocrLanguageList = new ObservableCollection<CDtItemControlData>();

            if (CDtSearchablePdfData.Instance.IsEnabled)
            {
                var displayLanguageItems = CDtOCRSettingsData.Instance.DisplayLanguageItems;

                if (displayLanguageItems != null && 0 < displayLanguageItems.Count)
                {
                    foreach (var item in displayLanguageItems)
                    {
                        // TryFindResource returns null for a missing key instead of throwing, so
                        // an entry can end up with a null Name while its ID is still usable.
                        var controlData = new CDtItemControlData
                        {
                            Name = Application.Current.TryFindResource(item.Key) as string,
                            ID = (int)item.Value
                        };

                        // Order follows the enumeration of DisplayLanguageItems.
                        m_ocrLanguageList.Add(controlData);
                    }
                }
            }
        }

        /// <summary>
        /// Notify Property Change.
        /// </summary>
        /// <param name="i_information">Parameter changed.</param>
        protected void OnPropertyChanged(string i_information)
        {
            // No subscribers means a null event and no call.
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(
                    this,
                    new PropertyChangedEventArgs(i_information));
            }
        }

        #region INTERFACE IMPLEMENTATION

        /// <summary>
        /// Property change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
