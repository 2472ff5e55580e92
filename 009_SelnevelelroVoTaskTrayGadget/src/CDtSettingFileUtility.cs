/*
 * Reads and writes two per-user XML files: the gadget list, which maps each Gadget element to a
 * GadgetObject, and the gadget config, which maps to CDtGadgetConfig. Reading a gadget offers
 * every child element to a chain of loaders, each of which acts only on element names it knows.
 * When the file stored no printer entries, a printer list is then built from the live print
 * queues. Gadgets from files without a Version attribute pass a duplicate check before joining the
 * collection; files saved here always carry Version 2.0 and skip it. Saving rebuilds a whole
 * document and hands it to CDtXMLDocAccessor, creating the user data directory first if needed.
 * Output menus and PDF settings are stored as attributes, and the writer and reader of each must
 * use the same names.
 */
namespace Selnevel.elroVo.TaskTray.Gadget
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Printing;
    using System.Reflection;
    using System.Security;
    using System.Xml;
    using System.Xml.XPath;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Binder.PrintTemplate;
    using Selnevel.elroVo.TaskTray.Utility;

    /// <summary>
    /// The static class of GadgetSetting file utility.
    /// </summary>
    public static class CDtSettingFileUtility
    {
        /// <summary>
        /// The file name for gadget setting.
        /// </summary>
        public const string FILENAME_GADGET_SETTING = "GadgetSettings.xml";

        /// <summary>
        /// The node name for GadgetList.
        /// </summary>
        public const string NODE_GADGET_LIST = "GadgetList";

        /// <summary>
        /// The attribute name for Version attribute.
        /// </summary>
        public const string ATTRIBUTE_GADGET_LIST_VERSION = "Version";

        /// <summary>
        /// The value for current Gadget version.
        /// </summary>
        public const string CURRENT_GADGET_LIST_VERSION = "2.0";

        /// <summary>
        /// The node name for Gadget.
        /// </summary>
        public const string NODE_GADGET = "Gadget";

        /// <summary>
        /// The node name for GadgetName.
        /// </summary>
        public const string NODE_GADGET_NAME = "GadgetName";

        /// <summary>
        /// The node name for PrinterName.
        /// </summary>
        public const string NODE_PRINTER_NAME = "PrinterName";

        /// <summary>
        /// The node name for FaxName.
        /// </summary>
        public const string NODE_FAX_NAME = "FaxName";

        /// <summary>
        /// The node name for Size.
        /// </summary>
        public const string NODE_SIZE_NAME = "Size";

        /// <summary>
        /// The node name for TopMost.
        /// </summary>
        public const string NODE_IS_TOPMOST = "IsTopMost";

        /// <summary>
        /// The node name for IsDisplayName.
        /// </summary>
        public const string NODE_IS_DISPLAY_NAME = "IsDisplayName";

        /// <summary>
        /// The node name for BaseOpacity.
        /// </summary>
        public const string NODE_BASE_OPACITY = "BaseOpacity";

        /// <summary>
        /// The node name for ColorMode.
        /// </summary>
        public const string NODE_COLOR_MODE = "ColorMode";

        /// <summary>
        /// The node name for ImageFilePath
        /// </summary>
        public const string NODE_IMAGE_FILEPATH = "ImageFilePath";

        /// <summary>
        /// The node name for PrinterDataList
        /// </summary>
        public const string NODE_PRINTER_LIST = "PrinterDataList";

        /// <summary>
        /// The node name for PrinterData
        /// </summary>
        public const string NODE_PRINTER_DATA = "PrinterData";

        /// <summary>
        /// The node name for PrinterName
        /// </summary>
        public const string NODE_PRINTER_DATA_PRINTER_NAME = "PrinterName";

        /// <summary>
        /// The node name for IPAddress
        /// </summary>
        public const string NODE_PRINTER_DATA_IPADDRESS = "IPAddress";

        /// <summary>
        /// The node name for PortName
        /// </summary>
        public const string NODE_PRINTER_DATA_PORT_NAME = "PortName";

        /// <summary>
        /// The node name for DriverName
        /// </summary>
        public const string NODE_PRINTER_DATA_DRIVER_NAME = "DriverName";

        /// <summary>
        /// The node name for DriverType
        /// </summary>
        public const string NODE_PRINTER_DATA_DRIVER_TYPE = "DriverType";

        /// <summary>
        /// The node name for IsCCD
        /// </summary>
        public const string NODE_PRINTER_DATA_IS_CCD = "IsCCD";

        /// <summary>
        /// The node name for IsShared
        /// </summary>
        public const string NODE_PRINTER_DATA_IS_SHARED = "IsShared";

        /// <summary>
        /// The node name for IsDisplayDeviceStatus.
        /// </summary>
        public const string NODE_IS_DISPLAY_DEVICE_STATUS = "IsDisplayDeviceStatus";

        /// <summary>
        /// The node name for IsMonitorPrint.
        /// </summary>
        public const string NODE_IS_MONITOR_PRINT = "IsMonitorPrint";

        /// <summary>
        /// The node name for IsMonitorFaxSend.
        /// </summary>
        public const string NODE_IS_MONITOR_FAX_SEND = "IsMonitorFaxSend";

        /// <summary>
        /// The node name for ExcludeNormalCompletionPrint.
        /// </summary>
        public const string NODE_EXCLUDE_NORMAL_COMPLETION_PRINT = "ExcludeNormalCompletionPrint";

        /// <summary>
        /// The node name for IsNotifyTaskTrayIconPrint.
        /// </summary>
        public const string NODE_IS_NOTIFY_TASKTRAYICON_PRINT = "IsNotifyTaskTrayIconPrint";

        /// <summary>
        /// The node name for IsNotifyTaskTrayMessagePrint.
        /// </summary>
        public const string NODE_IS_NOTIFY_TASKTRAYMESSAGE_PRINT = "IsNotifyTaskTrayMessagePrint";

        /// <summary>
        /// The node name for ExcludeNormalCompletionFaxSend.
        /// </summary>
        public const string NODE_EXCLUDE_NORMAL_COMPLETION_FAXSEND = "ExcludeNormalCompletionFaxSend";

        /// <summary>
        /// The node name for IsNotifyTaskTrayIconFaxSend.
        /// </summary>
        public const string NODE_IS_NOTIFY_TASKTRAYICON_FAXSEND = "IsNotifyTaskTrayIconFaxSend";

        /// <summary>
        /// The node name for IsNotifyTaskTrayMessageFaxSend.
        /// </summary>
        public const string NODE_IS_NOTIFY_TASKTRAYMESSAGE_FAXSEND = "IsNotifyTaskTrayMessageFaxSend";

        /// <summary>
        /// The node name for IsMonitorFaxRecieve.
        /// </summary>
        public const string NODE_IS_MONITOR_FAX_RECIEVED = "IsMonitorFaxRecieve";

        /// <summary>
        /// The node name for IsNotifyTaskTrayIconFaxRecieve.
        /// </summary>
        public const string NODE_IS_NOTIFY_TASKTRAYICON_FAXRECIEVE = "IsNotifyTaskTrayIconFaxRecieve";

        /// <summary>
        /// The node name for IsNotifyTaskTrayMessageFaxRecieve.
        /// </summary>
        public const string NODE_IS_NOTIFY_TASKTRAYMESSAGE_FAXRECIEVE = "IsNotifyTaskTrayMessageFaxRecieve";

        /// <summary>
        /// The node name for IsNotifyBySound.
        /// </summary>
        public const string NODE_IS_NOTIFY_BY_SOUND = "IsNotifyBySound";

        /// <summary>
        /// The node name for IsUseDefaultSound.
        /// </summary>
        public const string NODE_IS_USE_DEFAULT_SOUND = "IsUseDefaultSound";

        /// <summary>
        /// The node name for SoundFilePath.
        /// </summary>
        public const string NODE_SOUND_FILEPATH = "SoundFilePath";

        /// <summary>
        /// The node name for IsOpenPDFLocation
        /// </summary>
        public const string NODE_IS_OPEN_PDF_LOCATION = "IsOpenPDFLocation";

        /// <summary>
        /// The node name for IsShowPDFAConvertMessage
        /// </summary>
        public const string NODE_IS_SHOW_PDFA_CONVERT_MESSAGE = "IsShowPDFAConvertMessage";

        /// <summary>
        /// The node name for IsOpenPDFSettingDialog.
        /// </summary>
        public const string NODE_IS_OPEN_PDF_SETTING_DIALOG = "IsOpenPDFSettingDialog";

        /// <summary>
        /// The node name for PDFLocation
        /// </summary>
        public const string NODE_PDF_LOCATION = "PDFLocation";

        /// <summary>
        /// The node name for key of TopMost.
        /// </summary>
        public const string NODE_KEY_TOPMOST = "KeyTopMost";

        /// <summary>
        /// The node name for key of NearCursol.
        /// </summary>
        public const string NODE_KEY_NEARCURSOL = "KeyNearCursol";

        /// <summary>
        /// The node name for IsFaxSeparately.
        /// </summary>
        public const string NODE_IS_FAX_SEPARATELY = "IsFaxSeparately";

        /// <summary>
        /// The node name for <see cref="CDtOutputMenuButton"/>.
        /// </summary>
        const string NODE_OUTPUT_MENU_LIST = "OutputMenuList";

        /// <summary>
        /// The node name for <see cref="CDtOutputMenuButton"/>.
        /// </summary>
        const string NODE_OUTPUT_MENU_ITEM = "OutputMenu";

        /// <summary>
        /// The node name for <see cref="CDtOutputMenuButton.Output"/>.
        /// </summary>
        const string NODE_OUTPUT_MENU_OUTPUT_TYPE = "OutputType";

        /// <summary>
        /// The node name for <see cref="CDtOutputMenuButton.CanUse"/>.
        /// </summary>
        const string NODE_OUTPUT_MENU_CAN_USE = "CanUse";

        /// <summary>
        /// The node name for <see cref="CDtOutputMenuButton.InUse"/>.
        /// </summary>
        const string NODE_OUTPUT_MENU_IN_USE = "InUse";

        /// <summary>
        /// The node name for <see cref="CDtOutputMenuButton.Data"/>.
        /// </summary>
        const string NODE_OUTPUT_MENU_PRINT_TEMPLATE = "PrintTemplate";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting"/>.
        /// </summary>
        const string NODE_PDF_SETTING = "PDFSetting";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.Item"/>.
        /// </summary>
        const string NODE_PDF_SETTING_ITEM = "Item";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.Item.Property"/>.
        /// </summary>
        const string NODE_PDF_SETTING_PROPERTY = "property";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.Item.Value"/>.
        /// </summary>
        const string NODE_PDF_SETTING_VALUE = "value";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.SelectedCompressionSettings"/>.
        /// </summary>
        const string NODE_PDF_SETTING_SELECTED_COMPRESSION = "Selected Compression";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.RequirePassword"/>.
        /// </summary>
        const string NODE_PDF_SETTING_REQUIRE_PASSWORD = "Require Password";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.SelectedCompatibility"/>.
        /// </summary>
        const string NODE_PDF_SETTING_SELECTED_COMPATIBILITY = "Selected Compatibility";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.RequireOpenDocumentPassword"/>.
        /// </summary>
        const string NODE_PDF_SETTING_REQUIRE_OPEN_PASSWORD = "Require OpenDocumentPassword";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.RequireEditDocumentPassword"/>.
        /// </summary>
        const string NODE_PDF_SETTING_REQUIRE_EDIT_PASSWORD = "Require EditDocumentPassword";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.SelectedPrintingAllowed"/>.
        /// </summary>
        const string NODE_PDF_SETTING_SELECTED_PRINTING_ALLOWED = "Selected PrintingAllowed";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.SelectedChangeAllowed"/>.
        /// </summary>
        const string NODE_PDF_SETTING_SELECTED_CHANGE_ALLOWED = "Selected ChangeAllowed";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.SelectedCopyContents"/>.
        /// </summary>
        const string NODE_PDF_SETTING_SELECTED_COPY_CONTENTS = "Selected CopyContents";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.IsConvertImagedPdf"/>.
        /// </summary>
        const string NODE_PDF_SETTING_CONVERT_IMAGEDPDF = "Convert ImagedPdf";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.IsLinearized"/>.
        /// </summary>
        const string NODE_PDF_SETTING_IS_LINEARIZED = "IsLinearized";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.IsUnembeddedFont"/>.
        /// </summary>
        const string NODE_PDF_SETTING_IS_UNEMBEDDED_FONT = "IsUnembeddedFont";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.ImagedSelectedColor"/>.
        /// </summary>
        const string NODE_PDF_SETTING_IMAGED_SELECTED_COLOR = "Imaged SelectedColor";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.ImagedSelectedResolution"/>.
        /// </summary>
        const string NODE_PDF_SETTING_IMAGED_SELECTED_RESOLUTION = "Imaged SelectedResolution";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.IsTextRecognize"/>.
        /// </summary>
        const string NODE_PDF_SETTING_IS_TEXT_RECOGNISE = "IsTextRecognize";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.IsOrientationCorrection"/>.
        /// </summary>
        const string NODE_PDF_SETTING_IS_ORIENTATION_CORRECTION = "IsOrientationCorrection";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.IsSkewCorrection"/>.
        /// </summary>
        const string NODE_PDF_SETTING_IS_SKEW_CORRECTION = "IsSkewCorrection";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.SelectedOCRLanguage"/>.
        /// </summary>
        const string NODE_PDF_SETTING_SELECTED_OCR_LANGUAGE = "Selected OCRLanguage";

        /// <summary>
        /// The node name for <see cref="CDtPDFSetting.ConvertPdfAVersion"/>.
        /// </summary>
        const string NODE_PDF_SETTING_CONVERT_PDFA_VERSION = "ConvertPdfAVersion";

        /// <summary>
        /// The node name for IsDisplay
        /// </summary>
        public const string NODE_IS_DISPLAY = "IsDisplay";

        /// <summary>
        /// The node name for WindowTop
        /// </summary>
        public const string NODE_WINDOW_TOP = "WindowTop";

        /// <summary>
        /// The node name for WindowLeft
        /// </summary>
        public const string NODE_WINDOW_LEFT = "WindowLeft";

        /// <summary>
        /// The node name for OnInitialNotification
        /// </summary>
        public const string NODE_ON_INITIAL_NOTIFICATION = "OnInitialNotification";

        /// <summary>
        /// The node name for IsExpanded
        /// </summary>
        public const string NODE_IS_EXPANDED = "IsExpanded";

        #region GadgetConfig

        /// <summary>
        /// The file name for gadget config.
        /// </summary>
        public const string FILENAME_GADGET_CONFIGRATION = "GadgetConfig.xml";

        /// <summary>
        /// The node name for GadgetConfigration.
        /// </summary>
        public const string NODE_GADGET_CONFIGRATION = "GadgetConfigration";

        /// <summary>
        /// The node name for InitialCreationDone.
        /// </summary>
        public const string NODE_INITIAL_CREATION_DONE = "InitialCreationDone";

        /// <summary>
        /// The node name for InitialNotificationDone.
        /// </summary>
        public const string NODE_INITIAL_NOTIFICATION_DONE = "InitialNotificationDone";

        /// <summary>
        /// The node name for UpgradeProcessDone.
        /// </summary>
        public const string NODE_UPGRADE_PROCESS_DONE = "UpgradeProcessDone";

        /// <summary>
        /// The node name for IsConfirmedLicense.
        /// </summary>
        public const string NODE_CONFIRM_LICENSE = "IsConfirmedLicense";

        /// <summary>
        /// The node name for EnabledPrintAnnotation.
        /// </summary>
        public const string NODE_ENABLED_PRINT_ANNOTATION = "EnabledPrintAnnotation";

        /// <summary>
        /// The node name for EnabledFaxAnnotation.
        /// </summary>
        public const string NODE_ENABLED_FAX_ANNOTATION = "EnabledFaxAnnotation";

        #endregion

        /// <summary>
        /// The module id for log.
        /// </summary>
        const string s_moduleId = "GDT";

        /// <summary>
        /// The logger object.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        #region Read

        /// <summary>
        /// Reads GadgetSetting.xml and returns ObservableCollection of GadgetObject. 
        /// </summary>
        /// <returns>
        /// The collection of GadgetObject, empty if there's no setting.
        /// </returns>
        /// <exception cref="System.IO.FileNotFoundException">
        /// I can't access the file specified by the arguments.
        /// </exception>
        /// <exception cref="System.UnauthorizedAccessException">
        /// I can not access the file specified by the argument.
        /// </exception>
        /// <exception cref="System.NotSupportedException">
        /// It is a character string in which I cannot use the file name it specifies the argument.
        /// </exception>
        /// <exception cref="System.Security.SecurityException">
        /// I can not access the file specified by the argument.
        /// </exception>
        public static ObservableCollection<GadgetObject> ReadGadgetSetting()
        {
            try
            {
                // Start and end are logged under the reflected type and method name. The finally
                // block logs the end even when the path overload throws, so the log always has a
                // matching pair for this call.
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Delegates to the path overload with the fixed per-user location. The path is
                // built by plain string concatenation, so USER_DATA_GADGET_DIRECTORY_PATH has to
                // end with a directory separator for the file name to land inside that directory.
                return ReadGadgetSetting(Utilities.USER_DATA_GADGET_DIRECTORY_PATH + FILENAME_GADGET_SETTING);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Reads GadgetSetting.xml and returns GadgetObject. 
        /// </summary>
        /// <param name="i_filePath">The file path.</param>
        /// <returns>
        /// The collection of GadgetObject, empty if there's no setting.
        /// </returns>
        /// <exception cref="System.IO.FileNotFoundException">
        /// I can't access the file specified by the arguments.
        /// </exception>
        /// <exception cref="System.UnauthorizedAccessException">
        /// I can not access the file specified by the argument.
        /// </exception>
        /// <exception cref="System.NotSupportedException">
        /// It is a character string in which I cannot use the file name it specifies the argument.
        /// </exception>
        /// <exception cref="System.Security.SecurityException">
        /// I can not access the file specified by the argument.
        /// </exception>
        public static ObservableCollection<GadgetObject> ReadGadgetSetting(string i_filePath)
        {
            // Outcomes of this method: a missing file or directory gives an empty collection;
            // malformed XML and access errors are logged and rethrown; any other exception raised
            // while reading a gadget passes to the caller without going through these handlers.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string filePath = i_filePath;
                // Created before any check, so every early return below hands back an empty,
                // non-null collection and callers never have to test for null.
                ObservableCollection<GadgetObject> gadgetObjects = new ObservableCollection<GadgetObject>();

                // A fresh document is used for each read, so nothing from an earlier read can leak
                // into this one.
                XmlDocument xmlDoc = new XmlDocument();

                try
                {
                    // Fills xmlDoc from disk. DirectoryNotFoundException and FileNotFoundException
                    // both derive from IOException. These inner handlers catch them first, so a
                    // first run with no settings file reads as "no gadgets" instead of reaching
                    // the outer IOException handler, which would rethrow.
                    CIwFile.Load(ref xmlDoc, filePath);
                }
                catch (DirectoryNotFoundException ex)
                {
                    s_logger.LogErrorException(ex);
                    // Logged as an error even though it is an expected state on first run; the
                    // caller just receives the empty collection.
                    return gadgetObjects;
                }
                catch (FileNotFoundException ex)
                {
                    s_logger.LogErrorException(ex);
                    return gadgetObjects;
                }

                // A document that loads but has no root element is treated the same as a missing
                // file.
                if (xmlDoc.DocumentElement == null)
                {
                    return gadgetObjects;
                }

                // A root with any other name, or a GadgetList with no children at all, is ignored
                // entirely. Nothing in such a file is partly read.
                if (!xmlDoc.DocumentElement.Name.Equals(NODE_GADGET_LIST) || !xmlDoc.DocumentElement.HasChildNodes)
                {                   
                    return gadgetObjects;
                }

                if (xmlDoc.DocumentElement != null)
                {
                    // version stays null when the root has no Version attribute.
                    // addWithCheckDuplicates keys its duplicate pass on that null or empty value,
                    // so unversioned files are the only ones whose gadgets can be merged or
                    // dropped.
                    string version = null;
                    if (xmlDoc.DocumentElement.Name.Equals(NODE_GADGET_LIST) && xmlDoc.DocumentElement.Attributes!=null &&
                        xmlDoc.DocumentElement.Attributes.Count > 0 && xmlDoc.DocumentElement.HasAttribute(ATTRIBUTE_GADGET_LIST_VERSION))
                    {
                        // GetNamedItem returns the attribute node, and its Value is the raw text.
                        // For files written by SaveGadgetSetting this is
                        // CURRENT_GADGET_LIST_VERSION, "2.0".
                        XmlNode nodeVersion = xmlDoc.DocumentElement.Attributes.GetNamedItem(ATTRIBUTE_GADGET_LIST_VERSION);
                        if (nodeVersion != null )
                        {
                            version = nodeVersion.Value;
                        }
                    }
                    // Children are visited in document order, which becomes the order of the
                    // returned collection. Comments and elements with other names do not match
                    // NODE_GADGET and are skipped.
                    foreach (XmlNode xmlElementGadget in xmlDoc.DocumentElement.ChildNodes)
                    {
                        if (xmlElementGadget.Name.Equals(NODE_GADGET))
                        {
                            // loadToGadgetObject returns an object for any Gadget element, even
                            // one with no recognised children. A malformed value inside its
                            // PDFSetting makes this call throw. That exception is not one of the
                            // types listed below, so it ends the whole read and reaches the caller
                            // without the error log those types get.
                            GadgetObject gadgetObject = loadToGadgetObject(xmlElementGadget as XmlElement);
                            if (gadgetObject != null)
                            {
                                if(gadgetObjects == null)
                                {
                                    gadgetObjects = new ObservableCollection<GadgetObject>();                               
                                }
                                // The helper may remove earlier gadgets from the collection or
                                // decline this one. It returns the same collection instance it was
                                // given, so the assignment keeps the same object.
                                gadgetObjects = addWithCheckDuplicates(version, gadgetObject, gadgetObjects);
                            }
                        }
                    }
                }

                // Reached with the gadgets in file order, minus any that the duplicate pass
                // removed or declined.
                return gadgetObjects;
            }
            catch (XmlException ex)
            {
                // Each handled type is logged and rethrown with a bare throw. The caller therefore
                // gets the original exception and stack trace, and the finally block still logs
                // the end of the call.
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (IOException ex)
            {
                // Only IOExceptions other than the missing file and missing directory cases reach
                // here. Those two are absorbed around the load call above.
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (UnauthorizedAccessException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (NotSupportedException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (SecurityException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds gadget to the gadget list.
        /// </summary>
        /// <param name="i_version">The version of setting file.</param>
        /// <param name="i_gadget">The gadget.</param>
        /// <param name="i_gadgetList">The gadget list.</param>
        /// <returns>The gadget list.</returns>
        private static ObservableCollection<GadgetObject> addWithCheckDuplicates(string i_version , GadgetObject i_gadget , ObservableCollection<GadgetObject> i_gadgetList)
        {
            // Local start and end logging wraps the whole helper. There is no try block here, so
            // an exception from CompareGadget or the printer lookup skips the end log.
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // Adding is the default. Only a conflicting earlier gadget that CompareGadget decides
            // to keep can clear this flag.
            bool toBeAdd = true;
            // The duplicate pass runs only for unversioned files. With any non-empty version, such
            // as "2.0", the gadget is appended unconditionally, even if another gadget already
            // uses the same printer.
            if (string.IsNullOrEmpty(i_version))
            {
                // Fetched once and passed to every CompareGadget call in the loop, so the default
                // printer cannot change partway through the comparisons.
                string defaultPrinterName = CDtPrinterUtility.GetDefaultPrinter();

                // Selects earlier gadgets whose name differs from the new one, ignoring case, and
                // that already hold a printer named exactly like the new gadget's PrinterName or a
                // fax named exactly like its FaxName. Those printer name checks are ordinal and
                // case-sensitive. ToList materialises the matches first, so removing from
                // i_gadgetList inside the loop does not modify the sequence being enumerated.
                List<GadgetObject> duplicateGadgetList = i_gadgetList.Where(x =>
                        !x.GadgetName.Equals(i_gadget.GadgetName, StringComparison.OrdinalIgnoreCase) &&
                            (( x.Printers.Count > 0 && x.Printers.Any(y => y.PrinterName.Equals(i_gadget.PrinterName))) ||
                            (x.Faxs.Count > 0 && x.Faxs.Any(y => y.PrinterName.Equals(i_gadget.FaxName))))).ToList();
                if (duplicateGadgetList != null && duplicateGadgetList.Count > 0)
                {
                    foreach (var gadgetObj in duplicateGadgetList)
                    {
                        // True means the earlier gadget gives way and is removed. The first false
                        // keeps the earlier gadget, drops the incoming one and stops, but removals
                        // already made stay in effect. Example: A and B use printer P and incoming
                        // C also uses P. If CompareGadget(A, C) is true and CompareGadget(B, C) is
                        // false, A is removed, B stays and C is not added.
                        if (GadgetManager.CompareGadget(gadgetObj, i_gadget, defaultPrinterName))
                        {
                            i_gadgetList.Remove(gadgetObj);
                        }
                        else
                        {
                            toBeAdd = false;
                            break;
                        }
                    }
                }
            }
            
            // Still true when there was no conflict, every conflicting gadget gave way, or the
            // file was versioned.
            if (toBeAdd)
            {
                // The added gadget is logged at caution level through its string form, so each
                // accepted gadget leaves a trace in the log.
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "add=[{0}] as {1}", i_gadget, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                i_gadgetList.Add(i_gadget);
            }
            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // Returns the caller's own collection, mutated in place. No copy is made.
            return i_gadgetList;
        }
        #endregion

        #region Save

        /// <summary>
        /// Saves setting.
        /// </summary>
        /// <param name="i_gadgetObjectCollection">The colleciton of gadget object.</param>
        /// <param name="i_withBackUp">The flag of create backup.</param>
        /// <exception cref="CDtBaseXmlLoadException">
        /// Failed to load xml file.
        /// </exception>
        /// <exception cref="System.IO.IOException">
        /// Failed to copy or delete file.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// Failed to save.
        /// </exception>
        public static void SaveGadgetSetting(Collection<GadgetObject> i_gadgetObjectCollection, bool i_withBackUp)
        {
            try
            {
                // A null collection writes nothing, so the existing file on disk stays as it was.
                // The finally block still runs.
                if (i_gadgetObjectCollection == null)
                {
                    return;
                }

                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The whole file is rebuilt from the collection on every save. Gadgets missing
                // from the collection disappear from disk, and unknown elements from the old file
                // are not carried over.
                XmlDocument xmlDoc = new XmlDocument();
                // Prolog is XML 1.0 naming utf-8, with no standalone attribute.
                XmlDeclaration declaration = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(declaration);

                // Every saved file carries Version 2.0. ReadGadgetSetting therefore treats it as
                // versioned and skips the duplicate pass when reading it back.
                XmlElement nodeGadgetList = xmlDoc.CreateElement(NODE_GADGET_LIST);
                XmlAttribute nodeVersion = xmlDoc.CreateAttribute(ATTRIBUTE_GADGET_LIST_VERSION);
                nodeVersion.Value = CURRENT_GADGET_LIST_VERSION;
                nodeGadgetList.Attributes.Append(nodeVersion);

                // The root is attached before any gadget is built. Gadgets are appended to it
                // afterwards, which still places them inside the document.
                xmlDoc.AppendChild(nodeGadgetList);
                // Gadgets are written in collection order, and ReadGadgetSetting reads them back
                // in the same document order.
                foreach (var entry in i_gadgetObjectCollection)
                {
                    // Every value below comes from the object GadgetObjectForSave returns, not
                    // from entry itself.
                    GadgetObject gadget = entry.GadgetObjectForSave();

                    // Each loop pass builds one Gadget element and appends it to the root only at
                    // the end of the pass.
                    XmlElement nodeGadget = xmlDoc.CreateElement(NODE_GADGET);

                    // Element order inside a Gadget does not matter to the reader, which
                    // dispatches on element names alone. Only the names have to stay equal to the
                    // NODE_ constants the loaders test.
                    XmlNode nodeGadgetName = xmlDoc.CreateNode(XmlNodeType.Element, NODE_GADGET_NAME, null);
                    nodeGadgetName.InnerText = gadget.GadgetName;
                    nodeGadget.AppendChild(nodeGadgetName);

                    XmlNode nodePrinterName = xmlDoc.CreateNode(XmlNodeType.Element, NODE_PRINTER_NAME, null);
                    nodePrinterName.InnerText = gadget.PrinterName;
                    nodeGadget.AppendChild(nodePrinterName);

                    // Written from InternalFaxName but read back through the FaxName setter in
                    // loadGadgetSettings.
                    XmlNode nodeFaxName = xmlDoc.CreateNode(XmlNodeType.Element, NODE_FAX_NAME, null);
                    nodeFaxName.InnerText = gadget.InternalFaxName;
                    nodeGadget.AppendChild(nodeFaxName);

                    // The nested PrinterDataList comes straight after the names. If it holds at
                    // least one PrinterData, convertForUpperVersion does not query the print
                    // server when the file is read back.
                    appendPrinterList(xmlDoc, nodeGadget, gadget);

                    XmlNode nodeSize = xmlDoc.CreateNode(XmlNodeType.Element, NODE_SIZE_NAME, null);
                    // Boolean ToString writes "True" or "False", which bool.TryParse accepts on
                    // read. Anything else in the file makes the reader substitute the GadgetObject
                    // default.
                    nodeSize.InnerText = gadget.IsSizeLarge.ToString();
                    nodeGadget.AppendChild(nodeSize);

                    XmlNode nodeTopMost = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_TOPMOST, null);
                    nodeTopMost.InnerText = gadget.IsTopMost.ToString();
                    nodeGadget.AppendChild(nodeTopMost);

                    XmlNode nodeIsDisplayName = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_DISPLAY_NAME, null);
                    nodeIsDisplayName.InnerText = gadget.IsDisplayName.ToString();
                    nodeGadget.AppendChild(nodeIsDisplayName);

                    XmlNode nodeBaseOpacity = xmlDoc.CreateNode(XmlNodeType.Element, NODE_BASE_OPACITY, null);
                    // The invariant culture keeps the digits free of locale formatting, so the
                    // text reads back the same under any user locale; for example 80 becomes "80".
                    nodeBaseOpacity.InnerText = gadget.BaseOpacity.ToString(CultureInfo.InvariantCulture);
                    nodeGadget.AppendChild(nodeBaseOpacity);

                    XmlNode nodeColorMode = xmlDoc.CreateNode(XmlNodeType.Element, NODE_COLOR_MODE, null);
                    // Enums are written by member name, and Enum.TryParse turns the name back into
                    // the value on read. Renaming a ColorModeType member therefore makes older
                    // files fall back to DEFAULT_COLOR_MODE.
                    nodeColorMode.InnerText = gadget.ColorMode.ToString();
                    nodeGadget.AppendChild(nodeColorMode);

                    XmlNode nodeImageFilePath = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IMAGE_FILEPATH, null);
                    nodeImageFilePath.InnerText = gadget.ImageFilePath;
                    nodeGadget.AppendChild(nodeImageFilePath);

                    // From here to SoundFilePath the monitoring and notification flags follow, in
                    // the order loadGadgetMonitorSettingsPrint and loadGadgetMonitorSettingsFax
                    // handle them. The order is only for readability of the file.
                    XmlNode nodeIsDisplayDeviceStatus = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_DISPLAY_DEVICE_STATUS, null);
                    nodeIsDisplayDeviceStatus.InnerText = gadget.IsDisplayDeviceStatus.ToString();
                    nodeGadget.AppendChild(nodeIsDisplayDeviceStatus);

                    XmlNode nodeIsMonitorPrint = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_MONITOR_PRINT, null);
                    nodeIsMonitorPrint.InnerText = gadget.IsMonitorPrint.ToString();
                    nodeGadget.AppendChild(nodeIsMonitorPrint);

                    XmlNode nodeIsNotifyTaskTrayIconPrint = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_NOTIFY_TASKTRAYICON_PRINT, null);
                    nodeIsNotifyTaskTrayIconPrint.InnerText = gadget.IsNotifyTaskTrayIconPrint.ToString();
                    nodeGadget.AppendChild(nodeIsNotifyTaskTrayIconPrint);

                    XmlNode nodeIsNotifyTaskTrayMessagePrint = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_NOTIFY_TASKTRAYMESSAGE_PRINT, null);
                    nodeIsNotifyTaskTrayMessagePrint.InnerText = gadget.IsNotifyTaskTrayMessagePrint.ToString();
                    nodeGadget.AppendChild(nodeIsNotifyTaskTrayMessagePrint);

                    XmlNode nodeExcludeNormalCompletionPrint = xmlDoc.CreateNode(XmlNodeType.Element, NODE_EXCLUDE_NORMAL_COMPLETION_PRINT, null);
                    nodeExcludeNormalCompletionPrint.InnerText = gadget.ExcludeNormalCompletionPrint.ToString();
                    nodeGadget.AppendChild(nodeExcludeNormalCompletionPrint);

                    XmlNode nodeIsMonitorFaxSend = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_MONITOR_FAX_SEND, null);
                    nodeIsMonitorFaxSend.InnerText = gadget.IsMonitorFaxSend.ToString();
                    nodeGadget.AppendChild(nodeIsMonitorFaxSend);

                    XmlNode nodeIsNotifyTaskTrayIconFaxSend = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_NOTIFY_TASKTRAYICON_FAXSEND, null);
                    nodeIsNotifyTaskTrayIconFaxSend.InnerText = gadget.IsNotifyTaskTrayIconFaxSend.ToString();
                    nodeGadget.AppendChild(nodeIsNotifyTaskTrayIconFaxSend);

                    XmlNode nodeIsNotifyTaskTrayMessageFaxSend = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_NOTIFY_TASKTRAYMESSAGE_FAXSEND, null);
                    nodeIsNotifyTaskTrayMessageFaxSend.InnerText = gadget.IsNotifyTaskTrayMessageFaxSend.ToString();
                    nodeGadget.AppendChild(nodeIsNotifyTaskTrayMessageFaxSend);

                    XmlNode nodeExcludeNormalCompletionFaxSend = xmlDoc.CreateNode(XmlNodeType.Element, NODE_EXCLUDE_NORMAL_COMPLETION_FAXSEND, null);
                    nodeExcludeNormalCompletionFaxSend.InnerText = gadget.ExcludeNormalCompletionFaxSend.ToString();
                    nodeGadget.AppendChild(nodeExcludeNormalCompletionFaxSend);

                    XmlNode nodeIsMonitorFaxRecieve = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_MONITOR_FAX_RECIEVED, null);
                    nodeIsMonitorFaxRecieve.InnerText = gadget.IsMonitorFaxRecieve.ToString();
                    nodeGadget.AppendChild(nodeIsMonitorFaxRecieve);

                    XmlNode nodeIsNotifyTaskTrayIconFaxRecieve = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_NOTIFY_TASKTRAYICON_FAXRECIEVE, null);
                    nodeIsNotifyTaskTrayIconFaxRecieve.InnerText = gadget.IsNotifyTaskTrayIconFaxRecieve.ToString();
                    nodeGadget.AppendChild(nodeIsNotifyTaskTrayIconFaxRecieve);

                    XmlNode nodeIsNotifyTaskTrayMessageFaxRecieve = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_NOTIFY_TASKTRAYMESSAGE_FAXRECIEVE, null);
                    nodeIsNotifyTaskTrayMessageFaxRecieve.InnerText = gadget.IsNotifyTaskTrayMessageFaxRecieve.ToString();
                    nodeGadget.AppendChild(nodeIsNotifyTaskTrayMessageFaxRecieve);

                    XmlNode nodeIsNotifyBySound = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_NOTIFY_BY_SOUND, null);
                    nodeIsNotifyBySound.InnerText = gadget.IsNotifyBySound.ToString();
                    nodeGadget.AppendChild(nodeIsNotifyBySound);

                    XmlNode nodeIsUseDefaultSound = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_USE_DEFAULT_SOUND, null);
                    nodeIsUseDefaultSound.InnerText = gadget.IsUseDefaultSound.ToString();
                    nodeGadget.AppendChild(nodeIsUseDefaultSound);

                    XmlNode nodeSoundFilePath = xmlDoc.CreateNode(XmlNodeType.Element, NODE_SOUND_FILEPATH, null);
                    nodeSoundFilePath.InnerText = gadget.SoundFilePath;
                    nodeGadget.AppendChild(nodeSoundFilePath);

                    // PDF-related flags and the PDF location. loadGadgetOtherSettings reads these
                    // back together with the key strings and IsFaxSeparately.
                    XmlNode nodeIsOpenPDFSettingDialog = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_OPEN_PDF_SETTING_DIALOG, null);
                    nodeIsOpenPDFSettingDialog.InnerText = gadget.IsOpenPDFSettingDialog.ToString();
                    nodeGadget.AppendChild(nodeIsOpenPDFSettingDialog);

                    XmlNode nodeIsShowPDFAConvertMessage = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_SHOW_PDFA_CONVERT_MESSAGE, null);
                    nodeIsShowPDFAConvertMessage.InnerText = gadget.IsShowPDFAConvertMessage.ToString();
                    nodeGadget.AppendChild(nodeIsShowPDFAConvertMessage);

                    XmlNode nodeIsOpenPDFLocation = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_OPEN_PDF_LOCATION, null);
                    nodeIsOpenPDFLocation.InnerText = gadget.IsOpenPDFLocation.ToString();
                    nodeGadget.AppendChild(nodeIsOpenPDFLocation);

                    XmlNode nodePDFLocation = xmlDoc.CreateNode(XmlNodeType.Element, NODE_PDF_LOCATION, null);
                    nodePDFLocation.InnerText = gadget.PDFLocation;
                    nodeGadget.AppendChild(nodePDFLocation);

                    // Key strings are stored as raw text and not validated when written or read.
                    XmlNode nodeKeyTopMost = xmlDoc.CreateNode(XmlNodeType.Element, NODE_KEY_TOPMOST, null);
                    nodeKeyTopMost.InnerText = gadget.KeyTopMost;
                    nodeGadget.AppendChild(nodeKeyTopMost);

                    XmlNode nodeKeyNearCursol = xmlDoc.CreateNode(XmlNodeType.Element, NODE_KEY_NEARCURSOL, null);
                    nodeKeyNearCursol.InnerText = gadget.KeyNearCursol;
                    nodeGadget.AppendChild(nodeKeyNearCursol);

                    XmlNode nodeIsFaxSeparately = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_FAX_SEPARATELY, null);
                    nodeIsFaxSeparately.InnerText = gadget.IsFaxSeparately.ToString();
                    nodeGadget.AppendChild(nodeIsFaxSeparately);

                    // Window state for the gadget. loadAppSettings reads these with literal
                    // fallbacks instead of GadgetObject defaults.
                    XmlNode nodeIsDisplay = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_DISPLAY, null);
                    nodeIsDisplay.InnerText = gadget.IsDisplay.ToString();
                    nodeGadget.AppendChild(nodeIsDisplay);

                    // Top and Left are written with the invariant culture and read with
                    // NumberStyles.Float under the same culture. So 120.5 round-trips as "120.5",
                    // and NaN is written as "NaN" and parses back to NaN.
                    XmlNode nodeTop = xmlDoc.CreateNode(XmlNodeType.Element, NODE_WINDOW_TOP, null);
                    nodeTop.InnerText = gadget.Top.ToString(CultureInfo.InvariantCulture);
                    nodeGadget.AppendChild(nodeTop);

                    XmlNode nodeLeft = xmlDoc.CreateNode(XmlNodeType.Element, NODE_WINDOW_LEFT, null);
                    nodeLeft.InnerText = gadget.Left.ToString(CultureInfo.InvariantCulture);
                    nodeGadget.AppendChild(nodeLeft);

                    XmlNode nodeOnInitialNotifedMode = xmlDoc.CreateNode(XmlNodeType.Element, NODE_ON_INITIAL_NOTIFICATION, null);
                    nodeOnInitialNotifedMode.InnerText = gadget.OnInitialNotification.ToString();
                    nodeGadget.AppendChild(nodeOnInitialNotifedMode);

                    XmlNode nodeIsExpanded = xmlDoc.CreateNode(XmlNodeType.Element, NODE_IS_EXPANDED, null);
                    nodeIsExpanded.InnerText = gadget.IsExpanded.ToString();
                    nodeGadget.AppendChild(nodeIsExpanded);

                    // OutputMenuList is always written, even when empty, so the next read replaces
                    // the gadget's menu with exactly what was saved. An empty menu comes back
                    // empty.
                    nodeGadget.AppendChild(createNodeOutputMenu(xmlDoc, gadget.OutputMenuList));

                    // PDFSetting is written only when present. On read, a gadget without it keeps
                    // whatever PdfSetting a new GadgetObject starts with.
                    if (gadget.PdfSetting != null)
                    {
                        nodeGadget.AppendChild(createNodePDFSetting(xmlDoc, gadget.PdfSetting));
                    }

                    // The gadget element joins the list only after all its children are attached.
                    // An exception while building one gadget therefore leaves no partial Gadget in
                    // the document, although nothing is saved in that case anyway.
                    nodeGadgetList.AppendChild(nodeGadget);
                }


                // Creates the user data directory on the first save so the write below has
                // somewhere to go. Directory creation failures surface as IOException and are
                // rethrown by the handler below.
                DirectoryInfo diSaveDirectory = new DirectoryInfo(Utilities.USER_DATA_GADGET_DIRECTORY_PATH);
                if (!diSaveDirectory.Exists)
                {
                    diSaveDirectory.Create();
                }
                string filePath = Utilities.USER_DATA_GADGET_DIRECTORY_PATH + FILENAME_GADGET_SETTING;
                CDtXMLDocAccessor xmlDocAccessor = new CDtXMLDocAccessor();
                if (i_withBackUp)
                {
                    // The backup variant is chosen by the caller. Both variants receive the same
                    // fully built document and the same target path.
                    xmlDocAccessor.XMLSaveWithBackup(filePath, xmlDoc);
                }
                else
                {
                    xmlDocAccessor.XMLSave(filePath, xmlDoc);
                }
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Load, IO and invalid-operation failures are logged and rethrown, so the caller
                // learns that the settings were not stored.
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (IOException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
            catch (ArgumentException ex)
            {
                // ArgumentException, unlike the types above, is logged and swallowed. The method
                // returns normally without the file having been written, so callers cannot tell
                // this case from success.
                s_logger.LogErrorException(ex);
                return;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Appends PrinterList node to i_gadgetElement.
        /// </summary>
        /// <param name="i_xmlDocument">The XmlDocument.</param>
        /// <param name="i_gadgetElement">The XmlElement of gadget.</param>
        /// <param name="i_gadget">The gadget data.</param>
        private static void appendPrinterList(XmlDocument i_xmlDocument, XmlElement i_gadgetElement, GadgetObject i_gadget)
        {
            // A PrinterDataList is appended even when InternalPrinterList is empty. An empty list
            // reads back with no entries, which lets convertForUpperVersion rebuild the list from
            // the print queues on the next read.
            XmlElement listElement = i_xmlDocument.CreateElement(NODE_PRINTER_LIST);
            foreach (var printer in i_gadget.InternalPrinterList)
            {
                // One PrinterData per printer. Its child element names must match the names
                // loadPrinterList compares against, one by one.
                XmlElement printerElement = i_xmlDocument.CreateElement(NODE_PRINTER_DATA);
                XmlNode nodePrinterName = i_xmlDocument.CreateNode(XmlNodeType.Element, NODE_PRINTER_DATA_PRINTER_NAME, null);
                nodePrinterName.InnerText = printer.PrinterName;
                printerElement.AppendChild(nodePrinterName);

                XmlNode nodeIPAddress = i_xmlDocument.CreateNode(XmlNodeType.Element, NODE_PRINTER_DATA_IPADDRESS, null);
                nodeIPAddress.InnerText = printer.IPAddress;
                printerElement.AppendChild(nodeIPAddress);

                XmlNode nodePortName = i_xmlDocument.CreateNode(XmlNodeType.Element, NODE_PRINTER_DATA_PORT_NAME, null);
                nodePortName.InnerText = printer.PortName;
                printerElement.AppendChild(nodePortName);

                XmlNode nodeDriverName = i_xmlDocument.CreateNode(XmlNodeType.Element, NODE_PRINTER_DATA_DRIVER_NAME, null);
                nodeDriverName.InnerText = printer.DriverName;
                printerElement.AppendChild(nodeDriverName);

                XmlNode nodeDriverType = i_xmlDocument.CreateNode(XmlNodeType.Element, NODE_PRINTER_DATA_DRIVER_TYPE, null);
                // DriverType is written by enum member name, and IsCCD and IsShared as "True" or
                // "False". On read, each falls back to a CDtPrinterData default when the text is
                // empty or cannot be parsed.
                nodeDriverType.InnerText = printer.DriverType.ToString();
                printerElement.AppendChild(nodeDriverType);

                XmlNode nodeIsCCD = i_xmlDocument.CreateNode(XmlNodeType.Element, NODE_PRINTER_DATA_IS_CCD, null);
                nodeIsCCD.InnerText = printer.IsCCD.ToString();
                printerElement.AppendChild(nodeIsCCD);

                XmlNode nodeIsShared = i_xmlDocument.CreateNode(XmlNodeType.Element, NODE_PRINTER_DATA_IS_SHARED, null);
                nodeIsShared.InnerText = printer.IsShared.ToString();
                printerElement.AppendChild(nodeIsShared);

                listElement.AppendChild(printerElement);
            }
            // Appended after the three name elements and before the display settings. The reader
            // does not depend on that position.
            i_gadgetElement.AppendChild(listElement);
        }

        /// <summary>
        /// Creates gadget object from xml element.
        /// </summary>
        /// <param name="i_elementGadget">The element of gadget.</param>
        /// <returns>A gedget object.</returns>
        private static GadgetObject loadToGadgetObject(XmlElement i_elementGadget)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // Stays null only when the element is null. The caller skips null results, and for any
            // real element an object is returned.
            GadgetObject gadget = null;
            if (i_elementGadget != null)
            {
                gadget = new GadgetObject();
                // These locals collect what the loaders saw across all children.
                // convertForUpperVersion can then act on them once, after the loop, instead of per
                // node.
                string printerName = null;
                string faxName =null;
                IList<CDtPrinterData> printerList = null;

                // Every child is offered to all seven loaders. Each loader tests the element name
                // against its own constants, and the names do not overlap, so at most one loader
                // acts on a given child. Unknown names are ignored. If an element appears twice,
                // the later one overwrites the earlier.
                foreach (XmlNode node in i_elementGadget.ChildNodes)
                {
                    loadGadgetSettings(gadget, node, ref printerName, ref faxName);
                    loadPrinterList(gadget, node, ref printerList);
                    loadGadgetMonitorSettings(gadget, node);
                    loadGadgetOtherSettings(gadget, node);
                    loadAppSettings(gadget, node);
                    loadOutputMenuSettings(gadget, node);
                    loadPDFSettings(gadget, node);
                }
                // Runs after all children so it sees the final printer list. When the file held no
                // printer entries, it builds them from the PrinterName and FaxName text collected
                // above.
                convertForUpperVersion(gadget, printerName, faxName, printerList);
            }
            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            return gadget;
        }

        /// <summary>
        /// Loads gadget settings.
        /// </summary>
        /// <param name="i_gadget">The gadget object.</param>
        /// <param name="i_node">The xml node.</param>
        /// <param name="o_printerName">The printer name.</param>
        /// <param name="o_faxName">The fax name.</param>
        private static void loadGadgetSettings(GadgetObject i_gadget, XmlNode i_node, ref string o_printerName, ref string o_faxName)
        {
            if (i_node.Name.Equals(NODE_GADGET_NAME))
            {
                // GadgetName is taken verbatim. An element without text gives an empty name, which
                // still takes part in the case-insensitive name comparison of the duplicate pass.
                i_gadget.GadgetName = i_node.InnerText;
            }
            else if (i_node.Name.Equals(NODE_PRINTER_NAME))
            {
                // PrinterName is both set on the gadget and handed back through o_printerName,
                // because convertForUpperVersion needs the raw text from the file rather than
                // whatever the property getter returns.
                i_gadget.PrinterName = i_node.InnerText;
                o_printerName = i_node.InnerText;
            }
            else if (i_node.Name.Equals(NODE_FAX_NAME))
            {
                // FaxName is handled like PrinterName: it is set on the gadget and returned
                // through o_faxName for the fallback queue lookup.
                i_gadget.FaxName = i_node.InnerText;
                o_faxName = i_node.InnerText;
            }
            else if (i_node.Name.Equals(NODE_SIZE_NAME))
            {
                bool resultIsSizeLarge;
                // Any text bool.TryParse rejects, including empty text, falls back to the
                // GadgetObject default. TryParse ignores case and surrounding white space, so "
                // true " and "TRUE" both read as true.
                if (bool.TryParse(i_node.InnerText, out resultIsSizeLarge))
                {
                    i_gadget.IsSizeLarge = resultIsSizeLarge;
                }
                else
                {
                    i_gadget.IsSizeLarge = GadgetObject.DEFAULT_IS_SIZE_LARGE;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_TOPMOST))
            {
                bool resultIsTopMost;
                if (bool.TryParse(i_node.InnerText, out resultIsTopMost))
                {
                    i_gadget.IsTopMost = resultIsTopMost;
                }
                else
                {
                    i_gadget.IsTopMost = GadgetObject.DEFAULT_IS_TOPMOST;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_DISPLAY_NAME))
            {
                bool resultIsDispalyName;
                if (bool.TryParse(i_node.InnerText, out resultIsDispalyName))
                {
                    i_gadget.IsDisplayName = resultIsDispalyName;
                }
                else
                {
                    i_gadget.IsDisplayName = GadgetObject.DEFAULT_IS_DISPLAY_NAME;
                }
            }
            else if (i_node.Name.Equals(NODE_BASE_OPACITY))
            {
                int resultBaseOpacity;
                // BaseOpacity is parsed as a whole number. "80" gives 80, while "80.5" or empty
                // text fails and DEFAULT_BASE_OPACITY is used. No range check is made here.
                if (int.TryParse(i_node.InnerText, out resultBaseOpacity))
                {
                    i_gadget.BaseOpacity = resultBaseOpacity;
                }
                else
                {
                    i_gadget.BaseOpacity = GadgetObject.DEFAULT_BASE_OPACITY;
                }
            }
            else if (i_node.Name.Equals(NODE_COLOR_MODE))
            {
                // Two different inputs give two different results: empty text maps to
                // ColorModeType.None, while text that does not parse maps to DEFAULT_COLOR_MODE.
                if (string.IsNullOrEmpty(i_node.InnerText))
                {
                    i_gadget.ColorMode = ColorModeType.None;
                }
                else
                {
                    ColorModeType resultColorMode;
                    // This Enum.TryParse overload is case-sensitive and also accepts a numeric
                    // string. So "2" parses even if no member has that value, while a member name
                    // in the wrong case falls back to the default.
                    if (Enum.TryParse(i_node.InnerText, out resultColorMode))
                    {
                        i_gadget.ColorMode = resultColorMode;
                    }
                    else
                    {
                        i_gadget.ColorMode = GadgetObject.DEFAULT_COLOR_MODE;
                    }
                }
            }
            else if (i_node.Name.Equals(NODE_IMAGE_FILEPATH))
            {
                // The image path is stored verbatim. Its existence is not checked here.
                i_gadget.ImageFilePath = i_node.InnerText;
            }
        }

        /// <summary>
        /// Loads printer list from xml node.
        /// </summary>
        /// <param name="i_gadget">The gadget object.</param>
        /// <param name="i_node">The xml node.</param>
        /// <param name="o_printerList">The printer list.</param>
        private static void loadPrinterList(GadgetObject i_gadget, XmlNode i_node, ref IList<CDtPrinterData> o_printerList)
        {
            // Acts only on PrinterDataList. A gadget without that element leaves o_printerList
            // null, and convertForUpperVersion treats null the same as an empty list.
            if (i_node.Name.Equals(NODE_PRINTER_LIST))
            {
                // Built fresh for each PrinterDataList element, so a repeated element replaces the
                // earlier list instead of extending it.
                IList<CDtPrinterData> printerList = new List<CDtPrinterData>();
                foreach (XmlNode node in i_node.ChildNodes)
                {
                    if (node.Name.Equals(NODE_PRINTER_DATA))
                    {
                        // Every PrinterData element yields one entry, even one with no children.
                        // Fields missing from it keep whatever the CDtPrinterData constructor
                        // sets.
                        CDtPrinterData printerData = new CDtPrinterData();
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            if (childNode.Name.Equals(NODE_PRINTER_DATA_PRINTER_NAME))
                            {
                                printerData.PrinterName = childNode.InnerText;
                            }
                            else if (childNode.Name.Equals(NODE_PRINTER_DATA_IPADDRESS))
                            {
                                printerData.IPAddress = childNode.InnerText;
                            }
                            else if (childNode.Name.Equals(NODE_PRINTER_DATA_PORT_NAME))
                            {
                                printerData.PortName = childNode.InnerText;
                            }
                            else if (childNode.Name.Equals(NODE_PRINTER_DATA_DRIVER_NAME))
                            {
                                printerData.DriverName = childNode.InnerText;
                            }
                            else if (childNode.Name.Equals(NODE_PRINTER_DATA_DRIVER_TYPE))
                            {
                                // Empty text and unparsable text both fall back to
                                // DEFAULT_PRINTER_DATA_DRIVER_TYPE. Only a valid DriverType member
                                // name, or a numeric string, replaces it.
                                if (string.IsNullOrEmpty(childNode.InnerText))
                                {
                                    printerData.DriverType = CDtPrinterData.DEFAULT_PRINTER_DATA_DRIVER_TYPE;
                                }
                                else
                                {
                                    DriverType resultDriverType;
                                    if (Enum.TryParse(childNode.InnerText, out resultDriverType))
                                    {
                                        printerData.DriverType = resultDriverType;
                                    }
                                    else
                                    {
                                        printerData.DriverType = CDtPrinterData.DEFAULT_PRINTER_DATA_DRIVER_TYPE;
                                    }
                                }
                            }
                            else if (childNode.Name.Equals(NODE_PRINTER_DATA_IS_CCD))
                            {
                                // Same two-step fallback as DriverType: empty text or non-boolean
                                // text gives DEFAULT_PRINTER_DATA_IS_CCD.
                                if (string.IsNullOrEmpty(childNode.InnerText))
                                {
                                    printerData.IsCCD = CDtPrinterData.DEFAULT_PRINTER_DATA_IS_CCD;
                                }
                                else
                                {
                                    bool resultIsCCD;
                                    if (bool.TryParse(childNode.InnerText, out resultIsCCD))
                                    {
                                        printerData.IsCCD = resultIsCCD;
                                    }
                                    else
                                    {
                                        printerData.IsCCD = CDtPrinterData.DEFAULT_PRINTER_DATA_IS_CCD;
                                    }
                                }

                            }
                            else if (childNode.Name.Equals(NODE_PRINTER_DATA_IS_SHARED))
                            {
                                // Same fallback again, with DEFAULT_PRINTER_DATA_IS_SHARED.
                                if (string.IsNullOrEmpty(childNode.InnerText))
                                {
                                    printerData.IsShared = CDtPrinterData.DEFAULT_PRINTER_DATA_IS_SHARED;
                                }
                                else
                                {
                                    bool resultIsShared;
                                    if (bool.TryParse(childNode.InnerText, out resultIsShared))
                                    {
                                        printerData.IsShared = resultIsShared;
                                    }
                                    else
                                    {
                                        printerData.IsShared = CDtPrinterData.DEFAULT_PRINTER_DATA_IS_SHARED;
                                    }
                                }
                            }
                        }
                        // Entries keep file order, which becomes the order of the gadget's printer
                        // list.
                        printerList.Add(printerData);
                    }
                }
                // The gadget gets its own ObservableCollection copied from printerList, while
                // o_printerList keeps the List itself. Later additions in convertForUpperVersion
                // go to that List and reach the gadget only through that method's own
                // SetPrinterList call.
                i_gadget.SetPrinterList(new ObservableCollection<CDtPrinterData>(printerList));
                o_printerList = printerList;
            }
        }

        /// <summary>
        /// Loads gadget monitor settings.
        /// </summary>
        /// <param name="i_gadget">The gadget object.</param>
        /// <param name="i_node">The xml node.</param>
        private static void loadGadgetMonitorSettings(GadgetObject i_gadget, XmlNode i_node)
        {
            // Both halves are offered every node, and the element names they test do not overlap.
            loadGadgetMonitorSettingsPrint(i_gadget, i_node);
            loadGadgetMonitorSettingsFax(i_gadget, i_node);
        }

        /// <summary>
        /// Loads gadget monitor print settings.
        /// </summary>
        /// <param name="i_gadget">The gadget object.</param>
        /// <param name="i_node">The xml node.</param>
        private static void loadGadgetMonitorSettingsPrint(GadgetObject i_gadget, XmlNode i_node)
        {
            // Each flag here follows one pattern: parse the text with bool.TryParse and, on
            // failure, assign the matching GadgetObject default. An absent element leaves the
            // property as the new GadgetObject set it.
            if (i_node.Name.Equals(NODE_IS_DISPLAY_DEVICE_STATUS))
            {
                bool resultIsDisplayDeviceStatus;
                if (bool.TryParse(i_node.InnerText, out resultIsDisplayDeviceStatus))
                {
                    i_gadget.IsDisplayDeviceStatus = resultIsDisplayDeviceStatus;
                }
                else
                {
                    i_gadget.IsDisplayDeviceStatus = GadgetObject.DEFAULT_IS_DISPLAY_DEVICE_STATUS;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_MONITOR_PRINT))
            {
                bool resultIisMonitorPrint;
                if (bool.TryParse(i_node.InnerText, out resultIisMonitorPrint))
                {
                    i_gadget.IsMonitorPrint = resultIisMonitorPrint;
                }
                else
                {
                    i_gadget.IsMonitorPrint = GadgetObject.DEFAULT_IS_MONITOR_PRINT;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_NOTIFY_TASKTRAYICON_PRINT))
            {
                bool resultIsNotifyTaskTrayIconPrint;
                if (bool.TryParse(i_node.InnerText, out resultIsNotifyTaskTrayIconPrint))
                {
                    i_gadget.IsNotifyTaskTrayIconPrint = resultIsNotifyTaskTrayIconPrint;
                }
                else
                {
                    i_gadget.IsNotifyTaskTrayIconPrint = GadgetObject.DEFAULT_IS_NOTIFY_TASKTRAYICON_PRINT;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_NOTIFY_TASKTRAYMESSAGE_PRINT))
            {
                bool resultIsNotifyTaskTrayMessagePrint;
                if (bool.TryParse(i_node.InnerText, out resultIsNotifyTaskTrayMessagePrint))
                {
                    i_gadget.IsNotifyTaskTrayMessagePrint = resultIsNotifyTaskTrayMessagePrint;
                }
                else
                {
                    i_gadget.IsNotifyTaskTrayMessagePrint = GadgetObject.DEFAULT_IS_NOTIFY_TASKTRAYMESSAGE_PRINT;
                }
            }
            else if (i_node.Name.Equals(NODE_EXCLUDE_NORMAL_COMPLETION_PRINT))
            {
                bool resultExcludeNormalCompletionPrint;
                if (bool.TryParse(i_node.InnerText, out resultExcludeNormalCompletionPrint))
                {
                    i_gadget.ExcludeNormalCompletionPrint = resultExcludeNormalCompletionPrint;
                }
                else
                {
                    i_gadget.ExcludeNormalCompletionPrint = GadgetObject.DEFAULT_EXCLUDE_NORMAL_COMPLETION_PRINT;
                }
            }
        }

        /// <summary>
        /// Loads gadget monitor fax settings.
        /// </summary>
        /// <param name="i_gadget">The gadget object.</param>
        /// <param name="i_node">The xml node.</param>
        private static void loadGadgetMonitorSettingsFax(GadgetObject i_gadget, XmlNode i_node)
        {
            // Besides the fax send and receive flags, this method also reads IsNotifyBySound,
            // IsUseDefaultSound and SoundFilePath. New fax or sound elements belong in this chain.
            if (i_node.Name.Equals(NODE_IS_MONITOR_FAX_SEND))
            {
                bool resultIsMonitorFaxSend;
                if (bool.TryParse(i_node.InnerText, out resultIsMonitorFaxSend))
                {
                    i_gadget.IsMonitorFaxSend = resultIsMonitorFaxSend;
                }
                else
                {
                    i_gadget.IsMonitorFaxSend = GadgetObject.DEFAULT_IS_MONITOR_FAX_SEND;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_NOTIFY_TASKTRAYICON_FAXSEND))
            {
                bool resultIIsNotifyTaskTrayIconFaxSend;
                if (bool.TryParse(i_node.InnerText, out resultIIsNotifyTaskTrayIconFaxSend))
                {
                    i_gadget.IsNotifyTaskTrayIconFaxSend = resultIIsNotifyTaskTrayIconFaxSend;
                }
                else
                {
                    i_gadget.IsNotifyTaskTrayIconFaxSend = GadgetObject.DEFAULT_IS_NOTIFY_TASKTRAYICON_FAXSEND;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_NOTIFY_TASKTRAYMESSAGE_FAXSEND))
            {
                bool resultIsNotifyTaskTrayMessageFaxSend;
                if (bool.TryParse(i_node.InnerText, out resultIsNotifyTaskTrayMessageFaxSend))
                {
                    i_gadget.IsNotifyTaskTrayMessageFaxSend = resultIsNotifyTaskTrayMessageFaxSend;
                }
                else
                {
                    i_gadget.IsNotifyTaskTrayMessageFaxSend = GadgetObject.DEFAULT_IS_NOTIFY_TASKTRAYMESSAGE_FAXSEND;
                }
            }
            else if (i_node.Name.Equals(NODE_EXCLUDE_NORMAL_COMPLETION_FAXSEND))
            {
                bool resultExcludeNormalCompletionFaxSend;
                if (bool.TryParse(i_node.InnerText, out resultExcludeNormalCompletionFaxSend))
                {
                    i_gadget.ExcludeNormalCompletionFaxSend = resultExcludeNormalCompletionFaxSend;
                }
                else
                {
                    i_gadget.ExcludeNormalCompletionFaxSend = GadgetObject.DEFAULT_EXCLUDE_NORMAL_COMPLETION_FAXSEND;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_MONITOR_FAX_RECIEVED))
            {
                bool resultIsMonitorFaxRecieve;
                if (bool.TryParse(i_node.InnerText, out resultIsMonitorFaxRecieve))
                {
                    i_gadget.IsMonitorFaxRecieve = resultIsMonitorFaxRecieve;
                }
                else
                {
                    i_gadget.IsMonitorFaxRecieve = GadgetObject.DEFAULT_IS_MONITOR_FAX_RECIEVE;
                }

            }
            else if (i_node.Name.Equals(NODE_IS_NOTIFY_TASKTRAYICON_FAXRECIEVE))
            {
                bool resultIsNotifyTaskTrayIconFaxRecieve;
                if (bool.TryParse(i_node.InnerText, out resultIsNotifyTaskTrayIconFaxRecieve))
                {
                    i_gadget.IsNotifyTaskTrayIconFaxRecieve = resultIsNotifyTaskTrayIconFaxRecieve;
                }
                else
                {
                    i_gadget.IsNotifyTaskTrayIconFaxRecieve = GadgetObject.DEFAULT_IS_NOTIFY_TASKTRAYICON_FAXRECIEVE;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_NOTIFY_TASKTRAYMESSAGE_FAXRECIEVE))
            {
                bool resultIsNotifyTaskTrayMessageFaxRecieve;
                if (bool.TryParse(i_node.InnerText, out resultIsNotifyTaskTrayMessageFaxRecieve))
                {
                    i_gadget.IsNotifyTaskTrayMessageFaxRecieve = resultIsNotifyTaskTrayMessageFaxRecieve;
                }
                else
                {
                    i_gadget.IsNotifyTaskTrayMessageFaxRecieve = GadgetObject.DEFAULT_IS_NOTIFY_TASKTRAYMESSAGE_FAXSEND;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_NOTIFY_BY_SOUND))
            {
                bool resultIsNotifyBySound;
                if (bool.TryParse(i_node.InnerText, out resultIsNotifyBySound))
                {
                    i_gadget.IsNotifyBySound = resultIsNotifyBySound;
                }
                else
                {
                    i_gadget.IsNotifyBySound = GadgetObject.DEFAULT_IS_NOTIFY_BY_SOUND;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_USE_DEFAULT_SOUND))
            {
                bool resultIsUseDefaultSound;
                if (bool.TryParse(i_node.InnerText, out resultIsUseDefaultSound))
                {
                    i_gadget.IsUseDefaultSound = resultIsUseDefaultSound;
                }
                else
                {
                    i_gadget.IsUseDefaultSound = GadgetObject.DEFAULT_IS_USER_DEFAULT_SOUND;
                }
            }
            else if (i_node.Name.Equals(NODE_SOUND_FILEPATH))
            {
                // SoundFilePath is stored verbatim. Neither existence nor format is checked.
                i_gadget.SoundFilePath = i_node.InnerText;
            }
        }

        /// <summary>
        /// Loads  gadget other settings.
        /// </summary>
        /// <param name="i_gadget">The gadget object.</param>
        /// <param name="i_node">The xml node.</param>
        private static void loadGadgetOtherSettings(GadgetObject i_gadget, XmlNode i_node)
        {
            // Handles the PDF-output flags, the PDF location, the two key strings and
            // IsFaxSeparately, each flag falling back to its GadgetObject default.
            if (i_node.Name.Equals(NODE_IS_OPEN_PDF_SETTING_DIALOG))
            {
                bool resultIsOpenPDFSettingDialog;
                if (bool.TryParse(i_node.InnerText, out resultIsOpenPDFSettingDialog))
                {
                    i_gadget.IsOpenPDFSettingDialog = resultIsOpenPDFSettingDialog;
                }
                else
                {
                    i_gadget.IsOpenPDFSettingDialog = GadgetObject.DEFAULT_IS_OPEN_PDF_SETTING_DIALOG;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_SHOW_PDFA_CONVERT_MESSAGE))
            {
                bool resultIsShowPDFAConvertMessage;
                if (bool.TryParse(i_node.InnerText, out resultIsShowPDFAConvertMessage))
                {
                    i_gadget.IsShowPDFAConvertMessage = resultIsShowPDFAConvertMessage;
                }
                else
                {
                    i_gadget.IsShowPDFAConvertMessage = GadgetObject.DEFAULT_IS_SHOW_PDFA_CONVERT_MESSAGE;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_OPEN_PDF_LOCATION))
            {
                bool resultIsOpenPDFLocation;
                if (bool.TryParse(i_node.InnerText, out resultIsOpenPDFLocation))
                {
                    i_gadget.IsOpenPDFLocation = resultIsOpenPDFLocation;
                }
                else
                {
                    i_gadget.IsOpenPDFLocation = GadgetObject.DEFAULT_IS_OPEN_PDF_LOCATION;
                }
            }
            else if (i_node.Name.Equals(NODE_PDF_LOCATION))
            {
                i_gadget.PDFLocation = i_node.InnerText;
            }
            else if (i_node.Name.Equals(NODE_KEY_TOPMOST))
            {
                // KeyTopMost and KeyNearCursol are raw strings. Whatever text the file holds is
                // assigned as is, including an empty string.
                i_gadget.KeyTopMost = i_node.InnerText;
            }
            else if (i_node.Name.Equals(NODE_KEY_NEARCURSOL))
            {
                i_gadget.KeyNearCursol = i_node.InnerText;
            }
            else if (i_node.Name.Equals(NODE_IS_FAX_SEPARATELY))
            {
                bool resultIsFaxSeparately;
                if (bool.TryParse(i_node.InnerText, out resultIsFaxSeparately))
                {
                    i_gadget.IsFaxSeparately = resultIsFaxSeparately;
                }
                else
                {
                    i_gadget.IsFaxSeparately = GadgetObject.DEFAULT_IS_FAX_SEPARATELY;
                }
            }
        }

        /// <summary>
        /// Loads application settings.
        /// </summary>
        /// <param name="i_gadget">The gadget object.</param>
        /// <param name="i_node">The xml node.</param>
        private static void loadAppSettings(GadgetObject i_gadget, XmlNode i_node)
        {
            // The fallbacks here are literal values rather than GadgetObject defaults: false for
            // IsDisplay and OnInitialNotification, true for IsExpanded, and NaN for the window
            // position.
            if (i_node.Name.Equals(NODE_IS_DISPLAY))
            {
                bool resultIsDisplay;
                if (bool.TryParse(i_node.InnerText, out resultIsDisplay))
                {
                    i_gadget.IsDisplay = resultIsDisplay;
                }
                else
                {
                    i_gadget.IsDisplay = false;
                }
            }
            else if (i_node.Name.Equals(NODE_WINDOW_TOP))
            {
                double top;
                // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding
                // white space, but no thousands separator. So "-15.5" parses, while "1,200" fails
                // and Top becomes NaN.
                if (double.TryParse(i_node.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out top))
                {
                    i_gadget.Top = top;
                }
                else
                {
                    i_gadget.Top = double.NaN;
                }
            }
            else if (i_node.Name.Equals(NODE_WINDOW_LEFT))
            {
                double left;
                // Mirrors Top: same style and culture, with NaN when the text does not parse.
                if (double.TryParse(i_node.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out left))
                {
                    i_gadget.Left = left;
                }
                else
                {
                    i_gadget.Left = double.NaN;
                }
            }
            else if (i_node.Name.Equals(NODE_ON_INITIAL_NOTIFICATION))
            {
                bool onInitialNotification;
                if (bool.TryParse(i_node.InnerText, out onInitialNotification))
                {
                    i_gadget.OnInitialNotification = onInitialNotification;
                }
                else
                {
                    i_gadget.OnInitialNotification = false;
                }
            }
            else if (i_node.Name.Equals(NODE_IS_EXPANDED))
            {
                bool isExpanded;
                // A missing or bad IsExpanded value gives true, while the other flags in this
                // method fall back to false.
                if (bool.TryParse(i_node.InnerText, out isExpanded))
                {
                    i_gadget.IsExpanded = isExpanded;
                }
                else
                {
                    i_gadget.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Loads output menu settings.
        /// </summary>
        /// <param name="i_gadget">The gadget object.</param>
        /// <param name="i_node">The xml node.</param>
        private static void loadOutputMenuSettings(GadgetObject i_gadget, XmlNode i_node)
        {
            // Only the OutputMenuList element triggers this. The collection built below replaces
            // the gadget's menu even when it ends up empty.
            if (i_node.Name.Equals(NODE_OUTPUT_MENU_LIST))
            {
                ObservableCollection<CDtOutputMenuButton> menuList = new ObservableCollection<CDtOutputMenuButton>();
                // Each child is read through its attributes. The element name itself is not
                // compared with NODE_OUTPUT_MENU_ITEM, so any child element is treated as an
                // OutputMenu.
                foreach (XmlNode node in i_node.ChildNodes)
                {
                    // Start values for one item: with no usable attributes it has output None and
                    // both flags false.
                    OutputType newOutput = OutputType.None;
                    bool newCanUse = false;
                    bool newInUse = false;

                    // <OutputMenu OutputType=""  CanUse="" InUse="">
                    //  <PrintTemplate></PrintTemplate>
                    // </OutputMenu>
                    XmlNode nodeOutput = node.Attributes.GetNamedItem(NODE_OUTPUT_MENU_OUTPUT_TYPE);
                    XmlNode nodeCanUse = node.Attributes.GetNamedItem(NODE_OUTPUT_MENU_CAN_USE);
                    XmlNode nodeInUse = node.Attributes.GetNamedItem(NODE_OUTPUT_MENU_IN_USE);
                    // Entered when OutputType is missing or parses. A missing attribute leaves
                    // None, which the check below drops; a value that does not parse skips the
                    // item at once.
                    if (nodeOutput == null || Enum.TryParse(nodeOutput.Value, out newOutput))
                    {
                        if (nodeCanUse != null)
                        {
                            // A failed parse leaves newCanUse false, because TryParse writes false
                            // on failure. The failure is only logged at caution level.
                            if (!bool.TryParse(nodeCanUse.Value, out newCanUse))
                            {
                                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "parse failed. nodeCanUse.");
                            }
                        }
                        if (nodeInUse != null)
                        {
                            // Same handling for InUse: a bad value yields false and a caution log
                            // entry.
                            if (!bool.TryParse(nodeInUse.Value, out newInUse))
                            {
                                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "parse failed. nodeInUse.");
                            }
                        }

                        // Items whose output type is None never become buttons.
                        if (newOutput != OutputType.None)
                        {
                            if (newOutput == OutputType.PrintTemplate)
                            {
                                CDtPrintTemplate template = null;
                                // SelectSingleNode with a bare name finds the first child element
                                // called PrintTemplate. Its text is the file name that
                                // createNodeOutputMenu wrote from GetFileName.
                                XmlNode nodeTemplateFileName = node.SelectSingleNode(NODE_OUTPUT_MENU_PRINT_TEMPLATE);
                                if (nodeTemplateFileName != null)
                                {
                                    string templateFileName = nodeTemplateFileName.InnerText;
                                    // The supplier turns the stored file name into a template
                                    // object. A null answer, or a missing PrintTemplate child,
                                    // drops this menu item instead of creating a template button
                                    // with no data.
                                    template = CDtPrintTemplateSupplier.GetInstance().GetTemplate(templateFileName);
                                }

                                if (template != null)
                                {
                                    // CanUse and InUse are set after construction, overriding
                                    // whatever the constructor gives them.
                                    CDtOutputMenuButton newOutputMenu = new CDtOutputMenuButton(newOutput, template);
                                    newOutputMenu.CanUse = newCanUse;
                                    newOutputMenu.InUse = newInUse;
                                    menuList.Add(newOutputMenu);
                                }
                            }
                            else
                            {
                                // Other output types carry no data object, so null is passed as
                                // the second argument.
                                CDtOutputMenuButton newOutputMenu = new CDtOutputMenuButton(newOutput, null);
                                newOutputMenu.CanUse = newCanUse;
                                newOutputMenu.InUse = newInUse;
                                menuList.Add(newOutputMenu);
                            }
                        }
                    }
                }
                // Replaces the gadget's menu with the rebuilt list, in file order.
                i_gadget.SetOutputMenu(menuList);
            }
        }

        /// <summary>
        /// Loads PDF settings.
        /// </summary>
        /// <param name="i_gadget">The gadget object.</param>
        /// <param name="i_node">The xml node.</param>
        private static void loadPDFSettings(GadgetObject i_gadget, XmlNode i_node)
        {
            // A PDFSetting element produces a fresh CDtPDFSetting. Properties without a matching
            // Item keep the values its constructor gives them.
            if (i_node.Name.Equals(NODE_PDF_SETTING))
            {
                CDtPDFSetting newPDFSetting = new CDtPDFSetting();
                foreach (XmlNode childNode in i_node.ChildNodes)
                {
                    // <Item property="Convert ImagedPdf" value="False" />
                    XmlNode nodeName = childNode.Attributes.GetNamedItem(NODE_PDF_SETTING_PROPERTY);
                    // Each Item holds one setting in its property and value attributes, as
                    // createNode writes them. An Item lacking either attribute is ignored.
                    XmlNode nodeValue = childNode.Attributes.GetNamedItem(NODE_PDF_SETTING_VALUE);
                    if (nodeName != null && nodeValue != null)
                    {
                        string propertyName = nodeName.Value;
                        string propertyValue = nodeValue.Value;
                        // Names are compared exactly, including the inner spaces, as in "Selected
                        // Compression". These branches use Parse rather than TryParse: "yes" for a
                        // flag or "abc" for a number throws FormatException, and an out-of-range
                        // number throws OverflowException. ReadGadgetSetting does not handle
                        // either, so one bad Item ends the whole read.
                        if (propertyName.Equals(NODE_PDF_SETTING_SELECTED_COMPRESSION))
                        {
                            // <Item property="Selected Compression" value="0" />
                            newPDFSetting.SelectedCompressionSettings = int.Parse(propertyValue, CultureInfo.InvariantCulture);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_REQUIRE_PASSWORD))
                        {
                            // <Item property="Require Password" value="False" />
                            newPDFSetting.RequirePassword = bool.Parse(propertyValue);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_SELECTED_COMPATIBILITY))
                        {
                            // <Item property="Selected Compatibility" value="0" />
                            newPDFSetting.SelectedCompatibility = int.Parse(propertyValue, CultureInfo.InvariantCulture);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_REQUIRE_OPEN_PASSWORD))
                        {
                            // <Item property="Require OpenDocumentPassword" value="False" />
                            newPDFSetting.RequireOpenDocumentPassword = bool.Parse(propertyValue);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_REQUIRE_EDIT_PASSWORD))
                        {
                            // <Item property="Require EditDocumentPassword" value="False" />
                            newPDFSetting.RequireEditDocumentPassword = bool.Parse(propertyValue);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_SELECTED_PRINTING_ALLOWED))
                        {
                            // <Item property="Selected PrintingAllowed" value="1" />
                            newPDFSetting.SelectedPrintingAllowed = int.Parse(propertyValue, CultureInfo.InvariantCulture);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_SELECTED_CHANGE_ALLOWED))
                        {
                            // <Item property="Selected ChangeAllowed" value="3" />
                            newPDFSetting.SelectedChangeAllowed = int.Parse(propertyValue, CultureInfo.InvariantCulture);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_SELECTED_COPY_CONTENTS))
                        {
                            // <Item property="Selected CopyContents" value="0" />
                            newPDFSetting.SelectedCopyContents = int.Parse(propertyValue, CultureInfo.InvariantCulture);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_IS_LINEARIZED))
                        {
                            // <Item property="IsLinearized" value="True" />
                            newPDFSetting.IsLinearized = bool.Parse(propertyValue);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_IS_UNEMBEDDED_FONT))
                        {
                            // <Item property="IsUnembeddedFont" value="False" />
                            newPDFSetting.IsUnembeddedFont = bool.Parse(propertyValue);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_CONVERT_IMAGEDPDF))
                        {
                            // <Item property="Convert ImagedPdf" value="False" />
                            newPDFSetting.IsConvertImagedPdf = bool.Parse(propertyValue);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_IMAGED_SELECTED_COLOR))
                        {
                            // <Item property="Imaged SelectedColor" value="2" />
                            newPDFSetting.ImagedSelectedColor = int.Parse(propertyValue, CultureInfo.InvariantCulture);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_IMAGED_SELECTED_RESOLUTION))
                        {
                            // <Item property="Imaged SelectedResolution" value="150" />
                            newPDFSetting.ImagedSelectedResolution = int.Parse(propertyValue, CultureInfo.InvariantCulture);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_IS_TEXT_RECOGNISE))
                        {
                            // <Item property="IsTextRecognize" value="True" />
                            newPDFSetting.IsTextRecognize = bool.Parse(propertyValue);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_IS_ORIENTATION_CORRECTION))
                        {
                            // <Item property="IsOrientationCorrection" value="True" />
                            newPDFSetting.IsOrientationCorrection = bool.Parse(propertyValue);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_IS_SKEW_CORRECTION))
                        {
                            // <Item property="IsSkewCorrection" value="True" />
                            newPDFSetting.IsSkewCorrection = bool.Parse(propertyValue);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_SELECTED_OCR_LANGUAGE))
                        {
                            // <Item property="Selected OCRLanguage" value="0" />
                            newPDFSetting.SelectedOCRLanguage = int.Parse(propertyValue, CultureInfo.InvariantCulture);
                        }
                        else if (propertyName.Equals(NODE_PDF_SETTING_CONVERT_PDFA_VERSION))
                        {
                            // Enum.Parse is case-sensitive here and also accepts a numeric string.
                            // A name unknown to DtPdfAVersion throws ArgumentException, which
                            // likewise ends the whole read.
                            newPDFSetting.ConvertPdfAVersion = (Selnevel.elroVo.DocumentModel.Common.OutputSettings.DtPdfAVersion)Enum.Parse(
                                typeof(Selnevel.elroVo.DocumentModel.Common.OutputSettings.DtPdfAVersion), propertyValue);
                        }
                    }
                }
                // Assigned only after every Item is read, so the gadget never holds a half-filled
                // setting from this element.
                i_gadget.PdfSetting = newPDFSetting;
            }
        }

        /// <summary>
        /// Converts from lower version to upper version.
        /// </summary>
        /// <param name="i_gadget">The gadget object.</param>
        /// <param name="i_printerName">The printer name.</param>
        /// <param name="i_faxName">The Fax name.</param>
        /// <param name="i_printerList">The printer list.</param>
        private static void convertForUpperVersion(GadgetObject i_gadget, string i_printerName, string i_faxName, IList<CDtPrinterData> i_printerList)
        {
            // Runs only when the file gave no printer entries, as when a gadget has PrinterName
            // and FaxName elements but no PrinterDataList or an empty one.
            if (i_printerList == null || i_printerList.Count == 0)
            {
                try
                {
                    s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    // PrintServer built without arguments addresses the local print server. The
                    // using block disposes it once both names have been looked up.
                    using (PrintServer printServer = new PrintServer())
                    {
                        // Local queues and connections are fetched separately so that each match
                        // can be tagged: a local queue yields isShared false and a connection
                        // yields isShared true.
                        PrintQueueCollection printQueues = printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local });
                        PrintQueueCollection connectionPrinters = printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Connections });

                        // The printer name is searched in both lists, so one name can add two
                        // entries, one from each. Example: PrinterName "Office" matching both a
                        // local queue and a connection adds two CDtPrinterData; FaxName can then
                        // add up to two more.
                        if (!string.IsNullOrEmpty(i_printerName))
                        {
                            CDtPrinterData printerData = getPrintData(i_printerName, printQueues,false);
                            if (printerData != null)
                            {
                                // i_printerList is null when the file had no PrinterDataList at
                                // all, and an empty List when it had one with no entries. The null
                                // checks here cover the first case; in the second, Add extends the
                                // existing List.
                                if (i_printerList == null)
                                {
                                    i_printerList = new List<CDtPrinterData>();
                                }
                                i_printerList.Add(printerData);
                            }
                            printerData = getPrintData(i_printerName, connectionPrinters, true);
                            if (printerData != null)
                            {
                                if (i_printerList == null)
                                {
                                    i_printerList = new List<CDtPrinterData>();
                                }
                                i_printerList.Add(printerData);
                            }
                        }
                        // The fax name goes through the same two lookups after the printer, so
                        // printer entries come first in the resulting list.
                        if (!string.IsNullOrEmpty(i_faxName))
                        {
                            CDtPrinterData printerData = getPrintData(i_faxName, printQueues, false);
                            if (printerData != null)
                            {
                                if (i_printerList == null)
                                {
                                    i_printerList = new List<CDtPrinterData>();
                                }
                                i_printerList.Add(printerData);
                            }
                            printerData = getPrintData(i_faxName, connectionPrinters, true);
                            if (printerData != null)
                            {
                                if (i_printerList == null)
                                {
                                    i_printerList = new List<CDtPrinterData>();
                                }
                                i_printerList.Add(printerData);
                            }
                        }
                    }

                    // With no match, for example when the named printer is not installed on this
                    // machine, the gadget keeps the printer list it already had.
                    if (i_printerList != null && i_printerList.Count>0)
                    {
                        i_gadget.SetPrinterList(new ObservableCollection<CDtPrinterData>(i_printerList));
                    }
                }
                catch (Exception ex)
                {
                    // Any failure from the print system is logged and swallowed. The gadget is
                    // still returned to the reader, with the list it had before the lookup.
                    s_logger.LogErrorException(ex);
                    return;
                }
                finally
                {
                    s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// Gets printer data from printer name.
        /// </summary>
        /// <param name="i_printerName">The printer name.</param>
        /// <param name="i_queues">The print queue collection.</param>
        /// <param name="i_isShared">The flag of shared.</param>
        /// <returns>The printer data.</returns>
        private static CDtPrinterData getPrintData(string i_printerName, PrintQueueCollection i_queues, bool i_isShared)
        {
            // Matches against the queue's FullName, ignoring case, and takes the first match.
            // FullName includes the server part for a connection, so a stored name must be in that
            // full form for a connection to match.
            PrintQueue targetQueue = i_queues.FirstOrDefault(x => i_printerName.Equals(x.FullName, StringComparison.OrdinalIgnoreCase));
            if (targetQueue != null)
            {
                // The returned data comes from CDtPrinterUtility.CreatePrinterData, with
                // i_isShared passed through unchanged.
                return CDtPrinterUtility.CreatePrinterData(targetQueue, i_isShared);
            }
            // null means no queue had that name, and the caller adds nothing in that case.
            return null;
        }
        /// <summary>
        /// Create a xml node of <see cref="CDtOutputMenuButton"/> list.
        /// </summary>
        /// <param name="i_xmlDoc">[i] The source xml document</param>
        /// <param name="i_menuList">[i] The <see cref="CDtOutputMenuButton"/> list.</param>
        /// <returns>The xml node of <see cref="CDtOutputMenuButton"/> list.</returns>
        static XmlNode createNodeOutputMenu(XmlDocument i_xmlDoc, ObservableCollection<CDtOutputMenuButton> i_menuList)
        {
            // The list element is built detached and appended by SaveGadgetSetting. i_menuList is
            // enumerated directly, so it must not be null.
            XmlNode nodeList = i_xmlDoc.CreateNode(XmlNodeType.Element, NODE_OUTPUT_MENU_LIST, null);
            foreach (var outputMenu in i_menuList)
            {
                // <OutputMenu OutputType=""  CanUse="" InUse="">
                XmlNode nodeItem = i_xmlDoc.CreateNode(XmlNodeType.Element, NODE_OUTPUT_MENU_ITEM, null);

                XmlAttribute nodeOutput = i_xmlDoc.CreateAttribute(NODE_OUTPUT_MENU_OUTPUT_TYPE);
                // OutputType is written by enum member name, and CanUse and InUse as "True" or
                // "False". loadOutputMenuSettings parses all three back from these attributes.
                nodeOutput.Value = outputMenu.Output.ToString();
                nodeItem.Attributes.Append(nodeOutput);

                XmlAttribute nodeCanUse = i_xmlDoc.CreateAttribute(NODE_OUTPUT_MENU_CAN_USE);
                nodeCanUse.Value = outputMenu.CanUse.ToString();
                nodeItem.Attributes.Append(nodeCanUse);

                XmlAttribute nodeInUse = i_xmlDoc.CreateAttribute(NODE_OUTPUT_MENU_IN_USE);
                nodeInUse.Value = outputMenu.InUse.ToString();
                nodeItem.Attributes.Append(nodeInUse);

                // Only PrintTemplate items get a child element, and only when Data is a
                // CDtPrintTemplate. Without that child the reader drops the item when it loads the
                // file.
                if (outputMenu.Output == OutputType.PrintTemplate)
                {
                    //  <PrintTemplate></PrintTemplate>
                    XmlNode nodePrintTemplate = i_xmlDoc.CreateNode(XmlNodeType.Element, NODE_OUTPUT_MENU_PRINT_TEMPLATE, null);
                    CDtPrintTemplate template = outputMenu.Data as CDtPrintTemplate;
                    if (template != null)
                    {
                        // GetFileName supplies the text that loadOutputMenuSettings later passes
                        // to CDtPrintTemplateSupplier.GetTemplate.
                        nodePrintTemplate.InnerText = template.GetFileName();
                        nodeItem.AppendChild(nodePrintTemplate);
                    }
                }
                // </OutputMenu>
                nodeList.AppendChild(nodeItem);
            }

            // Returns every menu item, including ones written without a PrintTemplate child.
            return nodeList;
        }
        /// <summary>
        /// Create a xml node of <see cref="CDtPDFSetting"/> list.
        /// </summary>
        /// <param name="i_xmlDoc">[i] The source xml document</param>
        /// <param name="i_pdfSetting">[i] The <see cref="CDtPDFSetting"/>.</param>
        /// <returns>The xml node of <see cref="CDtPDFSetting"/> list.</returns>
        static XmlNode createNodePDFSetting(XmlDocument i_xmlDoc, CDtPDFSetting i_pdfSetting)
        {
            // Logs the setting's string form before writing, or the text "null" when none is
            // given.
            s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "i_pdfSetting=[{0}]", (i_pdfSetting != null ? i_pdfSetting.ToString() : "null"));
            // Each of the eighteen properties that loadPDFSettings recognises is written as one
            // Item, in a fixed order. The reader matches by property name, so the order is not
            // relied on.
            XmlNode nodeItem = i_xmlDoc.CreateNode(XmlNodeType.Element, NODE_PDF_SETTING, null);

            XmlNode nodeCompression = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_SELECTED_COMPRESSION);
            nodeItem.AppendChild(nodeCompression);

            XmlNode nodeRequirePassword = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_REQUIRE_PASSWORD);
            nodeItem.AppendChild(nodeRequirePassword);

            XmlNode nodeCompatibility = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_SELECTED_COMPATIBILITY);
            nodeItem.AppendChild(nodeCompatibility);

            XmlNode nodeRequireOpenDocumentPassword = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_REQUIRE_OPEN_PASSWORD);
            nodeItem.AppendChild(nodeRequireOpenDocumentPassword);

            XmlNode nodeRequireEditDocumentPassword = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_REQUIRE_EDIT_PASSWORD);
            nodeItem.AppendChild(nodeRequireEditDocumentPassword);

            XmlNode nodePrintingAllowed = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_SELECTED_PRINTING_ALLOWED);
            nodeItem.AppendChild(nodePrintingAllowed);

            XmlNode nodeChangeAllowed = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_SELECTED_CHANGE_ALLOWED);
            nodeItem.AppendChild(nodeChangeAllowed);

            XmlNode nodeCopyContents = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_SELECTED_COPY_CONTENTS);
            nodeItem.AppendChild(nodeCopyContents);

            XmlNode nodeLinearized = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_IS_LINEARIZED);
            nodeItem.AppendChild(nodeLinearized);

            XmlNode nodeUnembeddedFont = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_IS_UNEMBEDDED_FONT);
            nodeItem.AppendChild(nodeUnembeddedFont);

            XmlNode nodeConvertImagedPdf = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_CONVERT_IMAGEDPDF);
            nodeItem.AppendChild(nodeConvertImagedPdf);

            XmlNode nodeImagedSelectedColor = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_IMAGED_SELECTED_COLOR);
            nodeItem.AppendChild(nodeImagedSelectedColor);

            XmlNode nodeImagedSelectedResolution = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_IMAGED_SELECTED_RESOLUTION);
            nodeItem.AppendChild(nodeImagedSelectedResolution);

            XmlNode nodeTextRecognize = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_IS_TEXT_RECOGNISE);
            nodeItem.AppendChild(nodeTextRecognize);

            XmlNode nodeOrientationCorrection = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_IS_ORIENTATION_CORRECTION);
            nodeItem.AppendChild(nodeOrientationCorrection);

            XmlNode nodeItemNode = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_IS_SKEW_CORRECTION);
            nodeItem.AppendChild(nodeItemNode);

            XmlNode nodeIsoCRLanguage = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_SELECTED_OCR_LANGUAGE);
            nodeItem.AppendChild(nodeIsoCRLanguage);

            // ConvertPdfAVersion is written last and, unlike the others, as an enum member name
            // rather than a number or flag.
            XmlNode nodeConvertPdfAVersion = createNode(i_xmlDoc, i_pdfSetting, NODE_PDF_SETTING_CONVERT_PDFA_VERSION);
            nodeItem.AppendChild(nodeConvertPdfAVersion);

            // The caller appends this element to the Gadget only when the gadget has a PdfSetting.
            return nodeItem;
        }

        /// <summary>
        /// Creates a xml node.
        /// </summary>
        /// <param name="i_xmlDoc">The target xml document.</param>
        /// <param name="i_pdfSetting">The target pdf setting.</param>
        /// <param name="i_nodeName">The target node name.</param>
        /// <returns>The xml node.</returns>
        static XmlNode createNode(XmlDocument i_xmlDoc, CDtPDFSetting i_pdfSetting, string i_nodeName)
        { 
            // <Item property="" value="" />
            XmlNode nodeItem = i_xmlDoc.CreateNode(XmlNodeType.Element, NODE_PDF_SETTING_ITEM, null);

            // property holds the exact string the reader compares against, for example "Selected
            // Compression" with its space. Changing a NODE_PDF_SETTING_ constant changes the file
            // format for both writing and reading.
            XmlAttribute nodeProperty = i_xmlDoc.CreateAttribute(NODE_PDF_SETTING_PROPERTY);
            nodeProperty.Value = i_nodeName;
            nodeItem.Attributes.Append(nodeProperty);

            nodeProperty = i_xmlDoc.CreateAttribute(NODE_PDF_SETTING_VALUE);
            // The value text comes from getDataFromProperty, looked up with the same name that was
            // just stored in property.
            nodeProperty.Value = getDataFromProperty(i_pdfSetting, i_nodeName);
            nodeItem.Attributes.Append(nodeProperty);

            return nodeItem;
        }

        /// <summary>
        /// Gets a string data from a property.
        /// </summary>
        /// <param name="i_pdfSetting">The target pdf setting.</param>
        /// <param name="i_nodeName">The target node name.</param>
        /// <returns>The string data.</returns>
        static string getDataFromProperty(CDtPDFSetting i_pdfSetting, string i_nodeName)
        {
            // Starts empty and stays empty for a name that none of the branches match.
            string itemValue = string.Empty;
            try
            {
                // Numbers and flags are formatted with the invariant culture and then lower-cased.
                // For an int the lower-casing changes nothing; for a bool it turns "True" into
                // "true", which bool.Parse still accepts since it ignores case. Example:
                // ImagedSelectedResolution 150 gives "150", and IsLinearized true gives "true".
                if (i_nodeName.Equals(NODE_PDF_SETTING_SELECTED_COMPRESSION))
                {
                    // <Item property="Selected Compression" value="0" />
                    itemValue = i_pdfSetting.SelectedCompressionSettings.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_REQUIRE_PASSWORD))
                {
                    // <Item property="Require Password" value="False" />
                    itemValue = i_pdfSetting.RequirePassword.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_SELECTED_COMPATIBILITY))
                {
                    // <Item property="Selected Compatibility" value="0" />
                    itemValue = i_pdfSetting.SelectedCompatibility.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_REQUIRE_OPEN_PASSWORD))
                {
                    // <Item property="Require OpenDocumentPassword" value="False" />
                    itemValue = i_pdfSetting.RequireOpenDocumentPassword.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_REQUIRE_EDIT_PASSWORD))
                {
                    // <Item property="Require EditDocumentPassword" value="False" />
                    itemValue = i_pdfSetting.RequireEditDocumentPassword.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_SELECTED_PRINTING_ALLOWED))
                {
                    // <Item property="Selected PrintingAllowed" value="1" />
                    itemValue = i_pdfSetting.SelectedPrintingAllowed.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_SELECTED_CHANGE_ALLOWED))
                {
                    // <Item property="Selected ChangeAllowed" value="3" />
                    itemValue = i_pdfSetting.SelectedChangeAllowed.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_SELECTED_COPY_CONTENTS))
                {
                    // <Item property="Selected CopyContents" value="0" />
                    itemValue = i_pdfSetting.SelectedCopyContents.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_IS_LINEARIZED))
                {
                    // <Item property="IsLinearized" value="True" />
                    itemValue = i_pdfSetting.IsLinearized.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_IS_UNEMBEDDED_FONT))
                {
                    // <Item property="IsUnembeddedFont" value="False" />
                    itemValue = i_pdfSetting.IsUnembeddedFont.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_CONVERT_IMAGEDPDF))
                {
                    // <Item property="Convert ImagedPdf" value="False" />
                    itemValue = i_pdfSetting.IsConvertImagedPdf.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_IMAGED_SELECTED_COLOR))
                {
                    // <Item property="Imaged SelectedColor" value="2" />
                    itemValue = i_pdfSetting.ImagedSelectedColor.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_IMAGED_SELECTED_RESOLUTION))
                {
                    // <Item property="Imaged SelectedResolution" value="150" />
                    itemValue = i_pdfSetting.ImagedSelectedResolution.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_IS_TEXT_RECOGNISE))
                {
                    // <Item property="IsTextRecognize" value="True" />
                    itemValue = i_pdfSetting.IsTextRecognize.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_IS_ORIENTATION_CORRECTION))
                {
                    // <Item property="IsOrientationCorrection" value="True" />
                    itemValue = i_pdfSetting.IsOrientationCorrection.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_IS_SKEW_CORRECTION))
                {
                    // <Item property="IsSkewCorrection" value="True" />
                    itemValue = i_pdfSetting.IsSkewCorrection.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_SELECTED_OCR_LANGUAGE))
                {
                    // <Item property="Selected OCRLanguage" value="0" />
                    itemValue = i_pdfSetting.SelectedOCRLanguage.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                }
                else if (i_nodeName.Equals(NODE_PDF_SETTING_CONVERT_PDFA_VERSION))
                {
                    // Enum.GetName gives the member name that Enum.Parse in loadPDFSettings
                    // expects. For a value with no named member it returns null.
                    itemValue = Enum.GetName(typeof(Selnevel.elroVo.DocumentModel.Common.OutputSettings.DtPdfAVersion), i_pdfSetting.ConvertPdfAVersion);
                }
            }
            catch (ArgumentNullException ex)
            {
                // An ArgumentNullException is logged and the method returns whatever itemValue
                // held at that point, normally the empty string.
                s_logger.LogErrorException(ex);
            }
            // Always returns a value; no exception is rethrown from here.
            return itemValue;
        }
        #endregion

        #region GadgetConfig処理

        /// <summary>
        /// Reads the gadget config file.
        /// </summary>
        /// <returns>The <see cref="CDtGadgetConfig"/> object.</returns>
        public static CDtGadgetConfig ReadGadgetConfig()
        {
            string filePath = Utilities.USER_DATA_GADGET_DIRECTORY_PATH + FILENAME_GADGET_CONFIGRATION;
            // Created before the try so every path, failures included, returns a usable object.
            // Fields the file does not set keep the CDtGadgetConfig defaults.
            CDtGadgetConfig result = new CDtGadgetConfig();
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                XmlDocument xmlDoc = new XmlDocument();
                // Unlike ReadGadgetSetting, a missing file is not special-cased here. The
                // exception goes to the general handler below, and the defaults are returned.
                CIwFile.Load(ref xmlDoc, filePath);
                if (xmlDoc.DocumentElement == null)
                {
                    return result;
                }

                // A root with any other name yields all defaults.
                if (!xmlDoc.DocumentElement.Name.Equals(NODE_GADGET_CONFIGRATION))
                {
                    return result;
                }

                // Children are read in document order, and an unknown name is skipped. A repeated
                // element overwrites the value set by the earlier one.
                foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
                {
                    if (node.Name.Equals(NODE_INITIAL_CREATION_DONE))
                    {
                        // Only an element whose first child is a text node is read. An empty
                        // element such as InitialCreationDone with no content leaves the default
                        // in place.
                        if (node.FirstChild is XmlText)
                        {
                            XmlText textNode = node.FirstChild as XmlText;
                            // bool.Parse throws on text such as "yes". The general handler then
                            // returns result, keeping flags read from earlier elements and
                            // defaults for all later ones.
                            result.InitialCreationDone = bool.Parse(textNode.Data);
                        }
                    }
                    else if (node.Name.Equals(NODE_INITIAL_NOTIFICATION_DONE))
                    {
                        if (node.FirstChild is XmlText)
                        {
                            XmlText textNode = node.FirstChild as XmlText;
                            result.InitialNotificationDone = bool.Parse(textNode.Data);
                        }
                    }
                    else if (node.Name.Equals(NODE_UPGRADE_PROCESS_DONE))
                    {
                        if (node.FirstChild is XmlText)
                        {
                            XmlText textNode = node.FirstChild as XmlText ;
                            result.UpgradeProcessDone = bool.Parse(textNode.Data);
                        }
                    }
                    else if (node.Name.Equals(NODE_CONFIRM_LICENSE))
                    {
                        if (node.FirstChild is XmlText)
                        {
                            XmlText textNode = node.FirstChild as XmlText;
                            result.IsConfirmedLicense = bool.Parse(textNode.Data);
                        }
                    }
                    else if (node.Name.Equals(NODE_ENABLED_PRINT_ANNOTATION))
                    {
                        if (node.FirstChild is XmlText)
                        {
                            XmlText textNode = node.FirstChild as XmlText;
                            result.EnabledPrintAnnotation = bool.Parse(textNode.Data);
                        }
                    }
                    else if (node.Name.Equals(NODE_ENABLED_FAX_ANNOTATION))
                    {
                        if (node.FirstChild is XmlText)
                        {
                            XmlText textNode = node.FirstChild as XmlText;
                            result.EnabledFaxAnnotation = bool.Parse(textNode.Data);
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // Every exception type is logged and turned into a normal return of the partly
                // filled result, so callers never see a read failure.
                s_logger.LogErrorException(ex);
                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Saves the gadget config.
        /// </summary>
        /// <param name="i_gadgetConfig">The gadget config to save.</param>
        public static void SaveGadgetConfig(CDtGadgetConfig i_gadgetConfig)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // A null config saves nothing and leaves the singleton unchanged. The finally
                // block still logs the end.
                if (i_gadgetConfig == null)
                {
                    return;
                }

                // The in-memory singleton is updated before the file is written, so it holds the
                // new config even if the save below fails.
                CDtSystemSetting.GetInstance().GgadgetConfig = i_gadgetConfig;

                XmlDocument xmlDoc = new XmlDocument();
                XmlDeclaration declaration = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(declaration);

                // No Version attribute is written for this file; ReadGadgetConfig checks only the
                // root name.
                XmlElement nodeGadgetConfig = xmlDoc.CreateElement(NODE_GADGET_CONFIGRATION);

                xmlDoc.AppendChild(nodeGadgetConfig);

                XmlNode nodeInitialCreationDone = xmlDoc.CreateNode(XmlNodeType.Element, NODE_INITIAL_CREATION_DONE, null);
                // Each flag is written as "True" or "False", the forms bool.Parse reads back in
                // ReadGadgetConfig.
                nodeInitialCreationDone.InnerText = i_gadgetConfig.InitialCreationDone.ToString();
                nodeGadgetConfig.AppendChild(nodeInitialCreationDone);

                XmlNode nodeInitialNotificationDone = xmlDoc.CreateNode(XmlNodeType.Element, NODE_INITIAL_NOTIFICATION_DONE, null);
                nodeInitialNotificationDone.InnerText = i_gadgetConfig.InitialNotificationDone.ToString();
                nodeGadgetConfig.AppendChild(nodeInitialNotificationDone);

                XmlNode nodeUpgradeProcessDone = xmlDoc.CreateNode(XmlNodeType.Element, NODE_UPGRADE_PROCESS_DONE, null);
                nodeUpgradeProcessDone.InnerText = i_gadgetConfig.UpgradeProcessDone.ToString();
                nodeGadgetConfig.AppendChild(nodeUpgradeProcessDone);

                XmlNode nodeConfirmLicense = xmlDoc.CreateNode(XmlNodeType.Element, NODE_CONFIRM_LICENSE, null);
                nodeConfirmLicense.InnerText = i_gadgetConfig.IsConfirmedLicense.ToString();
                nodeGadgetConfig.AppendChild(nodeConfirmLicense);

                XmlNode nodePrintAnnotation = xmlDoc.CreateNode(XmlNodeType.Element, NODE_ENABLED_PRINT_ANNOTATION, null);
                nodePrintAnnotation.InnerText = i_gadgetConfig.EnabledPrintAnnotation.ToString();
                nodeGadgetConfig.AppendChild(nodePrintAnnotation);

                XmlNode nodeFaxAnnotation = xmlDoc.CreateNode(XmlNodeType.Element, NODE_ENABLED_FAX_ANNOTATION, null);
                nodeFaxAnnotation.InnerText = i_gadgetConfig.EnabledFaxAnnotation.ToString();
                nodeGadgetConfig.AppendChild(nodeFaxAnnotation);

                // Creates the user data directory if it is missing. The file path is joined by
                // plain concatenation, so the directory constant has to end with a separator.
                DirectoryInfo diSaveDirectory = new DirectoryInfo(Utilities.USER_DATA_GADGET_DIRECTORY_PATH);
                if (!diSaveDirectory.Exists)
                {
                    diSaveDirectory.Create();
                }
                string filePath = Utilities.USER_DATA_GADGET_DIRECTORY_PATH + FILENAME_GADGET_CONFIGRATION;
                CDtXMLDocAccessor xmlDocAccessor = new CDtXMLDocAccessor();
                // Always a plain save, with no backup option, unlike SaveGadgetSetting.
                xmlDocAccessor.XMLSave(filePath, xmlDoc);

            }
            catch (CDtBaseXmlLoadException ex)
            {
                // These failures are logged and swallowed, so callers cannot tell whether the file
                // was written. An IOException, for instance from creating the directory, is not
                // caught here and reaches the caller.
                s_logger.LogErrorException(ex);
                return;
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
                return;
            }
            catch (ArgumentException ex)
            {
                s_logger.LogErrorException(ex);
                return;
            }
            finally
            {
                // Logged on every exit, including the early null return and the swallowed
                // failures.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
