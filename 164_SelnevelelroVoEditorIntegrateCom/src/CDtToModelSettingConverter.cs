/*
 * Converts the PDF settings chosen in the dialog layer into the document model's PDF creation
 * settings. ToPdfCreationSettings checks its input and builds a new settings object. It hands
 * password and permission mapping to createPdfPasswordSettings, then maps compression and the
 * remaining flags. Both methods wrap their work in try/finally, so the logger records a function
 * start and end even when an exception leaves early. The class keeps no state besides the log name
 * constant, so calls do not affect each other.
 */
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using System;

namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// Definition class which convert the value of upper layer to the model.
    /// </summary>
    public static class CDtToModelSettingConverter
    {
        #region Field

        // Class name in log
        private const string LOG_CLASS_NAME = "CDtToModelSettingConverter";

        #endregion

        #region Method

        /// <summary>
        /// Method of data convert from CDtPdfSettingsData into CDtPdfCreationSettings.
        /// </summary>
        /// <param name="i_pdfSettingsData">PDF setting data (This is not null)</param>
        /// <returns>PDF creation setting</returns>
        public static CDtPdfCreationSettings ToPdfCreationSettings(CDtPdfSettingsData i_pdfSettingsData)
        {
            // Declared before the try so the finally block can log it; it is still null there if
            // the argument check throws.
            CDtPdfCreationSettings pdfCreationSettings = null;
            try
            {
                //Log of function start
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".ToPdfCreationSettings",
                    "Argument1 = {0}",
                    "CDtPdfSettingsData"
                );

                // The check sits inside the try, so a null argument still produces an end log with
                // a null return before the ArgumentNullException propagates to the caller.
                if (i_pdfSettingsData == null)
                {
                    throw new ArgumentNullException("i_pdfSettingsData");
                }

                pdfCreationSettings = new CDtPdfCreationSettings();

                //Create password setting
                pdfCreationSettings.PasswordSettings = createPdfPasswordSettings(i_pdfSettingsData);

                #region Data Mapping Compression Settings

                // Only FavorImageQuality and FavorFileSize produce a compression setting; None leaves
                // CompressionSettings null.
                switch (i_pdfSettingsData.SelectedCompressionSettings)
                {
                    case DtPdfCompressionSettings.FavorImageQuality:
                        pdfCreationSettings.CompressionSettings =
                            CDtPdfCompressionSettings.FavorImageQuality;
                        break;
                    case DtPdfCompressionSettings.FavorFileSize:
                        pdfCreationSettings.CompressionSettings =
                            CDtPdfCompressionSettings.FavorFileSize;
                        break;
                    // Any enum value not listed above falls through together with None and also
                    // yields null compression.
                    default:
                    case DtPdfCompressionSettings.None:
                        pdfCreationSettings.CompressionSettings = null;
                        break;
                }

                #endregion

                #region Data Mapping Others

                // Linearization, the font flag and the PDF/A version are copied across unchanged,
                // with no translation between the two setting types.
                pdfCreationSettings.IsLinearized = i_pdfSettingsData.IsLinearized;

                pdfCreationSettings.IsUnembeddedFont = i_pdfSettingsData.IsUnembeddedFont;

                pdfCreationSettings.PdfAVersion = i_pdfSettingsData.ConvertPdfAVersion;

                #endregion
            }
            finally
            {
                //Log of function end
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + ".ToPdfCreationSettings",
                    "Return = {0}",
                    pdfCreationSettings
                );
            }

            return pdfCreationSettings;
        }

        /// <summary>
        /// Method of PDF password setting creation
        /// </summary>
        /// <param name="i_pdfSettingsData">PDF setting data (This is not null)</param>
        /// <returns>PDF password setting</returns>
        private static CDtPdfPasswordSettings createPdfPasswordSettings(CDtPdfSettingsData i_pdfSettingsData)
        {
            // Stays null when no password is required, so PasswordSettings on the returned
            // creation settings is null in that case.
            CDtPdfPasswordSettings pdfPasswordSettings = null;
            try
            {
                //Log of function start
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".createPdfPasswordSettings",
                    "Argument1 = {0}",
                    "CDtPdfSettingsData"
                );

                // Every other field is read only when RequirePassword is true; passwords and
                // permissions entered while it is false are ignored.
                if (i_pdfSettingsData.RequirePassword == true)
                {
                    pdfPasswordSettings = new CDtPdfPasswordSettings();

                    //Set the encryption level
                    pdfPasswordSettings.EncryptionLevel = i_pdfSettingsData.SelectedCompatibility;

                    // Each password is copied only when its own Require flag is true; otherwise it
                    // is set to null explicitly, so a typed but unchecked password never reaches
                    // the model. For example, RequireOpenDocumentPassword false with
                    // OpenDocumentPassword "abc" gives UserPassword null.
                    if (i_pdfSettingsData.RequireOpenDocumentPassword == true)
                    {
                        pdfPasswordSettings.UserPassword = i_pdfSettingsData.OpenDocumentPassword;
                    }
                    else
                    {
                        pdfPasswordSettings.UserPassword = null;
                    }

                    // The edit password maps to OwnerPassword by the same rule that maps the open
                    // password to UserPassword.
                    if (i_pdfSettingsData.RequireEditDocumentPassword == true)
                    {
                        pdfPasswordSettings.OwnerPassword = i_pdfSettingsData.EditDocumentPassword;
                    }
                    else
                    {
                        pdfPasswordSettings.OwnerPassword = null;
                    }

                    #region User Permission Settings

                    // The permissions are the dialog's selections copied as they are, with no
                    // checks here; they are set only on this password-required path.
                    pdfPasswordSettings.PrintPermission = i_pdfSettingsData.SelectedPrintingAllowed;

                    pdfPasswordSettings.EditPermission = i_pdfSettingsData.SelectedChangeAllowed;

                    pdfPasswordSettings.ContentsCopyPermission = i_pdfSettingsData.SelectedCopyContents;
                    #endregion
                }

            }
            finally
            {
                //Log of function end
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".createPdfPasswordSettings",
                    "Return = {0}",
                    "CDtPdfPasswordSettings"
                );
            }

            // Returned only after the finally block has logged the function end.
            return pdfPasswordSettings;
        }

        #endregion
    }
}
