using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    #region Class CDtLargePaperWidthRoundCommand

    /// <summary>
    /// A command to round large paper width.
    /// </summary>
    internal class CDtLargePaperWidthRoundCommand : CDtRoundCommand
    {
        #region Private Properties

        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.LargePaperWidth;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A constructor.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        public CDtLargePaperWidthRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// Updates the document value.
        /// </summary>
        /// <param name="io_documentPrintSettings">The IDtPrintSettings of document</param>
        public override void UpdateDocumentValue(ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // The height and width commands share this update helper, so rounding either one
                // runs the same logic on the document settings.
                this.UpdateDocumentLargePaperWidthHeight(ref io_documentPrintSettings);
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
                // The height command uses the same validity helper on the same settings, so both
                // attributes always give the same validity result.
                isValid = this.IsValidLargePaperAttribute(
                    i_documentPrintSettings);

                return (isValid);
            }
            finally
            {
            }
        }

        #endregion
    }

    #endregion
}
