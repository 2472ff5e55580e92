/*
 * Rounds the paper source of an insertion-sheet attribute, such as a cover, inserted sheet or
 * index tab, when its current value is no longer available. Each subclass picks the attribute
 * through AttributeID, and both rounding helpers read and write only that key in the document
 * settings. When the current source is an inserter, the replacement is an inserter where one
 * exists; otherwise it is the first available source. IsValidInsertionSheetSubAttribute lets the
 * attribute be input only when the document-level check passes and a given boolean parent
 * attribute is switched on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    #region Class CDtInsertionSheetBaseRoundCommand

    /// <summary>
    /// A command to round paper source options.
    /// </summary>
    internal abstract class CDtInsertionSheetBaseRoundCommand : CDtRoundCommand
    {
        #region Public Methods

        /// <summary>
        /// A constructor.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        public CDtInsertionSheetBaseRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Rounds the document print settings by disabled document attribute.
        /// </summary>
        /// <param name="i_elements">The list of alternative items.</param>
        /// <param name="i_documentPrintSettings">The IDtPrintSettings of document</param>
        protected void RoundDocumentPaperSourceByNonDeviceCapability(
            IList<CDtAlternativeItem> i_elements,
            IDtPrintSettings i_documentPrintSettings)
        {
            try
            {
                // The value under this subclass's AttributeID is cast to int, so that attribute
                // must hold an integer feed ID.
                int paperSource = (int)i_documentPrintSettings.GetValue(this.AttributeID);

                // A source that is still among the alternatives is kept as it is, so a valid
                // choice is never overwritten.
                bool needUpdate = (!HasAlternativeItem(paperSource, i_elements));

                if (needUpdate == true)
                {
                    // With a null or empty list there is nothing to pick from, so the current
                    // source stays even though it is not available.
                    if ((i_elements != null) && (i_elements.Count() > 0))
                    {
                        bool updated = false;

                        // An inserter source is moved to another inserter where possible, instead
                        // of jumping to whatever comes first in the list.
                        if (CDtDevice.IsInserter(paperSource) == true)
                        {
                            int firstInserter = CDtRoundCommand.GetFirstInserter(i_elements);

                            // GetFirstInserter's result is used only when it is above zero; zero
                            // or less counts as "no inserter", and the fallback below runs.
                            if (firstInserter > 0)
                            {
                                i_documentPrintSettings.SetValue(this.AttributeID, firstInserter);
                                updated = true;
                            }
                        }

                        if (updated == false)
                        {
                            // Fallback for a non-inserter source, or for an inserter with no
                            // inserter left among the alternatives: take the first alternative in
                            // list order.
                            i_documentPrintSettings.SetValue(this.AttributeID, i_elements.First().ID);
                        }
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
        /// <param name="i_documentPrintSettings">The IDtPrintSettings of document</param>
        protected void RoundDocumentPaperSourceByOtherAttributeModification(
            CDtAttributeAlternativeDocument i_documentAlternative,
            IDtPrintSettings i_documentPrintSettings)
        {
            try
            {
                int paperSource = (int)i_documentPrintSettings.GetValue(this.AttributeID);

                // Inserter sources are checked against the device's bin information for this role;
                // other sources are checked against the alternative lists in the else branch.
                if (CDtDevice.IsInserter(paperSource) == true)
                {
                    int docMaterial = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                    bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(docMaterial);

                    if (isMixedPaper == true)
                    {
                        // For mixed paper, bin information is looked up with the fixed size ID of
                        // its small-paper component.
                        docMaterial = CDtMixedPaperInformation.GetFixedPaperSizeID(
                            docMaterial,
                            DtComponentMixedPaper.SmallPaper);
                    }

                    DtPrintStyle printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);

                    ReadOnlyCollection<DT_PAPERBININFO> paperBinInfos = null;
                    // Each source attribute maps to its own device query. For any AttributeID not
                    // listed, paperBinInfos stays null and the value is left unchanged.
                    switch (AttributeID)
                    {
                        case DtAttribute.TabPaperSource:
                            {
                                paperBinInfos = CurrentDevice.GetIndexTabInfo(docMaterial, printStyle);
                                break;
                            }
                        case DtAttribute.InsertedSheetSource:
                            {
                                paperBinInfos = CurrentDevice.GetSheetInsertInfo(docMaterial, printStyle);
                                break;
                            }
                        case DtAttribute.FrontCoverSource:
                            {
                                paperBinInfos = CurrentDevice.GetFrontCoverInfo(docMaterial, printStyle);
                                break;
                            }
                        case DtAttribute.BackCoverSource:
                            {
                                paperBinInfos = CurrentDevice.GetBackCoverInfo(docMaterial, printStyle);
                                break;
                            }
                    }

                    if (paperBinInfos != null && paperBinInfos.Count() > 0)
                    {
                        List<int> inserterFeedIDs = new List<int>();

                        bool foundAppliable = false;
                        // The loop stops as soon as the current source is found, and nothing is
                        // written in that case. When it is not found, the loop runs to the end and
                        // collects every inserter feed ID in bin order.
                        foreach (DT_PAPERBININFO paperBinInfo in paperBinInfos)
                        {
                            if (paperBinInfo.FeedID == paperSource)
                            {
                                foundAppliable = true;
                                break;
                            }

                            if (CDtDevice.IsInserter(paperBinInfo.FeedID))
                            {
                                inserterFeedIDs.Add(paperBinInfo.FeedID);
                            }
                        }

                        if (foundAppliable == false)
                        {
                            // Example: bins [tray X, inserter A, inserter B] with current source
                            // inserter C gives inserter A. With bins [tray X, tray Y], tray X is
                            // used.
                            if (inserterFeedIDs.Count > 0)
                            {
                                i_documentPrintSettings.SetValue(this.AttributeID, inserterFeedIDs[0]);
                            }
                            else
                            {
                                i_documentPrintSettings.SetValue(this.AttributeID, paperBinInfos[0].FeedID);
                            }
                        }
                    }
                }
                else
                {
                    IList<CDtAlternativeItem> elements = null;

                    // This switch has no TabPaperSource case. A non-inserter tab source therefore
                    // leaves elements null, and its value is kept.
                    switch (AttributeID)
                    {
                        case DtAttribute.InsertedSheetSource:
                            {
                                elements = i_documentAlternative.GetInsertedSheetSourceAlternative(
                                    CurrentDevice,
                                    i_documentPrintSettings);
                                break;
                            }
                        case DtAttribute.FrontCoverSource:
                            {
                                elements = i_documentAlternative.GetFrontCoverSourceAlternative(
                                    CurrentDevice,
                                    i_documentPrintSettings);
                                break;
                            }
                        case DtAttribute.BackCoverSource:
                            {
                                elements = i_documentAlternative.GetBackCoverSourceAlternative(
                                    CurrentDevice,
                                    i_documentPrintSettings);
                                break;
                            }
                    }

                    if (elements != null && elements.Count() > 0)
                    {
                        if (!HasAlternativeItem(paperSource, elements))
                        {
                            // Only a source missing from the alternatives is replaced, always by
                            // the first one in the list.
                            i_documentPrintSettings.SetValue(this.AttributeID, elements[0].ID);
                        }
                    }
                }
                return;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns true only when the general document-target check passes and the boolean parent
        /// attribute named by i_attributeKey is on. Callers pass keys such as FrontCover,
        /// InsertedSheet or TabPaper.
        /// </summary>
        protected bool IsValidInsertionSheetSubAttribute(
            DtAttribute i_attributeKey,
            IDtPrintSettings i_documentPrintSettings)
        {
            bool isValid = true;
            try
            {
                // Check valid attribute.
                if (isValid)
                {
                    // The general check runs first, and the parent attribute is read only if it
                    // succeeds.
                    isValid = this.IsValidAttribute(
                        DtAttributeTarget.Document,
                        i_documentPrintSettings);
                }

                // Check valid
                if (isValid)
                {
                    // The parent value is converted with Convert.ToBoolean and the invariant
                    // culture, so a value stored as a bool or as a parsable string both work.
                    bool isSubAttributeActived = Convert.ToBoolean(
                                                    i_documentPrintSettings.GetValue(i_attributeKey),
                                                    CultureInfo.InvariantCulture);
                    // Invalid if the sub attribute is not selected.
                    if (isSubAttributeActived == false)
                    {
                        isValid = false;
                    }
                }
                return (isValid);
            }
            finally
            {
            }
        }

        #endregion Protected Methods
    }

    #endregion Class CDtInsertionSheetBaseRoundCommand
}
