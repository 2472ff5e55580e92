using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    #region Class CDtTabPaperOrderRoundCommand

    /// <summary>
    /// A command to round tab paper order.
    /// </summary>
    internal class CDtTabPaperOrderRoundCommand : CDtTabPaperBaseRoundCommand
    {
        #region Private Properties

        /// <summary>
        /// Validity is tied to the TabPaper flag rather than to this attribute's own value.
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
        public CDtTabPaperOrderRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// Whether or not the document attribute is valid.
        /// </summary>
        /// <param name="i_documentPrintSettings">The print settings.</param>
        /// <returns>True if the attribute should be input.</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            // Overwritten straight away by the helper. The result is true only while document
            // finishing is valid and TabPaper is on.
            bool isValid = false;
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

    #endregion Class CDtTabPaperOrderRoundCommand
}
