/*
 * Reports whether the FrontCoverPrintMode setting is valid for a document by deferring entirely to
 * the inherited IsValidInsertionSheetSubAttribute, with FrontCover named as the attribute it
 * belongs to.
 */
using System;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    ///	<summary>
    /// DtFrontCoverPrintModeRoundCommand class.
    ///	</summary>
    internal class CDtFrontCoverPrintModeRoundCommand:CDtInsertionSheetBaseRoundCommand
	{
        #region Protected properties

        ///	<summary>
        ///	Attribute ID property.
        ///	</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.FrontCoverPrintMode;
            }
        }

        #endregion

        #region Constructor

        ///	<summary>
        ///	Constructor.
        ///	</summary>
        public CDtFrontCoverPrintModeRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {

        }

        #endregion
        
        #region Public methods

        ///	<summary>
        ///	Is valid document with document setting
        ///	</summary>
        public override bool IsValidDocumentAttribute(
            IDtPrintSettings i_documentPrintSettings
            )
        {
            bool l_flag = true;

            // The result is that inherited sub-attribute check alone; the initial true of l_flag
            // is overwritten by the call's result.
            try
            {l_flag = IsValidInsertionSheetSubAttribute(DtAttribute.FrontCover,i_documentPrintSettings);}
            finally
            {
            }

            return l_flag;
        }
        #endregion
    }
}
