using System;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    #region Class CDtHeaderFooterDocumentPageRoundCommand

    /// <summary>
    /// A command to round header/footer print originally on the document of layout target.
    /// </summary>
    internal class CDtHeaderFooterDocumentPageRoundCommand : CDtRoundCommand
    {
        #region Private Properties

        /// <summary>
        /// Attribute ID
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // Only the attribute ID is supplied here. Rounding and validity for the
                // header/footer document page setting come from CDtRoundCommand without any
                // override.
                return (DtAttribute.HeaderFooterDocumentPage);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="i_parameter">The parameter</param>
        public CDtHeaderFooterDocumentPageRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        #endregion
    }

    #endregion Class CDtHeaderFooterDocumentPageRoundCommand
}
