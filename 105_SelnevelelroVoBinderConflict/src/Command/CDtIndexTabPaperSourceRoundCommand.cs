using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    #region Class CDtIndexTabPaperSourceRoundCommand

    /// <summary>
    /// A command to round the index tab paper source.
    /// </summary>
    internal class CDtIndexTabPaperSourceRoundCommand : CDtTabPaperBaseRoundCommand
    {
        #region Private Properties

        /// <summary>
        /// This ID selects the index tab case wherever shared helpers switch on the attribute ID.
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.TabPaperSource;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A constructor.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        public CDtIndexTabPaperSourceRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// Rounds the document print settings by disabled document attribute.
        /// </summary>
        /// <param name="i_documentAlternative">The alternative informations.</param>
        /// <param name="io_documentPrintSettings">The IDtPrintSettings of document</param>
        public override void RoundDocumentValueByNonDeviceCapability(
            CDtAttributeAlternativeDocument i_documentAlternative,
            ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Get available elements.
                IList<CDtAlternativeItem> elements = i_documentAlternative.GetIndexTabSourceAlternative(
                    CurrentDevice,
                    io_documentPrintSettings);

                // The alternatives passed in are already filtered for the current device and
                // settings. The helper decides whether the stored source is kept.
                this.RoundDocumentPaperSourceByNonDeviceCapability(elements, io_documentPrintSettings);
                return;
            }
            finally
            {
            }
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
                // Called for any other attribute change, so a source that was valid before can be
                // replaced after an unrelated setting changes.
                this.RoundDocumentPaperSourceByOtherAttributeModification(
                    i_documentAlternative,
                    io_documentPrintSettings);
                return;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Whether or not the attribute is valid.
        /// </summary>
        /// <param name="i_documentPrintSettings">The print settings</param>
        /// <returns>True if the attribute should be input.</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            // Applies only while document finishing is valid and the TabPaper flag is on. The
            // index tab source value itself is not checked.
            bool isValid = true;
            try
            {
                // Check valid attribute of TabPaper.
                isValid = this.IsValidInsertionSheetSubAttribute(
                    DtAttribute.TabPaper,
                    i_documentPrintSettings);

                return (isValid);
            }
            finally
            {
            }
        }

        #endregion
    }

    #endregion Class CDtIndexTabPaperSourceRoundCommand
}
