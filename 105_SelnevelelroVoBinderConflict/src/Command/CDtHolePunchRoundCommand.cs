using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    #region Class CDtHolePunchRoundCommand

    /// <summary>
    /// A command to round the hole punch.
    /// </summary>
    internal class CDtHolePunchRoundCommand : CDtRoundCommand
    {
        #region Private Properties

        /// <summary>
        /// The attribute id.
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.HolePunch;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A constructor.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        public CDtHolePunchRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// Rounds the document print settings by disabled document attribute.
        /// </summary>
        /// <param name="i_documentAlternative">The alternative informations.</param>
        /// <param name="io_documentPrintSettings">The IDtPrintSettings of document</param>
        public override void RoundDocumentValueByNonDeviceCapability(
            CDtAttributeAlternativeDocument i_documentAlternative,
            ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                DtHolePunch holePunch = (DtHolePunch)io_documentPrintSettings.GetValue(DtAttribute.HolePunch);
                // Nothing happens if punch hole is None.
                if (DtHolePunch.Off != holePunch)
                {
                    // With no punch unit, no alternative can apply. The punch is forced to None
                    // without consulting the alternatives.
                    if (this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.HolePunch) == false)
                    {
                        // Remove punch hole if the device doesnot have punch unit.
                        io_documentPrintSettings.SetValue(DtAttribute.HolePunch, DtHolePunch.Off);
                    }
                    else
                    {
                        // Check if punch hole is available.
                        // Round first element if set punch hole is invalid.
                        IList<CDtAlternativeItem> elements = i_documentAlternative.GetHolePunchAlternative(
                            this.CurrentDevice,
                            io_documentPrintSettings);

                        this.TryRoundFirstElementInElements(elements, ref io_documentPrintSettings);
                    }
                }
                return;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Rounds the document print settings by modification of a document attribute.
        /// </summary>
        /// <param name="i_documentAlternative">The alternative informations.</param>
        /// <param name="io_documentPrintSettings">The IDtPrintSettings of document</param>
        /// <param name="i_changedAttribute">Changed attribute</param>
        public override void RoundDocumentValueByOtherAttributeModification(
            CDtAttributeAlternativeDocument i_documentAlternative,
            CDtAttributeData i_changedAttribute,
            ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Each check runs only while no earlier one has disqualified the punch. The order
                // decides which device lookups are skipped. A None punch skips every check.
                bool isSetNone = false;

                // Get the current hole punch ID.
                DtHolePunch holePunch = (DtHolePunch)io_documentPrintSettings.GetValue(
                    DtAttribute.HolePunch);

                // Skip if the CurrentHolePunchID is None
                if (holePunch != DtHolePunch.Off)
                {
                    // Get the Document material.
                    int documentMaterial = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);

                    // Get the Print Style.
                    if (isSetNone == false)
                    {
                        DtPrintStyle currPrintStyle = (DtPrintStyle)io_documentPrintSettings.GetValue(
                            DtAttribute.PrintStyle);

                        // If the Print Style is Saddle, then Punch Hole is not available.
                        if (currPrintStyle == DtPrintStyle.Booklet)
                        {
                            isSetNone = true;
                        }
                    }

                    // Check for Punch Hole availability with the Material,
                    // if not then the Punch Hole is made unavailable.
                    if (isSetNone == false)
                    {
                        // Availability is checked for the document material (the default paper
                        // source), not just for the presence of a punch unit.
                        bool paramPunchAvailable = this.CurrentDevice.IsAvailableDeviceCapability(
                            DtDeviceCapability.HolePunch,
                            documentMaterial);

                        if (paramPunchAvailable == false)
                        {
                            isSetNone = true;
                        }
                    }
                    if (isSetNone == false)
                    {
                        DtFolding paramFolding = (DtFolding)io_documentPrintSettings.GetValue(DtAttribute.Folding);

                        // Get the parameters to check for punch availability based on the Material and the Z-Fold settings.
                        switch (paramFolding)
                        {
                            // The punch is tested against the binding edge only when Z-fold itself
                            // is available for this material and orientation. Otherwise this step
                            // leaves the punch alone and the alternative check decides.
                            case DtFolding.ZFold:
                                {
                                    // Get the paper orientation.
                                    DtPaperOrient paperOrient = (DtPaperOrient)io_documentPrintSettings.GetValue(
                                        DtAttribute.PaperOrient);

                                    bool isAvailableFoldingParameters = this.IsFoldAvailableWithPaper(
                                        DtDeviceCapability.ZFold,
                                        documentMaterial,
                                        paperOrient);

                                    if (isAvailableFoldingParameters == true)
                                    {
                                        // Get the Document Material's Binding Edge.
                                        int documentMaterialBindingEdgeID = (int)io_documentPrintSettings.GetValue(
                                            DtAttribute.BindingLocation);

                                        // For mixed paper, use Mixed Paper Binding location instead of ignored binding location.
                                        if (CDtMixedPaperInformation.IsMixedPaper(documentMaterial))
                                        {
                                            // For mixed paper, the stored binding edge is replaced
                                            // by the mixed paper binding location for this
                                            // material and orientation.
                                            documentMaterialBindingEdgeID = (int)CDtMixedPaperInformation.GetMixedPaperBindingLocation(
                                                documentMaterial,
                                                paperOrient);
                                        }

                                        // Check for for the point availability of the Z-Fold Binding Edge, if note unavaible then make Punch None.
                                        bool isFoldAndPunchAvailable = this.CurrentDevice.IsPunchAvailableWithZFold(
                                            documentMaterial,
                                            (int)paperOrient,
                                            documentMaterialBindingEdgeID,
                                            (int)holePunch);

                                        if (isFoldAndPunchAvailable == false)
                                        {
                                            isSetNone = true;
                                        }
                                    }
                                    break;
                                }
                            // These folds always clear the punch. Folding values not listed here
                            // leave the decision to the alternative check below.
                            case DtFolding.TwoFold:
                            case DtFolding.CFold:
                            case DtFolding.FourFold:
                            case DtFolding.OuterThreeFold:
                                {
                                    // These Fold Type types availability is yet to be decided.
                                    // set it to None for the time being.
                                    isSetNone = true;
                                    break;
                                }
                        }
                    }

                    // Check for Hole Punch availability for the Material set for the document.
                    // if not available, set to None.
                    if (isSetNone == false)
                    {
                        // Final check: the current punch must appear among the alternatives built
                        // from the current settings. Otherwise it is reset to None.
                        IList<CDtAlternativeItem> elements = i_documentAlternative.GetHolePunchAlternative(
                            this.CurrentDevice,
                            io_documentPrintSettings);

                        int currentPunchHoleID = (int)holePunch;

                        isSetNone = (HasAlternativeItem(currentPunchHoleID, elements) == false);
                    }
                }

                // Reset Hole Punch Type to None when any disqualifying condition is satified.
                if (isSetNone == true)
                {
                    io_documentPrintSettings.SetValue(
                        DtAttribute.HolePunch,
                        (int)DtHolePunch.Off);
                }
                return;
            }
            finally
            {
            }
        }

        #endregion
    }

    #endregion Class CDtHolePunchRoundCommand
}
