/*
 * Decides whether the DecoretionPaperOrder setting is valid for a document: the inherited document
 * check must pass, and both the FrontCover and BackCover settings must read as true.
 */
using System;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    ///	<summary>
    /// DtDecoretionPaperOrderRoundCommand class.
    ///	</summary>
    internal class CDtDecoretionPaperOrderRoundCommand:CDtInsertionSheetBaseRoundCommand
	{
        #region Protected properties

        ///	<summary>
        ///	Attribute ID property.
        ///	</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.DecoretionPaperOrder;
            }
        }

        #endregion

        #region Constructor

        ///	<summary>
        ///	Constructor.
        ///	</summary>
        public CDtDecoretionPaperOrderRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {

        }
        #endregion

        #region Public methods

        ///	<summary>
        ///	Is valid document attributem doc setting checking
        ///	</summary>
        public override bool IsValidDocumentAttribute(
            IDtPrintSettings i_documentPrintSettings
            )
        {
            bool l_flag = true;

            try
            {
                if(l_flag)
                {
                    l_flag = IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);	
                }
                if(l_flag)
                {
                    // If decoration sheet/Full Bleed sheet are in both front and back, return true
                    bool l_bIsDecorationInsertedFront = Convert.ToBoolean(
                        i_documentPrintSettings.GetValue(DtAttribute.FrontCover), CultureInfo.InvariantCulture);
                    bool l_bIsDecorationInsertedBack = Convert.ToBoolean(
                        i_documentPrintSettings.GetValue(DtAttribute.BackCover), CultureInfo.InvariantCulture);
                    if ((false == l_bIsDecorationInsertedFront) || (false == l_bIsDecorationInsertedBack))
                    {
                        l_flag = false;
                    }
                }
            }
            finally
            {}
            return l_flag;
        }
        #endregion
    }
}
