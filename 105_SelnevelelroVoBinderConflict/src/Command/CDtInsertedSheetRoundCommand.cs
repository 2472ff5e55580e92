using System;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    #region Class CDtInsertedSheetRoundCommand

    /// <summary>
    /// A command to round insertion paper option.
    /// </summary>
    internal class CDtInsertedSheetRoundCommand : CDtInsertionSheetBaseRoundCommand
    {
        #region Private Properties

        /// <summary>
        /// The attribute id.
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.InsertedSheet;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A constructor.
        /// </summary>
        public CDtInsertedSheetRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// Rounds the document print settings by modification of a document attribute.
        /// </summary>
        /// <param name="i_documentAlternative">The alternative informations.</param>
        /// <param name="io_documentPrintSettings">The IDtPrintSettings of document</param>
        /// <param name="i_changedAttribute">Changed attribute</param>
        public override void RoundDocumentValueByOtherAttributeModification(
            CDtAttributeAlternativeDocument i_documentAlternative,
            CDtAttributeData i_changedAttribute,
            ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Each check runs only while the sheets are still valid. The first failure skips
                // the rest.
                bool isInvalidInsertedSheet = false;

                // Get the paper source.
                if (isInvalidInsertedSheet == false)
                {
                    int paperSource = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);

                    // A default paper source of 0 means no paper is selected, so inserted sheets
                    // are switched off.
                    isInvalidInsertedSheet = (paperSource == 0);
                }

                if (isInvalidInsertedSheet == false)
                {
                    // Applies the same static rules as the validity check: no saddle stitch, no
                    // mixed paper, no corner or dual staple, and no fold other than Z-fold.
                    if (isValidInsertedSheet(io_documentPrintSettings) == false)
                    {
                        // Invalid if the inserted sheet setting is not valid.
                        isInvalidInsertedSheet = true;
                    }
                }

                // Turn the inserted sheet off if it is invalid.
                if (isInvalidInsertedSheet == true)
                {
                    // This only ever switches inserted sheets off. It never turns them back on
                    // when the conflict goes away.
                    io_documentPrintSettings.SetValue(DtAttribute.InsertedSheet, false);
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
                    // Any document change removes the chapter override so chapters follow the
                    // document inserted sheet setting again.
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
                // Check valid attribute.
                if (isValid)
                {
                    isValid = this.IsValidAttribute(DtAttributeTarget.Document,
                                                    i_documentPrintSettings);
                }
                // Check valid attribute of Inserted Sheet.
                if (isValid)
                {
                    // Uses the same rules as the rounding step, except the zero paper source
                    // check, which only rounding applies.
                    isValid = isValidInsertedSheet(i_documentPrintSettings);
                }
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
            bool isValid = true;
            try
            {
                // Check valid attribute.
                if (isValid)
                {
                    isValid = this.IsValidAttribute(DtAttributeTarget.Chapter,
                                                    i_documentPrintSettings);
                }
                // Check valid
                if (isValid)
                {
                    // The chapter setting is shown only while the document has inserted sheets on.
                    // The chapter's own value is not consulted here.
                    bool isInsertSheets = Convert.ToBoolean(
                                                    i_documentPrintSettings.GetValue(DtAttribute.InsertedSheet),
                                                    CultureInfo.InvariantCulture);
                    // Invalid if document is no inserted sheet.
                    if (isInsertSheets == false)
                    {
                        isValid = false;
                    }
                }
                return (isValid);
            }
            finally
            {
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Whether or not the document inserted sheet setting is valid.
        /// </summary>
        /// <param name="i_documentPrintSettings">The print settings.</param>
        /// <returns>True if the attribute should be input.</returns>
        private static bool isValidInsertedSheet(IDtPrintSettings i_documentPrintSettings)
        {
            // Static rules shared by rounding and validity. Saddle stitch, mixed paper, corner or
            // dual staple, and any fold other than Z-fold each rule out inserted sheets.
            bool isValid = true;
            try
            {
                // Check valid attribute of Print Style
                if (isValid)
                {
                    DtPrintStyle currentPrintStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    // Invalid if it is Saddle stitch.
                    if (currentPrintStyle == DtPrintStyle.Booklet)
                    {
                        isValid = false;
                    }
                }

                // Invalid if it is a mixed paper.
                if (isValid)
                {
                    int currentSourceID = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);

                    Boolean isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(currentSourceID);

                    if (isMixedPaper == true)
                    {
                        isValid = false;
                    }
                }

                // Check valid attribute of Current Stapling
                if (isValid)
                {
                    DtStaple currentStaple = (DtStaple)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                    // Every staple type not listed, including no staple, leaves the sheets valid.
                    switch (currentStaple)
                    {
                        case DtStaple.DtCornerStapleBindingEdge:
                        case DtStaple.DtCornerStaplePerpendicularBindingEdge:
                        case DtStaple.DtDualStaple:
                            {
                                // Invalid if it is corner staple binding edge or 
                                // corner staple perpendicular binding edge or dual staple. 
                                isValid = false;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
                if (isValid)
                {
                    DtFolding currentFolding = (DtFolding)i_documentPrintSettings.GetValue(DtAttribute.Folding);
                    // Folding values not listed, such as Z-fold, fall through with no case and
                    // stay valid.
                    switch (currentFolding)
                    {
                        case DtFolding.TwoFold:
                        case DtFolding.CFold:
                        case DtFolding.FourFold:
                        case DtFolding.OuterThreeFold:
                            {
                                // Invalid if it is a folding other than z-fold.
                                isValid = false;
                                break;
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

    #endregion Class CDtInsertedSheetRoundCommand
}
