namespace Selnevel.elroVo.Binder.Conflict
{
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.Device;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;

    /// <summary>
    /// This class provides alternatives for specified attributes of the chapter.
    /// </summary>
    internal class CDtAttributeAlternativeChapter : CDtAttributeAlternativeBase
    {
        /// <summary>
        /// Filename for Alternative XML
        /// </summary>
        private const string ALTERNATIVE_XML_FILENAME = "AlternativeChapter.xml";

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_defaultSettings">Object that holds default configuration values.</param>
        public CDtAttributeAlternativeChapter(CDtDefaultSettings i_defaultSettings) : base(i_defaultSettings, ALTERNATIVE_XML_FILENAME)
        {
        }
        #endregion

        #region Public Methods
        #region Paper Size
        /// <summary>
        /// Get PaperSize Alternative
        /// </summary>
        /// <param name="i_device">Object that holds information of target device.</param>
        /// <param name="i_printMode">Value which is set into corresponding Device Capability based on necessity.</param>
        /// <param name="i_documentPrintSettings">dt print setting of document (in Order consider)</param>
        /// <param name="i_chapterPrintSettings">dt print setting of chapter (in Order consider)</param>
        /// <returns>Result with paper size alternatives.</returns>
        public IList<CDtAlternativeItem> GetPaperSizeAlternative(CDtDevice i_device, DtPrintMode i_printMode, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            // The list starts empty so the finally block logs an empty list, not null, if an
            // exception escapes. The exception still propagates, and nothing is returned then.
            IList<CDtAlternativeItem> alternativeList = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CIwLogger.GetMethodName());

                // Get RepPaperSizeID from documentPrintSettings , Chapter have not
                Int32 repPaperSizeID = (Int32)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                // Mixed paper is decided from the document's representative size alone, because
                // the chapter settings carry no such value. The cast above needs a boxed Int32
                // under DT_PAPERSIZE, or it throws.
                Boolean isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(repPaperSizeID);
                if (isMixedPaper == true)
                {
                   // For mixed paper the result holds only the device sizes that match the fixed
                   // odd-page or even-page size. It keeps the device's output order, not
                   // odd-then-even. It is empty if neither size is offered.
                   ReadOnlyCollection<DT_PAPERSIZE> outputPaperSize = i_device.GetOutputPaperAlternative();
                   // Odd pages map to the right-page component and even pages to the left-page
                   // one. Keep this pairing if the components are renamed.
                   Int32 oddPageFixedPaperSizeID = CDtConflictUtility.GetFixedPaperSizeID(i_device, repPaperSizeID, DtComponentMixedPaper.SmallPaper);
                   Int32 evenPageFixedPaperSizeID = CDtConflictUtility.GetFixedPaperSizeID(i_device, repPaperSizeID, DtComponentMixedPaper.LargePaper);

                   foreach (DT_PAPERSIZE size in outputPaperSize)
                   {
                        // Each output size is visited once, so when both pages share one fixed
                        // size it is added only once, unless the device lists that size twice.
                        if ((size.PaperSizeID == oddPageFixedPaperSizeID)
                            || (size.PaperSizeID == evenPageFixedPaperSizeID))
                        {
                            CDtAlternativeItem item = new CDtAlternativeItem();
                            item.ID = size.PaperSizeID;
                            item.Name = size.Name;
                            alternativeList.Add(item);
                        }
                   }
                }
                else
                {
                    // Merge Chapter and Document print setting ; Chapter module should consider order of Document Level setting
                    IDtPrintSettings targetSettings = CDtConflictUtility.MergePrintSettings(i_chapterPrintSettings, i_documentPrintSettings);

                    IList<Int32> paperSizeIDs = GetAlternativeList(DtAttribute.PaperSize, i_device, targetSettings);
                    // The count check keeps an empty list from throwing on index 0. The device
                    // sizes are listed only when the first entry is -1; any other list leaves the
                    // result empty on this branch.
                    if (paperSizeIDs.Count > 0 && paperSizeIDs[0] == -1)
                    {
                        ReadOnlyCollection<DT_PAPERSIZE> outputPaperSize = i_device.GetOutputPaperAlternative();

                        // Security print is read from the merged settings, so a chapter value
                        // takes part, not just the document's.
                        Boolean isSecurityPrint = (DtSecurityPrint)targetSettings.GetValue(DtAttribute.SecurityPrint) == DtSecurityPrint.True;

                        foreach (DT_PAPERSIZE size in outputPaperSize)
                        {
                            // Sizes are filtered by security-paper capability only when the job
                            // actually executes. In other print modes every output size is offered
                            // even with security print on.
                            if (isSecurityPrint && i_printMode == DtPrintMode.ApplicationMode)
                            {
                                Boolean isSecurityPrintAvailable = i_device.IsAvailableDeviceCapability(DtDeviceCapability.TrustPrint, size.PaperSizeID);
                                if (isSecurityPrintAvailable == false)
                                {
                                    // Skip this paper size if Security Paper is NOT AVAILABLE.
                                    continue;
                                }
                            }

                            CDtAlternativeItem paperSize = new CDtAlternativeItem();
                            paperSize.ID = size.PaperSizeID;

                            // Size ID 0 is offered with an empty name instead of the device's name
                            // for it.
                            if (size.PaperSizeID == 0)
                            {
                                paperSize.Name = String.Empty;
                            }
                            else
                            {
                                paperSize.Name = size.Name;
                            }

                            alternativeList.Add(paperSize);
                        }

                        // 0(NOSUPPORT) Model have rely on default setting paper size
                        if (outputPaperSize.Count == 1 && outputPaperSize[0].PaperSizeID == 0)
                        {
                            // This check looks at the device's output list, not at the result. So
                            // the default size is added even if the ID-0 entry was skipped for
                            // security paper. For example, output [0] with security print off
                            // gives two items: {0, ""} and then {default ID, default name}.
                            CDtAlternativeItem paperSize = new CDtAlternativeItem();
                            // The ID is the default paper size cast to its integer value, and the
                            // name is its enum text, not a device-supplied name.
                            paperSize.ID = (Int32)m_defaultSettings.PaperSize;
                            paperSize.Name = m_defaultSettings.PaperSize.ToString();
                            alternativeList.Add(paperSize);
                        }
                    }
                }
            }
            finally
            {
                // This runs on both normal return and exception, so every start log entry gets a
                // matching end entry.
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodName(), "Return = {0}", alternativeList);
            }

            return alternativeList;
        }
        #endregion

        #region Paper Orientation
        /// <summary>
        /// Get PaperOrientation Alternative
        /// </summary>
        /// <param name="i_device">Object that holds information of target device.</param>
        /// <param name="i_documentPrintSettings">dt print setting of document (in Order consider)</param>
        /// <param name="i_chapterPrintSettings">dt print setting of chapter (in Order consider)</param>
        /// <returns>Result with paper orientation alternatives.</returns>
        public IList<CDtAlternativeItem> GetPaperOrientAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            IList<CDtAlternativeItem> alternativeList = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CIwLogger.GetMethodName());

                // Merge Chapter and Document print setting ; Chapter module should consider order of Document Level setting
                IDtPrintSettings targetSettings = CDtConflictUtility.MergePrintSettings(i_chapterPrintSettings, i_documentPrintSettings);

                // This calls the two-argument overload with the merged settings. Passing the raw
                // chapter or document settings would skip the chapter-over-document ordering.
                alternativeList = GetPaperOrientAlternative(i_device, targetSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodName(), "Return = {0}", alternativeList);
            }

            return alternativeList;
        }
        #endregion

        #region Page Layout
        /// <summary>
        /// Get PageLayout Alternative
        /// </summary>
        /// <param name="i_device">Object that holds information of target device.</param>
        /// <param name="i_documentPrintSettings">dt print setting of document (in Order consider)</param>
        /// <param name="i_chapterPrintSettings">dt print setting of chapter (in Order consider)</param>
        /// <returns>Result with page layout alternatives</returns>
        public IList<CDtAlternativeItem> GetPageLayoutAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            // This stays null until the overload returns, so a failure during the merge or lookup
            // logs null before the exception propagates.
            IList<CDtAlternativeItem> alternativeList = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodName());

                // Merge Chapter and Document print setting ; Chapter module should consider order of Document Level setting
                IDtPrintSettings targetSettings = CDtConflictUtility.MergePrintSettings(i_chapterPrintSettings, i_documentPrintSettings);

                alternativeList = GetPageLayoutAlternative(i_device, targetSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodName(), "Return = {0}", alternativeList);
            }

            return alternativeList;
        }
        #endregion

        #region Page Layout Order
        /// <summary>
        /// Get PageLayoutOrder Alternative
        /// </summary>
        /// <param name="i_device">the target device</param>
        /// <param name="i_printMode">the print mode</param>
        /// <param name="i_documentPrintSettings">dt print setting of document (in Order consider)</param>
        /// <param name="i_chapterPrintSettings">dt print setting of chapter (in Order consider)</param>
        /// <returns>a collection of page alternatives</returns>
        public IList<CDtAlternativeItem> GetPageLayoutOrderAlternative(CDtDevice i_device, DtPrintMode i_printMode, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            // The initial empty list is replaced by the overload's result, so what the caller
            // receives is whatever that overload returns.
            IList<CDtAlternativeItem> alternativeList = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodName());

                // Merge Chapter and Document print setting ; Chapter module should consider order of Document Level setting
                IDtPrintSettings targetSettings = CDtConflictUtility.MergePrintSettings(i_chapterPrintSettings, i_documentPrintSettings);

                // This uses the merged settings so the order choices reflect the chapter's layout
                // with document values filling the gaps. The print mode parameter is not passed
                // on.
                alternativeList = GetPageLayoutOrderAlternative(i_device, targetSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodName(), "Return = {0}", alternativeList);
            }

            return alternativeList;
        }
        #endregion

        #region Color Mode
        /// <summary>
        /// Get ColorMode Alternative
        /// </summary>
        /// <param name="i_device">Object that holds information of target device.</param>
        /// <param name="i_documentPrintSettings">dt print setting of document (in Order consider)</param>
        /// <param name="i_chapterPrintSettings">dt print setting of chapter (in Order consider)</param>
        /// <returns>Result with color mode alternatives.</returns>
        public IList<CDtAlternativeItem> GetColorModeAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            IList<CDtAlternativeItem> alternativeList = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodName());

                // Merge Chapter and Document print setting ; Chapter module should consider order of Document Level setting
                IDtPrintSettings targetSettings = CDtConflictUtility.MergePrintSettings(i_chapterPrintSettings, i_documentPrintSettings);

                // The color choices are computed from the merged settings, so a chapter value is
                // checked against the device, not just the document's.
                alternativeList = GetColorModeAlternative(i_device, targetSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodName(), "Return = {0}", alternativeList);
            }

            return alternativeList;
        }
        #endregion

        #region Paper Source
        /// <summary>
        /// Get PaperSource Alternative
        /// </summary>
        /// <param name="i_device">Object that holds information of target device.</param>
        /// <param name="i_documentPrintSettings">dt print setting of document (in Order consider)</param>
        /// <param name="i_chapterPrintSettings">dt print setting of chapter (in Order consider)</param>
        /// <returns>Result with paper source alternatives.</returns>
        public IList<CDtAlternativeItem> GetPaperSourceAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            IList<CDtAlternativeItem> alternativeList = new List<CDtAlternativeItem>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodName());

                // Merge Chapter and Document print setting ; Chapter module should consider order of Document Level setting
                IDtPrintSettings targetSettings = CDtConflictUtility.MergePrintSettings(i_chapterPrintSettings, i_documentPrintSettings);

                // The paper source choices depend on the merged settings, including any chapter
                // paper size, so keep the merge before this call.
                alternativeList = GetPaperSourceAlternative(i_device, targetSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodName(), "Return = {0}", alternativeList);
            }

            return alternativeList;
        }
        #endregion

        #region Manuscript Arrangement
        /// <summary>
        /// Get ManuscriptArrage Alternative
        /// </summary>
        /// <param name="i_device">Object that holds information of target device.</param>
        /// <param name="i_documentPrintSettings">dt print setting of document (in Order consider)</param>
        /// <param name="i_chapterPrintSettings">dt print setting of chapter (in Order consider)</param>
        /// <returns>Result with manuscript arrangemeant alternatives.</returns>
        public IList<CDtAlternativeItem> GetManuscriptArrageAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            IList<CDtAlternativeItem> alternativeList = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodName());

                // Merge Chapter and Document print setting ; Chapter module should consider order of Document Level setting
                IDtPrintSettings targetSettings = CDtConflictUtility.MergePrintSettings(i_chapterPrintSettings, i_documentPrintSettings);

                // Arrangement choices use the merged settings, so the merge order (chapter first,
                // document second) decides which value is checked.
                alternativeList = GetManuscriptArrageAlternative(i_device, targetSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodName(), "Return = {0}", alternativeList);
            }

            return alternativeList;
        }
        #endregion

        #region Borderline
        /// <summary>
        /// Get Borderline Alternative
        /// </summary>
        /// <param name="i_device">Object that holds information of target device.</param>
        /// <param name="i_documentPrintSettings">dt print setting of document (in Order consider).</param>
        /// <param name="i_chapterPrintSettings">dt print setting of chapter (in Order consider)</param>
        /// <returns>Result with borderline alternatives.</returns>
        public IList<CDtAlternativeItem> GetBorderlineAlternative(CDtDevice i_device, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            IList<CDtAlternativeItem> alternativeList = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CIwLogger.GetMethodName());

                // Merge Chapter and Document print setting ; Chapter module should consider order of Document Level setting
                IDtPrintSettings targetSettings = CDtConflictUtility.MergePrintSettings(i_chapterPrintSettings, i_documentPrintSettings);

                // Borderline choices also use the merged settings. Changing the argument order of
                // the merge above changes which level's values are checked.
                alternativeList = GetBorderlineAlternative(i_device, targetSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CIwLogger.GetMethodName(), "Return = {0}", alternativeList);
            }

            return alternativeList;
        }
        #endregion
        #endregion

        #region Override Methods
        /// <summary>
        /// Returns a string that represents the current CDtAttributeAlternativeChapter object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override String ToString()
        {
            // This only wraps the base description; this class adds no state of its own to report.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion
    }
}
