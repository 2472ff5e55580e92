/*
 * Forwards the static capability-cache-check entry points to the device manager and the
 * cache-check controller, and writes or reads single print settings in the device's DEVMODE. The
 * cache-check entry points enqueue, suspend, resume and invalidate jobs only while
 * CDtPrinterCacheFileManager.IsEnablePrinterCache is true. setDevModeSetting takes one attribute
 * from a settings list and converts it to an integer. It then dispatches on the attribute to a
 * DevModeManager call, and many cases also read other entries such as PrintStyle, PaperOrient,
 * ColorMode or the cover and tab flags. When a CIwException occurs before the capability cache
 * check for this device has completed, the instance methods call notifyChangedDeviceCapabilities
 * and rethrow the error wrapped as CDtDeviceCapabilityCacheException.
 */
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.PrinterCacheManager;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    public partial class CDtDevice : IDisposable
    {
        /// <summary>
        /// Reports whether a feed id equals one of the values declared in DtInserterId, comparing
        /// each as an int and stopping at the first match. An id the enum does not declare returns
        /// false. The cover, folder and tab cases of setDevModeSetting use this to choose between
        /// the inserter calls and the ordinary paper-source calls.
        /// </summary>
        public static bool IsInserter(int i_feedID)
        {
            bool isInserter = false;
            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_feedID);
                
                foreach (int value in Enum.GetValues(typeof(DtInserterId)))
                {
                    if (i_feedID == value)
                    {
                        isInserter = true;
                        break;
                    }
                }
            }
            finally
            {
                // Logged in finally, so the end entry is written even if the scan throws; in that
                // case it shows the initial false.
                CDtDefines.LOGGER.LogFunctionEnd("CDtDevice." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isInserter);
            }

            return isInserter;
        }

        /// <summary>
        /// Wraps CDtDeviceManager.Terminate between start and end log entries. An exception from
        /// Terminate still propagates after the end entry is written.
        /// </summary>
        public static void PrepareTerminate()
        {
            string strMethodName = "CDtDevice." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("PrepareTerminate");

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(strMethodName, null);

                CDtDeviceManager.Terminate();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(strMethodName, null);
            }
        }

        /// <summary>
        /// Passes the callback straight to CDtDeviceManager. Nothing here checks it for null or
        /// prevents it from being registered twice.
        /// </summary>
        public static void ConnectNotifyChangedDeviceCapabilities(NotifyChangedDeviceCapabilities i_notifyChangedDeviceCapabilities)
        {
            string strMethodName = "CDtDevice." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ConnectNotifyChangedDeviceCapabilities");

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_notifyChangedDeviceCapabilities);
                
                CDtDeviceManager.ConnectNotifyChangedDeviceCapabilities(i_notifyChangedDeviceCapabilities);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(strMethodName, null);
            }
        }

        /// <summary>
        /// Clears the manager's capability cache, then, when printer caching is enabled,
        /// invalidates the queued cache-check jobs of every printer that was listed as cached.
        /// </summary>
        public static void ClearAllDeviceCapabilitiesCache()
        {
            string strMethodName = "CDtDevice." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ClearAllDeviceCapabilitiesCache");

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(strMethodName, null);
                
                // The names are read before the clear call because the invalidation loop below
                // needs the printers that had cached data. Reading them after the clear could give
                // nothing to invalidate.
                var printerNames = CDtDeviceManager.CachePrinters;
                CDtDeviceManager.ClearAllDeviceCapabilitiesCache();

                // With no cached printers, or with printer caching disabled, only the manager's
                // cache is cleared and no jobs are touched.
                if (printerNames.Count > 0)
                {
                    if (CDtPrinterCacheFileManager.IsEnablePrinterCache)
                    {
                        foreach (string printerName in printerNames)
                        {
                            CDtDeviceCapabilityCacheCheckController.InvalidJobs(printerName);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(strMethodName, null);
            }
        }

        /// <summary>
        /// Marked CLSCompliant(false) because the public signature uses uint. When printer caching
        /// is disabled this does nothing. A CDtDeviceCapabilityException from the controller is
        /// logged and swallowed, and any other exception propagates to the caller.
        /// </summary>
        [CLSCompliant(false)]
        public static void SuspendCapabilityCacheCheck(uint i_id)
        {
            string strMethodName = "CDtDevice." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("SuspendCapabilityCacheCheck");

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_id);

                if (CDtPrinterCacheFileManager.IsEnablePrinterCache)
                {
                    CDtDeviceCapabilityCacheCheckController.Suspend(i_id);
                }
            }
            catch (CDtDeviceCapabilityException de)
            {
                CDtDefines.LOGGER.LogErrorException(de);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(strMethodName, null);
            }
        }

        /// <summary>
        /// Same gate and same error handling as SuspendCapabilityCacheCheck, but calls Resume on
        /// the controller with the given id.
        /// </summary>
        [CLSCompliant(false)]
        public static void ResumeCapabilityCacheCheck(uint i_id)
        {
            string strMethodName = "CDtDevice." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ResumeCapabilityCacheCheck");

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_id);

                if (CDtPrinterCacheFileManager.IsEnablePrinterCache)
                {
                    CDtDeviceCapabilityCacheCheckController.Resume(i_id);
                }
            }
            catch (CDtDeviceCapabilityException de)
            {
                CDtDefines.LOGGER.LogErrorException(de);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(strMethodName, null);
            }
        }

        
        /// <summary>
        /// Queues a cache-check job for a printer at DtCacheCheckPriority.First.
        /// AddCapabilityCacheCheckJob is the same except that it uses Second. When printer caching
        /// is disabled, the callback runs at once on the calling thread with true and nothing is
        /// queued. If Enqueue throws CDtDeviceCapabilityException, the error is logged and
        /// swallowed, and this method does not call the callback.
        /// </summary>
        public static void AddFirstCapabilityCacheCheckJob(string i_printerName, IList<CDtDeviceCapabilityData> i_capaDataList, Action<bool> i_notifyCompletionDelegate)
        {
            string strMethodName = "CDtDevice." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("AddFirstCapabilityCacheCheckJob");

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_capaDataList, i_notifyCompletionDelegate);

                if (CDtPrinterCacheFileManager.IsEnablePrinterCache)
                {
                    CDtDeviceCapabilityCacheCheckController.Enqueue(DtCacheCheckPriority.First, i_printerName, i_capaDataList, i_notifyCompletionDelegate);
                }
                else
                {
                    // A null callback is allowed; in that case the disabled-cache path simply
                    // returns.
                    if (i_notifyCompletionDelegate != null)
                        i_notifyCompletionDelegate(true);
                }
            }
            catch (CDtDeviceCapabilityException de)
            {
                CDtDefines.LOGGER.LogErrorException(de);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(strMethodName, null);
            }
        }

        /// <summary>
        /// Identical to AddFirstCapabilityCacheCheckJob except for the DtCacheCheckPriority.Second
        /// passed to Enqueue, including the immediate true callback when caching is disabled.
        /// </summary>
        public static void AddCapabilityCacheCheckJob(string i_printerName, IList<CDtDeviceCapabilityData> i_capaDataList, Action<bool> i_notifyCompletionDelegate)
        {
            string strMethodName = "CDtDevice." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("AddCapabilityCacheCheckJob");

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_capaDataList, i_notifyCompletionDelegate);

                if (CDtPrinterCacheFileManager.IsEnablePrinterCache)
                {
                    CDtDeviceCapabilityCacheCheckController.Enqueue(DtCacheCheckPriority.Second, i_printerName, i_capaDataList, i_notifyCompletionDelegate);
                }
                else
                {
                    if (i_notifyCompletionDelegate != null)
                        i_notifyCompletionDelegate(true);
                }
            }
            catch (CDtDeviceCapabilityException de)
            {
                CDtDefines.LOGGER.LogErrorException(de);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(strMethodName, null);
            }
        }

        /// <summary>
        /// Runs the action through DeviceCapabilities.PropertyAccess only when both the
        /// capabilities object and its CcdSdkWrapper exist. Otherwise it runs the action directly,
        /// so the action executes on either path.
        /// </summary>
        private void lockAccess(Action i_action)
        {
            if (m_deviceCore.DeviceCapabilities != null
                && m_deviceCore.DeviceCapabilities.CcdSdkWrapper != null)
            {
                m_deviceCore.DeviceCapabilities.PropertyAccess(i_action);
            }
            else
            {
                i_action();
            }
        }

        // Foldingオルタネートのリスト作成
        private List<DT_FOLDING> createFoldingAlternative(List<uint> i_foldingList)
        {
            // Builds the folding choices in input order. An id is kept only when it has a cached
            // display string and the converter can map it to a DtFolding value. Duplicate ids in
            // the input give duplicate entries, and an empty input gives an empty list.
            List<DT_FOLDING> lisFoldingRes = new List<DT_FOLDING>();

            try
            {
                // The folding strings are loaded lazily on first use. An empty dictionary is
                // treated as not loaded, so a device that has no folding strings reloads them on
                // every call.
                if (m_deviceCore.DeviceCapabilities.FoldingString.Count == 0)
                {
                    m_deviceCore.DeviceCapabilities.CacheFoldingString();
                }

                for (int i = 0; i < i_foldingList.Count; i++)
                {
                    uint id = i_foldingList[i];

                    // Ids without a display string are skipped silently, so the result can be
                    // shorter than the input.
                    if (m_deviceCore.DeviceCapabilities.FoldingString.ContainsKey(id))
                    {
                        DT_FOLDING folding = new DT_FOLDING(DtFolding.Off, string.Empty);

                        try
                        {
                            folding.FoldingID = (DtFolding)CDtCcdSdkIDConverter.ConvertItemValueToAttributeValueOfFolding(id);
                        }
                        catch (ArgumentException) // 対応表にないID
                        {
                            // The converter throws ArgumentException for an id it cannot map. That
                            // id is dropped before Add, so the Off and empty placeholder built
                            // above never reaches the list.
                            continue;
                        }
                        folding.Name = m_deviceCore.DeviceCapabilities.FoldingString[id];
                        lisFoldingRes.Add(folding);
                    }
                }
            }
            catch (CIwException ie)
            {
                // While the capability cache check for this device is still running, a
                // CIwException is taken as a sign that cached capabilities are stale. It raises
                // the change notification and is wrapped as CDtDeviceCapabilityCacheException.
                // After the check has completed, the original exception is rethrown unchanged.
                if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                {
                    notifyChangedDeviceCapabilities();
                    CDtDefines.LOGGER.LogErrorException(ie);
                    throw new CDtDeviceCapabilityCacheException(ie);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
            }

            return lisFoldingRes;
        }

        /// <summary>
        /// Writes the setting for one attribute into the device's current DEVMODE. Several cases
        /// read other keys from i_printSettings, and the SortedList indexer throws
        /// KeyNotFoundException for a missing key, which the general handler wraps as
        /// CDtDeviceException. Each DevModeManager call fetches the DEVMODE again through
        /// GetDevMode.
        /// </summary>
        private void setDevModeSetting(DtAttribute i_attributeID, SortedList<DtAttribute, object> i_printSettings, DtPrintMode i_printMode)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_attributeID, i_printSettings);
                int? attributeValue = null;

                try
                {
                    // Convert.ToInt32 returns 0 for a null entry and throws FormatException for a
                    // non-numeric string, and that is wrapped by the general handler. Only
                    // InvalidCastException, for a value with no integer conversion, makes the
                    // attribute be skipped.
                    attributeValue = Convert.ToInt32(i_printSettings[i_attributeID], CultureInfo.InvariantCulture);
                }
                catch (InvalidCastException)
                {
                    attributeValue = null;
                }

                // A null value means the entry could not be cast, and the attribute is then left
                // unchanged in the DEVMODE without any error.
                if (attributeValue != null)
                {
                    int rawAttributeValue = (int)attributeValue;
                    uint itemValue = 0;
                    IwItemID itemID;

                    switch (i_attributeID)
                    {
                        case DtAttribute.PaperSize:
                            // SetPaperSize is called only for standard sizes, with the PaperHeight
                            // and PaperWidth entries. A PaperSize equal to PaperKind.Custom writes
                            // nothing here, and in that case neither PaperHeight nor PaperWidth is
                            // read.
                            if (Convert.ToInt32(i_printSettings[DtAttribute.PaperSize], CultureInfo.InvariantCulture) != Convert.ToInt32(PaperKind.Custom, CultureInfo.InvariantCulture))
                            {
                                int height = Convert.ToInt32(i_printSettings[DtAttribute.PaperHeight], CultureInfo.InvariantCulture);
                                int width = Convert.ToInt32(i_printSettings[DtAttribute.PaperWidth], CultureInfo.InvariantCulture);
                                SetPaperSize(rawAttributeValue, height, width);
                            }
                            break;

                        case DtAttribute.PaperOrient:
                            // For booklet printing the orientation is inverted before it is
                            // written. Portrait becomes Landscape, and any other value, Landscape
                            // included, becomes Portrait. Outside Booklet the value is written as
                            // given.
                            if ((DtPrintStyle)i_printSettings[DtAttribute.PrintStyle] == DtPrintStyle.Booklet)
                            {
                                if (rawAttributeValue == (int)DtPaperOrient.Portrait)
                                {
                                    rawAttributeValue = (int)DtPaperOrient.Landscape;
                                }
                                else
                                {
                                    rawAttributeValue = (int)DtPaperOrient.Portrait;
                                }
                            }

                            SetPaperOrient((DtPaperOrient)rawAttributeValue);
                            break;

                        case DtAttribute.PrintStyle:
                            itemID = CDtCcdSdkIDConverter.ConvertAttributeValueToItemIDOfPrintStyle(rawAttributeValue);
                            itemValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValue(i_attributeID, rawAttributeValue);

                            // Only PRINT mode writes the print style item itself. Other modes
                            // express the style as two-sided printing, with a binding location
                            // derived from PaperOrient.
                            if (DtPrintMode.PRINT == i_printMode)
                            {
                                m_deviceCore.DevModeManager.SetCcdSdkItem(itemID, m_deviceCore.DevMode.GetDevMode(), itemValue);

                                // In PRINT mode a Booklet style also sets the booklet printing
                                // process, when the device offers it. It writes the ITEM_ID_SET
                                // item and resets the inner booklet margin, when the device offers
                                // that.
                                if (rawAttributeValue == (int)DtPrintStyle.Booklet)
                                {
                                    // 製本印刷方法
                                    if (m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.BookletPrintingProcess))
                                    {
                                        // The capability check comes first, so a device without
                                        // BookletPrintingProcess keeps its current value for that
                                        // item.
                                        IwItemID bookletPrintingProcessID = IwItemID.ITEM_ID_BookletPrintingProcess;
                                        uint bookletPrintingProcessValue = (uint)CDtCcdSdkConstants.ITEM_VALUE_BookletPrintingProcess.SHEETREPRINTING;
                                        m_deviceCore.DevModeManager.SetCcdSdkItem(bookletPrintingProcessID, m_deviceCore.DevMode.GetDevMode(), bookletPrintingProcessValue);
                                    }

                                    // コピー枚数
                                    IwItemID id = IwItemID.ITEM_ID_SET;
                                    // In BOOKLET style this item is filled from the PaperSize
                                    // entry, so PaperSize must hold a value that converts to a
                                    // non-negative integer here. Convert.ToUInt32 throws
                                    // OverflowException for a negative value, and the general
                                    // handler wraps that as CDtDeviceException.
                                    uint value = Convert.ToUInt32(i_printSettings[DtAttribute.PaperSize], CultureInfo.InvariantCulture);
                                    m_deviceCore.DevModeManager.SetCcdSdkItem(id, m_deviceCore.DevMode.GetDevMode(), value);

                                    if (m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.BookletMargin))
                                    {
                                        // The inner margin is restored to its factory value rather
                                        // than set from the settings, and only when the
                                        // BookletMargin capability is present.
                                        IwItemID bookletMarginInnerID = IwItemID.ITEM_ID_BookletMarginInner;
                                        m_deviceCore.DevModeManager.FactoryResetCcdSdkItem(bookletMarginInnerID, m_deviceCore.DevMode.GetDevMode());
                                    }
                                }
                            }
                            else
                            {
                                itemValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValue(i_attributeID, rawAttributeValue);
                                int bindingLocation = Convert.ToInt32(i_printSettings[DtAttribute.PaperOrient], CultureInfo.InvariantCulture);
                                uint newBindingLocation = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(rawAttributeValue, bindingLocation);
                                Set2SidedPrint(bindingLocation, (int)itemValue, (int)newBindingLocation, false);
                            }
                            break;

                        case DtAttribute.BindingLocation:
                            // The binding location item depends on the paper orientation, so
                            // PaperOrient must be present in the settings. The setting is applied
                            // directly only in PRINT mode.
                            int paperOrient = Convert.ToInt32(i_printSettings[DtAttribute.PaperOrient], CultureInfo.InvariantCulture);
                            itemValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBindingLocation(rawAttributeValue, paperOrient);
                            bool isDirect = DtPrintMode.PRINT == i_printMode;
                            m_deviceCore.DevModeManager.SetBindDirect(itemValue, m_deviceCore.DevMode.GetDevMode(), m_deviceCore.Name, isDirect);
                            break;

                        case DtAttribute.ColorMode:
                            // Colour mode is handled by setColorMode, which receives the raw
                            // value, the current DEVMODE and the device name.
                            setColorMode(rawAttributeValue, m_deviceCore.DevMode.GetDevMode(), m_deviceCore.Name);
                            break;

                        case DtAttribute.TwoToneColorCombinations:
                            // The colour combination is written only when ColorMode is TwoTone and
                            // the value is nonzero. Zero, or any other colour mode, leaves the
                            // item unchanged. The direct enum cast needs the ColorMode entry to
                            // unbox to that type, or it throws InvalidCastException, which is
                            // wrapped as CDtDeviceException.
                            if (DtColorMode.TwoTone == (DtColorMode)i_printSettings[DtAttribute.ColorMode])
                            {
                                if (rawAttributeValue != 0)
                                {
                                    itemID = CDtCcdSdkIDConverter.ConvertAttributeIDToItemID(i_attributeID);
                                    itemValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfTwoToneColorCombinations(rawAttributeValue);
                                    m_deviceCore.DevModeManager.SetCcdSdkItem(itemID, m_deviceCore.DevMode.GetDevMode(), itemValue);
                                }
                            }
                            break;

                        case DtAttribute.BookletType:
                            // A BookletType of 0 writes nothing. A nonzero value selects both the
                            // item id and the item value through the converter.
                            if (rawAttributeValue != 0)
                            {
                                itemID = CDtCcdSdkIDConverter.ConvertAttributeValueToItemIDOfBookletType(rawAttributeValue);
                                itemValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValue(i_attributeID, rawAttributeValue);
                                m_deviceCore.DevModeManager.SetCcdSdkItem(itemID, m_deviceCore.DevMode.GetDevMode(), itemValue);
                            }
                            break;

                        case DtAttribute.PaperSource:
                            // Unlike most cases, this reads the entry again with a direct int cast
                            // rather than using rawAttributeValue, so the stored object must be a
                            // boxed int.
                            CDtDevModeManager.SetPaperSource((int)i_printSettings[DtAttribute.PaperSource], m_deviceCore.DevMode.GetDevMode(), m_deviceCore.Name);
                            break;

                        case DtAttribute.FrontCoverSource:
                            // Cover sources are written only when the FrontCover flag is true.
                            // Inserter feeds use the inserter call. Other feeds are written only
                            // for Booklet style, as a pair with the main PaperSource, and in every
                            // other style nothing is set.
                            if ((bool)i_printSettings[DtAttribute.FrontCover])
                            {
                                if (IsInserter((int)i_printSettings[DtAttribute.FrontCoverSource]))
                                {
                                    int setvalue = (int)i_printSettings[DtAttribute.FrontCoverSource];
                                    m_deviceCore.DevModeManager.SetFrontCoverInserter((uint)setvalue, m_deviceCore.DevMode.GetDevMode());
                                }
                                else
                                {
                                    if ((DtPrintStyle)i_printSettings[DtAttribute.PrintStyle] == DtPrintStyle.Booklet)
                                    {
                                        //製本表紙給紙部を設定
                                        int firstValue = (int)i_printSettings[DtAttribute.FrontCoverSource];
                                        int secondValue = (int)i_printSettings[DtAttribute.PaperSource];
                                        // The front cover feed must fit in 16 bits before the
                                        // ushort cast. A larger value throws
                                        // ArgumentOutOfRangeException, which reaches the caller
                                        // unwrapped through the ArgumentException handler. A value
                                        // of 0x10000 fails here, while 0xffff passes.
                                        if (firstValue > 0xffff)
                                        {
                                            ArgumentOutOfRangeException argumentOutOfRangeException = new ArgumentOutOfRangeException("i_printSettings", "表紙の給紙部が範囲外");
                                            CDtDefines.LOGGER.LogError("{0}", argumentOutOfRangeException.Message);
                                            throw argumentOutOfRangeException;
                                        }
                                        m_deviceCore.DevModeManager.SetBookletFrontCoverSource((ushort)firstValue, (ushort)secondValue, m_deviceCore.DevMode.GetDevMode());
                                    }
                                }
                            }
                            break;

                        case DtAttribute.BackCoverSource:
                            // The BackCover flag goes through Convert.ToBoolean, so a numeric
                            // entry also works, with nonzero meaning true. Only an inserter feed
                            // is written, and an ordinary back cover source writes nothing in this
                            // case.
                            var backCoverPrintDataExist = Convert.ToBoolean(i_printSettings[DtAttribute.BackCover], CultureInfo.InvariantCulture);
                            if (backCoverPrintDataExist)
                            {
                                var setValue = (int)i_printSettings[DtAttribute.BackCoverSource];
                                var isInserter = IsInserter(setValue);
                                if (isInserter)
                                {
                                    m_deviceCore.DevModeManager.SetBackCoverInserter(Convert.ToUInt32(setValue), m_deviceCore.DevMode.GetDevMode());
                                }
                            }
                            break;

                        case DtAttribute.FOLDER_PAPER_SOURCE:
                            // The folder setting is applied only when FOLDER is true and its feed
                            // is an inserter. The main paper source is then sent as a STACK paper
                            // selection.
                            if ((bool)i_printSettings[DtAttribute.FOLDER])
                            {
                                var folderSettingValue = (int)i_printSettings[DtAttribute.FOLDER_PAPER_SOURCE];
                                var isFolderInserter = IsInserter(folderSettingValue);
                                if (isFolderInserter)
                                {
                                    CIwCCDSt_PAPERSELECTION paperSelection = new CIwCCDSt_PAPERSELECTION();
                                    paperSelection.PSType = (uint)CDtCcdSdkConstants.ITEM_VALUE_PaperSelection.PaperSelection.STACK;
                                    // Convert.ToUInt16 throws OverflowException for a PaperSource
                                    // outside 0 to 65535, and the general handler wraps that as
                                    // CDtDeviceException.
                                    paperSelection.PSOthers = Convert.ToUInt16(i_printSettings[DtAttribute.PaperSource], CultureInfo.InvariantCulture);
                                    m_deviceCore.DevModeManager.SetPaperSelection(paperSelection, m_deviceCore.DevMode.GetDevMode());
                                }
                            }
                            break;

                        case DtAttribute.TabPaperSource:
                            if ((bool)i_printSettings[DtAttribute.TabPaper])
                            {
                                // A folder inserter takes precedence over the tab inserter. When
                                // FOLDER is on with an inserter feed, the tab source is not
                                // checked as an inserter and no paper selection is written for it
                                // here.
                                var isFroldingInserter = false;

                                // フォルダ給紙部
                                if ((bool)i_printSettings[DtAttribute.FOLDER])
                                {
                                    var folderSettingValue = (int)i_printSettings[DtAttribute.FOLDER_PAPER_SOURCE];
                                    var isFolderInserter = IsInserter(folderSettingValue);
                                    if (isFolderInserter)
                                    {
                                        isFroldingInserter = true;
                                    }
                                }

                                var isTabInserter = false;
                                if (!isFroldingInserter)
                                {
                                    var settingValue = (int)i_printSettings[DtAttribute.TabPaperSource];
                                    isTabInserter = IsInserter(settingValue);
                                    if (isTabInserter)
                                    {
                                        CIwCCDSt_PAPERSELECTION paperSelection = new CIwCCDSt_PAPERSELECTION();
                                        paperSelection.PSType = (uint)CDtCcdSdkConstants.ITEM_VALUE_PaperSelection.PaperSelection.STACK;
                                        paperSelection.PSOthers = Convert.ToUInt16(i_printSettings[DtAttribute.PaperSource], CultureInfo.InvariantCulture);
                                        m_deviceCore.DevModeManager.SetPaperSelection(paperSelection, m_deviceCore.DevMode.GetDevMode());
                                    }
                                }

                                // Whenever the tab feed was not written as an inserter selection,
                                // the TabPaperSource item is set directly if the device supports
                                // it. For example, FOLDER on with an inserter feed leaves
                                // isTabInserter false, so the raw tab source is still written to
                                // the item.
                                if (!isTabInserter && m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.TabPaperSource))
                                {
                                    IwItemID tabPaperSourceItemID = CDtCcdSdkIDConverter.ConvertAttributeIDToItemID(DtAttribute.TabPaperSource);
                                    int tabPaperSource = (int)i_printSettings[DtAttribute.TabPaperSource];
                                    m_deviceCore.DevModeManager.SetCcdSdkItem(tabPaperSourceItemID, m_deviceCore.DevMode.GetDevMode(), (uint)tabPaperSource);
                                }
                            }
                            break;

                        case DtAttribute.TabPaperType:
                            // The tab paper type is written only when TabPaper is true and the
                            // device has the TabPaperType capability. Otherwise the item keeps its
                            // current DEVMODE value.
                            if ((bool)i_printSettings[DtAttribute.TabPaper] && m_deviceCore.DeviceCapabilities.IsAvailableDeviceCapability(DtDeviceCapability.TabPaperType))
                            {
                                IwItemID tabPaperTypeItemID = CDtCcdSdkIDConverter.ConvertAttributeIDToItemID(DtAttribute.TabPaperType);
                                int tabPaperType = (int)i_printSettings[DtAttribute.TabPaperType];
                                m_deviceCore.DevModeManager.SetCcdSdkItem(tabPaperTypeItemID, m_deviceCore.DevMode.GetDevMode(), (uint)tabPaperType);
                            }
                            break;

                        case DtAttribute.BookletManuscriptAdjustment:
                            // Only a Booklet style with CENTER adjustment acts here, through
                            // setApproachBookletCenter. Any other adjustment or style writes
                            // nothing.
                            DtPrintStyle adjustmentPrintStyle = (DtPrintStyle)i_printSettings[DtAttribute.PrintStyle];
                            if (adjustmentPrintStyle == DtPrintStyle.Booklet)
                            {
                                DtBookletManuscriptAdjustment manuscriptAdjustment = (DtBookletManuscriptAdjustment)i_printSettings[DtAttribute.BookletManuscriptAdjustment];
                                if (manuscriptAdjustment == DtBookletManuscriptAdjustment.CENTER)
                                {
                                    setApproachBookletCenter();
                                }
                            }
                            break;

                        case DtAttribute.BookletPrintMethod:
                            DtPrintStyle printMethodPrintStyle = (DtPrintStyle)i_printSettings[DtAttribute.PrintStyle];
                            if (printMethodPrintStyle == DtPrintStyle.Booklet)
                            {
                                DtBookletPrintMethod bookletPrintMethod = (DtBookletPrintMethod)i_printSettings[DtAttribute.BookletPrintMethod];
                                uint printMethodValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfBookletPrintMethod(Convert.ToInt32(bookletPrintMethod, CultureInfo.InvariantCulture));
                                // SUBSET sends the BookletSheetsPerSet count, and ALL_AT_ONCE always
                                // sends 1. Any other method writes nothing.
                                if (bookletPrintMethod == DtBookletPrintMethod.DivideIntoSets)
                                {
                                    uint sheetCount = Convert.ToUInt32(i_printSettings[DtAttribute.BookletSheetsPerSet], CultureInfo.InvariantCulture);
                                    m_deviceCore.DevModeManager.SetBookletPrintingMethod(printMethodValue, sheetCount, m_deviceCore.DevMode.GetDevMode());
                                }
                                else if (bookletPrintMethod == DtBookletPrintMethod.AllPagesAtOnce)
                                {
                                    m_deviceCore.DevModeManager.SetBookletPrintingMethod(printMethodValue, 1u, m_deviceCore.DevMode.GetDevMode());
                                }
                            }
                            break;

                        default:
                            // Every attribute without a special case goes to setCcdSdkItem with
                            // the whole settings list.
                            setCcdSdkItem(i_attributeID, i_printSettings);
                            break;
                    }
                }
            }
            catch (ArgumentException)
            {
                // ArgumentException and its subclasses, including the range error above and
                // converter rejections, are rethrown without logging or wrapping.
                throw;
            }
            catch (CIwAPIException)
            {
                // CIwAPIException is rethrown as is, without logging. Because this handler comes
                // first, the cache-check handling below does not apply to it.
                throw;
            }
            catch (OutOfMemoryException oe)
            {
                // Out-of-memory errors are logged and rethrown unwrapped, so the general handler
                // never wraps them.
                CDtDefines.LOGGER.LogErrorException(oe);
                throw;
            }
            catch (CIwException ie)
            {
                // Same rule as in createFoldingAlternative. While the cache check is still
                // running, the device is notified and the error is wrapped. After the check has
                // completed, it is logged and rethrown.
                if (!CDtDeviceCore.IsDeviceCapabilityCacheCheckCompleted(Name))
                {
                    notifyChangedDeviceCapabilities();
                    CDtDefines.LOGGER.LogErrorException(ie);
                    throw new CDtDeviceCapabilityCacheException(ie);
                }

                CDtDefines.LOGGER.LogErrorException(ie);
                throw;
            }
            catch (Exception e)
            {
                // Any remaining exception, such as InvalidCastException from a direct unboxing
                // cast, OverflowException or KeyNotFoundException, is logged and wrapped as
                // CDtDeviceException.
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CDtDeviceException(MethodBase.GetCurrentMethod().Name, e, "BDV", 1);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Reads the DEVMODE value for an attribute and converts it back to an attribute value. The
        /// attribute's item must be in AvailableItemList, or ArgumentException is thrown. If an
        /// exception occurs, the end log entry shows 0, because attributeValue is assigned only at
        /// the end.
        /// </summary>
        private int getCcdSdkItem(DtAttribute i_attributeID)
        {
            int attributeValue = 0;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_attributeID);

                IwItemID iteamID = CDtCcdSdkIDConverter.ConvertAttributeIDToItemID(i_attributeID);
                // Availability is checked against the capability's item list rather than against
                // the DEVMODE itself.
                bool checkKeyValue = m_deviceCore.DeviceCapabilities.AvailableItemList.ContainsKey(iteamID);

                if (checkKeyValue)
                {
                    uint itemValue = m_deviceCore.DevModeManager.GetCcdSdkItem(iteamID, m_deviceCore.DevMode.GetDevMode());

                    // RT側がアテンションの無効値をあつかわなくなった場合の暫定対応
                    // ˄˄˄デバイスの現在値取得範囲ここから˄˄˄
                    if ((int)iteamID == (int)IwItemID.ITEM_ID_PaperInfo_Sensor && itemValue == 0u) // 新規設定取得範囲
                    {
                        // When the paper sensor item reads 0, the method falls back to the paper
                        // size, paper type and paper weight items.
                        Dictionary<IwItemID, uint> checkList = new Dictionary<IwItemID, uint>()
                        {
                            {IwItemID.ITEM_ID_PaperSize, 0u},   // 用紙サイズ
                            {IwItemID.ITEM_ID_Sheet_PaperType, 0u},   // 用紙種        
                            {IwItemID.ITEM_ID_PaperWeight, 0u}  // 用紙重量    
                        };

                        // The first available item in the list whose value is not 0 replaces both
                        // the item id and the value used for conversion. For example, if the paper
                        // size reads 0 and the paper type is nonzero, the paper type is converted.
                        // If all three are 0 or unavailable, the sensor's 0 is converted.
                        foreach (KeyValuePair<IwItemID, uint> checkInfo in checkList)
                        {
                            checkKeyValue = m_deviceCore.DeviceCapabilities.AvailableItemList.ContainsKey(checkInfo.Key);

                            if (checkKeyValue)
                            {
                                uint value = m_deviceCore.DevModeManager.GetCcdSdkItem(checkInfo.Key, m_deviceCore.DevMode.GetDevMode());

                                // 判定エラーの場合、終了
                                if (value != checkInfo.Value)
                                {
                                    iteamID = checkInfo.Key;
                                    itemValue = value;
                                    break;
                                }
                            }
                        }
                    }
                    // ˄˄˄デバイスの現在値取得範囲ここまで˄˄˄

                    attributeValue = CDtCcdSdkIDConverter.ConvertItemValueToAttributeValue(iteamID, itemValue);
                }
                else
                {
                    // Reached only when the attribute's item is not offered by the device. The
                    // message names the attribute, and the ArgumentException propagates to the
                    // caller.
                    string message = string.Format(CultureInfo.InvariantCulture, "この属性はDEVMODEから取得不可：{0}", i_attributeID);
                    throw new ArgumentException(message);
                }
            }
            finally
            {
                // The end log is written in finally, so it appears even when the method throws.
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", attributeValue);
            }

            return attributeValue;
        }
    }
}
