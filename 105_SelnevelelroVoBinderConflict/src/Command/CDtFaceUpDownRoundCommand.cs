/*
 * Keeps the FaceUpDown setting in line with the device and with other document settings. Any value
 * other than FaceDown is checked against the device's alternatives and rounded through the
 * inherited TryRoundFirstElementInElements. A change to another attribute resets the value to
 * FaceDown. The setting counts as valid only when the inherited check passes, the folding is none
 * of four fold types, and the device reports FaceUpDown capability.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    ///	<summary>
    ///	CDtFaceUpDownRoundCommand class.
    ///	</summary>
    internal class CDtFaceUpDownRoundCommand:CDtRoundCommand
	{
        #region Protected properties

        ///	<summary>
        ///	Attribute ID property.
        ///	</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.FaceUpDown;
            }
        }

        #endregion

        #region Constructor

        ///	<summary>
        ///	Constructor.
        ///	</summary>
        public CDtFaceUpDownRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {

        }
        #endregion
        
        #region Public methods

        ///	<summary>
        ///	Round document value by non-device capability
        ///	</summary>
        public override void RoundDocumentValueByNonDeviceCapability(
            CDtAttributeAlternativeDocument i_documentAlternative,
            ref IDtPrintSettings io_documentPrintSettings
            )
        {
            try
            {
                DtFaceUpDown l_faceUpDown = (DtFaceUpDown)io_documentPrintSettings.GetValue(
                    DtAttribute.FaceUpDown
                );

                // FaceDown is never rounded, so the alternatives are fetched only for other
                // values.
                if (l_faceUpDown != DtFaceUpDown.FaceDown)
                {
                    IList<CDtAlternativeItem> l_alternatives =
                        i_documentAlternative.GetFaceUpDownAlternative(
                            CurrentDevice, io_documentPrintSettings);
                    TryRoundFirstElementInElements(l_alternatives, ref io_documentPrintSettings);
                }
            }
            finally
            {}
        }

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
                // The reset happens whatever attribute changed; i_changedAttribute and the
                // alternatives are not read.
                io_documentPrintSettings.SetValue(
                               DtAttribute.FaceUpDown, DtFaceUpDown.FaceDown
                               );
            }
            finally
            {}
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
                if(l_flag)
                {
                    l_flag = IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);	
                }
                if(l_flag)
                {
                    DtFolding l_folding =
                        (DtFolding)i_documentPrintSettings.GetValue(DtAttribute.Folding);
                    // Example: Folding set to TwoFold makes the setting invalid before the device
                    // is asked. Any folding outside these four cases falls through to the default
                    // and keeps the flag.
                    switch(l_folding)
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
                if (l_flag)
                {
                    // The device is queried last and only when the earlier checks passed, so a
                    // failed inherited check or a listed folding never reaches it.
                    bool l_ScanMode = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.FaceUpDown);
                    if (!l_ScanMode)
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
