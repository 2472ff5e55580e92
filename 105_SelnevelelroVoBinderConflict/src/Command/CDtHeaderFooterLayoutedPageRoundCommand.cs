using System;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    #region Class CDtHeaderFooterLayoutedPageRoundCommand

    /// <summary>
    /// A command to round header/footer print on the layouted page.
    /// </summary>
    internal class CDtHeaderFooterLayoutedPageRoundCommand : CDtRoundCommand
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
                // header/footer layouted page setting come from CDtRoundCommand without any
                // override.
                return (DtAttribute.HeaderFooterLayoutedPage);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="i_parameter">The parameter</param>
        public CDtHeaderFooterLayoutedPageRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        #endregion
    }

    #endregion Class CDtHeaderFooterLayoutedPageRoundCommand
}
