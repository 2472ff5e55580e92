using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    #region Class CDtFrontCoverSourceRoundCommand

    /// <summary>
    /// A command to round the front cover source.
    /// </summary>
    internal class CDtFrontCoverSourceRoundCommand : CDtInsertionSheetBaseRoundCommand
    {
        #region Private Properties

        /// <summary>
        /// The front cover source is the setting that the shared base helpers read and write
        /// through this ID. It also selects the front cover case in their device and alternative
        /// lookups.
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.FrontCoverSource;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A constructor.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        public CDtFrontCoverSourceRoundCommand(CDtRoundCommandParameter i_parameter)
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
                IList<CDtAlternativeItem> elements = i_documentAlternative.GetFrontCoverSourceAlternative(
                    CurrentDevice,
                    io_documentPrintSettings);

                // The source is replaced only when it is not among the elements. If the current
                // source is an inserter, the first inserter in the list is preferred over the
                // first element.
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
                // An inserter source is checked against the device's front cover bin info. Any
                // other source is checked against the front cover alternatives.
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
            // Applies only while document finishing is valid and the separate FrontCoverSheets
            // flag is on. The source setting's own value does not affect validity.
            try
            {
                // Check valid attribute of FrontCoverSheets.
                isValid = this.IsValidInsertionSheetSubAttribute(
                    DtAttribute.FrontCover,
                    i_documentPrintSettings);

                return (isValid);
            }
            finally
            {
            }
        }

        #endregion
    }

    #endregion Class CDtFrontCoverSourceRoundCommand
}
