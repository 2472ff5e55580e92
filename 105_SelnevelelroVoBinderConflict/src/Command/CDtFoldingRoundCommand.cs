/*
 * Rounds the document Folding setting. A value that is neither Off nor Auto is rounded against the
 * device's folding alternatives. After another attribute changes, a chain of checks runs, each
 * only while no earlier one has asked for rounding, and a request from any of them sets the
 * folding to Off. The checks cover paper size, booklet style, mixed paper and the device's folding
 * support for the paper. For ZFold they also cover binding location, stapling and hole punching;
 * other fold types are turned off whenever a staple or punch is set.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    ///	<summary>
    ///	CDtFoldingRoundCommand class.
    ///	</summary>
    internal class CDtFoldingRoundCommand:CDtRoundCommand
	{
        #region Protected properties

        ///	<summary>
        ///	Attribute ID property.
        ///	</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.Folding;
            }
        }

        #endregion

        #region Constructor

        ///	<summary>
        ///	Constructor.
        ///	</summary>
        public CDtFoldingRoundCommand(CDtRoundCommandParameter i_parameter)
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
                DtFolding l_folding = (DtFolding)io_documentPrintSettings.GetValue(
                    DtAttribute.Folding
                );

                // Off and Auto are never rounded here; only a specific fold type is checked
                // against the device's alternatives.
                if (l_folding != DtFolding.Off
                    && l_folding != DtFolding.Auto)
                {
                    IList<CDtAlternativeItem> l_alternatives =
                        i_documentAlternative.GetFoldingAlternative(
                            CurrentDevice, io_documentPrintSettings);
                    TryRoundFirstElementInElements(l_alternatives, ref io_documentPrintSettings);
                }
            }
            finally
            {
            }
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
                // bIsRequireRound collects the outcome. Every later test runs only while it is
                // still false, so the first test that asks for rounding decides and the rest are
                // skipped.
                bool bIsRequireRound = false;
                // The paper size is unboxed as an int and used as the media ID for both the mixed
                // paper lookups and the device queries below.
                int iMediaID = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                DtFolding l_folding = (DtFolding)io_documentPrintSettings.GetValue(DtAttribute.Folding);
                // A folding that is already Off is left as it is, and none of the checks run.
                if (l_folding != DtFolding.Off)
                {
                    // A paper size ID of zero forces rounding without further checks.
                    if (iMediaID == 0)
                    {
                        bIsRequireRound = true;
                    }
                    if (false == bIsRequireRound)
                    {
                        DtPrintStyle l_printStyle =
                            (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                        // Booklet print style turns any folding off.
                        if (l_printStyle == DtPrintStyle.Booklet)
                        {
                            bIsRequireRound = true;
                        }
                    }
                    if (false == bIsRequireRound)
                    {
                        // On mixed paper only ZFold can stay; any other fold type is turned off.
                        // Example: TwoFold with a mixed paper ID rounds to Off.
                        if ((CDtMixedPaperInformation.IsMixedPaper(iMediaID))
                            && (l_folding != DtFolding.ZFold))
                        {
                            bIsRequireRound = true;
                        }
                    }
                    if (false == bIsRequireRound)
                    {
                        // The fold type is mapped to its device capability and checked against the
                        // paper ID and orientation; if folding is not available with that paper,
                        // the folding is turned off.
                        DtDeviceCapability l_requireFoldingType = CDtRoundCommand.ConvertFoldingToDtDeviceCapabilityFromDtFolding(l_folding);
                        DtPaperOrient l_paperOrientation = (DtPaperOrient) io_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                        bool l_bIsFolidingAvailableWithPaper =
                            IsFoldAvailableWithPaper(l_requireFoldingType, iMediaID, l_paperOrientation);
                        if (false == l_bIsFolidingAvailableWithPaper)
                        {
                            bIsRequireRound = true;
                        }
                    }
                    if (false == bIsRequireRound)
                    {
                        // if Z Fold in, consider bindinglocation
                        if (DtFolding.ZFold == l_folding)
                        {
                            if (false == bIsRequireRound)
                            {
                                // This binding test runs only for single paper and only when the
                                // change came from PaperSize or BindingLocation; in that case,
                                // Down or Right binding turns ZFold off. i_changedAttribute is
                                // read only in this branch.
                                bool bIsMixedPaper = CDtMixedPaperInformation.IsMixedPaper(iMediaID);
                                if (false == bIsMixedPaper)
                                {
                                    if ((i_changedAttribute.AttributeID == DtAttribute.PaperSize)
                                        || (i_changedAttribute.AttributeID == DtAttribute.BindingLocation))
                                    {
                                        DtBindingLocation l_bindingLocation
                                            = (DtBindingLocation)io_documentPrintSettings.GetValue(DtAttribute.BindingLocation);
                                        if (l_bindingLocation == DtBindingLocation.Down
                                            || l_bindingLocation == DtBindingLocation.Right)
                                        {
                                            bIsRequireRound = true; 
                                        }
                                    }   
                                }
                            }
                            if (false == bIsRequireRound)
                            {
                                bool bIsMixedPaper = CDtMixedPaperInformation.IsMixedPaper(iMediaID);
                                // The pattern is fetched only for mixed paper; for single paper it
                                // stays zero and the condition below never consults it.
                                DtBindLocationPattern l_mixedPaperBindLocationPattern = 0;
                                if (bIsMixedPaper)
                                {
                                    l_mixedPaperBindLocationPattern
                                        = CDtMixedPaperInformation.GetBindLocationPattern(iMediaID);
                                }
                                // Single paper, or mixed paper bound on the same edge, must have
                                // its binding on an edge that suits the orientation. Example:
                                // Landscape with Left or Right binding turns ZFold off, and any
                                // non-Landscape orientation with Up or Down binding does too, so
                                // Portrait with Left binding keeps ZFold.
                                if ((false == bIsMixedPaper)
                                    || (bIsMixedPaper && (l_mixedPaperBindLocationPattern == DtBindLocationPattern.SameEdge)))
                                {
                                    DtBindingLocation l_bindingLocation
                                        = (DtBindingLocation)io_documentPrintSettings.GetValue(DtAttribute.BindingLocation);
                                    DtPaperOrient l_paperOrient = (DtPaperOrient)io_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                                    if (l_paperOrient == DtPaperOrient.Landscape)
                                    {
                                        if (l_bindingLocation == DtBindingLocation.Left
                                           || l_bindingLocation == DtBindingLocation.Right)
                                        {
                                            bIsRequireRound = true;
                                        }

                                    }
                                    else
                                    {
                                        if (l_bindingLocation == DtBindingLocation.Up
                                            || l_bindingLocation == DtBindingLocation.Down)
                                        {
                                            bIsRequireRound = true;
                                        }
                                    }
                                }
                            }

                            if (false == bIsRequireRound)
                            {
                                // With stapling on, mixed paper takes its binding location from
                                // the mixed paper information for the given orientation instead of
                                // the BindingLocation setting. CDtConflictUtility then decides
                                // whether ZFold works with that staple and staple position.
                                DtStaple l_staple = (DtStaple)io_documentPrintSettings.GetValue(DtAttribute.Staple);
                                if (l_staple != DtStaple.Off)
                                {
                                    int l_iMediaId = iMediaID;
                                    DtPaperOrient l_paperOrient = (DtPaperOrient)io_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                                    DtBindingLocation l_bindingLocation = (DtBindingLocation)io_documentPrintSettings.GetValue(DtAttribute.BindingLocation);
                                    if (CDtMixedPaperInformation.IsMixedPaper(l_iMediaId))
                                    {
                                        l_bindingLocation
                                            = CDtMixedPaperInformation.GetMixedPaperBindingLocation(l_iMediaId, l_paperOrient);
                                    }
                                    DtStaplePosition l_staplePosition =
                                        (DtStaplePosition)io_documentPrintSettings.GetValue(DtAttribute.StaplePosition);
                                    bool l_bIsZFoldAvailableWithStaple =
                                        CDtConflictUtility.IsZFoldAvailableWithStaple(CurrentDevice,
                                            l_iMediaId, l_paperOrient, l_bindingLocation, l_staple, l_staplePosition);
                                    if (false == l_bIsZFoldAvailableWithStaple)
                                    {
                                        bIsRequireRound = true;
                                    }
                                }
                            }
                            if (false == bIsRequireRound)
                            {
                                DtHolePunch l_punch =
                                    (DtHolePunch)io_documentPrintSettings.GetValue(DtAttribute.HolePunch);
                                // Hole punching follows the same pattern as stapling, but the
                                // device's IsZFoldAvailableWithPunch gives the answer, and only
                                // the punch type, not a position, is passed. Orientation, binding
                                // and punch go in as ints, so the mixed-paper binding is cast back
                                // to int.
                                if (l_punch != DtHolePunch.Off)
                                {
                                    int l_iMediaId = iMediaID;
                                    DtPaperOrient l_paperOrientation = (DtPaperOrient)io_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                                    int l_iBindingLocation =
                                        (int)io_documentPrintSettings.GetValue(DtAttribute.BindingLocation);
                                    if (CDtMixedPaperInformation.IsMixedPaper(l_iMediaId))
                                    {
                                        l_iBindingLocation
                                            = (int) CDtMixedPaperInformation.GetMixedPaperBindingLocation(l_iMediaId, l_paperOrientation);
                                    }
                                    bool l_bIsZFoldAvailable = CurrentDevice.IsZFoldAvailableWithPunch(
                                        l_iMediaId, (int)l_paperOrientation, l_iBindingLocation, (int)l_punch);
                                    if (false == l_bIsZFoldAvailable)
                                    {
                                        bIsRequireRound = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For fold types other than ZFold, any staple or punch turns folding
                            // off. Example: TwoFold with a staple set and punch Off still rounds
                            // to Off.
                            DtStaple l_staple = (DtStaple)io_documentPrintSettings.GetValue(DtAttribute.Staple);
                            DtHolePunch l_punch =(DtHolePunch)io_documentPrintSettings.GetValue(DtAttribute.HolePunch);
                            if ((l_staple != DtStaple.Off) || (l_punch != DtHolePunch.Off))
                            {
                                bIsRequireRound = true;
                            }
                        }
                    }
                }
                // Rounding here always means Off; no other fold type is tried.
                if (bIsRequireRound)
                {
                    io_documentPrintSettings.SetValue(DtAttribute.Folding, DtFolding.Off);
                }
            }
            finally
            {
            }
        }

        #endregion
    }
}
