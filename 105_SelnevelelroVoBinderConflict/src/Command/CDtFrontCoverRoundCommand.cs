/*
 * Handles the FrontCover setting: any change to another document attribute turns the cover off,
 * and validity depends on the print style. A booklet accepts a front cover only with the
 * AllPagesAtOnce print method. Other styles reject it with any of four staple types or four fold
 * types. Every case also needs the inherited document check to pass.
 */
using System;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    ///	<summary>
    ///	CDtFrontCoverRoundCommand class.
    ///	</summary>
    internal class CDtFrontCoverRoundCommand:CDtInsertionSheetBaseRoundCommand
	{
        #region Protected properties

        ///	<summary>
        ///	Attribute ID property.
        ///	</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.FrontCover;
            }
        }

        #endregion

        #region Constructor

        ///	<summary>
        ///	Constructor.
        ///	</summary>
        public CDtFrontCoverRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {

        }
        #endregion

        #region Public methods

        ///	<summary>
        ///	Round document value required by modification of other attribute
        ///	</summary>
        public override void RoundDocumentValueByOtherAttributeModification(
            CDtAttributeAlternativeDocument i_documentAlternative,
            CDtAttributeData i_changedAttribute,
            ref IDtPrintSettings io_documentPrintSettings
            )
        {
            try
            {
                // The cover is cleared whatever attribute changed; neither the alternatives nor
                // i_changedAttribute are read.
                io_documentPrintSettings.SetValue(DtAttribute.FrontCover, false);
            }
            finally
            {
            }
        }

        ///	<summary>
        ///	Is valid document attribute
        ///	</summary>
        public override bool IsValidDocumentAttribute(
            IDtPrintSettings i_documentPrintSettings
            )
        {
            bool l_flag = true;
            try
            {
                // PrintStyle is read before the inherited check and decides which branch applies;
                // its value is unboxed directly, so the settings must hold it.
                DtPrintStyle l_printstyle =
                    (DtPrintStyle) i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                if(l_flag)
                {
                    l_flag = IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);	
                }

                // For Booklet only the print method matters, and staple and folding are not
                // examined. Example: Booklet with AllPagesAtOnce and CornerStaple is valid if the
                // inherited check passed.
                if (l_printstyle == DtPrintStyle.Booklet)
                {
                    if (l_flag)
                    {
                        DtBookletPrintMethod l_dtBookletPrintMethod =
                            (DtBookletPrintMethod)i_documentPrintSettings.GetValue(DtAttribute.BookletPrintMethod);

                        if(l_dtBookletPrintMethod != DtBookletPrintMethod.AllPagesAtOnce)
                        {
                            l_flag = false;
                        }
                    }
                }
                else
                {
                    if (l_flag)
                    {
                        DtStaple l_staple =
                            (DtStaple)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                        // Any staple outside these four cases leaves the flag unchanged. Example:
                        // a non-booklet document with Vertical staple reports the front cover
                        // invalid and skips the folding check.
                        switch(l_staple)
                        {
                            case DtStaple.CornerStaple:
                            case DtStaple.DualDiagonal:
                            case DtStaple.DualVertical:
                            case DtStaple.Vertical:
                                {
                                    l_flag = false;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }

                    if (l_flag)
                    {
                        DtFolding l_folding =
                            (DtFolding) i_documentPrintSettings.GetValue(DtAttribute.Folding);
                        // These are the same four fold types that make FaceUpDown invalid; here
                        // they reject the front cover, and other folding values, including ZFold,
                        // are accepted.
                        switch (l_folding)
                        {
                            case DtFolding.FourFold:
                            case DtFolding.OuterThreeFold:
                            case DtFolding.TwoFold:
                            case DtFolding.CFold:
                                {
                                    l_flag = false;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }
                }
            }
            finally
            {
            }

            return l_flag;
        }
        #endregion
    }
}
