using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    #region Class CDtIndexTabTypeRoundCommand

    /// <summary>
    /// A command to round index tab type.
    /// </summary>
    internal class CDtIndexTabTypeRoundCommand : CDtTabPaperBaseRoundCommand
    {
        #region Private Properties

        protected override DtAttribute AttributeID
        {
            get
            {
                // The tab type is rounded under TabPaperType.
                return DtAttribute.TabPaperType;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A constructor.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        public CDtIndexTabTypeRoundCommand(CDtRoundCommandParameter i_parameter)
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
            // The tab type is shown only while document finishing is valid and the TabPaper flag
            // is on, matching the other tab paper commands.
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

    #endregion Class CDtIndexTabTypeRoundCommand
}
