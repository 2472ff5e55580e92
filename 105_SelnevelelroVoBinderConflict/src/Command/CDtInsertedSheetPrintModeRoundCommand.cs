using System;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    #region Class CDtInsertedSheetPrintModeRoundCommand

    /// <summary>
    /// A command to round print paper mode when insertion paper is on.
    /// </summary>
    internal class CDtInsertedSheetPrintModeRoundCommand : CDtInsertionSheetBaseRoundCommand
    {
        #region Private Properties

        /// <summary>
        /// The attribute id.
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.InsertedSheetPrintMode;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A constructor.
        /// </summary>
        public CDtInsertedSheetPrintModeRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// Rounds chapter print settings by modification of a chapter attribute.
        /// </summary>
        /// <param name="i_chapterAlternative">The alternative informations.</param>
        /// <param name="i_changedAttribute">Changed attribute.</param>
        /// <param name="i_documentPrintSettings">The document IDtPrintSettings.</param>
        /// <param name="io_chapterPrintSettings">The chapter IDtPrintSettings.</param>
        public override void RoundChapterValueByOtherAttributeModification(
            CDtAttributeAlternativeChapter i_chapterAlternative,
            CDtAttributeData i_changedAttribute,
            IDtPrintSettings i_documentPrintSettings,
            ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                if (io_chapterPrintSettings.IsExistAttribute(this.AttributeID) == true)
                {
                    // Only a chapter that already overrides the print mode is reset, to print on
                    // cover pages. Chapters without an override keep inheriting the document
                    // value.
                    io_chapterPrintSettings.SetValue(
                                this.AttributeID,
                                DtInsertSheetPrintMode.Yes);
                }
                return;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Rounds chapter print settings by modification of a document attribute.
        /// </summary>
        /// <param name="i_changedAttribute">Changed document attribute.</param>
        /// <param name="i_documentPrintSettings">The document IDtPrintSettings.</param>
        /// <param name="io_chapterPrintSettings">The chapter IDtPrintSettings.</param>
        public override void RoundChapterValueByDocuemntAttributeModification(
            CDtAttributeData i_changedAttribute,
            IDtPrintSettings i_documentPrintSettings,
            ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                if (io_chapterPrintSettings.IsExistAttribute(this.AttributeID) == true)
                {
                    // Any document change drops the chapter override so the chapter follows the
                    // document print mode again.
                    io_chapterPrintSettings.RemoveAttribute(this.AttributeID);
                }
                return;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Whether or not the attribute is valid.
        /// </summary>
        /// <param name="i_documentPrintSettings">The print settings.</param>
        /// <returns>True if the attribute should be input.</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            bool isValid = true;
            try
            {
                // Check valid attribute of InsertSheets.
                isValid = this.IsValidInsertionSheetSubAttribute(
                                            DtAttribute.InsertedSheet,
                                            i_documentPrintSettings);

                return (isValid);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Whether or not the attribute is valid.
        /// </summary>
        /// <param name="i_documentPrintSettings">The print settings of document.</param>
        /// <param name="i_chapterPrintSettings">The print settings of chapter.</param>
        /// <returns>True if the attribute should be input.</returns>
        public override bool IsValidChapterAttribute(
            IDtPrintSettings i_documentPrintSettings,
            IDtPrintSettings i_chapterPrintSettings)
        {
            // Document conditions come first: chapter finishing must be valid, document inserted
            // sheets must be on, and the document print mode must not be None. Only then is the
            // chapter's own InsertSheets override consulted.
            bool isValid = true;
            try
            {
                ///////////////////////////////////////////////////
                // Check valid attribute.
                ///////////////////////////////////////////////////
                // Check valid attribute of ChapterFinishing.
                if (isValid)
                {
                    isValid = this.IsValidAttribute(
                        DtAttributeTarget.Chapter,
                        i_documentPrintSettings);
                }
                // Check valid
                if (isValid)
                {
                    // Convert.ToBoolean with the invariant culture accepts a boxed bool or a
                    // "True"/"False" string. A null value reads as false.
                    bool isInsertSheets = Convert.ToBoolean(
                        i_documentPrintSettings.GetValue(DtAttribute.InsertedSheet),
                        CultureInfo.InvariantCulture);
                    // Invalid if it is no inserted sheet.
                    if (isInsertSheets == false)
                    {
                        isValid = false;
                    }
                }
                // Check valid
                if (isValid)
                {
                    // Print mode should be specified if document has inserted sheet.
                    DtInsertSheetPrintMode insertedSheetPrintMode = (DtInsertSheetPrintMode)i_documentPrintSettings.GetValue(DtAttribute.InsertedSheetPrintMode);
                    // With no document print mode there is nothing for a chapter to override.
                    if (insertedSheetPrintMode == DtInsertSheetPrintMode.No)
                    {
                        isValid = false;
                    }
                }
                ///////////////////////////////////////////////////
                // Check valid attribute of chapter settings.
                ///////////////////////////////////////////////////
                // Check valid
                if (isValid)
                {
                    // A chapter without its own InsertSheets follows the document decision above.
                    // Only an explicit chapter value of false hides the print mode.
                    if (i_chapterPrintSettings.IsExistAttribute(DtAttribute.InsertedSheet) == true)
                    {
                        bool insertSheets = Convert.ToBoolean(
                                                       i_chapterPrintSettings.GetValue(DtAttribute.InsertedSheet),
                                                       CultureInfo.InvariantCulture);
                        // Invalid if it is no inserted sheet.
                        if (insertSheets == false)
                        {
                            isValid = false;
                        }
                    }
                }
                return (isValid);
            }
            finally
            {
            }
        }

        #endregion
    }

    #endregion Class CDtInsertedSheetPrintModeRoundCommand
}
