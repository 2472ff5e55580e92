/// FILE: CDtPDFSetting.cs
using System;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.iW.Common.Library.Log;
using System.Reflection;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// PDF Custom Setting Information
    /// </summary>
    public class CDtPDFSetting
    {
        #region Const

        /// <summary>
        /// Module ID
        /// </summary>
        private const string s_moduleId = "GDT";

        #endregion

        #region private member

        /// <summary>
        /// Object to write log.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>
        /// Variable for RequirePassword
        /// (bool type is false[default])
        /// </summary>
        private bool m_requirePassword = false;

        /// <summary>
        /// Variable for RequirePassword of EditDocument
        /// (bool type is false[default])
        /// </summary>
        private bool m_requireEditDocumentPassword = false;

        /// <summary>
        /// Variable for RequirePassword of OpenDocument
        /// (bool type is false[default])
        /// </summary>
        private bool m_requireOpenDocumentPassword = false;

        /// <summary>
        /// Variable for SelectedCompressionSettings
        /// (int type is 2[default])
        /// </summary>
        private int m_selectedCompressionSettings = 2;

        /// <summary>
        /// SelectedCompatibility
        /// (int type is 2[default])
        /// </summary>
        private int m_selectedCompatibility = 2;

        /// <summary>
        /// Variable for SelectedPrintingAllowed
        /// (int type is 1[Default])
        /// </summary>
        private int m_selectedPrintingAllowed = 1;

        /// <summary>
        /// Variable for SelectedChangeAllowed
        /// (int type is 1[Default])
        /// </summary>
        private int m_selectedChangeAllowed = 1;

        /// <summary>
        /// Variable for SelectedCopyContents
        /// (int type is 1[Default])
        /// </summary>
        private int m_selectedCopyContents = 1;

        /// <summary>
        /// Variable for IsLinearized
        /// (bool type is false[Default])
        /// </summary>
        private bool m_isLinearized = false;

        /// <summary>
        /// Variable for UnembeddedFont
        /// (bool type is flase[Default])
        /// </summary>
        private bool m_isUnembeddedFont = false;

        /// <summary>
        /// Variable for IsConvertImagedPdf
        /// (bool type is flase[Default])
        /// </summary>
        private bool m_isConvertImagedPdf = false;

        /// <summary>
        /// Variable for ImagedSelectedColor
        /// </summary>
        private int m_imagedSelectedColor = 3;

        /// <summary>
        /// Variable for ImagedSelectedResolution
        /// </summary>
        private int m_imagedSelectedResolution = 200;

        /// <summary>
        /// For Protection Password 
        /// .
        /// </summary>
        private string m_editDocumentPassword = null;

        /// <summary>
        /// For Protection Password 
        /// .
        /// </summary>
        private string m_openDocumentPassword = null;

        /// <summary>
        /// Variable for IsTextRecognize
        /// (bool type is false[Default])
        /// </summary>
        private bool m_isTextRecognize = false;

        /// <summary>
        /// Variable for IsOrientationCorrection
        /// (bool type is false[Default])
        /// </summary>
        private bool m_isOrientationCorrection = false;

        /// <summary>
        /// Variable for IsSkewCorrection
        /// (bool type is false[Default])
        /// </summary>
        private bool m_isSkewCorrection = false;

        /// <summary>
        /// Variable for SelectedOCRLanguage
        /// (int type is 0[Default])
        /// </summary>
        private int m_selectedOCRLanguage = 0;

        /// <summary>
        /// Variable for ConvertPdfAVersion
        /// (enum default value[Default])
        /// </summary>
        private DtPdfAVersion m_convertPdfAVersion;

        #endregion

        #region public property

        /// <summary>
        /// Property for SelectedCompressionSettings
        /// </summary>
        public int SelectedCompressionSettings
        {
            get
            {
                return m_selectedCompressionSettings;
            }
            set
            {
                // Any int is stored as given; no range is checked here or in the other numeric
                // setters.
                m_selectedCompressionSettings = value;
            }
        }

        /// <summary>
        /// Property for RequirePassword
        /// </summary>
        public bool RequirePassword
        {
            get
            {
                return m_requirePassword;
            }
            // The three Require flags are copied into the password-free clone, so a clone may call
            // for a password while carrying none.
            set
            {
                m_requirePassword = value;
            }
        }

        /// <summary>
        /// Property for RequireEditDocumentPassword
        /// </summary>
        public bool RequireEditDocumentPassword
        {
            get
            {
                return m_requireEditDocumentPassword;
            }
            set
            {
                m_requireEditDocumentPassword = value;
            }
        }

        /// <summary>
        /// Property for RequireOpenDocumentPassword
        /// </summary>
        public bool RequireOpenDocumentPassword
        {
            get
            {
                return m_requireOpenDocumentPassword;
            }
            set
            {
                m_requireOpenDocumentPassword = value;
            }
        }

        /// <summary>
        /// Property for SelectedCompatibility
        /// </summary>
        public int SelectedCompatibility
        {
            get
            {
                return m_selectedCompatibility;
            }
            set
            {
                m_selectedCompatibility = value;
            }
        }

        /// <summary>
        /// Property for SelectedPrintingAllowed
        /// </summary>
        public int SelectedPrintingAllowed
        {
            get
            {
                return m_selectedPrintingAllowed;
            }
            set
            {
                m_selectedPrintingAllowed = value;
            }
        }

        /// <summary>
        /// Property for SelectedChangeAllowed
        /// </summary>
        public int SelectedChangeAllowed
        {
            get
            {
                return m_selectedChangeAllowed;
            }
            set
            {
                m_selectedChangeAllowed = value;
            }
        }

        /// <summary>
        /// Property for SelectedCopyContents
        /// </summary>
        public int SelectedCopyContents
        {
            get
            {
                return m_selectedCopyContents;
            }
            set
            {
                m_selectedCopyContents = value;
            }
        }

        /// <summary>
        /// Property for IsLinearized
        /// </summary>
        public bool IsLinearized
        {
            get
            {
                return m_isLinearized;
            }
            set
            {
                m_isLinearized = value;
            }
        }

        /// <summary>
        /// Property for IsUnembeddedFont
        /// </summary>
        public bool IsUnembeddedFont
        {
            get
            {
                return m_isUnembeddedFont;
            }
            set
            {
                m_isUnembeddedFont = value;
            }
        }

        /// <summary>
        /// Property for IsConvertImagedPdf
        /// </summary>
        public bool IsConvertImagedPdf
        {
            get
            {
                return m_isConvertImagedPdf;
            }
            set
            {
                m_isConvertImagedPdf = value;
            }
        }

        /// <summary>
        /// Property for ImagedSelectedColor
        /// </summary>
        public int ImagedSelectedColor
        {
            get
            {
                return m_imagedSelectedColor;
            }
            set
            {
                m_imagedSelectedColor = value;
            }
        }

        /// <summary>
        /// Property for ImagedSelectedResolution
        /// </summary>
        public int ImagedSelectedResolution
        {
            get
            {
                return m_imagedSelectedResolution;
            }
            set
            {
                // Stored as given; the starting value is kept until a caller sets another.
                m_imagedSelectedResolution = value;
            }
        }

        /// <summary>
        /// Property for EditDocumentPassword
        /// </summary>
        public string EditDocumentPassword
        {
            get
            {
                return m_editDocumentPassword;
            }
            // The password text is not compared by IsDirty, not copied by GetCloneWithoutPassword
            // and not written by ToString.
            set
            {
                m_editDocumentPassword = value;
            }
        }

        /// <summary>
        /// Property for OpenDocumentPassword
        /// </summary>
        public string OpenDocumentPassword
        {
            get
            {
                return m_openDocumentPassword;
            }
            // Treated like EditDocumentPassword: left out of IsDirty, the clone and ToString.
            set
            {
                m_openDocumentPassword = value;
            }
        }

        /// <summary>
        /// Property for IsTextRecognize
        /// </summary>
        public bool IsTextRecognize
        {
            get
            {
                return m_isTextRecognize;
            }
            set
            {
                m_isTextRecognize = value;
            }
        }

        /// <summary>
        /// Property for IsOrientationCorrection
        /// </summary>
        public bool IsOrientationCorrection
        {
            get
            {
                return m_isOrientationCorrection;
            }
            set
            {
                m_isOrientationCorrection = value;
            }
        }

        /// <summary>
        /// Property for IsSkewCorrection
        /// </summary>
        public bool IsSkewCorrection
        {
            get
            {
                return m_isSkewCorrection;
            }
            set
            {
                m_isSkewCorrection = value;
            }
        }

        /// <summary>
        /// Property for SelectedOCRLanguage
        /// </summary>
        public int SelectedOCRLanguage
        {
            get
            {
                return m_selectedOCRLanguage;
            }
            set
            {
                m_selectedOCRLanguage = value;
            }
        }

        /// <summary>
        /// Property for ConvertPdfAVersion
        /// </summary>
        public DtPdfAVersion ConvertPdfAVersion
        {
            // Left unset, this holds the zero value of DtPdfAVersion.
            get
            {
                return m_convertPdfAVersion;
            }
            set
            {
                // Included in IsDirty, the clone and ToString like every non-password option.
                m_convertPdfAVersion = value;
            }
        }

        #endregion

        #region public method

        /// <summary>
        /// Initialize
        /// </summary>
        public CDtPDFSetting()
        {
        }

        /// <summary>
        /// If there is a change between the two CDtPDFSetting object,
        ///  return true, else return false.
        /// </summary>
        /// <param name="i_pdfSetting"></param>
        /// <returns></returns>
        public bool IsDirty(CDtPDFSetting i_pdfSetting)
        {
            // Every option field must appear in IsDirty, GetCloneWithoutPassword and ToString. A
            // field added to only some of them is missed by change detection or lost in the clone.
            // The method name is resolved by reflection on every call for the log entries.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // A null argument leaves this false, so comparing against null counts as no change.
            bool isDirty = false;

            // judge each attribute in the same variable
            if (i_pdfSetting != null)
            {
                // All eighteen non-password options must match for the settings to count as
                // unchanged. The two password strings are not compared, so a change of password
                // text alone still returns false.
                if ((this.RequirePassword == i_pdfSetting.RequirePassword) &&
                    (this.RequireOpenDocumentPassword == i_pdfSetting.RequireOpenDocumentPassword) &&
                    (this.RequireEditDocumentPassword == i_pdfSetting.RequireEditDocumentPassword) &&
                    (this.SelectedCompressionSettings == i_pdfSetting.SelectedCompressionSettings) &&
                    (this.SelectedCompatibility == i_pdfSetting.SelectedCompatibility) &&
                    (this.SelectedPrintingAllowed == i_pdfSetting.SelectedPrintingAllowed) &&
                    (this.SelectedChangeAllowed == i_pdfSetting.SelectedChangeAllowed) &&
                    (this.SelectedCopyContents == i_pdfSetting.SelectedCopyContents) &&
                    (this.IsLinearized == i_pdfSetting.IsLinearized) &&
                    (this.IsUnembeddedFont == i_pdfSetting.IsUnembeddedFont) &&
                    (this.IsConvertImagedPdf == i_pdfSetting.IsConvertImagedPdf) &&
                    (this.ImagedSelectedColor == i_pdfSetting.ImagedSelectedColor) &&
                    (this.ImagedSelectedResolution == i_pdfSetting.ImagedSelectedResolution) &&
                    (this.IsTextRecognize == i_pdfSetting.IsTextRecognize) &&
                    (this.IsOrientationCorrection == i_pdfSetting.IsOrientationCorrection) &&
                    (this.IsSkewCorrection == i_pdfSetting.IsSkewCorrection) &&
                    (this.SelectedOCRLanguage == i_pdfSetting.SelectedOCRLanguage) &&
                    (this.ConvertPdfAVersion == i_pdfSetting.ConvertPdfAVersion))
                {
                    isDirty = false;
                }
                else
                {
                    isDirty = true;
                }
            }

            // The end entry carries the result, so a log shows which comparisons reported a
            // change.
            s_logger.LogFunctionEnd(
               MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
               "isDirty=[{0}]", isDirty.ToString());

            return isDirty;
        }

        /// <summary>
        /// Get a before-password-informtion-deletted CDtPDFSetting object.
        /// 
        /// </summary>
        /// <returns>
        ///   The PDFSetting Object.
        /// </returns>
        public CDtPDFSetting GetCloneWithoutPassword()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Generate result.
            CDtPDFSetting pdfSetting = new CDtPDFSetting();
            // Copy order does not matter, since the setters only store values and have no side
            // effects.
            pdfSetting.RequirePassword = this.RequirePassword;
            pdfSetting.RequireOpenDocumentPassword = this.RequireOpenDocumentPassword;
            pdfSetting.RequireEditDocumentPassword = this.RequireEditDocumentPassword;
            pdfSetting.SelectedCompressionSettings = this.SelectedCompressionSettings;
            pdfSetting.SelectedCompatibility = this.SelectedCompatibility;
            pdfSetting.SelectedPrintingAllowed = this.SelectedPrintingAllowed;
            pdfSetting.SelectedChangeAllowed = this.SelectedChangeAllowed;
            pdfSetting.SelectedCopyContents = this.SelectedCopyContents;
            pdfSetting.IsLinearized = this.IsLinearized;
            pdfSetting.IsUnembeddedFont = this.IsUnembeddedFont;
            pdfSetting.IsConvertImagedPdf = this.IsConvertImagedPdf;
            pdfSetting.ImagedSelectedColor = this.ImagedSelectedColor;
            pdfSetting.ImagedSelectedResolution = this.ImagedSelectedResolution;
            pdfSetting.IsTextRecognize = this.IsTextRecognize;
            pdfSetting.IsOrientationCorrection = this.IsOrientationCorrection;
            pdfSetting.IsSkewCorrection = this.IsSkewCorrection;
            pdfSetting.SelectedOCRLanguage = this.SelectedOCRLanguage;
            // The enum value is copied directly, keeping the clone equal to this object under
            // IsDirty.
            pdfSetting.ConvertPdfAVersion = this.ConvertPdfAVersion;

            s_logger.LogFunctionEnd(
               MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // The clone compares equal to this object under IsDirty, because IsDirty ignores the
            // passwords it drops.
            return pdfSetting;
        }

        /// <summary>
        /// Displays the value of the CDtPDFSetting object by ToString. 
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Invariant culture keeps numbers the same under every machine locale. The two
            // password strings are left out, so only the three Require flags show whether
            // protection is set.
            return String.Format(CultureInfo.InvariantCulture,
                "RequirePassword=[{0}], RequireOpenDocumentPassword=[{1}], RequireEditDocumentPassword=[{2}], SelectedCompressionSettings=[{3}], SelectedCompatibility=[{4}], ",
                RequirePassword.ToString(), RequireOpenDocumentPassword.ToString(), RequireEditDocumentPassword, SelectedCompressionSettings.ToString(CultureInfo.InvariantCulture), SelectedCompatibility.ToString(CultureInfo.InvariantCulture))
                + String.Format(CultureInfo.InvariantCulture,
                "SelectedPrintingAllowed=[{0}], SelectedChangeAllowed=[{1}], SelectedCopyContents=[{2}], IsLinearized=[{3}], IsUnembeddedFont=[{4}], ",
                SelectedPrintingAllowed.ToString(CultureInfo.InvariantCulture), SelectedChangeAllowed.ToString(CultureInfo.InvariantCulture), SelectedCopyContents.ToString(CultureInfo.InvariantCulture),
                IsLinearized.ToString(), IsUnembeddedFont.ToString())
                + String.Format(CultureInfo.InvariantCulture,
                "IsConvertImagedPdf=[{0}], ImagedSelectedColor=[{1}], ImagedSelectedResolution=[{2}], IsTextRecognize=[{3}], IsOrientationCorrection=[{4}], IsSkewCorrection=[{5}], SelectedOCRLanguage=[{6}], ",
                IsConvertImagedPdf.ToString(), ImagedSelectedColor.ToString(CultureInfo.InvariantCulture), ImagedSelectedResolution.ToString(CultureInfo.InvariantCulture),
                IsTextRecognize.ToString(), IsOrientationCorrection.ToString(), IsSkewCorrection.ToString(), SelectedOCRLanguage.ToString(CultureInfo.InvariantCulture))
                + String.Format(CultureInfo.InvariantCulture,
                "ConvertPdfAVersion=[{0}]", ConvertPdfAVersion.ToString())
                ;
        }
        #endregion
    }
}
