/*
 * Chooses which printer to print with by checking a requested name against the installed printers,
 * then falling back to the system default printer and then to the first installed printer. It also
 * exposes a cached, read-only list of document attributes that affect page layout. The two public
 * members share no state.
 */
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility
{
    using CDtDefines = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.CDtDefines;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.DocumentModel.Common;

    /// <summary>
    /// printer the utility class.
    /// </summary>
    public static class CDtPrinterUtility
    {
        #region constants
        /// <summary>
        /// Class name for output to log.
        /// </summary>
        private const string CLASS_NAME = "CDtPrinterUtility";
        #endregion constants

        #region internal properties
        /// <summary>
        /// Cache behind LayoutSettings; it stays null until the property is first read.
        /// </summary>
        private static ReadOnlyCollection<DtAttribute> _layoutSettings;
        /// <summary>
        /// Gets Attributes that affects page layout.
        /// </summary>
        public static ReadOnlyCollection<DtAttribute> LayoutSettings
        {
            get
            {
                // The list is built only while the cache is null or empty, so every later read
                // returns the same collection instance.
                if (null == _layoutSettings || _layoutSettings.Count <= 0)
                {
                    _layoutSettings = new ReadOnlyCollection<DtAttribute>
                    (
                        new List<DtAttribute>()
                        {
                            DtAttribute.MarginArea,
                            DtAttribute.PrintableArea,
                            DtAttribute.PaperHeight,
                            DtAttribute.PaperWidth,
                            DtAttribute.ChapterEnd,
                            DtAttribute.BookletManuscriptArrangeOffset,
                            DtAttribute.BookletManuscriptArrangeOffsetPosition,
                            DtAttribute.BookletManuscriptAdjustment,
                            DtAttribute.HeaderFooterLayoutedPage,
                            DtAttribute.HeaderFooterDocumentPage,
                            DtAttribute.HeaderFooterLayoutedPageSettings,
                            DtAttribute.HeaderFooterDocumentPageSettings,
                            DtAttribute.HeaderFooterLayoutedPageCountMode,
                            DtAttribute.HeaderFooterDocumentPageCountMode,
                        }
                    );
                }
                return _layoutSettings;
            }
        }
        #endregion internal properties

        #region methods
        /// <summary>
        /// Gets the printer name to be used for printing by validating installed printer and printer name setting.
        /// </summary>
        /// <param name="i_iwdPrinterName">iwd printer name.</param>
        /// <returns>printer name to be used for printing.</returns>
        /// <!-- Test Design ID 370 -->
        public static string GetOpenIwdPrinterName(string i_iwdPrinterName)
        {
            var result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_iwdPrinterName);

                // If the installed-printer list is null or empty, no branch below runs and
                // string.Empty is returned.
                var installedPrinters = CDtDeviceUtility.GetInstalledPrinters();
                if (null != installedPrinters && 0 < installedPrinters.Count)
                {
                    // Priority example: if the requested name is installed it wins; if not, the
                    // default printer is used if installed; failing both, the first installed
                    // printer is used.
                    if (installedPrinters.Contains(i_iwdPrinterName))
                    {
                        result = i_iwdPrinterName;
                    }

                    if (string.IsNullOrEmpty(result))
                    {
                        string sysPrinterName = CDtDeviceUtility.GetDefaultPrinterName();

                        if (installedPrinters.Contains(sysPrinterName))
                        {
                            result = sysPrinterName;
                        }
                    }

                    // Reached only when neither the requested nor the default printer is
                    // installed; index 0 is valid because Count was checked above.
                    if (string.IsNullOrEmpty(result))
                    {
                        result = installedPrinters[0];
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown with its original stack, so callers still
                // receive it.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // This runs on both the success and the error path, so the logged result can be
                // empty when an exception was thrown.
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }
        #endregion methods
    }
}
