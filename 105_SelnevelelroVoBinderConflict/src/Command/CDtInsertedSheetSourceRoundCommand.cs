using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    #region Class CDtInsertedSheetSourceRoundCommand

    /// <summary>
    /// A command to round the inserted sheet paper source.
    /// </summary>
    internal class CDtInsertedSheetSourceRoundCommand : CDtInsertionSheetBaseRoundCommand
    {
        #region Private Properties

        /// <summary>
        /// The attribute id.
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.InsertedSheetSource;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A constructor.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        public CDtInsertedSheetSourceRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// Rounds the document print settings by disabled document attribute.
        /// </summary>
        /// <param name="i_documentAlternative">The alternative informations</param>
        /// <param name="io_documentPrintSettings">The IDtPrintSettings of document</param>
        public override void RoundDocumentValueByNonDeviceCapability(
            CDtAttributeAlternativeDocument i_documentAlternative,
            ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Get available elements.
                IList<CDtAlternativeItem> elements = i_documentAlternative.GetInsertedSheetSourceAlternative(
                    this.CurrentDevice,
                    io_documentPrintSettings);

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
            bool isValid = true;
            try
            {
                // Check valid attribute of InsertedSheet.
                isValid = this.IsValidInsertionSheetSubAttribute(
                    DtAttribute.InsertedSheet,
                    i_documentPrintSettings);

                return (isValid);
            }
            finally
            {
            }
        }

        #endregion
    }

    #endregion Class CDtInsertedSheetSourceRoundCommand
}
